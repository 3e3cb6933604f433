// Stand-in for Acr.UserDialogs: hands alerts and action sheets on to Xamarin.Forms'
// DisplayAlert and DisplayActionSheet on the page that is showing.
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        static Page CurrentPage
        {
            get
            {
                var page = Application.Current.MainPage;
                return page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;
            }
        }

        public Task AlertAsync(string message) => CurrentPage.DisplayAlert(null, message, "OK");

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
            => CurrentPage.DisplayActionSheet(title, cancel, destructive, buttons);
    }
}

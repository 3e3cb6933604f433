/*
 * Backs an About screen whose commands open the website, dial one of three fixed numbers, or open
 * the maps app with driving directions to one of three fixed points. Each command property builds
 * a new Command every time it is read and hands off to a private async helper. Dialing failures
 * are shown to the user in an alert, and unexpected errors are also sent to App Center crash
 * reporting.
 */
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;

namespace Renbevel.Mobile.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public ICommand WebsiteCommand => new Command(async () => await NavigateToWebsite("http://www.distributor.example"));
        public ICommand CallLakeCharlesCommand => new Command(async () => await DialNumber("555-0100"));
        public ICommand CallAlexandriaCommand => new Command(async () => await DialNumber("555-0101"));
        public ICommand CallLeesvilleCommand => new Command(async () => await DialNumber("555-0102"));
        public ICommand NavigateLakeCharlesCommand => new Command(async () => await Navigate("Example Distributors, Lake Charles", 30.227507f, -93.16622f));
        public ICommand NavigateAlexandriaCommand => new Command(async () => await Navigate("Example Distributors, Alexandria", 31.274748f, -92.449550f));
        public ICommand NavigateLeesvilleCommand => new Command(async () => await Navigate("Example Distributors, Leesville", 31.127531f, -93.268140f));
        /// <summary>
        /// Does the same as WebsiteCommand but makes the browser call inline instead of through
        /// NavigateToWebsite.
        /// </summary>
        public ICommand VisitWebsiteCommand => new Command(
            async () =>
            {
                await Browser.OpenAsync(
                    "http://www.distributor.example",
                    new BrowserLaunchOptions()
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show
                    });
            });
        public AboutViewModel()
        {
            Title = "About";
        }
        /// <summary>
        /// SystemPreferred opens the page in the platform's in-app browser where there is one. The
        /// home screen's social links use External instead.
        /// </summary>
        async System.Threading.Tasks.Task NavigateToWebsite(string uri)
        {
            await Browser.OpenAsync(uri, new BrowserLaunchOptions()
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Show
            });
        }
        async System.Threading.Tasks.Task Navigate(string name, float latitude, float longitude)
        {
            var location = new Location(latitude, longitude);
            // Driving mode asks the maps app for driving directions to the point instead of just
            // showing it.
            var options = new MapLaunchOptions { Name = name, NavigationMode = NavigationMode.Driving };

            await Map.OpenAsync(location, options);
        }
        async System.Threading.Tasks.Task DialNumber(string number)
        {
            try
            {
                // PhoneDialer.Open is synchronous, so a failure surfaces here as an exception and
                // not as a faulted task.
                PhoneDialer.Open(number);
            }
            catch (FeatureNotSupportedException)
            {
                // Thrown by Xamarin.Essentials when the device has no dialer, which is expected,
                // so it is not reported as an error.
                await UserDialogs.Instance.AlertAsync("Dialing a phone number is not supported on this device.");
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await UserDialogs.Instance.AlertAsync("There was an error trying to dial that number.");
            }
        }
    }
}

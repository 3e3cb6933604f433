using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renbevel.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountsPage : ContentPage
    {
        public AccountsPage()
        {
            InitializeComponent();
            // Pages pushed from here show a back button with no title text.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clear the selection so the place tapped before leaving is not still highlighted on
            // return.
            AccountsListView.SelectedItem = null;
        }
    }
}

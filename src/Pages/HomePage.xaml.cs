/*
 * Builds the XAML page, blanks the back-button title on pages pushed from it, and clears the list
 * selection when the page is left.
 */
using Xamarin.Forms;

namespace Renbevel.Mobile.Pages
{
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // This keeps a row from still showing as selected when the user comes back.
            ProductTypeListView.SelectedItem = null;
        }
    }
}

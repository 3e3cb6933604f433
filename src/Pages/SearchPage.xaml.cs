/*
 * Code-behind for the search page: builds its compiled XAML layout and sets its navigation
 * back-button title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renbevel.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            // Loads the compiled XAML; it must run before any named XAML element is used.
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}

/*
 * Code-behind for the products page: each time it appears it reruns the bound view model's search
 * if text is already entered, and on leaving it clears the list selection.
 */
using System;
using Acr.UserDialogs;
using Renbevel.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renbevel.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsPage : ContentPage
    {
        public ProductsPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = BindingContext as ProductsViewModel;
            // Skipped when the binding context is not a ProductsViewModel or the search text is
            // empty.
            if (viewModel != null && !String.IsNullOrEmpty(viewModel.SearchText))
            {
                viewModel.SearchProductsCommand.Execute(viewModel.SearchText);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Otherwise the last tapped row stays selected when the page reappears.
            this.ProductsListView.SelectedItem = null;
        }
    }
}

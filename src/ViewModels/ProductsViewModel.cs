/*
 * Holds the products of one chosen product type and the subset shown to the user. InitializeAsync
 * loads Products for the ProductType passed in navigation. SearchProductsCommand stores the search
 * text, and FilterProductsCommand picks a sub type from an action sheet. Both end in
 * UpdateProductFilter, which rebuilds FilteredProducts from Products by applying both criteria
 * together, without calling the API again. Tapping a product opens the search screen with that
 * product as navigation data.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Renbevel.Mobile.Entities;
using Renbevel.Mobile.Helpers;
using Renbevel.Mobile.Interfaces;
using Xamarin.Forms;

namespace Renbevel.Mobile.ViewModels
{
    /// <summary>
    /// Lists the products of one product type, narrowed by the search text and the sub type
    /// chosen in the filter sheet.
    /// </summary>
    public class ProductsViewModel : BaseViewModel
    {
        readonly IProductService productService;
        /// <summary>
        /// Null means no sub type filter; only FilterProducts sets it.
        /// </summary>
        string subTypeFilter;

        private string searchPlaceHolderText;
        public string SearchPlaceHolderText
        {
            get => searchPlaceHolderText;
            set => SetProperty(ref searchPlaceHolderText, value);
        }

        /// <summary>
        /// The last text searched for; the page searches it again when it appears.
        /// </summary>
        public string SearchText { get; private set; }

        private ObservableCollection<Product> products = new ObservableCollection<Product>();
        public ObservableCollection<Product> Products
        {
            get => products;
            set => SetProperty(ref products, value);
        }
        private ObservableCollection<Product> filteredProducts;
        public ObservableCollection<Product> FilteredProducts
        {
            get => filteredProducts;
            set => SetProperty(ref filteredProducts, value);
        }

        public ICommand SearchProductsCommand => new Command<string>(SearchProducts);
        public ICommand FilterProductsCommand => new Command(async () => await FilterProducts());
        public ICommand SearchProductCommand => new Command<Product>(async (item) => await NavigationService.NavigateToAsync<SearchViewModel>(item));

        public ProductsViewModel(IProductService productService)
        {
            this.productService = productService;
            Title = "Products";
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // Any other navigation data leaves things as built: Products empty and
            // FilteredProducts null.
            if (navigationData is ProductType productType)
            {
                IsBusy = true;
                Title = productType.Name;
                SearchPlaceHolderText = $"Search {productType.Name}";

                try
                {
                    var productsResult = await productService.GetByType(productType.Name);
                    // Products is replaced whole, then the current search text and sub type are
                    // applied to the new list.
                    Products = productsResult.ToObservableCollection();
                    UpdateProductFilter();
                }
                catch (Exception ex)
                {
                    // The failure is logged and shown to the user, and Products keeps its previous
                    // contents.
                    Crashes.TrackError(ex);
                    await UserDialogs.Instance.AlertAsync("Unable to load products at this time.");
                }

                // Reached after success and after a handled failure alike.
                IsBusy = false;
            }
        }

        void SearchProducts(string searchText)
        {
            SearchText = searchText;
            UpdateProductFilter();
        }

        async Task FilterProducts()
        {
            // Sub types come from the loaded products without duplicates, so products with sub
            // types A, A, B and C give three buttons.
            var subTypes = Products.Select(p => p.SubType).Distinct().ToArray();
            var actionResult = await UserDialogs.Instance.ActionSheetAsync("Filter", "Cancel", "All Products", null, subTypes);
            // Cancel keeps the current filter. "All Products", passed as the destructive button,
            // is not in subTypes, so choosing it clears the filter to null.
            if (actionResult == "Cancel")
            {
                return;
            }

            subTypeFilter = subTypes.Contains(actionResult) ? actionResult : null;
            UpdateProductFilter();
        }

        void UpdateProductFilter()
        {
            // A product must pass both tests. For example, the search "pvc" with filter Fittings
            // keeps only Fittings whose names contain PVC in any case. Empty search text matches
            // every product.
            FilteredProducts = Products
                .Where(p => string.IsNullOrEmpty(SearchText) || p.Name.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(p => subTypeFilter == null || p.SubType == subTypeFilter)
                .ToObservableCollection();
        }
    }
}

/*
 * Backs the home screen. It fills ProductTypes from the product service and offers commands that
 * navigate to ProductsViewModel for a chosen type or to AboutViewModel, or open social pages in an
 * external browser. InitializeAsync fetches only while the collection is empty, so coming back to
 * the page does not fetch again. Fetched types are appended to the existing collection instead of
 * replacing it, which keeps the instance that bindings already hold.
 */
using Acr.UserDialogs;
using Xamarin;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Renbevel.Mobile.Entities;
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Renbevel.Mobile.Enumerations;
using Renbevel.Mobile.Interfaces;
using Xamarin.Essentials;
using System.Linq;

namespace Renbevel.Mobile.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        readonly IProductService productService;

        public ObservableCollection<ProductType> ProductTypes { get; set; }
        public ICommand GetProductsCommand => new Command<ProductType>(async (item) => await GetProducts(item));
        public ICommand FacebookCommand => new Command(async () => await NavigateToSocial("https://www.facebook.com/ExampleDistributor"));
        public ICommand TwitterCommand => new Command(async () => await NavigateToSocial("https://www.twitter.com/exampledistributor"));
        public ICommand InstagramCommand => new Command(async () => await NavigateToSocial("https://instagram.com/exampledistributor"));
        public ICommand AboutCommand => new Command(async () => await NavigationService.NavigateToAsync<AboutViewModel>());

        public HomeViewModel(IProductService productService)
        {
            Title = "Home";
            // Built here so InitializeAsync can add to it straight away.
            ProductTypes = new ObservableCollection<ProductType>();
            this.productService = productService;
        }

        async Task GetProducts(ProductType productType)
        {
            await NavigationService.NavigateToAsync<ProductsViewModel>(productType);
        }

        /// <summary>
        /// External hands the link to the system browser or the matching app, unlike the in-app
        /// browser used on the About screen.
        /// </summary>
        async Task NavigateToSocial(string uri)
        {
            await Browser.OpenAsync(uri, new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.External,
                TitleMode = BrowserTitleMode.Show
            });
        }

        public override async Task InitializeAsync(object navigationData)
        {

            // A failed or empty load leaves the collection empty, so the next InitializeAsync
            // tries again.
            if (ProductTypes == null || ProductTypes.Any() == false)
            {
                IsBusy = true;

                try
                {
                    var productTypes = await productService.GetProductTypes();

                    foreach (var productType in productTypes)
                    {
                        // If enumeration fails partway, the types added so far remain. The
                        // collection is then non-empty, so later calls will not retry.
                        ProductTypes.Add(productType);
                    }
                }
                catch (Exception ex)
                {
                    // The error is reported and shown in an alert. The busy flag is still cleared
                    // below because the exception does not escape.
                    Crashes.TrackError(ex);
                    await UserDialogs.Instance.AlertAsync("Unable to load product types at this time.");
                }

                IsBusy = false;
            }
        }
    }
}

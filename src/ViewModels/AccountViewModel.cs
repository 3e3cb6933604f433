/*
 * Shows one account received through navigation and loads the products carried at that account.
 * InitializeAsync acts only when handed an Account. It stores the account, sets the title and
 * sends an "AccountLoaded" message before the product fetch, so subscribers hear about the account
 * without waiting for the network. PhoneCommand and NavigateCommand both read Account, so they
 * rely on InitializeAsync having run first. A failed product fetch is reported to crash tracking
 * and shown in an alert, and Products keeps its earlier value.
 */
using System;
using Xamarin.Forms;
using Renbevel.Mobile.Entities;
using Microsoft.AppCenter.Crashes;
using System.Collections.ObjectModel;
using Renbevel.Mobile.Interfaces;
using Renbevel.Mobile.Helpers;
using System.Windows.Input;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace Renbevel.Mobile.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {
        readonly IProductService productService;

        private Account account;
        public Account Account
        {
            get => account;
            set => SetProperty(ref account, value);
        }
        private ObservableCollection<Product> products;
        public ObservableCollection<Product> Products
        {
            get => products;
            set => SetProperty(ref products, value);
        }

        public ICommand PhoneCommand => new Command(async () => await DialPhone());
        public ICommand NavigateCommand => new Command(async () => await Navigate());

        public AccountViewModel(IProductService productService)
        {
            this.productService = productService;
        }

        /// <summary>
        /// Follows the same dialing pattern as the About screen, using the stored account's phone
        /// number.
        /// </summary>
        async System.Threading.Tasks.Task DialPhone()
        {
            try
            {
                PhoneDialer.Open(Account.Phone);
            }
            catch (FeatureNotSupportedException)
            {
                await UserDialogs.Instance.AlertAsync("Dialing a phone number is not supported on this device.");
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await UserDialogs.Instance.AlertAsync("There was an error trying to dial that number.");
            }
        }

        /// <summary>
        /// A location without both coordinates has no point to give directions to.
        /// </summary>
        async System.Threading.Tasks.Task Navigate()
        {
            if (Account.Latitude == null || Account.Longitude == null)
            {
                await UserDialogs.Instance.AlertAsync("Directions are not available for this location.");
                return;
            }

            // Both values are known to be non-null after the check above, so .Value cannot throw
            // here.
            var location = new Location(Account.Latitude.Value, Account.Longitude.Value);
            var options = new MapLaunchOptions { Name = Account.Name, NavigationMode = NavigationMode.Driving };

            await Map.OpenAsync(location, options);
        }

        public override async System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            // Any other navigation data, including null, leaves the view model unchanged and busy
            // state untouched.
            if (navigationData is Account)
            {
                IsBusy = true;

                var account = (Account)navigationData;
                Account = account;
                Title = Account.Name;

                // MessagingCenter delivers this message with this view model as the sender, so
                // subscribers must register for AccountViewModel.
                MessagingCenter.Send(this, "AccountLoaded");

                try
                {
                    var productsResult = await productService.GetByAccount(account.Id);
                    Products = productsResult.ToObservableCollection();
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    await UserDialogs.Instance.AlertAsync("Unable to load products at this time.");
                }

                // Reached after either success or a caught failure, so the busy indicator is
                // always cleared once loading was started.
                IsBusy = false;
            }
        }
    }
}

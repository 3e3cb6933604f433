/*
 * Pins an account's location on a map once its view model reports it is loaded: the constructor
 * subscribes to the "AccountLoaded" message, and each message runs SetLocation. SetLocation does
 * nothing unless the binding context is an AccountViewModel with both coordinates set.
 */
using System;

using Xamarin.Forms;
using Renbevel.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms.Maps;

namespace Renbevel.Mobile.Pages
{
    public partial class AccountPage : ContentPage
    {
        public AccountPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // Every message adds another pin, because existing pins are never cleared.
            MessagingCenter.Subscribe<AccountViewModel>(this, "AccountLoaded", (sender) =>
            {
                SetLocation();
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void SetLocation()
        {
            if (this.BindingContext is AccountViewModel vm && vm.Account.Latitude != null && vm.Account.Longitude != null)
            {
                // The casts are safe only because of the null checks on both coordinates above.
                Location coordinates = new Location((double)vm.Account.Latitude, (double)vm.Account.Longitude);

                Pin accountPin = new Pin
                {
                    Type = PinType.Place,
                    Position = new Position(coordinates.Latitude, coordinates.Longitude),
                    Label = vm.Account.Name,
                    Address = $"{vm.Account.Address}, {vm.Account.CityStateZip}"
                };

                this.AccountMap.Pins.Add(accountPin);

                if (coordinates != null)
                    this.AccountMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(coordinates.Latitude, coordinates.Longitude), Distance.FromMiles(0.1)));
            }

        }
    }
}

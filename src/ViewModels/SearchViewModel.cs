/*
 * Collects what a place search needs and turns it into SearchParameters for the accounts screen:
 * the product, the device location or one of three fixed cities, and a SearchFilter.
 * InitializeAsync takes the Product from navigation. Search checks the choice, resolves
 * coordinates and navigates with them. When no location is found, the failure is logged and
 * reported instead of navigating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Renbevel.Mobile.Entities;
using Renbevel.Mobile.Enumerations;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Renbevel.Mobile.ViewModels
{
    /// <summary>
    /// Searches for the places that carry a product, near a branch town or the current location.
    /// </summary>
    public class SearchViewModel : BaseViewModel
    {
        // The branch towns, at the coordinates that the About page pins.
        static readonly Dictionary<string, Location> cityLocations = new Dictionary<string, Location>
        {
            ["Lake Charles"] = new Location(30.227507, -93.16622),
            ["Alexandria"] = new Location(31.274748, -92.449550),
            ["Leesville"] = new Location(31.127531, -93.268140)
        };

        private Product product;
        public Product Product
        {
            get => product;
            set => SetProperty(ref product, value);
        }
        private bool locationSearchEnabled;
        public bool LocationSearchEnabled
        {
            get => locationSearchEnabled;
            set => SetProperty(ref locationSearchEnabled, value);
        }
        /// <summary>
        /// The picker options are the dictionary keys, so every listed city has coordinates for
        /// Search to look up.
        /// </summary>
        public List<string> Cities { get; } = cityLocations.Keys.ToList();
        private string selectedCity;
        public string SelectedCity
        {
            get => selectedCity;
            set => SetProperty(ref selectedCity, value);
        }
        /// <summary>
        /// Stays Any (0) until the user picks another choice.
        /// </summary>
        private SearchFilter searchFilter;
        public SearchFilter SearchFilter
        {
            get => searchFilter;
            set => SetProperty(ref searchFilter, value);
        }

        /// <summary>
        /// Search needs Product to have been set by InitializeAsync, since its Name becomes the
        /// query.
        /// </summary>
        public ICommand SearchCommand => new Command(async () => await Search());

        public SearchViewModel()
        {
            Title = "Search";
        }

        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is Product)
            {
                Product = (Product)navigationData;
            }
            return base.InitializeAsync(navigationData);
        }

        async Task Search()
        {
            // With device location off, a city is required. With it on, SelectedCity is ignored.
            if (!LocationSearchEnabled && SelectedCity == null)
            {
                await UserDialogs.Instance.AlertAsync("Choose a city, or use your current location.");
                return;
            }

            Location location = null;
            try
            {
                // Geolocation can return null or throw, for example when permission is denied;
                // both cases end at the null check below.
                location = LocationSearchEnabled ? await Geolocation.GetLocationAsync() : cityLocations[SelectedCity];
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            if (location == null)
            {
                await UserDialogs.Instance.AlertAsync("Unable to find your current location.");
                return;
            }

            // Coordinates are narrowed from double to float, which keeps about seven significant
            // digits of a value like 30.227507. Filter is passed through unchanged.
            await NavigationService.NavigateToAsync<AccountsViewModel>(new SearchParameters
            {
                Filter = SearchFilter,
                Query = Product.Name,
                Latitude = (float)location.Latitude,
                Longitude = (float)location.Longitude
            });
        }
    }
}

/*
 * Drives the app end to end as its user would. Every test starts it afresh through Start, either
 * directly or through OpenProducts or OpenSearch. The test's thread is the app's main thread, so
 * posted work runs only while Until, Shows or Settle pump it, and an assertion on a result that
 * arrives through posted work has to wait with one of them first. Dialogs answers action sheets
 * with its Choice and alerts with OK, and records each alert message; the using declaration
 * unsubscribes it when the test ends. The app, GlobalSettings and the MessagingCenter
 * subscriptions are static and shared, which is why Phone.cs turns off parallel test runs.
 */
using System.Linq;
using Renbevel.Mobile.Entities;
using Renbevel.Mobile.Helpers;
using Renbevel.Mobile.Interfaces;
using Renbevel.Mobile.Pages;
using Renbevel.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;
using static Renbevel.Mobile.Tests.Phone;

namespace Renbevel.Mobile.Tests
{
    /// <summary>
    /// One test a job, from Home as the user goes, against the API stand-in's data file.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Home_lists_the_product_types_with_their_counts()
        {
            // Start has already waited until HomeViewModel is no longer busy, so the product types
            // can be read without waiting again.
            var home = Start();

            Assert.Equal(new[] { "Beer: 4 Products", "Seltzer: 2 Products", "Cider: 2 Products" },
                home.ProductTypes.Select(t => $"{t.Name}: {t.ProductCountLabel}"));
        }

        [Fact]
        public void Home_stops_loading_and_shows_the_alert_when_the_types_cannot_load()
        {
            // Dialogs is created before Start so that the alert raised while Home loads is caught
            // and answered.
            using var dialogs = new Dialogs();

            // Start appends "/missing" to the API URL, and the assertions expect that load to fail
            // with an empty list and a single alert.
            var home = Start("/missing");

            Assert.Empty(home.ProductTypes);
            Assert.Equal(new[] { "Unable to load product types at this time." }, dialogs.Alerts);
        }

        [Fact]
        public void Tapping_a_type_lists_its_products_in_alternating_rows()
        {
            // OpenProducts starts the app, taps the Beer row on Home and waits until the products
            // have loaded and the page is no longer busy.
            var products = OpenProducts("Beer");

            Assert.Equal("Beer", Current.Title);
            Assert.True(Find<ListView>(Current).IsVisible);
            Assert.Equal(new[] { "Bayou Gold Lager", "Pelican Light", "Cypress IPA", "Red Stick Amber" }, Names(products.FilteredProducts));
            // Beer has four rows. Rows 0 and 2 share a colour while row 1 differs, so the colours
            // alternate.
            var rows = Find<ListView>(Current).TemplatedItems.Select(cell => ((ViewCell)cell).View.BackgroundColor).ToList();
            Assert.NotEqual(rows[0], rows[1]);
            Assert.Equal(rows[0], rows[2]);
        }

        [Fact]
        public void Search_text_narrows_the_products_and_is_searched_again_on_return()
        {
            var products = OpenProducts("Beer");
            // The assertions after each Text change read FilteredProducts without Until, so they
            // rely on the filter running inside the Text change itself.
            var searchBar = Find<SearchBar>(Current);

            // The upper-case "LIGHT" is expected to match "Pelican Light", so this also checks
            // that the match ignores case.
            searchBar.Text = "LIGHT";
            Assert.Equal(new[] { "Pelican Light" }, Names(products.FilteredProducts));
            searchBar.Text = "";
            Assert.Equal(4, products.FilteredProducts.Count);

            // Of the four beers, "ag" matches only "Lager". The list is kept so the test can show
            // that returning from Search builds a new one.
            searchBar.Text = "ag";
            var searched = products.FilteredProducts;
            TapRow("Bayou Gold Lager");
            Shows<SearchViewModel>(search => search.Product != null);
            // The back button pops Search, and Until runs the posted navigation work until
            // Products is showing again.
            Application.Current.MainPage.SendBackButtonPressed();
            Until(() => Current is ProductsPage);

            // A different list object holding the same single match shows that the search ran
            // again on return instead of reusing the old result.
            Assert.NotSame(searched, products.FilteredProducts);
            Assert.Equal(new[] { "Bayou Gold Lager" }, Names(products.FilteredProducts));
        }

        [Fact]
        public void Filter_sheet_narrows_the_products_by_sub_type()
        {
            var products = OpenProducts("Beer");
            // Each Filter tap raises an action sheet that Dialogs answers with its current Choice,
            // and "IPA" leaves only Cypress IPA.
            using var dialogs = new Dialogs { Choice = "IPA" };

            Toolbar("Filter");
            Assert.Equal(new[] { "Cypress IPA" }, Names(products.FilteredProducts));
            // Answering "Cancel" leaves the previous sub-type filter in place.
            dialogs.Choice = "Cancel";
            Toolbar("Filter");
            Assert.Equal(new[] { "Cypress IPA" }, Names(products.FilteredProducts));
            dialogs.Choice = "All Products";
            Toolbar("Filter");

            // Three taps must have raised exactly three sheets, and "All Products" brings back all
            // four beers.
            Assert.Equal(3, dialogs.Sheets);
            Assert.Equal(4, products.FilteredProducts.Count);
        }

        [Fact]
        public void Searching_near_a_city_for_stores_lists_the_stores_that_carry_the_product_nearest_first()
        {
            var search = OpenSearch("Beer", "Bayou Gold Lager");
            using var dialogs = new Dialogs();

            // Pressing Search before a city is chosen gives the alert and leaves the same Search
            // page showing.
            Find<Button>(search).SendClicked();
            Assert.Equal(new[] { "Choose a city, or use your current location." }, dialogs.Alerts);
            Assert.Same(search, Current);

            // With the third radio button checked, the expected title and list hold only stores,
            // in order of distance from Lake Charles.
            SearchNear("Lake Charles", filter: 2);
            var accounts = Locations();
            Assert.Equal("Stores", Current.Title);
            Assert.Equal(new[] { "Prien Lake Grocery", "Fort Road Package Store", "Alexandria Market" }, Names(accounts.FilteredAccounts));
        }

        [Fact]
        public void A_product_that_no_place_carries_shows_the_no_results_message()
        {
            // The data is expected to have no place near Leesville that carries Orchard Row Rose.
            OpenSearch("Cider", "Orchard Row Rose");

            SearchNear("Leesville");
            var accounts = Locations();

            Assert.Empty(accounts.FilteredAccounts);
            // Find returns the first Label in the page's tree, which is taken to be the no-results
            // message, so a label added ahead of it would change what this checks.
            Assert.True(Find<Label>(Current).IsVisible);
        }

        [Fact]
        public void Filter_sheet_on_locations_switches_between_restaurants_and_all()
        {
            OpenSearch("Beer", "Bayou Gold Lager");
            SearchNear("Alexandria");
            var accounts = Locations();
            // Dialogs is created only after the accounts have loaded. With the default filter 0
            // the title starts as "All Locations".
            using var dialogs = new Dialogs { Choice = "Restaurant/Bar" };
            Assert.Equal("All Locations", Current.Title);

            // "Restaurant/Bar" narrows the list to two places and changes the title. "Cancel" then
            // keeps both the filter and the title.
            Toolbar("Filter");
            Assert.Equal("Restaurants & Bars", Current.Title);
            Assert.Equal(new[] { "Riverfront Tavern", "Lakeside Oyster Bar" }, Names(accounts.FilteredAccounts));
            dialogs.Choice = "Cancel";
            Toolbar("Filter");
            Assert.Equal("Restaurants & Bars", Current.Title);
            dialogs.Choice = "All Locations";
            Toolbar("Filter");

            Assert.Equal("All Locations", Current.Title);
            // "All Locations" brings back all five places found near Alexandria.
            Assert.Equal(5, accounts.FilteredAccounts.Count);
        }

        [Fact]
        public void Opening_a_place_shows_its_address_its_pin_and_its_own_products()
        {
            OpenSearch("Beer", "Pelican Light");
            SearchNear("Leesville");
            Locations();

            TapRow("Fort Road Package Store");
            // Waiting for the products and for IsBusy to clear ensures the labels and the map have
            // been filled before they are read.
            var account = Shows<AccountViewModel>(a => a.Products != null && !a.IsBusy);

            var labels = FindAll<Label>(Current).Select(l => l.Text).ToList();
            Assert.Contains("Fort Road Package Store", labels);
            Assert.Contains("Leesville, LA 71446", labels);
            var map = Find<Map>(Current);
            var pin = Assert.Single(map.Pins);
            // The pin's coordinates are compared to 4 decimal places.
            Assert.Equal(31.1435, pin.Position.Latitude, 4);
            Assert.Equal(-93.261, pin.Position.Longitude, 4);
            Assert.Equal(pin.Position, map.VisibleRegion.Center);
            // The place lists its own products, a cider among them, not just the product that was
            // searched for.
            Assert.Equal(new[] { "Bayou Gold Lager", "Pelican Light", "Orchard Row Dry" }, Names(account.Products));
        }

        [Fact]
        public void A_place_without_coordinates_opens_with_no_pin_and_directions_show_the_alert()
        {
            Start();
            // The Account has only an Id and a Name, so it has no coordinates. The returned task
            // is not awaited; Shows pumps the posted work until the page is ready.
            ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AccountViewModel>(new Account { Id = "A300", Name = "Fort Road Package Store" });
            Shows<AccountViewModel>(a => a.Products != null && !a.IsBusy);
            using var dialogs = new Dialogs();

            Assert.Empty(Find<Map>(Current).Pins);
            FindAll<Button>(Current).Single(b => b.Text == "Directions").SendClicked();
            // Settle runs any work left after the click before the alerts are checked.
            Settle();

            Assert.Equal(new[] { "Directions are not available for this location." }, dialogs.Alerts);
        }

        [Fact]
        public void About_shows_the_three_branches_and_a_failed_call_shows_the_error()
        {
            Start();
            // The tap command on Home's first Image is run directly to open About instead of
            // simulating a tap.
            var info = Find<Image>(Current).GestureRecognizers.OfType<TapGestureRecognizer>().Single();
            info.Command.Execute(null);
            Until(() => Current is AboutPage);
            using var dialogs = new Dialogs();

            var map = Find<Map>(Current);
            Assert.Equal(new[] { "Lake Charles", "Alexandria", "Leesville" }, map.Pins.Select(p => p.Label));
            // The radius is converted back from metres to miles. 50 miles is 80467.2 m, and
            // 80467.2 / 1609.344 gives 50, checked to 6 places.
            Assert.Equal(50, map.VisibleRegion.Radius.Meters / 1609.344, 6);

            // The phone button is found by the text it shows. Dialing is expected to fail here,
            // and the app then shows its error alert.
            FindAll<Button>(Current).Single(b => b.Text == "(555) 010-0200").SendClicked();
            Assert.Equal(new[] { "There was an error trying to dial that number." }, dialogs.Alerts);
        }

        [Fact]
        public void An_api_error_while_searching_shows_the_alert()
        {
            OpenSearch("Beer", "Cypress IPA");
            using var dialogs = new Dialogs();
            // BaseUrl is static and is changed only after Search has opened, so only the requests
            // made from now on go to the missing path.
            GlobalSettings.BaseUrl = ApiUrl.Value + "/missing";

            SearchNear("Lake Charles");
            // Until waits for the alert because the failed accounts request finishes through
            // posted work.
            Until(() => dialogs.Alerts.Any());

            Assert.Equal(new[] { "Unable to load accounts at this time." }, dialogs.Alerts);
            // Accounts stays null after the failure, yet the filter sheet still works: after
            // Settle, choosing "Store" sets the title.
            Assert.Null(((AccountsViewModel)Current.BindingContext).Accounts);
            dialogs.Choice = "Store";
            Toolbar("Filter");
            Settle();
            Assert.Equal("Stores", Current.Title);
        }
    }
}

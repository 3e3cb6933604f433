using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renbevel.Mobile.ViewModels;
using Renbevel.Phone;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renbevel.Mobile.Tests
{
    /// <summary>
    /// Starts the app as the phone stand-in does, against the API stand-in on a free loopback
    /// port, and acts as its user through Xamarin.Forms' own calls.
    /// </summary>
    static class Phone
    {
        public static readonly Lazy<string> ApiUrl = new Lazy<string>(() => Api.Program.Start("http://127.0.0.1:0").Urls.First() + "/api");

        static PhonePlatform.MainThread mainThread;

        public static Page Current => (Application.Current.MainPage as NavigationPage)?.CurrentPage;

        /// <summary>
        /// Starts the app with the test's thread as its main thread; Until runs the work posted
        /// to it.
        /// </summary>
        public static HomeViewModel Start(string apiPath = "")
        {
            SynchronizationContext.SetSynchronizationContext(mainThread = new PhonePlatform.MainThread());
            PhonePlatform.Start(ApiUrl.Value + apiPath);
            return Shows<HomeViewModel>(home => !home.IsBusy);
        }

        /// <summary>
        /// Waits until the page showing has a view model of the given type that is ready.
        /// </summary>
        public static TViewModel Shows<TViewModel>(Func<TViewModel, bool> ready) where TViewModel : BaseViewModel
        {
            Until(() => Current?.BindingContext is TViewModel viewModel && ready(viewModel));
            return (TViewModel)Current.BindingContext;
        }

        public static void Until(Func<bool> condition)
        {
            var timeout = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < timeout, "The screen did not get there in 10 s.");
                mainThread.RunNext(20);
            }
        }

        /// <summary>
        /// Runs the work posted to the main thread until none is left.
        /// </summary>
        public static void Settle()
        {
            while (mainThread.RunNext(20)) { }
        }

        public static T Find<T>(Element element) where T : Element => FindAll<T>(element).FirstOrDefault();

        public static IEnumerable<T> FindAll<T>(Element element) where T : Element
        {
            var found = element is T t ? new[] { t } : Enumerable.Empty<T>();
            return found.Concat(((IElementController)element).LogicalChildren.SelectMany(FindAll<T>));
        }

        public static void TapRow(string name)
        {
            var list = Find<ListView>(Current);
            var names = Names(((IEnumerable)list.ItemsSource).Cast<object>()).ToList();
            list.NotifyRowTapped(names.IndexOf(name), null);
        }

        public static void Toolbar(string text) => Current.ToolbarItems.Single(t => t.Text == text).Command.Execute(null);

        public static IEnumerable<string> Names(IEnumerable<object> items) => items.Select(i => (string)i.GetType().GetProperty("Name").GetValue(i));

        public static ProductsViewModel OpenProducts(string type)
        {
            Start();
            TapRow(type);
            return Shows<ProductsViewModel>(products => products.FilteredProducts != null && !products.IsBusy);
        }

        public static Page OpenSearch(string type, string product)
        {
            OpenProducts(type);
            TapRow(product);
            Shows<SearchViewModel>(search => search.Product != null);
            return Current;
        }

        /// <summary>
        /// On the Search screen, picks the city and the filter's radio button (0 any, 1 restaurant
        /// or bar, 2 store), then presses Search.
        /// </summary>
        public static void SearchNear(string city, int filter = 0)
        {
            var search = Current;
            Find<Picker>(search).SelectedItem = city;
            FindAll<Xamarin.Forms.RadioButton>(search).ElementAt(filter).IsChecked = true;
            Find<Button>(search).SendClicked();
        }

        public static AccountsViewModel Locations() => Shows<AccountsViewModel>(accounts => accounts.FilteredAccounts != null && !accounts.IsBusy);
    }

    /// <summary>
    /// Answers the app's action sheets with Choice and its alerts with OK, as the user would.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        public string Choice { get; set; }
        public List<string> Alerts { get; } = new List<string>();
        public int Sheets { get; private set; }

        public Dialogs()
        {
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) =>
            {
                Sheets++;
                sheet.SetResult(Choice);
            });
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert.Message);
                alert.SetResult(true);
            });
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
        }
    }
}

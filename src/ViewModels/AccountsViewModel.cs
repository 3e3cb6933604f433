/*
 * Runs an account search from the SearchParameters passed in by navigation. It keeps the full
 * result in Accounts and shows a subset in FilteredAccounts, with Title following the active
 * filter. The first filter comes from the search's SearchFilter. The user can change it later
 * through the action sheet in FilterAccountsCommand, and both paths end in
 * UpdateAccountFilter(bool?). Picking an account navigates to AccountViewModel with that Account
 * as navigation data, which that view model needs in order to load.
 */
using System;
using Microsoft.AppCenter.Crashes;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using Renbevel.Mobile.Entities;
using Renbevel.Mobile.Helpers;
using Renbevel.Mobile.Interfaces;
using Xamarin.Forms;
using System.Linq;
using Renbevel.Mobile.Enumerations;

namespace Renbevel.Mobile.ViewModels
{
    public class AccountsViewModel : BaseViewModel
    {
        readonly IAccountService accountService;
        /// <summary>
        /// Within this class, only InitializeAsync writes this, and only to true when a search
        /// returns no accounts.
        /// </summary>
        private bool hasNoResults;
        private SearchParameters searchParameters;

        public bool HasNoResults
        {
            get => hasNoResults;
            set => SetProperty(ref hasNoResults, value);
        }

        private ObservableCollection<Account> accounts;
        public ObservableCollection<Account> Accounts
        {
            get => accounts;
            set => SetProperty(ref accounts, value);
        }
        private ObservableCollection<Account> filteredAccounts;
        public ObservableCollection<Account> FilteredAccounts
        {
            get => filteredAccounts;
            set => SetProperty(ref filteredAccounts, value);
        }

        public ICommand SelectAccountCommand => new Command<Account>(async (item) => await SelectAccount(item));
        public ICommand FilterAccountsCommand => new Command(async () => await FilterAccounts());

        public AccountsViewModel(IAccountService accountService)
        {
            this.accountService = accountService;
            Title = "Locations";
        }

        async System.Threading.Tasks.Task SelectAccount(Account account)
        {
            await this.NavigationService.NavigateToAsync<AccountViewModel>(account);
        }

        public override async System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            if (navigationData is SearchParameters)
            {
                IsBusy = true;

                searchParameters = (SearchParameters)navigationData;

                try
                {
                    var accountsResult = await accountService.SearchAccounts(searchParameters);

                    // An empty result is still assigned below, so the lists show as empty rather
                    // than keeping an earlier result.
                    if (!accountsResult.Any())
                    {
                        HasNoResults = true;
                    }

                    Accounts = accountsResult.ToObservableCollection();
                    // Runs after Accounts is assigned because the filter reads from Accounts.
                    UpdateAccountFilter(searchParameters.Filter);
                }
                catch (Exception ex)
                {
                    // On failure, Accounts and FilteredAccounts keep whatever they held before,
                    // and the busy flag is still cleared below.
                    Crashes.TrackError(ex);
                    await UserDialogs.Instance.AlertAsync("Unable to load accounts at this time.");
                }

                IsBusy = false;
            }
        }

        /// <summary>
        /// Maps the enum to the tri-state filter: OnSite gives true, Store gives false, and any
        /// other value gives null, which shows every account.
        /// </summary>
        void UpdateAccountFilter(SearchFilter filter)
        {
            switch (filter)
            {
                case SearchFilter.OnSite:
                    UpdateAccountFilter(true);
                    break;
                case SearchFilter.Store:
                    UpdateAccountFilter(false);
                    break;
                default:
                    UpdateAccountFilter(null);
                    break;
            }
        }

        /// <summary>
        /// For example, with three accounts of which two are on-site, true keeps those two and sets
        /// the title "Restaurants &amp; Bars", while false keeps one and sets "Stores". Null
        /// assigns the same collection instance as Accounts, not a copy. Each non-null call builds
        /// a new collection.
        /// </summary>
        void UpdateAccountFilter(bool? onsite)
        {
            if (onsite == null)
            {
                FilteredAccounts = Accounts;
                Title = "All Locations";
                return;
            }
            Title = onsite.Value ? "Restaurants & Bars" : "Stores";
            // Accounts is null until a search has loaded, and then so is the filtered list.
            FilteredAccounts = Accounts?.Where(p => p.OnSite == onsite.Value).ToObservableCollection();
        }

        /// <summary>
        /// The result is matched against the exact button labels, so changing a label here needs
        /// the matching comparison changed too. "All Locations", like any result other than the
        /// three compared strings, falls through to show all accounts.
        /// </summary>
        async System.Threading.Tasks.Task FilterAccounts()
        {
            var actionResult = await UserDialogs.Instance.ActionSheetAsync("Filter", "Cancel", "All Locations", null, "Restaurant/Bar", "Store");
            if (actionResult == "Restaurant/Bar")
            {
                UpdateAccountFilter(true);
            } else if (actionResult == "Store")
            {
                UpdateAccountFilter(false);
            }
            else if (actionResult == "Cancel")
            {
                // Cancel leaves the current filter and title as they are.
                return;
            }
            else
            {
                UpdateAccountFilter(null);
            }
        }
    }
}

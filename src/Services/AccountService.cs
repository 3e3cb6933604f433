using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Renbevel.Mobile.Entities;
using Renbevel.Mobile.Interfaces;

namespace Renbevel.Mobile.Services
{
    public class AccountService : IAccountService
    {
        /// <summary>
        /// The API answers with the accounts that carry the queried product, nearest to the point
        /// first; the filter is applied by the caller.
        /// </summary>
        public Task<IEnumerable<Account>> SearchAccounts(SearchParameters searchParameters)
        {
            var query = string.Format(CultureInfo.InvariantCulture, "/accounts/search?query={0}&latitude={1}&longitude={2}",
                Uri.EscapeDataString(searchParameters.Query), searchParameters.Latitude, searchParameters.Longitude);
            return RequestProvider.GetAsync<IEnumerable<Account>>(query);
        }
    }
}

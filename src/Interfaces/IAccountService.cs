/*
 * Contract for asynchronously finding the accounts that match search parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renbevel.Mobile.Entities;

namespace Renbevel.Mobile.Interfaces
{
    public interface IAccountService
    {
        Task<IEnumerable<Account>> SearchAccounts(SearchParameters searchParameters);
    }
}

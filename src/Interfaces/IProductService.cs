/*
 * Contract for asynchronously reading product types, and the products of one type or one account.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renbevel.Mobile.Entities;

namespace Renbevel.Mobile.Interfaces
{
    public interface IProductService
    {
        Task<IEnumerable<ProductType>> GetProductTypes();

        Task<IEnumerable<Product>> GetByType(string type);

        Task<IEnumerable<Product>> GetByAccount(string accountId);
    }
}

/*
 * Reads product data through RequestProvider, with each method mapped to one relative API path.
 * Each argument is URI-escaped before it is placed in the path or query. For example, the type
 * "Pipe & Fittings" becomes type=Pipe%20%26%20Fittings, so spaces and ampersands keep the URL
 * intact.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renbevel.Mobile.Entities;
using Renbevel.Mobile.Interfaces;

namespace Renbevel.Mobile.Services
{
    public class ProductService : IProductService
    {
        public Task<IEnumerable<ProductType>> GetProductTypes()
        {
            return RequestProvider.GetAsync<IEnumerable<ProductType>>("/products/types");
        }

        public Task<IEnumerable<Product>> GetByType(string type)
        {
            return RequestProvider.GetAsync<IEnumerable<Product>>($"/products?type={Uri.EscapeDataString(type)}");
        }

        public Task<IEnumerable<Product>> GetByAccount(string accountId)
        {
            return RequestProvider.GetAsync<IEnumerable<Product>>($"/accounts/{Uri.EscapeDataString(accountId)}/products");
        }
    }
}

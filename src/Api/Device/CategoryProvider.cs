/*
 * Fetches the category tree from the API client and blocks on the task's Result, so GetCategories
 * hands back the deserialized categories synchronously.
 */
using System.Collections.Generic;
using App.BookDetail;
using App.Publishing;
using Elsaria.Core.Domain.Catalog;

namespace Api.Device
{
    internal sealed class CategoryProvider : ICategoryProvider
    {
        private readonly IApiClient _api;
        public CategoryProvider(IApiClient api)
        {
            _api = api;
        }

        public IEnumerable<Category> GetCategories()
        {
            return _api.GetCategoryTree<IEnumerable<Category>>().Result;
        }
       
    }

}

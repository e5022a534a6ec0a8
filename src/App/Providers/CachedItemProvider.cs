/*
 * Caches the shelf list from the API in static fields shared by all instances, fetching again only
 * when nothing is cached yet or a different count is asked for.
 */
using System.Collections.Generic;
using App.BookDetail;
using App.Configuration;

namespace App.Providers
{
    internal sealed class CachedItemProvider : ICachedItemProvider
    {
        private IApiClient _api;
        private static IEnumerable<CategoryShelf> _cachedItems;
        private static int _cachedCount;
        public CachedItemProvider(IApiClient api)
        {
            _api = api;
        }

        public IEnumerable<CategoryShelf> GetCachedItems(int count)
        {
            if (_cachedItems == null || _cachedCount != count)
            {
                // Page 1 is always requested; asking for 10 and then 20 fetches twice, while
                // asking for 10 twice reuses the first result.
                _cachedItems = _api.GetVitrin<IEnumerable<CategoryShelf>>(1, count).Result;
                _cachedCount = count;
            }
            return _cachedItems;
        }
    }
}

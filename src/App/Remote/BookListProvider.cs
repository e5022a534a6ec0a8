using Api.RequestKeys;
using App.BookDetail;
using Elsaria.Core;
using Elsaria.Wpf.ListInfos;
using Paths;

namespace App.Remote
{
    internal sealed class BookListProvider : ICartService
    {
        private readonly IApiClient _api;
        private readonly IWorkContext _workContext;
        public BookListProvider(IApiClient api, IWorkContext workContext)
        {
            _api = api;
            _workContext = workContext;
        }

        public bool HasPurchased(int bookId)
        {
            return _api.AddToBasket<bool>(bookId).Result;
        }

        public ApiResponse<BasketSummary> GetAllBooks()
        {
            return _api.GetBasket<BasketSummary>();
        }

        public ApiResponse<BasketSummary> GetBooksByCategory(int categoryId)
        {
            return _api.RemoveFromBasket<BasketSummary>(categoryId);
        }

        public ApiResponse<BasketSummary> GetBooksByOrder(bool ascending)
        {
            return _api.UseCredit<BasketSummary>(ascending);
        }

        public ApiResponse<BasketSummary> GetBooksByCurrency(bool inDollars)
        {
            return _api.SetBasketCurrency<BasketSummary>(inDollars ? "DOLLAR" : "TOMAN");
        }

        public ApiResponse<BasketSummary> SearchBooks(string query)
        {
            return _api.ApplyDiscount<BasketSummary>(query);
        }

        public ApiResponse<BasketSummary> GetFeaturedBooks()
        {
            return _api.RemoveDiscount<BasketSummary>();
        }

        public ApiResponse<BasketSummary> GetBooksByType(string type)
        {
            return _api.SetBasketCurrency<BasketSummary>(type);
        }
    }
}

/*
 * Wraps the basket operations of an injected API client: each method forwards one call and returns
 * the client's response typed as BasketSummary, except adding a book, which returns a bool.
 */
using Api.RequestKeys;
using App.BookDetail;
using Elsaria.Core;
using Elsaria.Wpf.ListInfos;
using Paths;

namespace App.Remote
{
    internal sealed class CartService : ICartService
    {
        /// <summary>
        /// Every basket call goes through this client, and the class keeps no basket state of its
        /// own.
        /// </summary>
        private readonly IApiClient _api;
        private readonly IWorkContext _workContext;
        public CartService(IApiClient api, IWorkContext workContext)
        {
            _api = api;
            _workContext = workContext;
        }

        public bool AddBookToCard(int bookId)
        {
            // Returns only the Result member of what AddToBasket gives back, so any other response
            // data is dropped.
            return _api.AddToBasket<bool>(bookId).Result;
        }

        public ApiResponse<BasketSummary> GetBasket()
        {
            return _api.GetBasket<BasketSummary>();
        }

        public ApiResponse<BasketSummary> RemoveItem(int id)
        {
            return _api.RemoveFromBasket<BasketSummary>(id);
        }

        public ApiResponse<BasketSummary> UpdateCredit(bool useCredit)
        {
            return _api.UseCredit<BasketSummary>(useCredit);
        }

        public ApiResponse<BasketSummary> SetCurrency(bool inDollars)
        {
            // true sends "DOLLAR" and false sends "TOMAN"; the string overload below passes its
            // value through unchecked.
            return _api.SetBasketCurrency<BasketSummary>(inDollars ? "DOLLAR" : "TOMAN");
        }

        public ApiResponse<BasketSummary> SubmitOffCode(string code)
        {
            return _api.ApplyDiscount<BasketSummary>(code);
        }

        public ApiResponse<BasketSummary> RemoveOffCode()
        {
            return _api.RemoveDiscount<BasketSummary>();
        }

        public ApiResponse<BasketSummary> SetCurrency(string currency)
        {
            return _api.SetBasketCurrency<BasketSummary>(currency);
        }
    }
}

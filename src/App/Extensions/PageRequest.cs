/*
 * Carries the inputs for fetching one page of a book list: method name, parameter, page and order.
 */
using Elsaria.Core.Domain.Catalog;

namespace App.Extensions
{
    internal sealed class PageRequest
    {
        public string MethodName { get; set; }

        public object Parameter { get; set; }

        public int CurrentPage { get; set; }

        public ListOrderTypes OrderType { get; set; }
    }
}

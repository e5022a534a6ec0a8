/*
 * Data holder describing one book in a basket: its id, title, two price strings, publisher,
 * author, image path and a gift email.
 */
using App.Messaging;

namespace Elsaria.Core.Domain.Checkout
{
    public sealed class BasketItem : BaseEntity
    {
        public int BookId { get; set; }

        public string Title { get; set; }

        public string Price { get; set; }

        public string PriceAsDollor { get; set; }

        public string Publisher { get; set; }

        public string Author { get; set; }

        public string ImagePath { get; set; }

        public string GiftEmail { get; set; }
    }
}

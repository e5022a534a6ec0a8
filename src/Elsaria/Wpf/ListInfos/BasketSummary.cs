/*
 * Data holder for a basket's costs, credit use, discount details and payment amount, together with
 * the list of items it contains.
 */
using System.Collections.Generic;
using Elsaria.Core.Domain.Checkout;
using App.Messaging;

namespace Elsaria.Wpf.ListInfos
{
    public sealed class BasketSummary : BaseEntity
    {
        /// <summary>
        /// Items starts as an empty list so callers can add to it without a null check, though the
        /// setter can still replace it with null.
        /// </summary>
        public BasketSummary()
        {
            Items = new List<BasketItem>();
        }


        public string Currency { get; set; }

        public double TotalCost { get; set; }

        public double BasketCost { get; set; }

        public bool UseCredit { get; set; }

        public double UserCreditByUnit { get; set; }

        public double UserCredit { get; set; }

        public double CreditAmount { get; set; }

        public double CreditAmountByUnit { get; set; }

        public double PaymentAmount { get; set; }

        public double DiscountAmount { get; set; }

        public string DiscountCardId { get; set; }

        public string DiscountCode { get; set; }

        public double GiftCreditAmount { get; set; }

        public ICollection<BasketItem> Items { get; set; }
    }
}

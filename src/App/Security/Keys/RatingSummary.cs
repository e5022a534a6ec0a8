/*
 * Sums up ratings: the average, the count of rates, and whether the user rated.
 */
namespace App.Security.Keys
{
    using App.Messaging;

    public sealed class RatingSummary : BaseEntity
    {
        public double Average { get; set; }
        public bool UserRated { get; set; }
        public int RatesCount { get; set; }
    }
}

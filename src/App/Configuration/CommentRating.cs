/*
 * Pairs a comment with the rate given alongside it.
 */
namespace App.Configuration
{
    using Elsaria.Core.Domain.Catalog;

    public sealed class CommentRating
    {
        public Comment Comment { get; set; }
        public int Rate { get; set; }
    }
}

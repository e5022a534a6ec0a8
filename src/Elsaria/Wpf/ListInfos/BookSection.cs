/*
 * A titled list section of books, with a target and a category id.
 */
namespace Elsaria.Wpf.ListInfos
{
    using Elsaria.Core.Domain.Catalog;
    using System.Collections.Generic;

    public sealed class BookSection
    {
        public BookSection()
        { 
            this.Books = new List<BookBrief>();
        }
        public string Title { get; set; }
        public string Target { get; set; }
        public int CategoryId { get; set; }
        /// <summary>
        /// Only the "books.custom" target has no more to show; any other target, null included,
        /// does.
        /// </summary>
        public bool HasMore { get { return this.Target != "books.custom"; } }
        /// <summary>
        /// True when HasMore holds and the target is not "books.category", so neither custom nor
        /// category.
        /// </summary>
        public bool IsAnonymouse { get { return HasMore && Target != "books.category"; } }
        public ICollection<BookBrief> Books { get; set; }
    }
}

/*
 * A node in a category tree with a title, an optional parent given both by id and by reference, an
 * optional book count, and child categories.
 */
namespace Elsaria.Core.Domain.Catalog
{
    using App.Messaging;
    using System;
    using System.Collections.Generic;

    public sealed class Category : BaseEntity
    {
        public Category()
        {
            // Starts empty, so a leaf has an empty child list rather than null.
            this.SubCategories = new List<Category>();
        }

        public string Title { get; set; }
        public Nullable<int> ParentId { get; set; }
        public Category Parent { get; set; }
        public Nullable<int> BooksCount { get; set; }
        public IEnumerable<Category> SubCategories { get; set; }
    }
}

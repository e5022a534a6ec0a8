/*
 * Display data for one category shelf, with its category, title, image, order, target and view,
 * and the books it shows.
 */
namespace App.Configuration
{
    using Elsaria.Core.Domain.Catalog;
    using System;
    using System.Collections.Generic;

    public sealed class CategoryShelf
    {
        public CategoryShelf()
        { 
            // Starts with an empty list so books can be added without a null check.
            this.Books = new List<BookBrief>();
        }
        public string Type { get; set; }
        public int CategoryId { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public int Order { get; set; }
        public string Target { get; set; }
        public string View { get; set; }
        public ICollection<BookBrief> Books { get; set; }
    }
}

/*
 * Shortens text for display and matches a book brief to its local record by copying the brief's
 * values onto that record.
 */
namespace App.Security.Keys
{
    using Elsaria.Core.Domain.Catalog;
    using Elsaria.Core.Domain.Local;
    using System;

    internal static class StringExtensions
    {
        public static string Truncate(this string source, int length = 35)
        {
            // Only text longer than the limit is cut. For example, 40 characters with the default
            // 35 become 35 characters plus "...", 38 in all.
            if (source.Length > length)
                source = String.Format("{0}...", source.Substring(0, length));
            return source;
        }

        /// <summary>
        /// The library's record of the book, carrying the brief's values; a new record when the library has none.
        /// </summary>
        public static LocalBook FindLocalBook(System.Collections.Generic.IList<LocalBook> books, BookBrief book)
        {
            // The brief itself is used if it already is a LocalBook, else the first list entry
            // with the same Id, else a new record.
            LocalBook localBook = book as LocalBook ?? System.Linq.Enumerable.FirstOrDefault(books, b => b.Id == book.Id) ?? new LocalBook();
            // The copy is skipped when the brief is the record itself; otherwise every writable
            // BookBrief property is copied over.
            if (!ReferenceEquals(localBook, book))
                foreach (var property in typeof(BookBrief).GetProperties())
                    if (property.CanWrite)
                        property.SetValue(localBook, property.GetValue(book));
            return localBook;
        }
    }
}

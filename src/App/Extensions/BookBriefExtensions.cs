/*
 * Checks whether a book has a file on disk by resolving the book service through the service
 * locator on every call and treating a non-null path as present.
 */
using Commanding;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Services;

namespace App.Extensions
{
    internal static class BookBriefExtensions
    {
        /// <summary>
        /// True when either the original or the sample path resolves; with isSample false, both
        /// lookups return null unless the book id is in the downloaded id set.
        /// </summary>
        public static bool HasAnyLocalFile(this BookBrief book, bool isSample = false)
        {
            var bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
            var originalPath = bookService.GetOriginalBookPath(book.Id, isSample);
            var samplePath = bookService.GetSampleBookPath(book.Id, isSample);
            return originalPath != null || samplePath != null;
        }

        public static bool HasOriginalFile(this BookBrief book, bool isSample = false)
        {
            var bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
            var originalPath = bookService.GetOriginalBookPath(book.Id, isSample);
            return originalPath != null;
        }

        public static bool HasSampleFile(this BookBrief book, bool isSample = false)
        {
            var bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
            var samplePath = bookService.GetSampleBookPath(book.Id, isSample);
            return samplePath != null;
        }
    }
}

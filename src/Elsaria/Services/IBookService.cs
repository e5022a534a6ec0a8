using System.Collections.Generic;
using Api.RequestKeys;
using App.Publishing;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Core.Domain.Local;

namespace Elsaria.Services
{
    /// <summary>
    /// Books from the store API and the local library.
    /// </summary>
    public interface IBookService
    {
        int GetBookCount();
        string GetDownloadUrl(int id);
        string GetOriginalBookPath(int id, bool isSample = false);
        string GetSampleBookPath(int id, bool isSample = false);
        BookDetails GetBookDetails(int id);
        ApiResponse<IEnumerable<Comment>> GetBookComments(int id, int page, int pageSize);
        ApiResponse<IEnumerable<BookBrief>> GetCategoryBooks(int categoryId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price);
        ApiResponse<IEnumerable<BookBrief>> GetAlsoBought(int bookId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price);
        ApiResponse<IEnumerable<BookBrief>> GetPublisherBooks(int publisherId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price);
        ApiResponse<IEnumerable<BookBrief>> SearchBooks(string q, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price);
        ApiResponse<IEnumerable<BookBrief>> GetBooksByMethod(string methodName, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price);
        ApiResponse<IEnumerable<BookBrief>> SearchLocalLibrary(string q, int page, int pageSize);
        ApiResponse<IEnumerable<BookBrief>> GetLocalBooksByType(LibraryType libraryType, int page, int pageSize);
        ApiResponse<IEnumerable<BookBrief>> GetFavoriteBooks(int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price);
        ApiResponse<IEnumerable<BookBrief>> GetAuthorBooks(int authorId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price);
        bool RequestBook(string bookName, string authorName, string publisherName);
        bool SyncBookProgress(LocalBook book);
        bool SetFavorite(int id, bool favorite);
        bool SetBookRate(int id, int rate);
        bool AddComment(int bookId, string body);
        bool EditComment(int commentId, string body);
        bool DeleteComment(int commentId);
        bool DeleteBook(int id);
        void UpdateBook(LocalBook book, bool sync);
        void DeleteDownloadedBook(BookBrief book);
        void DeletAll();
    }
}

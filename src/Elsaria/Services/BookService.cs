using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Api.RequestKeys;
using App.BookDetail;
using App.Configuration;
using App.Extensions;
using App.Publishing.Talvotia;
using App.Remote;
using Elsaria.Core;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Core.Domain.Local;
using Paths;
namespace Elsaria.Services
{
    public sealed class BookService : IBookService
    {
        private readonly IApiClient _api;
        private readonly IRepository<LocalBook> _bookRepository;
        private readonly IWorkContext _workContext;
        private readonly ISettingService _settingService;
        public BookService(IRepository<LocalBook> bookRepository, IApiClient api, IWorkContext workContext, ISettingService settingService)
        {
            _bookRepository = bookRepository;
            _api = api;
            _workContext = workContext;
            _settingService = settingService;
        }

        public int GetBookCount()
        {
            return _api.GetBookCount<int>().Result;
        }

        public string GetBookSummary(int id)
        {
            return _api.GetBookSummary<string>(id).Result;
        }

        public string GetOriginalBookPath(int id, bool isSample = false)
        {
            if (!isSample && !_workContext.LocalData.DownloadedIds.Contains(id))
                return null;
            var path = Path.Combine(StoragePaths.OrginalBookPath, $"{id}.ff");
            return File.Exists(path) ? path : null;
        }

        public string GetSampleBookPath(int id, bool isSample = false)
        {
            if (!isSample && !_workContext.LocalData.DownloadedIds.Contains(id))
                return null;
            var path = Path.Combine(StoragePaths.SampleBookPath, $"{id}.ff");
            return File.Exists(path) ? path : null;
        }

        public bool IsBookAvailable(int id)
        {
            return _api.IsBookAvailable<bool>(id).Result;
        }

        public BookDetail2 GetBookDetails(int id)
        {
            var book = _api.GetBookDetails<BookDetail2>(id).Result;
            book.TableOfContent = _api.GetTableOfContents<IEnumerable<ChapterEntry>>(id).Result.ToList();
            return book;
        }

        public ApiResponse<IEnumerable<Comment>> GetBookComments(int id, int page, int pageSize)
        {
            return _api.GetBookComments<IEnumerable<Comment>>(id, page, pageSize);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetCategoryBooks(int categoryId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetCategoryBooks<IEnumerable<BookBrief>>(categoryId, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetNewestBooks(int categoryId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetNewestBooks<IEnumerable<BookBrief>>(categoryId, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetPopularBooks(int categoryId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetPopularBooks<IEnumerable<BookBrief>>(categoryId, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> SearchBooks(string q, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.SearchBooks<IEnumerable<BookBrief>>(q, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> SearchBooksByTerm(string term, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.SearchBooksByTerm<IEnumerable<BookBrief>>(term, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> SearchLocalLibrary(string q, int page, int pageSize)
        {
            if (!_workContext.UserLoggedIn) throw new DiagnosticException("");
            var resultBooks = _workContext.LocalData.Books.Where(b => _workContext.LocalData.LibraryIds.Contains(b.Id) && (b.Title.Contains(q) || (b.Author != null && b.Author.Contains(q)) || (b.Translator != null && b.Translator.Contains(q)) || (b.Publisher != null && b.Publisher.Contains(q)))).OrderByDescending(b => b.LastModificationDateTime);
            return new ApiResponse<IEnumerable<BookBrief>>
            {
                ResultsCount = resultBooks.Count(),
                Result = resultBooks.Skip((page - 1) * pageSize).Take(pageSize)
            };
        }

        public ApiResponse<IEnumerable<BookBrief>> GetLocalBooksByType(LibraryType libraryType, int page, int pageSize)
        {
            IEnumerable<BookBrief> resultBooks = null;
            switch (libraryType)
            {
                case LibraryType.Downloaded:
                    resultBooks = _workContext.LocalData.Books.Where(b => _workContext.LocalData.LibraryIds.Contains(b.Id) || _workContext.LocalData.DownloadedIds.Contains(b.Id)).OrderByDescending(b => b.LastModificationDateTime);
                    break;
                case LibraryType.Downloading:
                    resultBooks = _workContext.LocalData.Books.Where(b => b.Reading && (_workContext.LocalData.LibraryIds.Contains(b.Id) || _workContext.LocalData.DownloadedIds.Contains(b.Id))).OrderByDescending(b => b.LastOpenDateTime);
                    break;
                case LibraryType.Downloaded_Books:
                    resultBooks = _workContext.LocalData.Books.Where(b => _workContext.LocalData.DownloadedIds.Contains(b.Id) && b.HasAnyLocalFile(false)).OrderByDescending(b => b.LastModificationDateTime);
                    break;
                case LibraryType.ReadingLibrary:
                    resultBooks = _workContext.LocalData.Books.Where(b => _workContext.LocalData.LibraryIds.Contains(b.Id) && b.Read).OrderByDescending(b => b.LastOpenDateTime);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(libraryType), libraryType, null);
            }
            return new ApiResponse<IEnumerable<BookBrief>>
            {
                ResultsCount = resultBooks.Count(),
                Result = resultBooks.Skip((page - 1) * pageSize).Take(pageSize)
            };
        }

        public ApiResponse<IEnumerable<BookBrief>> GetTopBooks(int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetTopBooks<IEnumerable<BookBrief>>(page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetBooksByTag(int tagId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetBooksByTag<IEnumerable<BookBrief>>(tagId, page, pageSize, sort);
        }

        public bool SaveBookNote(string token, string url, string note)
        {
            return _api.SaveBookNote<bool>(token, url, note).Result;
        }

        public bool SyncBookProgress(LocalBook book)
        {
            return _api.SyncBookProgress<bool>(book.Id, book.Reading, book.Read, book.ReadPosition).Result;
        }
    }
}

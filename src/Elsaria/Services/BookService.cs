/*
 * Combines remote catalogue calls with the locally held book list. Single-value remote calls block
 * on the API task's Result, and the paged remote lists return the ApiResponse unchanged. Local
 * queries filter the work context's books by the library and downloaded id sets, count all
 * matches, and then page them. UpdateBook and the delete methods keep the in-memory list, the book
 * repository and the id settings saved through the setting service in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Api.RequestKeys;
using App.BookDetail;
using App.Configuration;
using App.Extensions;
using App.Publishing;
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
            return _api.GetAllBooksCount<int>().Result;
        }

        public string GetDownloadUrl(int id)
        {
            return _api.DownloadBook<string>(id).Result;
        }

        /// <summary>
        /// Returns null unless the id is in the downloaded set, a check that isSample true skips,
        /// and then returns null unless the file exists in the original-books folder.
        /// </summary>
        public string GetOriginalBookPath(int id, bool isSample = false)
        {
            if (!isSample && !_workContext.LocalData.DownloadedIds.Contains(id))
                return null;
            var path = Path.Combine(StoragePaths.OrginalBookPath, $"{id}.ff");
            return File.Exists(path) ? path : null;
        }

        /// <summary>
        /// Same rules as the original path but in the sample folder; both use the id as the file
        /// name, so id 42 gives 42.ff.
        /// </summary>
        public string GetSampleBookPath(int id, bool isSample = false)
        {
            if (!isSample && !_workContext.LocalData.DownloadedIds.Contains(id))
                return null;
            var path = Path.Combine(StoragePaths.SampleBookPath, $"{id}.ff");
            return File.Exists(path) ? path : null;
        }

        public BookDetails GetBookDetails(int id)
        {
            // Details and table of contents are two separate requests, and the contents list
            // replaces whatever the details response carried.
            var book = _api.GetBookDetails<BookDetails>(id).Result;
            book.TableOfContent = _api.GetTableOfContents<IEnumerable<ChapterEntry>>(id).Result.ToList();
            return book;
        }

        public ApiResponse<IEnumerable<Comment>> GetBookComments(int id, int page, int pageSize)
        {
            return _api.GetComments<IEnumerable<Comment>>(id, page, pageSize);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetCategoryBooks(int categoryId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetCategoryBooks<IEnumerable<BookBrief>>(categoryId, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetAlsoBought(int bookId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetAlsoBought<IEnumerable<BookBrief>>(bookId, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetPublisherBooks(int publisherId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetPublisherBooks<IEnumerable<BookBrief>>(publisherId, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> SearchBooks(string q, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.SearchBooks<IEnumerable<BookBrief>>(q, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetBooksByMethod(string methodName, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetBooksByMethod<IEnumerable<BookBrief>>(methodName, page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> SearchLocalLibrary(string q, int page, int pageSize)
        {
            // Requires a logged-in user. Matches are books in the library id set whose title
            // contains q, or whose author, translator or publisher does, skipping those fields
            // when null; string.Contains is ordinal and case-sensitive.
            if (!_workContext.UserLoggedIn) throw new DiagnosticException("");
            var resultBooks = _workContext.LocalData.Books.Where(b => _workContext.LocalData.LibraryIds.Contains(b.Id) && (b.Title.Contains(q) || (b.Author != null && b.Author.Contains(q)) || (b.Translator != null && b.Translator.Contains(q)) || (b.Publisher != null && b.Publisher.Contains(q)))).OrderByDescending(b => b.LastModificationDateTime);
            // The count covers all matches before paging. Pages start at 1, so page 2 with
            // pageSize 10 skips 10 and takes the next 10; Result stays lazy and runs the query
            // again when read.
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
                // Books in either the library or the downloaded set, newest modification first.
                case LibraryType.Downloaded:
                    resultBooks = _workContext.LocalData.Books.Where(b => _workContext.LocalData.LibraryIds.Contains(b.Id) || _workContext.LocalData.DownloadedIds.Contains(b.Id)).OrderByDescending(b => b.LastModificationDateTime);
                    break;
                // The same sets narrowed to books flagged Reading, most recently opened first.
                case LibraryType.Downloading:
                    resultBooks = _workContext.LocalData.Books.Where(b => b.Reading && (_workContext.LocalData.LibraryIds.Contains(b.Id) || _workContext.LocalData.DownloadedIds.Contains(b.Id))).OrderByDescending(b => b.LastOpenDateTime);
                    break;
                // Needs a downloaded id and a file on disk; passing false keeps the downloaded-set
                // check inside the path lookups.
                case LibraryType.Downloaded_Books:
                    resultBooks = _workContext.LocalData.Books.Where(b => _workContext.LocalData.DownloadedIds.Contains(b.Id) && b.HasAnyLocalFile(false)).OrderByDescending(b => b.LastModificationDateTime);
                    break;
                // Library books flagged Read, most recently opened first.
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

        public ApiResponse<IEnumerable<BookBrief>> GetFavoriteBooks(int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetFavoriteBooks<IEnumerable<BookBrief>>(page, pageSize, sort);
        }

        public ApiResponse<IEnumerable<BookBrief>> GetAuthorBooks(int authorId, int page, int pageSize, ListOrderTypes sort = ListOrderTypes.Price)
        {
            return _api.GetAuthorBooks<IEnumerable<BookBrief>>(authorId, page, pageSize, sort);
        }

        public bool RequestBook(string bookName, string authorName, string publisherName)
        {
            return _api.RequestBook<bool>(bookName, authorName, publisherName).Result;
        }

        public bool SyncBookProgress(LocalBook book)
        {
            return _api.SetBookStatus<bool>(book.Id, book.Reading, book.Read, book.ReadPosition).Result;
        }

        public bool SetFavorite(int id, bool favorite)
        {
            return _api.SetFavorite<bool>(id, favorite).Result;
        }

        public bool SetBookRate(int id, int rate)
        {
            return _api.SetBookRate<bool>(id, rate).Result;
        }

        public bool AddComment(int bookId, string body)
        {
            return _api.AddComment<bool>(bookId, body).Result;
        }

        public bool EditComment(int commentId, string body)
        {
            return _api.EditComment<bool>(commentId, body).Result;
        }

        public bool DeleteComment(int commentId)
        {
            return _api.DeleteComment<bool>(commentId).Result;
        }

        public bool DeleteBook(int id)
        {
            // The id leaves the library set, and the set is saved, only after the server confirms;
            // a false result leaves local state as it was.
            var result = _api.DeleteBook<bool>(id).Result;
            if (result)
            {
                _workContext.LocalData.LibraryIds.Remove(id);
                _settingService.SaveSetting(SettingType.LibraryIds, _workContext.LocalData.LibraryIds);
            }
            return result;
        }

        /// <summary>
        /// Stamps the modification time, optionally pushes progress to the server, then inserts or
        /// replaces the book in both the in-memory list and the repository.
        /// </summary>
        public void UpdateBook(LocalBook book, bool sync)
        {
            book.LastModificationDateTime = DateTime.Now;
            if (sync)
            {
                try
                {
                    // Short-circuit evaluation skips SyncBookProgress when no user is logged in,
                    // so Synced is true only when logged in and the server accepted the status.
                    book.Synced = _workContext.UserLoggedIn && SyncBookProgress(book);
                }
                catch (Exception)
                {
                    // Any sync failure marks the book unsynced instead of aborting the save, which
                    // lets RefreshLibrary push it again later.
                    book.Synced = false;
                }
            }
            var books = _workContext.LocalData.Books;
            // A missing id makes FirstOrDefault return null, whose index is -1 when the list holds
            // no null entry, so the book is appended; otherwise the stored entry is replaced by
            // this instance.
            var index = books.IndexOf(books.FirstOrDefault(b => b.Id == book.Id));
            if (index < 0) books.Add(book);
            else books[index] = book;
            if (_bookRepository.Exists(book.Id)) _bookRepository.Update(book);
            else _bookRepository.Add(book);
        }

        public void DeleteDownloadedBook(BookBrief book)
        {
            // Removes both the original and sample files when present, without the downloaded-set
            // check the path getters apply, then drops the id and saves the set.
            foreach (var path in new[] { Path.Combine(StoragePaths.OrginalBookPath, $"{book.Id}.ff"), Path.Combine(StoragePaths.SampleBookPath, $"{book.Id}.ff") })
                if (File.Exists(path)) File.Delete(path);
            _workContext.LocalData.DownloadedIds.Remove(book.Id);
            _settingService.SaveSetting(SettingType.DownloadedIds, _workContext.LocalData.DownloadedIds);
        }

        public void DeletAll()
        {
            // Iterates a copy of the list; files and downloaded ids go first, then the book list
            // and repository are emptied, and library ids are left for ClearSettings during
            // logout.
            foreach (var book in _workContext.LocalData.Books.ToList())
                DeleteDownloadedBook(book);
            _workContext.LocalData.Books.Clear();
            _bookRepository.Clear();
        }
    }
}

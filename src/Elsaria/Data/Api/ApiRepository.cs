/*
 * Turns each app-level request into a dictionary of keyed parameters, hands it to the injected
 * network service, and, except for the download call, reads named fields out of the JSON reply
 * under its output object. Every public method builds a dictionary whose method key names the
 * remote operation. Most of them delegate to one of a few private helpers that parse a boolean, an
 * integer, a book list, an arbitrary object or the basket. The generic T on each method is only
 * converted or cast at the end, so callers choose the result type and must pick one the parsed
 * value converts to. The only state kept is the network service given to the constructor, and no
 * results are cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Api.Methods;
using Api.RequestKeys;
using App.BookDetail;
using App.Configuration;
using App.Extensions;
using App.Publishing;
using AppServices;
using BannerPresentation;
using Elsaria.Core.Domain.Catalog;
using Commanding;
using Elsaria.Wpf.ListInfos;
using Newtonsoft.Json.Linq;

namespace Elsaria.Data.Api
{
    /// <summary>
    /// Implements IApiClient. Each public member makes exactly one SendData call, either directly
    /// or through a helper, so a caller that needs several operations makes several round trips.
    /// </summary>
    public sealed class ApiRepository : IApiClient
    {
        #region Implementation of IApiClient

        /// <summary>
        /// This is the only dependency and the only state the repository holds, and every request
        /// goes through it.
        /// </summary>
        private readonly INetworkService _networkService;
        /// <summary>
        /// Stores the service without a null check, so a null argument only shows up as a
        /// NullReferenceException on the first request.
        /// </summary>
        public ApiRepository(INetworkService networkService)
        {
            _networkService = networkService;
        }
        /// <summary>
        /// Sends the request, reads output.result as a boolean and converts it to T with
        /// Convert.ChangeType. bool.Parse accepts "True" or "true", so a JSON true, which JToken
        /// prints as "True", parses. T may be bool, string or a numeric type: true becomes 1 for
        /// int or "True" for string. If the output or result key is missing, the indexer yields
        /// null and the ToString call throws.
        /// </summary>
        private ApiResponse<T> PostDataResultBool<T>(IDictionary<string, object> properties)
        {
            var response = _networkService.SendData(properties);
            var result = bool.Parse(JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Result].ToString());
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(result, typeof(T)),
                Message = response.Message
            };
        }

        /// <summary>
        /// Follows the same flow as the boolean helper but reads the book-count field under output
        /// with int.Parse, so a reply of 42 gives 42 converted to T. A non-numeric value throws
        /// FormatException and an out-of-range value throws OverflowException.
        /// </summary>
        private ApiResponse<T> PostDataResultInt<T>(IDictionary<string, object> properties)
        {
            var response = _networkService.SendData(properties);
            var result = int.Parse(JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.BookCount].ToString());
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(result, typeof(T)),
                Message = response.Message
            };
        }
        /// <summary>
        /// Shared path for the book-list calls. It adds the selects entry naming bought and
        /// favorite to the caller's dictionary before sending, so callers must not already include
        /// that key, because Dictionary.Add throws on a duplicate. The books array is parsed into a
        /// List and then cast with as, so T must be a type a List of BookBrief can be assigned to,
        /// otherwise Result is null. ResultsCount comes from the separate count field as-is, not
        /// from the list length; for example "120" gives 120.
        /// </summary>
        private ApiResponse<T> PostDataResultBookBrief<T>(IDictionary<string, object> properties) where T : class, IEnumerable<BookBrief>
        {
            properties.Add(ApiRequestKeys.Selects, new string[] { "bought", "favorite" });
            var response = _networkService.SendData(properties);
            var jTokens = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Books].Children();
            var count = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Count].ToString();
            var bookBriefs = AppActions.ParseJArrayToBookBrief(this, jTokens).ToList();
            return new ApiResponse<T>()
            {
                Result = bookBriefs as T,
                ResultsCount = Convert.ToInt32(count),
                Message = response.Message
            };
        }
        /// <summary>
        /// Only the method key is sent, and the total comes back through the integer helper.
        /// </summary>
        public ApiResponse<T> GetAllBooksCount<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.AllBooksCount}
                };
            return PostDataResultInt<T>(properties);
        }

        /// <summary>
        /// Sends the three names unchanged and reports the boolean result field. Null names go into
        /// the dictionary as null values.
        /// </summary>
        public ApiResponse<T> RequestBook<T>(string bookName, string authorName, string publisherName)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.BookRequest},
                    {ApiRequestKeys.BookName, bookName},
                    {ApiRequestKeys.AuthorName, authorName},
                    {ApiRequestKeys.PublisherName, publisherName}
                };
            return PostDataResultBool<T>(properties);
        }


        //my books
        public ApiResponse<T> GetUserBooks<T>() where T : class, IEnumerable<BookBrief>
        {
            // Unlike the other book-list calls, no paging or sort keys are sent. The shared helper
            // still adds the selects entry and reads the count field.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.UserBooks}
                };
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> SearchBooks<T>(string term, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            // Paging values are sent as strings: offset goes under the page-number key and count
            // under the page-size key, so offset 2 and count 20 send "2" and "20".
            var properties = new Dictionary<string, object>
                {
                    {ApiRequestKeys.Method, ApiMethods.BookSearch},
                    {ApiRequestKeys.Keyword, term},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()}
                };
            // SetSortParams adds the keys for the chosen order, and its return value replaces the
            // dictionary. Any later addition, including the selects entry added by the helper,
            // therefore goes into the returned dictionary.
            properties = AppActions.SetSortParams(sortOrder, properties, this);

            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetAlsoBought<T>(int bookId, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            // Same shape as the search request, with the book id in place of the keyword.
            var properties = new Dictionary<string, object>
                {
                    {ApiRequestKeys.Method, ApiMethods.AlsoBought},
                    {ApiRequestKeys.BookId, bookId.ToString()},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()}
                };
            // Sorting must be applied before the helper is called, because the helper sends the
            // dictionary as soon as it has added the selects entry.
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetCategoryBooks<T>(int categoryId, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            // Same as the also-bought request except that the category id key picks the listing.
            var properties = new Dictionary<string, object>
                {
                    {ApiRequestKeys.Method, ApiMethods.CategoryBooks},
                    {ApiRequestKeys.CategoryId, categoryId.ToString()},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetPublisherBooks<T>(int publisherId, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            // Same as the category request, keyed by publisher id instead.
            var properties = new Dictionary<string, object>
                {
                    {ApiRequestKeys.Method, ApiMethods.PublisherBooks},
                    {ApiRequestKeys.PublisherId, publisherId.ToString()},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetAuthorBooks<T>(int authorId, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            // Same as the category request, keyed by author id instead.
            var properties = new Dictionary<string, object>
                {
                    {ApiRequestKeys.Method, ApiMethods.AuthorBooks},
                    {ApiRequestKeys.AuthorId, authorId.ToString()},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetBooksByMethod<T>(string methodName, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            // The remote operation name comes from the caller instead of an ApiMethods constant.
            // Any method whose reply has the output.books and output.count shape can be listed
            // here; a reply of another shape fails when the helper indexes those keys.
            var properties = new Dictionary<string, object>
                {
                    {ApiRequestKeys.Method, methodName},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetFavoriteBooks<T>(int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            // No id is sent, so the list is selected by the method key alone.
            var properties = new Dictionary<string, object>
                {
                    {ApiRequestKeys.Method, ApiMethods.GetFavorite},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> SetFavorite<T>(int bookId, bool value)
        {
            // The flag is sent as lowercase text: true.ToString() gives "True", which is lowered
            // to "true".
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.SetFavorite},
                    {ApiRequestKeys.BookId, bookId.ToString()},
                    {ApiRequestKeys.FavoriteValue, value.ToString().ToLower()},
                };
            return PostDataResultBool<T>(properties);
        }

        public ApiResponse<T> GetTableOfContents<T>(int bookId) where T : class, IEnumerable<ChapterEntry>
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.TableOfContent},
                    {ApiRequestKeys.BookId, bookId.ToString()}
                };
            // This call does not go through the book-list helper, so no selects entry is added and
            // no count is read.
            var response = _networkService.SendData(properties);
            // The table-of-contents token is passed whole, not through Children, to the parser.
            var jTokens = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.TableOfContent];
            // The parsed entries are copied into a List and cast with as, so T must accept a List
            // of ChapterEntry or Result is null.
            var tableOfContents = AppActions.ParseJArrayToTableOfContent(this, jTokens).ToList();
            return new ApiResponse<T>()
            {
                Result = tableOfContents as T,
                Message = response.Message
            };
        }

        /// <summary>
        /// Returns only the boolean result field. The basket contents are not read here, unlike the
        /// basket-region calls that return a BasketSummary.
        /// </summary>
        public ApiResponse<T> AddToBasket<T>(int bookId)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.AddToBasket},
                    {ApiRequestKeys.BookId, bookId.ToString()}
                };
            return PostDataResultBool<T>(properties);
        }

        public ApiResponse<T> GetCategoryTree<T>() where T : class, IEnumerable<Category>
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.GetCategoryTree}
                };
            var response = _networkService.SendData(properties);
            var jTokens = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.CategoriesTree].Children();
            // The tree's children go to ParseJArrayToCategory with null as its first argument, and
            // the result is not copied into a List. The hard cast through object below therefore
            // throws InvalidCastException unless the runtime type returned is T or derives from or
            // implements it.
            var categoryBriefs = AppActions.ParseJArrayToCategory(null, this, jTokens);
            return new ApiResponse<T>()
            {
                Result = (T)(object)categoryBriefs,
                Message = response.Message
            };
        }

        #region Comment
        public ApiResponse<T> GetComments<T>(int bookId, int offset, int count) where T : class, IEnumerable<Comment>
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.GetComments},
                    {ApiRequestKeys.BookId, bookId.ToString()},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()}
                };
            // Paged like the book lists but built inline, and no selects entry is sent. The book
            // id is also handed to ParseJArrayToComments along with the comment tokens.
            var response = _networkService.SendData(properties);
            var jTokens = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Comments].Children();
            // The comment total comes from output.count and becomes ResultsCount independently of
            // the page length; for example "37" gives 37.
            var commentsCount = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Count].ToString();
            var commentBriefs = AppActions.ParseJArrayToComments(bookId, jTokens, this).ToList();
            return new ApiResponse<T>()
            {
                Result = commentBriefs as T,
                ResultsCount = Convert.ToInt32(commentsCount),
                Message = response.Message
            };
        }

        /// <summary>
        /// Sends the message text unchanged, and the outcome is the boolean result field.
        /// </summary>
        public ApiResponse<T> AddComment<T>(int bookId, string message)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.AddComment},
                    {ApiRequestKeys.BookId, bookId.ToString()},
                    {ApiRequestKeys.CommentBody, message}
                };
            return PostDataResultBool<T>(properties);
        }

        /// <summary>
        /// Addresses the comment by its own id rather than by the book id.
        /// </summary>
        public ApiResponse<T> EditComment<T>(int commentId, string message)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.EditComment},
                    {ApiRequestKeys.CommentId, commentId.ToString()},
                    {ApiRequestKeys.CommentBody, message}
                };
            return PostDataResultBool<T>(properties);
        }

        /// <summary>
        /// Only the comment id is needed, and the outcome comes back through the boolean helper.
        /// </summary>
        public ApiResponse<T> DeleteComment<T>(int commentId)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.DeleteComment},
                    {ApiRequestKeys.CommentId, commentId.ToString()}
                };
            return PostDataResultBool<T>(properties);
        }

        /// <summary>
        /// The rate is sent as its decimal text with no range check here, so 4 becomes "4".
        /// </summary>
        public ApiResponse<T> SetBookRate<T>(int bookId, int rate)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.SetBookRate},
                    {ApiRequestKeys.BookId, bookId.ToString()},
                    {ApiRequestKeys.Rate, rate.ToString()}
                };
            return PostDataResultBool<T>(properties);
        }
        #endregion

        #region History

        public ApiResponse<T> SetBookStatus<T>(int bookId, bool reading, bool read, string lastPosition)
        {
            // The booleans are sent as "1" or "0" rather than as true/false text, so reading true
            // and read false send "1" and "0". lastPosition goes through unchanged.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.SetBookStatus},
                    {ApiRequestKeys.BookId, bookId.ToString()},
                    {ApiRequestKeys.Reading, (reading ? 1 : 0).ToString()},
                    {ApiRequestKeys.Read, (read ? 1 : 0).ToString()},
                    {ApiRequestKeys.LastPosition, lastPosition}
                };
            var response = _networkService.SendData(properties);
            // Parsed inline because the outcome is under output.status rather than output.result,
            // so the boolean helper cannot be reused. The conversion to T follows the same
            // Convert.ChangeType rule.
            var result = bool.Parse(JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Status].ToString());
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(result, typeof(T)),
                Message = response.Message
            };
        }

        #endregion

        public ApiResponse<T> DeleteBook<T>(int bookId)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.DeleteBook},
                    {ApiRequestKeys.BookId, bookId.ToString()}
                };
            // Reports success through the boolean result field, like the other single-action
            // calls.
            return PostDataResultBool<T>(properties);
        }


        #region credit
        public ApiResponse<T> GetCreditsList<T>() where T : class, IEnumerable<CreditPackage>
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.GetCreditsList}
                };
            var response = _networkService.SendData(properties);
            // The packages are under output.list. No count field is read, so ResultsCount is left
            // unset.
            var jTokens = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.List].Children();
            // The parsed packages are copied into a List and cast with as, so T must accept a List
            // of CreditPackage or Result is null.
            var creditInfos = AppActions.ParseJArrayToCredit(jTokens, this).ToList();
            return new ApiResponse<T>()
            {
                Result = creditInfos as T,
                Message = response.Message
            };
        }
        public ApiResponse<T> GetUserCredit<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.GetUserCredit}
                };
            var response = _networkService.SendData(properties);
            // Mirrors the integer helper but reads output.credit, so a credit of 500 yields 500
            // converted to T.
            var result = int.Parse(JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Credit].ToString());
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(result, typeof(T)),
                Message = response.Message
            };
        }
        #endregion
        public ApiResponse<T> SendMobileActivationCode<T>(string mobile)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.SendMobileActivationCode},
                    {ApiRequestKeys.Mobile, mobile}
                };
            var response = _networkService.SendData(properties);
            // SelectToken returns null when the mobile field is absent, and the ?. operator then
            // yields null. Convert.ChangeType passes null through for reference types such as
            // string but throws for value types.
            var mobilePhone = JObject.Parse(response.Result)[ApiResponseKeys.Output].SelectToken(ApiResponseKeys.Mobile)?.ToString();
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(mobilePhone, typeof(T)),
                Message = response.Message
            };
        }
        public ApiResponse<T> GetVitrin<T>(int offset, int count) where T : class, IEnumerable<CategoryShelf>
        {
            // The selects entry is put into the dictionary directly because this call does not use
            // the book-list helper.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.GetVitrin},
                    {ApiRequestKeys.PageNumber, offset.ToString()},
                    {ApiRequestKeys.PageSize, count.ToString()},
                    {ApiRequestKeys.Selects, new string[] { "bought", "favorite" }}
                };
            var response = _networkService.SendData(properties);
            // Both the shelves and their count sit one level deeper, under output.vitrin. The
            // shelf array is read from that object's result field.
            var jTokens = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Vitrin][ApiResponseKeys.Result].Children();
            var jShelvesCount = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Vitrin][ApiResponseKeys.ShelvesCount].ToString();
            // The shelves are copied into a List and cast with as to T, and the shelves-count
            // field becomes ResultsCount.
            var shelvesInfos = AppActions.ParseJArrayToShelf(jTokens, this).ToList();
            return new ApiResponse<T>()
            {
                Result = shelvesInfos as T,
                ResultsCount = Convert.ToInt32(jShelvesCount),
                Message = response.Message
            };
        }

        public ApiResponse<T> DownloadBook<T>(int bookId)
        {
            var properties = new Dictionary<string, object>
                {
                    {ApiRequestKeys.Method, ApiMethods.BookDownload},
                    {ApiRequestKeys.BookId, bookId.ToString()}
                };
            // The raw Result of the network response is converted straight to T without JSON
            // parsing, so T must be a type it converts to through Convert.ChangeType. No Message
            // is copied, so Message is left unset.
            var response = _networkService.SendData(properties);
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(response.Result, typeof(T))
            };
        }

        #region Account
        /// <summary>
        /// Generic object reader used by the account calls and the book-details call. It
        /// deserializes output[key] into TObject with Json.NET and casts through object to T, so T
        /// must be TObject or a base type or interface of it, or the cast throws
        /// InvalidCastException. A missing key yields null from the indexer, and calling ToObject
        /// on it then throws NullReferenceException.
        /// </summary>
        private ApiResponse<T> PostDataResultObject<T, TObject>(IDictionary<string, object> properties, string key)
        {
            var response = _networkService.SendData(properties);
            var result = JObject.Parse(response.Result)[ApiResponseKeys.Output][key].ToObject<TObject>();
            return new ApiResponse<T>()
            {
                Result = (T)(object)result,
                Message = response.Message
            };
        }

        public ApiResponse<T> Login<T>(string username, string password)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.Login},
                    {ApiRequestKeys.UserName, username},
                    {ApiRequestKeys.Password, password}
                };
            // The credentials go into the dictionary as given, and output.user is deserialized as
            // a UserProfile.
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> CheckMobileCode<T>(string mobile, string code)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.CheckMobileCode},
                    {ApiRequestKeys.Mobile, mobile},
                    {ApiRequestKeys.Code, code}
                };
            // Sends the mobile number with the received code and, like login, returns output.user
            // as a UserProfile.
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> Register<T>(string username, string password)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.Register},
                    {ApiRequestKeys.UserName, username},
                    {ApiRequestKeys.Password, password}
                };
            // Same request shape as login, differing only in the method key.
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> GoogleLogin<T>(string authCode)
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.GoogleLogin},
                    {ApiRequestKeys.Code, authCode}
                };
            // The authorization code goes under the same code key that mobile verification uses.
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> GetProfile<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.GetProfile}
                };
            // Only the method key is sent, and the profile comes back under output.user.
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> UpdateProfile<T>(UserProfile user)
        {
            // Copies the profile fields into the request one by one, so a null user throws before
            // anything is sent. ReceivesNews is lowered to "true" or "false", while the other
            // fields are passed as their own values.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.UpdateProfile},
                    {ApiRequestKeys.FirstName, user.FirstName},
                    {ApiRequestKeys.LastName, user.LastName},
                    {ApiRequestKeys.Phone, user.Phone},
                    {ApiRequestKeys.Gender, user.Gender},
                    {ApiRequestKeys.Borndate, user.Borndate},
                    {ApiRequestKeys.ReceivesNews, user.ReceivesNews.ToString().ToLower()}
                };
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> StartSession<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.StartSession}
                };
            // Uses the same object reader, but reads output.session as a SessionState.
            return PostDataResultObject<T, SessionState>(properties, ApiResponseKeys.Session);
        }
        #endregion

        public ApiResponse<T> GetBookDetails<T>(int bookId)
        {
            // Adds the selects entry itself, as the book-list helper does, and then reads
            // output.book as BookDetails.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.BookDetails},
                    {ApiRequestKeys.BookId, bookId.ToString()},
                    {ApiRequestKeys.Selects, new string[] { "bought", "favorite" }}
                };
            return PostDataResultObject<T, BookDetails>(properties, ApiResponseKeys.Book);
        }

        #region Basket
        /// <summary>
        /// Shared by the six basket-region calls, each of which reads the basket from output.basket
        /// as a BasketSummary. ResultsCount is its item count, so three items give 3. Items must be
        /// non-null in the deserialized basket, otherwise reading Count throws.
        /// </summary>
        private ApiResponse<T> PostDataResultBasket<T>(IDictionary<string, object> properties)
        {
            var response = _networkService.SendData(properties);
            var basket = JObject.Parse(response.Result)[ApiResponseKeys.Output][ApiResponseKeys.Basket].ToObject<BasketSummary>();
            return new ApiResponse<T>()
            {
                Result = (T)(object)basket,
                ResultsCount = basket.Items.Count,
                Message = response.Message
            };
        }

        public ApiResponse<T> GetBasket<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.GetBasket}
                };
            // Only the method key is sent, and the current basket comes back through the shared
            // basket reader.
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> RemoveFromBasket<T>(int itemId)
        {
            // The item id, not a book id, identifies the entry to remove.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.RemoveFromBasket},
                    {ApiRequestKeys.ItemId, itemId.ToString()}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> UseCredit<T>(bool useCredit)
        {
            // The flag is sent as lowercase text, so false goes as "false".
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.UseCredit},
                    {ApiRequestKeys.UseCredit, useCredit.ToString().ToLower()}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> SetBasketCurrency<T>(string currency)
        {
            // The currency string is sent unchanged, with no validation here.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.SetBasketCurrency},
                    {ApiRequestKeys.Currency, currency}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> ApplyDiscount<T>(string code)
        {
            // The discount code is sent as given, and the basket read back reflects the reply.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.ApplyDiscount},
                    {ApiRequestKeys.DiscountCode, code}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> RemoveDiscount<T>()
        {
            // Only the method key is sent, since no code is needed to remove the discount.
            var properties = new Dictionary<string, object>()
                {
                    {ApiRequestKeys.Method, ApiMethods.RemoveDiscount}
                };
            return PostDataResultBasket<T>(properties);
        }
        #endregion

        #endregion
    }
}

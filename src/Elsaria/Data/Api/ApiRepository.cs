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
    public sealed class ApiRepository : IApiClient
    {
        #region Implementation of IApiClient

        private readonly INetworkService _networkService;
        public ApiRepository(INetworkService networkService)
        {
            _networkService = networkService;
        }
        private ApiResponse<T> PostDataResultBool<T>(IDictionary<string, object> properties)
        {
            var task = _networkService.SendDataAsync(properties);
            var result = bool.Parse(JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Result].ToString());
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(result, typeof(T)),
                Message = task.Message
            };
        }

        private ApiResponse<T> PostDataResultInt<T>(IDictionary<string, object> properties)
        {
            var task = _networkService.SendDataAsync(properties);
            var result = int.Parse(JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.BookCount].ToString());
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(result, typeof(T)),
                Message = task.Message
            };
        }
        private ApiResponse<T> PostDataResultBookBrief<T>(IDictionary<string, object> properties) where T : class, IEnumerable<BookBrief>
        {
            properties.Add(RequestKeys2.Selects, new string[] { "bought", "favorite" });
            var task = _networkService.SendDataAsync(properties);
            var jTokens = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Books].Children();
            var count = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Count].ToString();
            var bookBriefs = AppActions.ParseJArrayToBookBrief(this, jTokens).ToList();
            return new ApiResponse<T>()
            {
                Result = bookBriefs as T,
                ResultsCount = Convert.ToInt32(count),
                Message = task.Message
            };
        }
        public ApiResponse<T> GetAllBooksCount<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.AllBooksCount}
                };
            return PostDataResultInt<T>(properties);
        }

        public ApiResponse<T> RequestBook<T>(string bookName, string authorName, string publisherName)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.BookRequest},
                    {RequestKeys2.BookName, bookName},
                    {RequestKeys2.AuthorName, authorName},
                    {RequestKeys2.PublisherName, publisherName}
                };
            return PostDataResultBool<T>(properties);
        }


        //my books
        public ApiResponse<T> GetUserBooks<T>() where T : class, IEnumerable<BookBrief>
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.UserBooks}
                };
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> SearchBooks<T>(string term, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            var properties = new Dictionary<string, object>
                {
                    {RequestKeys2.Method, ApiMethods.BookSearch},
                    {RequestKeys2.Keyword, term},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);

            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetAlsoBought<T>(int bookId, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            var properties = new Dictionary<string, object>
                {
                    {RequestKeys2.Method, ApiMethods.AlsoBought},
                    {RequestKeys2.BookId, bookId.ToString()},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetCategoryBooks<T>(int categoryId, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            var properties = new Dictionary<string, object>
                {
                    {RequestKeys2.Method, ApiMethods.CategoryBooks},
                    {RequestKeys2.CategoryId, categoryId.ToString()},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetPublisherBooks<T>(int publisherId, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            var properties = new Dictionary<string, object>
                {
                    {RequestKeys2.Method, ApiMethods.PublisherBooks},
                    {RequestKeys2.PublisherId, publisherId.ToString()},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetAuthorBooks<T>(int authorId, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            var properties = new Dictionary<string, object>
                {
                    {RequestKeys2.Method, ApiMethods.AuthorBooks},
                    {RequestKeys2.AuthorId, authorId.ToString()},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetBooksByMethod<T>(string methodName, int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            var properties = new Dictionary<string, object>
                {
                    {RequestKeys2.Method, methodName},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> GetFavoriteBooks<T>(int offset, int count, ListOrderTypes sortOrder = ListOrderTypes.Recent) where T : class, IEnumerable<BookBrief>
        {
            var properties = new Dictionary<string, object>
                {
                    {RequestKeys2.Method, ApiMethods.GetFavorite},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()}
                };
            properties = AppActions.SetSortParams(sortOrder, properties, this);
            return PostDataResultBookBrief<T>(properties);
        }

        public ApiResponse<T> SetFavorite<T>(int bookId, bool value)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.SetFavorite},
                    {RequestKeys2.BookId, bookId.ToString()},
                    {RequestKeys2.FavoriteValue, value.ToString().ToLower()},
                };
            return PostDataResultBool<T>(properties);
        }

        public ApiResponse<T> GetTableOfContents<T>(int bookId) where T : class, IEnumerable<ChapterEntry>
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.TableOfContent},
                    {RequestKeys2.BookId, bookId.ToString()}
                };
            var task = _networkService.SendDataAsync(properties);
            var jTokens = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.TableOfContent];
            var tableOfContents = AppActions.ParseJArrayToTableOfContent(this, jTokens).ToList();
            return new ApiResponse<T>()
            {
                Result = tableOfContents as T,
                Message = task.Message
            };
        }

        public ApiResponse<T> AddToBasket<T>(int bookId)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.AddToBasket},
                    {RequestKeys2.BookId, bookId.ToString()}
                };
            return PostDataResultBool<T>(properties);
        }

        public ApiResponse<T> GetCategoryTree<T>() where T : class, IEnumerable<Category>
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.GetCategoryTree}
                };
            var task = _networkService.SendDataAsync(properties);
            var jTokens = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.CategoriesTree].Children();
            var categoryBriefs = AppActions.ParseJArrayToCategory(null, this, jTokens);
            var result = new ApiResponse<T>()
            {
                Result = (T)(object)categoryBriefs,
                Message = task.Message
            };
            return result;
        }

        #region Comment
        public ApiResponse<T> GetComments<T>(int bookId, int offset, int count) where T : class, IEnumerable<Comment>
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.GetComments},
                    {RequestKeys2.BookId, bookId.ToString()},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()}
                };
            var task = _networkService.SendDataAsync(properties);
            var jTokens = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Comments].Children();
            var count2 = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Count].ToString();
            var commentBriefs = AppActions.ParseJArrayToComments(bookId, jTokens, this).ToList();
            return new ApiResponse<T>()
            {
                Result = commentBriefs as T,
                ResultsCount = Convert.ToInt32(count2),
                Message = task.Message
            };
        }

        public ApiResponse<T> AddComment<T>(int bookId, string message)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.AddComment},
                    {RequestKeys2.BookId, bookId.ToString()},
                    {RequestKeys2.CommentBody, message}
                };
            return PostDataResultBool<T>(properties);
        }

        public ApiResponse<T> EditComment<T>(int commentId, string message)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.EditComment},
                    {RequestKeys2.CommentId, commentId.ToString()},
                    {RequestKeys2.CommentBody, message}
                };
            return PostDataResultBool<T>(properties);
        }

        public ApiResponse<T> DeleteComment<T>(int commentId)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.DeleteComment},
                    {RequestKeys2.CommentId, commentId.ToString()}
                };
            return PostDataResultBool<T>(properties);
        }

        public ApiResponse<T> SetBookRate<T>(int bookId, int rate)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.SetBookRate},
                    {RequestKeys2.BookId, bookId.ToString()},
                    {RequestKeys2.Rate, rate.ToString()}
                };
            return PostDataResultBool<T>(properties);
        }
        #endregion

        #region History

        public ApiResponse<T> SetBookStatus<T>(int bookId, bool reading, bool read, string lastPosition)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.SetBookStatus},
                    {RequestKeys2.BookId, bookId.ToString()},
                    {RequestKeys2.Reading, (reading ? 1 : 0).ToString()},
                    {RequestKeys2.Read, (read ? 1 : 0).ToString()},
                    {RequestKeys2.LastPosition, lastPosition}
                };
            var task = _networkService.SendDataAsync(properties);
            var result = bool.Parse(JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Status].ToString());
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(result, typeof(T)),
                Message = task.Message
            };
        }

        #endregion

        public ApiResponse<T> DeleteBook<T>(int bookId)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.DeleteBook},
                    {RequestKeys2.BookId, bookId.ToString()}
                };
            return PostDataResultBool<T>(properties);
        }


        #region credit
        public ApiResponse<T> GetCreditsList<T>() where T : class, IEnumerable<CreditPackage>
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.GetCreditsList}
                };
            var task = _networkService.SendDataAsync(properties);
            var jTokens = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.List].Children();
            var creditInfos = AppActions.ParseJArrayToCredit(jTokens, this).ToList();
            return new ApiResponse<T>()
            {
                Result = creditInfos as T,
                Message = task.Message
            };
        }
        public ApiResponse<T> GetUserCredit<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.GetUserCredit}
                };
            var task = _networkService.SendDataAsync(properties);
            var result = int.Parse(JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Credit].ToString());
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(result, typeof(T)),
                Message = task.Message
            };
        }
        #endregion
        public ApiResponse<T> SendMobileActivationCode<T>(string mobile)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.SendMobileActivationCode},
                    {RequestKeys2.Mobile, mobile}
                };
            var task = _networkService.SendDataAsync(properties);
            var mobilePhone = JObject.Parse(task.Result)[ApiResponseKeys.Output].SelectToken(ApiResponseKeys.Mobile)?.ToString();
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(mobilePhone, typeof(T)),
                Message = task.Message
            };
        }
        public ApiResponse<T> GetVitrin<T>(int offset, int count) where T : class, IEnumerable<CategoryShelf>
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.GetVitrin},
                    {RequestKeys2.PageNumber, offset.ToString()},
                    {RequestKeys2.PageSize, count.ToString()},
                    {RequestKeys2.Selects, new string[] { "bought", "favorite" }}
                };
            var task = _networkService.SendDataAsync(properties);
            var jTokens = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Vitrin][ApiResponseKeys.Result].Children();
            var jShelvesCount = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Vitrin][ApiResponseKeys.ShelvesCount].ToString();
            var shelvesInfos = AppActions.ParseJArrayToShelf(jTokens, this).ToList();
            return new ApiResponse<T>()
            {
                Result = shelvesInfos as T,
                ResultsCount = Convert.ToInt32(jShelvesCount),
                Message = task.Message
            };
        }

        public ApiResponse<T> DownloadBook<T>(int bookId)
        {
            var properties = new Dictionary<string, object>
                {
                    {RequestKeys2.Method, ApiMethods.BookDownload},
                    {RequestKeys2.BookId, bookId.ToString()}
                };
            var task = _networkService.SendDataAsync(properties);
            return new ApiResponse<T>()
            {
                Result = (T)Convert.ChangeType(task.Result, typeof(T))
            };
        }

        #region Account
        private ApiResponse<T> PostDataResultObject<T, TObject>(IDictionary<string, object> properties, string key)
        {
            var task = _networkService.SendDataAsync(properties);
            var result = JObject.Parse(task.Result)[ApiResponseKeys.Output][key].ToObject<TObject>();
            return new ApiResponse<T>()
            {
                Result = (T)(object)result,
                Message = task.Message
            };
        }

        public ApiResponse<T> Login<T>(string username, string password)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.Login},
                    {RequestKeys2.UserName, username},
                    {RequestKeys2.Password, password}
                };
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> CheckMobileCode<T>(string mobile, string code)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.CheckMobileCode},
                    {RequestKeys2.Mobile, mobile},
                    {RequestKeys2.Code, code}
                };
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> Register<T>(string username, string password)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.Register},
                    {RequestKeys2.UserName, username},
                    {RequestKeys2.Password, password}
                };
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> GoogleLogin<T>(string authCode)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.GoogleLogin},
                    {RequestKeys2.Code, authCode}
                };
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> GetProfile<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.GetProfile}
                };
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> UpdateProfile<T>(UserProfile user)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.UpdateProfile},
                    {RequestKeys2.FirstName, user.FirstName},
                    {RequestKeys2.LastName, user.LastName},
                    {RequestKeys2.Phone, user.Phone},
                    {RequestKeys2.Gender, user.Gender},
                    {RequestKeys2.Borndate, user.Borndate},
                    {RequestKeys2.ReceivesNews, user.ReceivesNews.ToString().ToLower()}
                };
            return PostDataResultObject<T, UserProfile>(properties, ApiResponseKeys.User);
        }

        public ApiResponse<T> StartSession<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.StartSession}
                };
            return PostDataResultObject<T, SessionState>(properties, ApiResponseKeys.Session);
        }
        #endregion

        public ApiResponse<T> GetBookDetails<T>(int bookId)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.BookDetails},
                    {RequestKeys2.BookId, bookId.ToString()},
                    {RequestKeys2.Selects, new string[] { "bought", "favorite" }}
                };
            return PostDataResultObject<T, BookDetails>(properties, ApiResponseKeys.Book);
        }

        #region Basket
        private ApiResponse<T> PostDataResultBasket<T>(IDictionary<string, object> properties)
        {
            var task = _networkService.SendDataAsync(properties);
            var basket = JObject.Parse(task.Result)[ApiResponseKeys.Output][ApiResponseKeys.Basket].ToObject<BasketSummary>();
            return new ApiResponse<T>()
            {
                Result = (T)(object)basket,
                ResultsCount = basket.Items.Count,
                Message = task.Message
            };
        }

        public ApiResponse<T> GetBasket<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.GetBasket}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> RemoveFromBasket<T>(int itemId)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.RemoveFromBasket},
                    {RequestKeys2.ItemId, itemId.ToString()}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> UseCredit<T>(bool useCredit)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.UseCredit},
                    {RequestKeys2.UseCredit, useCredit.ToString().ToLower()}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> SetBasketCurrency<T>(string currency)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.SetBasketCurrency},
                    {RequestKeys2.Currency, currency}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> ApplyDiscount<T>(string code)
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.ApplyDiscount},
                    {RequestKeys2.DiscountCode, code}
                };
            return PostDataResultBasket<T>(properties);
        }

        public ApiResponse<T> RemoveDiscount<T>()
        {
            var properties = new Dictionary<string, object>()
                {
                    {RequestKeys2.Method, ApiMethods.RemoveDiscount}
                };
            return PostDataResultBasket<T>(properties);
        }
        #endregion

        #endregion
    }
}

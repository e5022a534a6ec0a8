using System.Collections.Generic;
using System.Linq;
using App.BookDetail;
using App.Configuration;
using App.Publishing;
using Commanding;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Data.Api;
using Newtonsoft.Json.Linq;

namespace AppServices
{
    public static partial class AppActions
    {
        public static IEnumerable<BookBrief> ParseJArrayToBookBrief(ApiRepository api, JEnumerable<JToken> tokens)
        {
            return tokens.Select(token => token.ToObject<BookBrief>());
        }

        public static IEnumerable<ChapterEntry> ParseJArrayToTableOfContent(ApiRepository api, JToken tokens)
        {
            return tokens.Children().Select(token => token.ToObject<ChapterEntry>());
        }

        public static IEnumerable<Category> ParseJArrayToCategory(Category parent, ApiRepository api, JEnumerable<JToken> tokens)
        {
            var categories = new List<Category>();
            foreach (var token in tokens)
            {
                var category = new Category
                {
                    Id = (int)token["Id"],
                    Title = (string)token["Title"],
                    ParentId = parent?.Id,
                    BooksCount = (int?)token["BooksCount"],
                    Parent = parent
                };
                var subCategories = token["SubCategories"];
                if (subCategories != null)
                    category.SubCategories = ParseJArrayToCategory(category, api, subCategories.Children()).ToList();
                categories.Add(category);
            }
            return categories;
        }

        public static IEnumerable<Comment> ParseJArrayToComments(int bookId, JEnumerable<JToken> tokens, ApiRepository api)
        {
            return tokens.Select(token =>
            {
                var comment = token.ToObject<Comment>();
                comment.BookId = bookId;
                return comment;
            });
        }

        public static IEnumerable<CreditPackage> ParseJArrayToCredit(JEnumerable<JToken> tokens, ApiRepository api)
        {
            return tokens.Select(token => token.ToObject<CreditPackage>());
        }

        public static IEnumerable<CategoryShelf> ParseJArrayToShelf(JEnumerable<JToken> tokens, ApiRepository api)
        {
            return tokens.Select(token => token.ToObject<CategoryShelf>());
        }

        public static Dictionary<string, object> SetSortParams(ListOrderTypes sortOrder, Dictionary<string, object> properties, ApiRepository api)
        {
            properties[ApiRequestKeys.Sort] = sortOrder.ToString();
            return properties;
        }

        /// <summary>
        /// Gets a session from the store and publishes SessionCreatedMessage for its consumers.
        /// </summary>
        public static void StartSession()
        {
            var session = ServiceLocator.Current.ResolveRequired<IApiClient>().StartSession<SessionState>().Result;
            ServiceLocator.Current.ResolveRequired<IWorkContextHolder>().Current = session;
            ServiceLocator.Current.ResolveRequired<IEventPublisher>().PublishEvent(new SessionCreatedMessage
            {
                Session = session,
                FirstRequest = true
            });
        }
    }
}

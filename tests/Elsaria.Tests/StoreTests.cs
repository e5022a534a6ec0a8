using System;
using System.Linq;
using System.Threading;
using Api.RequestKeys;
using App.BookDetail;
using App.Configuration;
using App.Publishing;
using App.Providers;
using App.Remote;
using AppServices;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Core.Domain.Checkout;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf.UserControls;
using Factories;
using Paths;
using Xunit;

namespace Elsaria.Tests
{
    /// <summary>
    /// The store's jobs, each through its view model where that path is WPF-free, otherwise through the service
    /// the view model calls, against the store API replacement. Writing jobs log in as the seeded user ali.
    /// </summary>
    public class StoreTests
    {
        public StoreTests()
        {
            Assert.NotNull(TestHost.Resolver);
        }

        private static T Get<T>() where T : class => TestHost.Resolver.ResolveRequired<T>();

        private static IBookService Books => Get<IBookService>();

        internal static void LogIn()
        {
            var localData = Get<IWorkContext>().LocalData;
            if (localData.User?.UserName != "ali@example.com")
                localData.User = Get<IAccountService>().Login("ali@example.com", "secret1");
        }

        internal static void Eventually(Func<bool> condition)
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out");
                Thread.Sleep(20);
            }
        }

        internal static int Shown(string what)
        {
            lock (TestHost.Messenger.Shown)
                return TestHost.Messenger.Shown.Count(s => s == what);
        }

        private static int[] Ids(ApiResponse<System.Collections.Generic.IEnumerable<BookBrief>> page) => page.Result.Select(b => b.Id).ToArray();

        [Fact]
        public void SearchFindsTheBooksWhoseTextHoldsTheWords()
        {
            Assert.Equal(new[] { 103 }, Ids(Books.SearchBooks("تولستوی", 1, 10)));
            Assert.Equal(new[] { 106, 102 }, Ids(Books.SearchBooks("خوارزمی", 1, 10, ListOrderTypes.TitleDescending)));
            Assert.Empty(Ids(Books.SearchBooks("کتابی که نیست", 1, 10)));
        }

        [Fact]
        public void ListsAreCutIntoPagesInTheAskedOrder()
        {
            var first = Books.GetCategoryBooks(1, 1, 3, ListOrderTypes.Sales);

            Assert.Equal(4, first.ResultsCount);
            Assert.Equal(new[] { 102, 106, 101 }, Ids(first));
            Assert.Equal(new[] { 103 }, Ids(Books.GetCategoryBooks(1, 2, 3, ListOrderTypes.Sales)));
            Assert.Equal(new[] { 106, 102 }, Ids(Books.GetCategoryBooks(1, 1, 2, ListOrderTypes.TitleDescending)));
        }

        [Fact]
        public void TheCategoryPanelLoadsTheTreeIntoLocalDataAndKeepsItForTheNextStart()
        {
            Get<ISettingService>().SaveSetting(SettingType.Categories, null);
            Get<IWorkContext>().LocalData.Categories = new System.Collections.Generic.List<Category>();

            new CategoryListViewModel().LoadData();

            Assert.Equal(new[] { 11, 12 }, Get<IWorkContext>().LocalData.Categories.Single(c => c.Id == 1).SubCategories.Select(c => c.Id));
            var kept = new LocalData(Get<IRepository<LocalBook>>(), Get<IRepository<Setting>>()).Categories;
            Assert.Equal(new[] { 1, 2, 3 }, kept.Select(c => c.Id));
        }

        [Fact]
        public void ACategoryListsItsOwnBooksAndThoseOfItsSubcategories()
        {
            Assert.Equal(new[] { 101, 102, 103, 106 }, Ids(Books.GetCategoryBooks(1, 1, 10)).OrderBy(id => id));
            Assert.Equal(new[] { 106, 103 }, Ids(Books.GetCategoryBooks(12, 1, 10, ListOrderTypes.Recent)));
        }

        [Fact]
        public void BookDetailsComeWithTheTableOfContents()
        {
            var book = Books.GetBookDetails(101);

            Assert.Equal("بوف کور", book.Title);
            Assert.Equal("رمانی کوتاه.", book.Description);
            Assert.Equal(new[] { "بخش یکم", "بخش دوم" }, book.TableOfContent.Select(c => c.Label));
        }

        [Fact]
        public void CommentsArePagedAndPagingStopsAtBothEnds()
        {
            var comments = new AllCommentsUserControlViewModel { PageSize = 1, Parameters = Books.GetBookDetails(101) };
            var first = Books.GetBookComments(101, comments.CurrentPage, comments.PageSize);
            comments.TotalPages = AppActions.GetTotalPages(first.ResultsCount, comments);

            comments.BackCommand.Execute(null);
            Assert.Equal(1, comments.CurrentPage);
            comments.NextCommand.Execute(null);
            comments.NextCommand.Execute(null);
            Assert.Equal(2, comments.CurrentPage);
            Assert.Equal(2, comments.TotalPages);
            Assert.Equal(new[] { 2 }, first.Result.Select(c => c.Id));
            Assert.Equal(new[] { 1 }, Books.GetBookComments(101, comments.CurrentPage, comments.PageSize).Result.Select(c => c.Id));
        }

        [Fact]
        public void AUserWritesEditsAndDeletesTheirOwnCommentWithARating()
        {
            LogIn();
            Comment Mine() => Books.GetBookComments(106, 1, 50).Result.SingleOrDefault(c => c.SenderEmail == "ali@example.com");
            var write = new CommentDialogViewModel { Parameters = new CommentRating { Comment = new Comment { BookId = 106 }, Rate = 4 } };
            write.Body = "کتاب خوبی است";

            write.SaveCommand.Execute(null);
            Eventually(() => Mine() != null && Books.GetBookDetails(106).CurrentUserRate == 4);
            Assert.False(write.ShowDelete);
            Assert.Equal("کتاب خوبی است", Mine().Body);

            var edit = new CommentDialogViewModel { Parameters = new CommentRating { Comment = Mine(), Rate = 4 } };
            Assert.True(edit.ShowDelete);
            edit.Body = "ویرایش شد";
            edit.SaveCommand.Execute(null);
            Eventually(() => Mine()?.Body == "ویرایش شد");

            edit.DeleteCommand.Execute(null);
            Eventually(() => Mine() == null);
        }

        [Fact]
        public void ACommentSavedWithoutStarsLeavesTheRatingAsItWas()
        {
            LogIn();
            var before = Books.GetBookDetails(102);

            Assert.True(Books.SetBookRate(102, 0));

            var after = Books.GetBookDetails(102);
            Assert.Equal((before.Rate, before.RateCount, before.CurrentUserRate), (after.Rate, after.RateCount, after.CurrentUserRate));
        }

        [Fact]
        public void AnotherUsersCommentIsNotOfferedForEditingAndTheStoreRefusesToChangeIt()
        {
            LogIn();
            var comments = Books.GetBookComments(101, 1, 50).Result.ToList();

            Assert.True(new CommentViewModel { Parameters = new CommentRating { Comment = comments.Single(c => c.Id == 2) } }.CommentBelongsToUser);
            Assert.False(new CommentViewModel { Parameters = new CommentRating { Comment = comments.Single(c => c.Id == 1) } }.CommentBelongsToUser);
            Assert.Equal("این نظر از شما نیست.", Assert.Throws<StoreException>(() => Books.EditComment(1, "دستکاری")).Message);
            Assert.Throws<StoreException>(() => Books.DeleteComment(1));
            Assert.Equal("خواندنی بود.", Books.GetBookComments(101, 1, 50).Result.Single(c => c.Id == 1).Body);
        }

        [Fact]
        public void RatingABookSendsTheRateAndKeepsItAsTheUsersOwn()
        {
            LogIn();
            var page = new BookDetailViewModel { Book = Books.GetBookDetails(104) };
            Assert.False(page.ShowOnWhiteVersion);

            page.RateSubmitCommand.Execute(3);

            Eventually(() => Books.GetBookDetails(104).CurrentUserRate == 3);
            Eventually(() => page.Book.CurrentUserRate == 3);
        }

        [Fact]
        public void RatingOrLikingWhileLoggedOutAsksToLogInFirst()
        {
            var page = new BookDetailViewModel { Book = Books.GetBookDetails(103) };
            Get<ISettingService>().SaveSetting(SettingType.User, null);
            Get<IWorkContext>().LocalData.User = null;
            int prompts = Shown("ShowLogin");

            page.RateSubmitCommand.Execute(2);
            page.LikeCommand.Execute(null);

            Eventually(() => Shown("ShowLogin") == prompts + 2);
            Assert.False(page.Book.Favorite);
        }

        [Fact]
        public void LikingABookAddsItToFavouritesAndLikingAgainTakesItOut()
        {
            LogIn();
            var page = new BookDetailViewModel { Book = Books.GetBookDetails(106) };
            Assert.False(page.Book.Favorite);

            page.LikeCommand.Execute(null);
            Eventually(() => Ids(Books.GetFavoriteBooks(1, 10)).Contains(106));
            Assert.True(page.Book.Favorite);

            page.LikeCommand.Execute(null);
            Eventually(() => !Ids(Books.GetFavoriteBooks(1, 10)).Contains(106));
        }

        [Fact]
        public void RequestingAMissingBookSendsItToTheStoreAndClosesTheDialog()
        {
            int closed = Shown("HideOrderBooks");
            var dialog = new OrderBooksViewModel { BookName = "کلیدر", BookAuthor = "محمود دولت آبادی", BookPublisher = "چشمه" };

            dialog.SendOrderBookRequestCommand.Execute(null);

            Eventually(() => Shown("HideOrderBooks") > closed);
            Assert.Contains(TestHost.Server.BookRequests.ToArray(), r => r.SequenceEqual(new[] { "کلیدر", "محمود دولت آبادی", "چشمه" }));
        }

        [Fact]
        public void BuyingFromTheBookPagePutsTheBookInTheBasket()
        {
            LogIn();
            var cart = Get<ICartService>();

            new BookDetailViewModel { Book = Books.GetBookDetails(104) }.BuyBookClickCommand.Execute(null);

            BasketItem line = null;
            Eventually(() => (line = cart.GetBasket().Result.Items.SingleOrDefault(i => i.BookId == 104)) != null);
            cart.RemoveItem(line.Id);
        }
    }
}

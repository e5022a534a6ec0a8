using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.BookDetail;
using App.Configuration;
using App.Providers;
using App.Publishing;
using App.Security.Keys;
using AppServices;
using BannerPresentation;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Core.Domain.Local;
using Elsaria.Data;
using Elsaria.Services;
using Factories;
using Paths;
using Xunit;

namespace Elsaria.Tests
{
    /// <summary>
    /// The data layer's jobs, each through service, ApiRepository, RequestClient, the API replacement, parser and domain object.
    /// </summary>
    public class DataTests
    {
        internal static T Get<T>() where T : class => TestHost.Resolver.ResolveRequired<T>();

        /// <summary>Logs out any user, then logs in as the login page does: the account service's profile becomes the saved user.</summary>
        internal static UserProfile LogIn(string userName, string password)
        {
            if (Get<IWorkContext>().UserLoggedIn)
                Get<IAccountService>().Logout();
            var profile = Get<IAccountService>().Login(userName, password);
            Get<IWorkContext>().LocalData.User = profile;
            Get<ISettingService>().SaveSetting(SettingType.User, profile);
            return profile;
        }

        internal static List<string> ShownSince(int count)
        {
            lock (TestHost.Messenger.Shown)
                return TestHost.Messenger.Shown.Skip(count).ToList();
        }

        internal static LocalBook LocalCopy(int id)
        {
            return StringExtensions.FindLocalBook(Get<IWorkContext>().LocalData.Books, new BookBrief { Id = id, Title = "book " + id });
        }

        [Fact]
        public void SessionStartCountsTheStoresBooksDropsTheBooksTheServerTookBackAndShowsThePopup()
        {
            var local = Get<IWorkContext>().LocalData;
            LogIn("mina@example.com", "secret4");
            Get<IBookService>().UpdateBook(LocalCopy(106), false);
            local.LibraryIds.Add(106);
            local.DownloadedIds.Add(106);
            string file = Path.Combine(StoragePaths.OrginalBookPath, "106.ff");
            File.WriteAllText(file, "%PDF");
            Get<IWorkContext>().TotalBooks = 0;
            int shown = TestHost.Messenger.Shown.Count;
            string before = Get<IWorkContextHolder>().Current?.Session;

            var error = Record.Exception(AppActions.StartSession);

            // The credit refresh at its end goes through SyncNotifier, which dispatches to the WPF thread: WindowsBase is absent here.
            Assert.True(error == null || error is FileNotFoundException, error?.ToString());

            Assert.Equal(6, Get<IWorkContext>().TotalBooks);
            Assert.NotNull(Get<IWorkContextHolder>().Current.Session);
            Assert.NotEqual(before, Get<IWorkContextHolder>().Current.Session);
            Assert.DoesNotContain(106, local.LibraryIds);
            Assert.DoesNotContain(106, local.DownloadedIds);
            Assert.False(File.Exists(file));
            Assert.Contains("Popup: نسخه تازه آماده است", ShownSince(shown));
        }

        [Fact]
        public void SessionStartLogsOutAUserTheServerForcesOutAndWipesTheirLocalBooks()
        {
            LogIn("omid@example.com", "secret5");
            Get<IAccountService>().RefreshLibrary();
            Assert.Contains(104, Get<IWorkContext>().LocalData.LibraryIds);

            AppActions.StartSession();

            Assert.False(Get<IWorkContext>().UserLoggedIn);
            Assert.Empty(Get<IWorkContext>().LocalData.LibraryIds);
            Assert.Empty(new LocalBookRepository().Table);
            Assert.Null(new LocalData(new LocalBookRepository(), new SettingRepository()).User);
        }

        [Fact]
        public void CategoriesComeAsATreeAndAreKeptForTheNextStart()
        {
            var categories = Get<ICategoryProvider>().GetCategories().ToList();
            Get<IWorkContext>().LocalData.Categories = categories;
            Get<ISettingService>().SaveSetting(SettingType.Categories, categories);

            Assert.Equal(new[] { "داستان", "تاریخ", "کودک" }, categories.Select(c => c.Title));
            var stories = categories[0].SubCategories.ToList();
            Assert.Equal(new[] { 11, 12 }, stories.Select(c => c.Id));
            Assert.Same(categories[0], stories[0].Parent);
            Assert.Equal(1, stories[0].ParentId);
            Assert.Equal(4, categories[0].BooksCount);
            var kept = new LocalData(new LocalBookRepository(), new SettingRepository()).Categories;
            Assert.Equal(new[] { 11, 12 }, kept[0].SubCategories.Select(c => c.Id));
        }

        [Fact]
        public void StorefrontShelvesComeInOrderWithTheirBooks()
        {
            var shelves = Get<ICachedItemProvider>().GetCachedItems(10).ToList();

            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, shelves.Select(s => s.Order));
            Assert.Equal("banner", shelves[0].Type);
            Assert.Equal(new[] { 105, 103, 106 }, shelves[1].Books.Select(b => b.Id));
            Assert.Equal("شازده کوچولو", shelves[1].Books.Last().Title);
            Assert.Equal(1, shelves[3].CategoryId);
            Assert.Same(shelves[0], Get<ICachedItemProvider>().GetCachedItems(10).First());
        }

        [Fact]
        public void LibrarySyncBringsTheUsersBooksAndSendsUnsyncedProgressFirst()
        {
            LogIn("reza@example.com", "secret3");
            var local = Get<IWorkContext>().LocalData;
            var book = LocalCopy(101);
            book.ReadPosition = "9";
            book.Synced = false;
            Get<IBookService>().UpdateBook(book, false);

            Get<IAccountService>().RefreshLibrary();

            Assert.Equal(new[] { 101, 103, 104 }, local.LibraryIds.Where(id => id != 106).OrderBy(id => id));
            var synced = local.Books.Single(b => b.Id == 101);
            Assert.True(synced.Synced);
            Assert.Equal("9", synced.ReadPosition);
            Assert.Equal("بوف کور", synced.Title);
            Assert.NotNull(synced.Password);
        }

        [Fact]
        public void CreditRefreshStoresTheServersCredit()
        {
            var user = LogIn("reza@example.com", "secret3");
            user.Credit = 1;
            Get<ISettingService>().SaveSetting(SettingType.User, user);

            Get<IAccountService>().RefreshCredit();

            Assert.Equal(20000, Get<IWorkContext>().LocalData.User.Credit);
            Assert.Equal(20000, new LocalData(new LocalBookRepository(), new SettingRepository()).User.Credit);
        }

        [Fact]
        public void LocalStorageSurvivesARestartOfItsClasses()
        {
            LogIn("reza@example.com", "secret3");
            var local = Get<IWorkContext>().LocalData;
            local.LibraryIds.Add(104);
            Get<ISettingService>().SaveSetting(SettingType.LibraryIds, local.LibraryIds);
            local.DownloadedIds.Add(104);
            Get<ISettingService>().SaveSetting(SettingType.DownloadedIds, local.DownloadedIds);
            Get<ISettingService>().SaveSetting(SettingType.PdfReaderSettings, "BookView:1|NightMode:True");
            var book = LocalCopy(104);
            book.ReadPosition = "17";
            Get<IBookService>().UpdateBook(book, false);

            var restarted = new LocalData(new LocalBookRepository(), new SettingRepository());

            Assert.Equal("reza@example.com", restarted.User.UserName);
            Assert.Equal(local.User.UserDeviceToken, restarted.User.UserDeviceToken);
            Assert.Contains(104, restarted.LibraryIds);
            Assert.Contains(104, restarted.DownloadedIds);
            Assert.Equal("BookView:1|NightMode:True", restarted.PdfReaderSettings);
            Assert.Equal("17", restarted.Books.Single(b => b.Id == 104).ReadPosition);
        }

        [Fact]
        public void AServerRefusalReachesTheCallerWithItsMessageAndFailsTheGuardedRunWithTheCallersMessage()
        {
            var error = Assert.Throws<StoreException>(() => Get<IAccountService>().Login("ali@example.com", "wrong"));
            Assert.Equal("نام کاربری یا رمز عبور درست نیست.", error.Message);

            LogIn("reza@example.com", "secret3");
            int shown = TestHost.Messenger.Shown.Count;
            OperationResult result = AppActions.RunPreventingException(() => Get<IBookService>().SetFavorite(999, false), true, "از علاقه مندی ها حذف نشد.");

            Assert.False(result.Result);
            Assert.Equal("کتاب پیدا نشد.", result.Message);
            Assert.Contains("ToastError: از علاقه مندی ها حذف نشد.", ShownSince(shown));
        }
    }
}

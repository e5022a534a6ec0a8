using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Api.RequestKeys;
using App.BookDetail;
using App.Messaging;
using App.Publishing;
using App.Remote;
using AppServices;
using Elsaria.Core;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Core.Domain.Local;
using Elsaria.Data;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using Factories;
using Paths;
using Xunit;
using static Elsaria.Tests.DataTests;

namespace Elsaria.Tests
{
    /// <summary>
    /// The library, download and reader jobs below their WPF views, against the API replacement.
    /// </summary>
    public class LibraryTests
    {
        private static IEnumerable<int> Ids(ApiResponse<IEnumerable<BookBrief>> response) => response.Result.Select(b => b.Id).ToList();

        private static ILocalDataStore Local => Get<IWorkContext>().LocalData;

        /// <summary>Logs reza in and syncs his library (101, 103, 104 and 106 on the server).</summary>
        private static void LogInAndSync()
        {
            LogIn("reza@example.com", "secret3");
            Get<IAccountService>().RefreshLibrary();
        }

        private static string OriginalFile(int id) => Path.Combine(StoragePaths.OrginalBookPath, id + ".ff");

        [Fact]
        public void LibraryTabsListAllReadingReadAndDownloadedBooks()
        {
            LogInAndSync();
            var books = Get<IBookService>();
            var reading = LocalCopy(103);
            reading.Reading = true;
            books.UpdateBook(reading, false);
            var read = LocalCopy(104);
            read.Read = true;
            books.UpdateBook(read, false);
            File.WriteAllText(OriginalFile(101), "%PDF");
            Local.DownloadedIds.Add(101);

            Assert.Superset(new HashSet<int> { 101, 103, 104 }, new HashSet<int>(Ids(books.GetLocalBooksByType(LibraryType.Downloaded, 1, 50))));
            Assert.Contains(103, Ids(books.GetLocalBooksByType(LibraryType.Downloading, 1, 50)));
            Assert.DoesNotContain(104, Ids(books.GetLocalBooksByType(LibraryType.Downloading, 1, 50)));
            Assert.Contains(104, Ids(books.GetLocalBooksByType(LibraryType.ReadingLibrary, 1, 50)));
            Assert.DoesNotContain(103, Ids(books.GetLocalBooksByType(LibraryType.ReadingLibrary, 1, 50)));
            Assert.Equal(new[] { 101 }, Ids(books.GetLocalBooksByType(LibraryType.Downloaded_Books, 1, 50)));
            var page = books.GetLocalBooksByType(LibraryType.Downloaded, 2, 2);
            Assert.True(page.ResultsCount >= 3);
            Assert.Equal(Math.Min(2, page.ResultsCount - 2), page.Result.Count());
        }

        [Fact]
        public void LibrarySearchFindsOnlyOwnBooksByTitleOrAuthorAndNeedsLogin()
        {
            LogInAndSync();
            var books = Get<IBookService>();

            Assert.Equal(new[] { 103 }, Ids(books.SearchLocalLibrary("جنگ", 1, 10)));
            Assert.Equal(new[] { 104 }, Ids(books.SearchLocalLibrary("بیهقی", 1, 10)));
            Assert.Empty(Ids(books.SearchLocalLibrary("سووشون", 1, 10)));

            Get<IAccountService>().Logout();
            Assert.Throws<DiagnosticException>(() => books.SearchLocalLibrary("جنگ", 1, 10));
        }

        [Fact]
        public void ReadingStatusAndLastPositionAreSavedLocallyAndSentToTheServer()
        {
            LogInAndSync();
            var book = LocalCopy(101);
            book.Reading = false;
            book.Read = true;
            book.ReadPosition = "42";

            Get<IBookService>().UpdateBook(book, true);

            Assert.True(book.Synced);
            Assert.Equal("42", new LocalBookRepository().Find(101).ReadPosition);
            var onServer = Get<IApiClient>().GetUserBooks<IEnumerable<BookBrief>>().Result.Single(b => b.Id == 101);
            Assert.True(onServer.Read);
            Assert.False(onServer.Reading);
            Assert.Equal("42", onServer.ReadPosition);
        }

        [Fact]
        public void ProgressTheServerRefusesStaysUnsyncedAndDoesNotStopTheLibrarySync()
        {
            LogInAndSync();
            var book = LocalCopy(102);
            book.ReadPosition = "5";

            Get<IBookService>().UpdateBook(book, true);
            Get<IAccountService>().RefreshLibrary();

            Assert.False(new LocalBookRepository().Find(102).Synced);
            Assert.Contains(103, Local.LibraryIds);
        }

        [Fact]
        public void RemovingABookFromTheLibraryRemovesItOnTheServer()
        {
            LogInAndSync();
            int shown = TestHost.Messenger.Shown.Count;

            var result = AppActions.RunPreventingException(() => Get<IBookService>().DeleteBook(106), true, "کتاب از کتابخانه حذف نشد.");

            Assert.True(result.Result);
            Assert.Equal(shown, TestHost.Messenger.Shown.Count);
            Assert.DoesNotContain(106, Local.LibraryIds);
            Assert.DoesNotContain(106, new LocalData(new LocalBookRepository(), new SettingRepository()).LibraryIds);
            Assert.DoesNotContain(106, Get<IApiClient>().GetUserBooks<IEnumerable<BookBrief>>().Result.Select(b => b.Id));
        }

        [Fact]
        public void DeletingADownloadedFileRemovesTheFileAndTheDownloadedMark()
        {
            LogInAndSync();
            File.WriteAllText(OriginalFile(104), "%PDF");
            Local.DownloadedIds.Add(104);

            Get<IBookService>().DeleteDownloadedBook(LocalCopy(104));

            Assert.False(File.Exists(OriginalFile(104)));
            Assert.DoesNotContain(104, Local.DownloadedIds);
            Assert.DoesNotContain(104, new LocalData(new LocalBookRepository(), new SettingRepository()).DownloadedIds);
            Assert.Contains(104, Local.LibraryIds);
        }

        [Fact]
        public void FavouritesComeFromTheServerAndUnlikingRemovesABook()
        {
            LogInAndSync();
            var books = Get<IBookService>();

            Assert.Equal(new[] { 103, 104 }, Ids(books.GetFavoriteBooks(1, 10, ListOrderTypes.TitleAscending)).OrderBy(id => id));
            Assert.True(books.SetFavorite(104, false));
            Assert.Equal(new[] { 103 }, Ids(books.GetFavoriteBooks(1, 10)));
            Assert.True(books.SetFavorite(104, true));
        }

        private static DownloadStatus Download(int id, bool cancel, out BookDownloadItem item)
        {
            var finished = new ManualResetEventSlim();
            DownloadStatus status = default;
            var book = (Get<IWorkContext>().UserLoggedIn ? Get<IApiClient>().GetUserBooks<IEnumerable<BookBrief>>().Result.SingleOrDefault(b => b.Id == id) : null) ?? new BookBrief { Id = id, Title = "book " + id };
            item = Get<IContentProvider>().QueueDownload(book, true);
            item.DownloadFinished += (sender, s) => { status = s; finished.Set(); };
            item.StartDownload();
            if (cancel)
                AppActions.CancelDownloadItem(item);
            Assert.True(finished.Wait(TimeSpan.FromSeconds(20)));
            return status;
        }

        [Fact]
        public void AFinishedDownloadStoresTheFileAndMarksTheBookDownloaded()
        {
            LogInAndSync();
            File.Delete(OriginalFile(101));
            Local.DownloadedIds.Remove(101);
            int shown = TestHost.Messenger.Shown.Count;

            var status = Download(101, false, out var item);

            Assert.Equal(DownloadStatus.Completed, status);
            Assert.StartsWith("%PDF", File.ReadAllText(OriginalFile(101)));
            Assert.Contains(101, Local.DownloadedIds);
            Assert.Contains(101, new LocalData(new LocalBookRepository(), new SettingRepository()).DownloadedIds);
            Assert.Null(Get<IContentProvider>().GetDownloadItem(101));
            Assert.Equal(100, item.Progress);
            Assert.Contains("ToastSuccess: دانلود بوف کور با موفقیت به پایان رسید.", ShownSince(shown));
            Assert.Equal(OriginalFile(101), Get<IBookService>().GetOriginalBookPath(101));
        }

        [Fact]
        public void AFreeBookDownloadedLoggedOutIsTheFullBookNotTheSample()
        {
            if (Get<IWorkContext>().UserLoggedIn)
                Get<IAccountService>().Logout();
            File.Delete(OriginalFile(105));

            Assert.Equal(DownloadStatus.Completed, Download(105, false, out _));
            Assert.DoesNotContain("sample", File.ReadAllText(OriginalFile(105)));
        }

        [Fact]
        public void ACancelledDownloadLeavesNoFileAndNoDownloadedMark()
        {
            LogInAndSync();
            File.Delete(OriginalFile(103));
            Local.DownloadedIds.Remove(103);
            int shown = TestHost.Messenger.Shown.Count;

            var status = Download(103, true, out _);

            Assert.Equal(DownloadStatus.Popularity, status);
            Assert.False(File.Exists(OriginalFile(103)));
            Assert.DoesNotContain(103, Local.DownloadedIds);
            Assert.Null(Get<IContentProvider>().GetDownloadItem(103));
            Assert.Contains("ToastError: دانلود جنگ و صلح متوقف شد.", ShownSince(shown));
        }

        [Fact]
        public void ADownloadTheStoreRefusesFailsWithAMessageAndLeavesTheList()
        {
            LogInAndSync();
            int shown = TestHost.Messenger.Shown.Count;

            var status = Download(999, false, out _);

            Assert.Equal(DownloadStatus.Date, status);
            Assert.DoesNotContain(999, Local.DownloadedIds);
            Assert.Null(Get<IContentProvider>().GetDownloadItem(999));
            Assert.Contains("ToastError: دانلود book 999 انجام نشد.", ShownSince(shown));
        }
    }
}

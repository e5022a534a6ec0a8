/*
 * Keeps the panel's tiles for downloading-type local books current. Services are resolved once in
 * the constructor. The constructor also subscribes to the reader's book-opened event and the sync
 * service's synced event, then loads the list immediately. All three paths run RefreshBooks, which
 * replaces BookTiles and so raises notices for both BookTiles and HasItems.
 */
using Elsaria.Core.Domain.Catalog;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Elsaria.Core.Domain.Local;
using Api.Methods;
using App.Publishing;
using App.Remote;
using App.Subscriptions;
using BannerPresentation;
using Commanding;

namespace Elsaria.Wpf.UserControls
{
    public sealed class ReadingRightPanelUserControlViewModel : ViewModelBase
    {
        private readonly IBookReader _bookReader;
        private readonly IBookService _bookService;
        private readonly IBookSyncService _bookSyncService;

        public ReadingRightPanelUserControlViewModel()
        {
            _bookReader = ServiceLocator.Current.ResolveRequired<IBookReader>();
            _bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
            _bookSyncService = ServiceLocator.Current.ResolveRequired<IBookSyncService>();


            _bookReader.BookOpened += BookReader_BookOpened;
            _bookSyncService.BooksSynced += RefreshBooks;
            RefreshBooks();
        }

		private void RefreshBooks()
		{
            var booksTask = _bookService.GetLocalBooksByType(LibraryType.Downloading, 1, 5);
            // Blocks on Result, so whichever thread runs the refresh, including one raising
            // BookOpened or BooksSynced, waits for the query.
            var books = booksTask.Result;
            // Tiles are tagged BookListKind.Upcomings rather than the List tag used by section
            // rows.
            var booksControls = books.Select(bookBrief => new BookBriefTileUserControl(new List<object> { bookBrief, BookListKind.Upcomings })).ToList();
            BookTiles = new ObservableCollection<BookBriefTileUserControl>(booksControls);
        }

        /// <summary>
        /// Computed from BookTiles with no field of its own, which is why the BookTiles setter also
        /// raises HasItems.
        /// </summary>
        public bool HasItems => BookTiles.Any();

        public ObservableCollection<BookBriefTileUserControl> BookTiles
        {
            get { return _bookTiles; }
            set { _bookTiles = value; RaisePropertyChanged("BookTiles"); RaisePropertyChanged("HasItems"); }
        }
        private ObservableCollection<BookBriefTileUserControl> _bookTiles;

        private void BookReader_BookOpened(LocalBook localBook)
        {
            RefreshBooks();
        }
    }
}

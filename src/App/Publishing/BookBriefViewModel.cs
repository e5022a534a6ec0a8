/*
 * Backs a single book tile: it holds the book, the list kind the tile is shown in, any active
 * download, two cover pictures and the visibility flags the view binds to. Parameters arrive
 * through ParametersAssigned as a two-item list, and ViewIn is assigned last so that
 * AppActions.UpdateTileState runs once the other state is in place. Commands turn clicks into
 * navigation, book-service and cart calls, many of them also sending a tracking event. Slower
 * calls run on Task.Factory.StartNew inside RunPreventingException with an error message. A
 * download is queued through the content provider, started on a background task and cleared again
 * by OnDownloadFinished.
 */
using Api.Methods;
using Api.RequestKeys;
using App.Extensions;
using App.Security.Keys;
using App.Subscriptions;
using AppServices;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using Paths;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;

namespace App.Publishing
{
    internal sealed partial class BookBriefViewModel : ViewModelBase
    {
        /// <summary>
        /// Each service is resolved from ServiceLocator.Current when the instance is constructed,
        /// not passed in.
        /// </summary>
        private readonly IContentProvider _contentProvider = ServiceLocator.Current.ResolveRequired<IContentProvider>();
        private readonly IBookService _bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
        private readonly ICartService _cartService = ServiceLocator.Current.ResolveRequired<ICartService>();
        private readonly ISettingService _settingService = ServiceLocator.Current.ResolveRequired<ISettingService>();
        private readonly IWorkContext _workContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
        private readonly IPageManager _pageManager = ServiceLocator.Current.ResolveRequired<IPageManager>();

        /// <summary>
        /// Backing fields for the menu-item flags; their setters notify on every assignment, with
        /// no equality check.
        /// </summary>
        private bool _showAddToMainPage;
        private bool _showAddToReaden;
        private bool _showRemoveFromList;
        private bool _showAboutBook;
        private bool _showDownloadBook;
        private bool _showRemoveFromLibrary;
        private bool _inReadingPanel;
        private bool _showDownloading;
        private BookBrief _book;
        private BookDownloadItem _downloadItem;
        private BookListKind _viewIn;
        private IRetriable _bookCover;
        private IRetriable _bookCoverDownloading;

        /// <summary>
        /// Tile icon and panel flags; the tile starts in the simple panel, and the two panel flags
        /// are kept opposite by their setters.
        /// </summary>
        private bool _showDownloadIcon = false;
        private bool _showContextMenuIcon = false;
        private bool _showCartIcon = false;
        private bool _showDownloadedIcon = false;
        private bool _showReadIcon = false;
        private bool _showRate = false;
        private bool _showSimpleViewPanel = true;
        private bool _showDownloadingViewPanel = false;

        /// <summary>
        /// Subscribes to ParametersAssigned and wires each command to its handler; every command is
        /// built with null as its second argument.
        /// </summary>
        public BookBriefViewModel()
        {
            ParametersAssigned += OnParametersAssigned;
            ClickedCommand = new RelayCommand(Clicked, null);
            AddToMainPageCommand = new RelayCommand(AddToMainPage, null);
            DownloadCommand = new RelayCommand(Download, null);
            AddToReadenCommand = new RelayCommand(MarkAsRead, null);
            // The cart call is started on a background task, so the command returns at once; its
            // parameter is ignored.
            AddToCardCommand = new RelayCommand(param => Task.Factory.StartNew(AddToCart), null);
            RemoveFromLibraryCommand = new RelayCommand(ConfirmRemoveFromLibrary, null);
            DeleteCommand = new RelayCommand(TrackDelete, null);
            RemoveFromListCommand = new RelayCommand(RemoveFromList, null);
            PauseCommand = new RelayCommand(CancelDownload, null);
            ReadCommand = new RelayCommand(Read, null);
            AboutBookCommand = new RelayCommand(OpenBookOverview, null);
        }

        #region ICommands

        public ICommand AddToMainPageCommand { get; set; }

        /// <summary>
        /// Only records the tracking event; no service is called here.
        /// </summary>
        public void AddToMainPage(object parameter)
        {
            AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.AddToMainPage, Book.Title, Book.Id);
        }

        public ICommand AddToReadenCommand { get; set; }

        /// <summary>
        /// Does nothing when Book is null. Otherwise it marks the in-memory BookBrief as read and
        /// not reading, passes the matching LocalBook from the work context's local data to
        /// UpdateBook, and shows a status message with the title passed through Truncate with 35.
        /// </summary>
        public void MarkAsRead(object parameter)
        {
            if (this.Book != null)
            {
                this.Book.Reading = false;
                this.Book.Read = true;
                LocalBook localBook = StringExtensions.FindLocalBook(_workContext.LocalData.Books, this.Book);
                this._bookService.UpdateBook(localBook, true);
                AppActions.ShowStatusMessage(this, String.Format("کتاب {0} به خوانده شده ها اضافه شد.", StringExtensions.Truncate(this.Book.Title, 35)));
            }
        }

        public ICommand AboutBookCommand { get; set; }

        /// <summary>
        /// Navigates to the overview page for this book's id and title, then tracks the About
        /// event.
        /// </summary>
        public void OpenBookOverview(object parameter)
        {
            AppActions.GotoPage(PageTypes.BookOverview, Book.Id, Book.Title);
            AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.About, Book.Title, Book.Id);
        }

        public ICommand DownloadCommand { get; set; }

        public ICommand RemoveFromLibraryCommand { get; set; }

        /// <summary>
        /// Acts only when the tile is in MyLibrary and HasAnyLocalFile(book, false) returns false;
        /// otherwise nothing happens. The removal event is tracked before the confirmation dialog,
        /// so it is recorded even if the user declines. On confirmation the hide runs on a
        /// background task.
        /// </summary>
        public void ConfirmRemoveFromLibrary(object parameter)
        {
            if (ViewIn == BookListKind.MyLibrary)
            {
                if (!BookBriefExtensions.HasAnyLocalFile(this.Book, false))
                {
                    AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.RemovedFromLibrary, this.Book.Title, this.Book.Id);
                    if (MainShell.Confirm("آیا می خواهید این کتاب را حذف کنید؟\r\nبرای بازگرداندن کتاب حذف شده می توانید از طریق سایت اقدام نمایید."))
                        Task.Factory.StartNew(HideBookFromLibrary);
                }
            }
        }

        public ICommand ClickedCommand { get; set; }
        
        /// <summary>
        /// Opens the reader for ReaderPanel tiles, or when ShowDownloaded is true and the tile is
        /// in one of the six library lists; every other case opens the overview page. For example,
        /// a FavoriteBooks tile with ShowDownloaded false goes to the overview, and the same tile
        /// with ShowDownloaded true goes to the reader.
        /// </summary>
        private void Clicked(object parameter)
        {
            if (Book != null)
            {
                if ((this.ShowDownloaded && (ViewIn == BookListKind.MyLibrary || ViewIn == BookListKind.DownloadedBooks || ViewIn == BookListKind.FavoriteBooks || ViewIn == BookListKind.ReadenBooks || ViewIn == BookListKind.ReadingBooks || ViewIn == BookListKind.BookShelf)) || ViewIn == BookListKind.ReaderPanel)
                {
                    AppActions.GotoPage(PageTypes.Reader, Book.Id, Book.Title);
                    AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.OpenReader, Book.Title, Book.Id);
                }
                else
                {
                    AppActions.GotoPage(PageTypes.BookOverview, Book.Id, Book.Title);
                    AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.GoToAboutBookPage, Book.Title, Book.Id);
                }
            }
        }

        public ICommand DeleteCommand { get; set; }

        /// <summary>
        /// Only sends the RemovedFromLibrary tracking event; this command deletes nothing itself.
        /// </summary>
        public void TrackDelete(object parameter)
        {
            AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.RemovedFromLibrary, this.Book.Title, this.Book.Id);
        }

        public ICommand AddToCardCommand { get; set; }

        /// <summary>
        /// Runs on the background task started by AddToCardCommand; the cart call is wrapped in
        /// RunPreventingException with true and an error message built from the truncated title.
        /// </summary>
        private void AddToCart()
        {
            AppActions.RunPreventingException(() =>
            {
                this._cartService.AddBookToCard(this.Book.Id);
            }, true, String.Format("{0} به سبد خرید اضافه نشد.", StringExtensions.Truncate(this.Book.Title, 35)));
        }

        public ICommand RemoveFromListCommand { get; set; }

        /// <summary>
        /// What removing means depends on ViewIn. The library and downloaded lists delete the
        /// downloaded file. The read and reading lists clear the matching flag and save the
        /// LocalBook. Favorites unsets the favorite on a background task, and any other list does
        /// nothing. The synchronous cases refresh the current page so the list reloads without the
        /// book.
        /// </summary>
        public void RemoveFromList(object parameter)
        {
            switch (this.ViewIn)
            {
                case BookListKind.MyLibrary:
                case BookListKind.DownloadedBooks:
                    {
                        this._bookService.DeleteDownloadedBook(this.Book);
                        AppActions.ShowStatusMessage(this, String.Format("فایل کتاب {0} حذف شد.", StringExtensions.Truncate(this.Book.Title, 35)));
                        this._pageManager.RefreshCurrentPage();
                        AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.RemoveDownloadedFile, this.Book.Title, this.Book.Id);
                        break;
                    }
                // Same save path as MarkAsRead, but only Read is cleared; Reading keeps its value.
                case BookListKind.ReadenBooks:
                    {
                        this.Book.Read = false;
                        LocalBook localBook = StringExtensions.FindLocalBook(_workContext.LocalData.Books, this.Book);
                        this._bookService.UpdateBook(localBook, true);
                        this._pageManager.RefreshCurrentPage();
                        AppActions.ShowStatusMessage(this, String.Format("کتاب {0} از خوانده شده ها حذف شد.", StringExtensions.Truncate(this.Book.Title, 35)));
                        AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.RemovedFromReaden, this.Book.Title, this.Book.Id);
                        break;
                    }
                case BookListKind.ReadingBooks:
                    {
                        // Only Reading is cleared; Read keeps its value.
                        this.Book.Reading = false;
                        LocalBook localBook = StringExtensions.FindLocalBook(_workContext.LocalData.Books, this.Book);
                        this._bookService.UpdateBook(localBook, true);
                        AppActions.ShowStatusMessage(this, String.Format("کتاب {0} از در حال مطالعه ها حذف شد.", StringExtensions.Truncate(this.Book.Title, 35)));
                        this._pageManager.RefreshCurrentPage();
                        AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.RemovedFromReading, this.Book.Title, this.Book.Id);
                        break;
                    }
                case BookListKind.FavoriteBooks:
                    {
                        // RemoveFromFavorites runs in the background and refreshes the page itself
                        // only on success.
                        Task.Factory.StartNew(RemoveFromFavorites);
                        break;
                    }
                default: break;

            }
        }

        public ICommand PauseCommand { get; set; }

        /// <summary>
        /// Copies DownloadItem to a local once, so the null check and the cancel use the same
        /// reference even if OnDownloadFinished clears the property in between. The pause event is
        /// tracked whether or not there was an item.
        /// </summary>
        public void CancelDownload(object parameter)
        {
            var downloadItem = DownloadItem;
            if (downloadItem != null)
                AppActions.CancelDownloadItem(downloadItem);
            AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.PauseDownload, this.Book.Title, this.Book.Id);
        }

        #endregion ICommands

        #region Properties
        /// <summary>
        /// The flags from here through ShowRate are plain notifying properties: each setter stores
        /// the value and raises PropertyChanged with its own name on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        public bool ShowDownloading
        {
            get
            {
                return _showDownloading;
            }
            set
            {
                _showDownloading = value;
                this.RaisePropertyChanged("ShowDownloading");
            }
        }

        public bool InReadingPanel
        {
            get
            {
                return _inReadingPanel;
            }
            set
            {
                this._inReadingPanel = value;
                this.RaisePropertyChanged("InReadingPanel");
            }
        }

        public bool ShowAddToMainPage
        {
            get { return _showAddToMainPage; }
            set
            {
                this._showAddToMainPage = value;
                this.RaisePropertyChanged("ShowAddToMainPage");
            }
        }

        public bool ShowAddToReaden
        {
            get { return _showAddToReaden; }
            set
            {
                this._showAddToReaden = value;
                this.RaisePropertyChanged("ShowAddToReaden");
            }
        }

        public bool ShowRemoveFromList
        {
            get { return _showRemoveFromList; }
            set
            {
                this._showRemoveFromList = value;
                this.RaisePropertyChanged("ShowRemoveFromList");
            }
        }

        public bool ShowAboutBook
        {
            get { return _showAboutBook; }
            set
            {
                this._showAboutBook = value;
                this.RaisePropertyChanged("ShowAboutBook");
            }
        }

        public bool ShowDownloadBook
        {
            get { return _showDownloadBook; }
            set
            {
                this._showDownloadBook = value;
                this.RaisePropertyChanged("ShowDownloadBook");
            }
        }

        public bool ShowRemoveFromLibrary
        {
            get { return _showRemoveFromLibrary; }
            set
            {
                this._showRemoveFromLibrary = value;
                this.RaisePropertyChanged("ShowRemoveFromLibrary");
            }
        }


        public bool ShowDownloadIcon
        {
            get
            {
                return _showDownloadIcon;
            }
            set
            {
                this._showDownloadIcon = value;
                this.RaisePropertyChanged("ShowDownloadIcon");
            }
        }

        public bool ShowContextMenuIcon
        {
            get
            {
                return _showContextMenuIcon;
            }
            set
            {
                this._showContextMenuIcon = value;
                this.RaisePropertyChanged("ShowContextMenuIcon");
            }
        }

        public bool ShowCartIcon
        {
            get
            {
                return _showCartIcon;
            }
            set
            {
                this._showCartIcon = value;
                this.RaisePropertyChanged("ShowCartIcon");
            }
        }

        public bool ShowDownloadedIcon
        {
            get
            {
                return this._showDownloadedIcon;
            }
            set
            {
                this._showDownloadedIcon = value;
                this.RaisePropertyChanged("ShowDownloadedIcon");
            }
        }

        public bool ShowReadIcon
        {
            get
            {
                return _showReadIcon;
            }
            set
            {
                this._showReadIcon = value;
                this.RaisePropertyChanged("ShowReadIcon");
            }
        }

        public bool ShowRate
        {
            get { return _showRate; }
            set
            {
                _showRate = value;
                this.RaisePropertyChanged("ShowRate");
            }
        }

        /// <summary>
        /// Kept opposite to ShowDownloadingViewPanel, and the equality checks end the mutual calls.
        /// Setting this from true to false stores false and notifies, then sets
        /// ShowDownloadingViewPanel to true. That setter notifies and sets this back to false,
        /// which is already stored, so the chain stops after one round.
        /// </summary>
        public bool ShowSimpleViewPanel
        {
            get { return _showSimpleViewPanel; }
            set
            {
                if (this._showSimpleViewPanel != value)
                {
                    this._showSimpleViewPanel = value;
                    this.RaisePropertyChanged("ShowSimpleViewPanel");
                    this.ShowDownloadingViewPanel = !this.ShowSimpleViewPanel;
                }
            }
        }

        /// <summary>
        /// Mirror of ShowSimpleViewPanel; setting either one alone is enough to switch panels.
        /// </summary>
        public bool ShowDownloadingViewPanel
        {
            get { return _showDownloadingViewPanel; }
            set
            {
                if (this._showDownloadingViewPanel != value)
                {
                    this._showDownloadingViewPanel = value;
                    this.RaisePropertyChanged("ShowDownloadingViewPanel");
                    this.ShowSimpleViewPanel = !this.ShowDownloadingViewPanel;
                }
            }
        }

        /// <summary>
        /// Plain auto-properties that raise no change notification; Clicked reads ShowDownloaded to
        /// choose between the reader and the overview.
        /// </summary>
        public bool ShowSampleDownloaded { get; set; }
        public bool ShowFullDownloaded { get; set; }
        public bool ShowDownloaded { get; set; }

        /// <summary>
        /// Derived from Book.Rate with no field of its own; the Book setter raises its change
        /// notification.
        /// </summary>
        public double BookRate
        {
            get
            {
                return Book.Rate;
            }
        }

        /// <summary>
        /// Raises BookRate as well, since that value is read through Book.
        /// </summary>
        public BookBrief Book
        {
            get { return this._book; }
            set
            {
                this._book = value;
                this.RaisePropertyChanged("Book");
                this.RaisePropertyChanged("BookRate");
            }
        }

        /// <summary>
        /// Setting ViewIn also calls UpdateTileState, so the tile is recomputed whenever its list
        /// kind changes; OnParametersAssigned relies on this by assigning it last.
        /// </summary>
        public BookListKind ViewIn
        {
            get
            {
                return _viewIn;
            }
            set
            {
                this._viewIn = value;
                this.RaisePropertyChanged("ViewIn");
                AppActions.UpdateTileState(this);
            }
        }

        /// <summary>
        /// Set only inside the class: when parameters are assigned, when a download is queued, and
        /// back to null when a download finishes.
        /// </summary>
        public BookDownloadItem DownloadItem
        {
            get
            {
                return _downloadItem;
            }
            private set
            {
                this._downloadItem = value;
                this.RaisePropertyChanged("DownloadItem");
            }
        }

        public IRetriable BookCover
        {
            get { return _bookCover; }
            set
            {
                this._bookCover = value;
                this.RaisePropertyChanged("BookCover");
            }
        }

        /// <summary>
        /// A separate RetriablePictureUserControl instance built from the same path pair as
        /// BookCover.
        /// </summary>
        public IRetriable BookCoverDownloading
        {
            get { return _bookCoverDownloading; }
            set
            {
                this._bookCoverDownloading = value;
                RaisePropertyChanged("BookCoverDownloading");
            }
        }
        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Expects a list with the BookBrief at index 0 and the BookListKind at index 1; any other
        /// shape fails the casts. It picks up a download the content provider already has for this
        /// book and builds both cover pictures from the storage image path and the book's image
        /// path. ViewIn is assigned last so that UpdateTileState sees the book and the download
        /// already set.
        /// </summary>
        private void OnParametersAssigned(object parameter)
        {
            var bookAndViewIn = (IList<object>)parameter;
            Book = (BookBrief)bookAndViewIn[0];
            DownloadItem = _contentProvider.GetDownloadItem(Book.Id);
            if (DownloadItem != null)
                DownloadItem.DownloadFinished += OnDownloadFinished;
            BookCover = new RetriablePictureUserControl(new[] { StoragePaths.BookImagePath, Book.ImagePath });
            BookCoverDownloading = new RetriablePictureUserControl(new[] { StoragePaths.BookImagePath, Book.ImagePath });
            ViewIn = (BookListKind)bookAndViewIn[1];
        }

        /// <summary>
        /// Queues the book with the content provider and attaches the finish handler before the
        /// background task calls StartDownload. UpdateTileState runs right away so the tile can
        /// reflect the new DownloadItem.
        /// </summary>
        public void Download(object parameter)
        {
            DownloadItem = _contentProvider.QueueDownload(Book, true);
            DownloadItem.DownloadFinished += OnDownloadFinished;
            // StartQueuedDownload reads the DownloadItem property when the task runs, so the
            // assignment above must come first.
            Task.Factory.StartNew(StartQueuedDownload);
            AppActions.UpdateTileState(this);
            AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.Download, Book.Title, Book.Id);
        }

        /// <summary>
        /// Unlike Clicked, always opens the reader, with no check of the download flags or the list
        /// kind.
        /// </summary>
        public void Read(object parameter)
        {
            AppActions.GotoPage(PageTypes.Reader, Book.Id, Book.Title);
            AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.ReadBook, Book.Title, Book.Id);
        }

        /// <summary>
        /// Deletes the book by id through the book service, then refreshes the current page.
        /// </summary>
        private void HideBook()
        {
            this._bookService.DeleteBook(this.Book.Id);
            this._pageManager.RefreshCurrentPage();
        }

        /// <summary>
        /// Background entry point from ConfirmRemoveFromLibrary; wraps HideBook in
        /// RunPreventingException with an error message built from the truncated title.
        /// </summary>
        private void HideBookFromLibrary()
        {
            AppActions.RunPreventingException(
                HideBook,
                true, String.Format("کتاب {0} از کتابخانه حذف نشد.",
                                    StringExtensions.Truncate(this.Book.Title, 35)));
        }

        /// <summary>
        /// Unsets the favorite inside RunPreventingException and refreshes the page only when the
        /// returned Result is true, so a failed call leaves the list as it was.
        /// </summary>
        private void RemoveFromFavorites()
        {
            var result =
                AppActions.RunPreventingException(() => this._bookService.SetFavorite(this.Book.Id, false),
                    true, String.Format("کتاب {0} از علاقه مندی ها حذف نشد.", StringExtensions.Truncate(this.Book.Title, 35)));
            if (result.Result)
            {
                this._pageManager.RefreshCurrentPage();
            }
        }

        /// <summary>
        /// Both arguments are ignored: any finish status clears DownloadItem and recomputes the
        /// tile state.
        /// </summary>
        private void OnDownloadFinished(BookDownloadItem downloadItem, DownloadStatus status)
        {
            this.DownloadItem = null;
            AppActions.UpdateTileState(this);
        }

        /// <summary>
        /// Runs on the task started by Download.
        /// </summary>
        private void StartQueuedDownload()
        {
            this.DownloadItem.StartDownload();
        }

        #endregion Private Methods

        public ICommand ReadCommand { get; set; }
    }
}

/*
 * Shows one paged list of book tiles, such as a library shelf, a search result, a category or an
 * author's books. The list to show arrives as a GridValueObject through ParametersAssigned, which
 * resets paging, sizes the tile grid from the screen and decides which buttons appear. LoadData
 * then asks IBookService for the current page, with the method chosen by the list type. It
 * rebuilds BookTiles through dispatcher callbacks and works out the page count. Back, next, the
 * next-page tile and the ordering buttons change the page or the order. They then ask the retry
 * container to run the load again.
 */
using Api.RequestKeys;
using App.Extensions;
using App.Publishing;
using App.Subscriptions;
using AppServices;
using Commanding;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Services;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;

namespace App.BookDetail
{
    internal sealed partial class BookListViewModel : BaseRetriableViewModel
    {
        public System.Windows.Input.ICommand BackCommand { get; set; }

        public System.Windows.Input.ICommand NextCommand { get; set; }

        public System.Windows.Input.ICommand OrderByCommand { get; set; }

        public System.Windows.Input.ICommand RequestBookCommand { get; set; }

        private bool _showOrderButton = false;
        private bool _showDeleteButton = false;
        private bool _showTopBar = false;
        /// <summary>
        /// Default empty-list text for library lists. ParametersAssigned replaces it with a shorter
        /// message for store lists.
        /// </summary>
        private string _emptyMessage = "هنوز کتابی به این لیست اضافه نکرده‌اید\r\nیا به حساب کاربری خود وارد نشده‌اید";
        private bool _showRequestBook;
        /// <summary>
        /// One-based page number. ParametersAssigned resets it to 1, and the back and next commands
        /// keep it within 1..TotalPages.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Total number of matching books reported by the service, not the number on this page. It
        /// drives TotalPages and whether a next-page tile is added.
        /// </summary>
        private int _bookCount;
        private bool _firstLoad = true;
        private Elsaria.Core.IWorkContext _workContext;
        private ObservableCollection<UserControl> _bookTiles;
        /// <summary>
        /// Set only in ParametersAssigned. LoadData, OrderBooks and OrderType all dereference it,
        /// so they must not run before a parameter has been assigned.
        /// </summary>
        private GridViewUserControl.GridValueObject _gridValueObject;


        public string EmptyMessage { get => _emptyMessage; set { _emptyMessage = value; RaisePropertyChanged("EmptyMessage"); } }

        public bool ShowRequestBook { get => _showRequestBook; set { _showRequestBook = value; RaisePropertyChanged("ShowRequestBook"); } }


        public BookListViewModel()
        {
            _workContext = ServiceLocator.Current.ResolveRequired<Elsaria.Core.IWorkContext>();

            BackCommand = new RelayCommand(GoBackCommand, null);

            NextCommand = new RelayCommand(GoNextCommand, null);

            OrderByCommand = new RelayCommand(OrderBooks, null);

            RequestBookCommand = new RelayCommand(RequestBookCommand_Execute, null);

            ParametersAssigned += BookListViewModel_ParametersAssigned;
        }

        private void RequestBookCommand_Execute(object obj)
        {
            MainShell.ShowOrderBooks();
        }

        /// <summary>
        /// Maps the command parameter to an order type and reloads. The current page number is
        /// kept, so the same page is fetched in the new order. An unrecognised string leaves the
        /// order unchanged but still reloads, and a null parameter throws on ToString.
        /// </summary>
        public void OrderBooks(object obj)
        {
            var orderBy = obj.ToString();
            switch (orderBy)
            {
                case "titleasc":
                    _gridValueObject.OrderType = ListOrderTypes.TitleAscending;
                    break;
                case "titledesc":
                    _gridValueObject.OrderType = ListOrderTypes.TitleDescending;
                    break;
                case "popular":
                    _gridValueObject.OrderType = ListOrderTypes.Popular;
                    break;
                case "sales":
                    _gridValueObject.OrderType = ListOrderTypes.Sales;
                    break;
            }

            Container?.RunRetry();
        }

        public ListOrderTypes OrderType => _gridValueObject.OrderType;

        /// <summary>
        /// Setting this also sets ShowPagination and, when there are two or more pages, appends the
        /// page counter to the page title. Because the suffix is appended, LoadData resets the
        /// title just before assigning this so that reloads do not stack counters.
        /// </summary>
        public int TotalPages
        {
            get => _totalPages;
            set
            {
                _totalPages = value;
                RaisePropertyChanged("TotalPages");
                ShowPagination = TotalPages >= 2;
                if (ShowPagination)
                    PageSettings.Title += $" - صفحه ({CurrentPage} / {TotalPages})";
            }
        }

        private int _totalPages;

        public bool HasBooks
        {
            get => _hasBooks;
            set
            {
                _hasBooks = value;
                RaisePropertyChanged("HasBooks");
            }
        }

        private bool _hasBooks = true;

        public bool ShowPagination { get => _showPagination; set { _showPagination = value; RaisePropertyChanged("ShowPagination"); } }

        private bool _showPagination;

        /// <summary>
        /// Read-only for bindings. LoadData raises the change for it by name, because the field is
        /// changed directly.
        /// </summary>
        public int CurrentPage => _currentPage;

        /// <summary>
        /// One row and one column fewer than the screen fits, minus one more slot. For 8 horizontal
        /// and 6 vertical tiles this gives 7 * 5 - 1 = 34 books per page. The spare slot leaves
        /// room for the next-page tile.
        /// </summary>
        public int PageSize => (_workContext.MaxTileCountHorizontalSideBarOpened - 1) * (_workContext.MaxTileCountVertical - 1) - 1;

        /// <summary>
        /// ShowTopBar is recomputed from both flags whenever either changes, so the top bar is
        /// visible if either button is.
        /// </summary>
        public bool ShowOrderButton { get => _showOrderButton; set { _showOrderButton = value; RaisePropertyChanged("ShowOrderButton"); ShowTopBar = ShowOrderButton || ShowDeleteButton; } }

        public bool ShowDeleteButton { get => _showDeleteButton; set { _showDeleteButton = value; RaisePropertyChanged("ShowDeleteButton"); ShowTopBar = ShowOrderButton || ShowDeleteButton; } }

        public bool ShowTopBar { get => _showTopBar; set { _showTopBar = value; RaisePropertyChanged("ShowTopBar"); } }

        public ObservableCollection<UserControl> BookTiles { get => _bookTiles; set { _bookTiles = value; RaisePropertyChanged("BookTiles"); } }

        /// <summary>
        /// Stores the list description and restarts at page 1. The tile-count fields on the shared
        /// work context are computed from the screen work area only while MaxTileCountVertical is
        /// still 0, so the first list computes them and later lists reuse them.
        /// </summary>
        private void BookListViewModel_ParametersAssigned(object parameter)
        {
            _gridValueObject = (GridViewUserControl.GridValueObject)parameter;
            _currentPage = 1;
            if (_workContext.MaxTileCountVertical == 0)
            {
                _workContext.MaxTileCountHorizontalSideBarOpened = (int)(System.Windows.SystemParameters.WorkArea.Width / BookBriefTileUserControl.TileWidth);
                _workContext.MaxTileCountVertical = (int)(System.Windows.SystemParameters.WorkArea.Height / BookBriefTileUserControl.TileHeight) + 1;
            }
            PageSettings.Title = _gridValueObject.Title;
            // This relies on enum order: every type from Category upward is a store list, except
            // SearchInLibrary. Store lists and favorites get the order button, matching the
            // GetBooks branches that pass OrderType.
            bool storeList = _gridValueObject.ListType >= BookListTypes.Category && _gridValueObject.ListType != BookListTypes.SearchInLibrary;
            ShowOrderButton = storeList || _gridValueObject.ListType == BookListTypes.Library_Favorite;
            ShowRequestBook = _gridValueObject.ListType == BookListTypes.Search;
            if (storeList)
                EmptyMessage = "کتابی یافت نشد.";
        }

        /// <summary>
        /// Fetches one page and rebuilds the tiles. Each book tile is added to BookTiles by a
        /// background-priority dispatcher callback. The next-page tile is queued after them at the
        /// same priority, so it lands last. The page count is the rounded-up division of the total
        /// by PageSize. For example, 70 books at 34 per page give (70 + 33) / 34 = 3 pages.
        /// </summary>
        public override void LoadData()
        {
            var request = new PageRequest
            {
                MethodName = _gridValueObject.MethodName,
                Parameter = _gridValueObject.Parameter,
                CurrentPage = _currentPage,
                OrderType = _gridValueObject.OrderType
            };
            var factory = new BookTilesFactory { owner = this, tiles = new List<UserControl>() };
            var response = GetBooks(request, factory);
            var books = response.Result.ToList();
            _bookCount = response.ResultsCount;
            // A fresh collection is assigned before the tiles are queued, so the dispatched adds
            // go into it and not into the previous page's collection.
            BookTiles = new ObservableCollection<UserControl>();
            foreach (var book in books)
                factory.tiles.Add(factory.CreateBookTile(book));
            // A next-page tile is added only when books remain beyond this page. With 34 per page
            // and 70 books, page 2 shows it (68 < 70) and page 3 does not.
            if (_currentPage * PageSize < _bookCount)
                AppActions.DispatchInvoke(factory.AddNextPageTile, false, DispatcherPriority.Background);
            HasBooks = books.Any();
            PageSettings.Title = _gridValueObject.Title;
            RaisePropertyChanged("CurrentPage");
            TotalPages = (_bookCount + PageSize - 1) / PageSize;
        }

        /// <summary>
        /// Chooses the service call from the list type and, as a side effect, sets the factory's
        /// listKind, which every tile receives. Library lists, other than favorites, ignore the
        /// order type. Id-based lists convert Parameter to an int, and text searches use its string
        /// form.
        /// </summary>
        private ApiResponse<IEnumerable<BookBrief>> GetBooks(PageRequest request, BookTilesFactory factory)
        {
            var bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
            // Store lists keep this default kind. Only the library branches below override it.
            factory.listKind = BookListKind.List;
            switch (_gridValueObject.ListType)
            {
                case BookListTypes.Library_AllBooks:
                    factory.listKind = BookListKind.MyLibrary;
                    return bookService.GetLocalBooksByType(LibraryType.Downloaded, request.CurrentPage, PageSize);
                case BookListTypes.Library_Reading:
                    factory.listKind = BookListKind.ReadingBooks;
                    return bookService.GetLocalBooksByType(LibraryType.Downloading, request.CurrentPage, PageSize);
                case BookListTypes.Library_Read:
                    factory.listKind = BookListKind.ReadenBooks;
                    return bookService.GetLocalBooksByType(LibraryType.ReadingLibrary, request.CurrentPage, PageSize);
                case BookListTypes.Library_Downloaded:
                    factory.listKind = BookListKind.DownloadedBooks;
                    return bookService.GetLocalBooksByType(LibraryType.Downloaded_Books, request.CurrentPage, PageSize);
                case BookListTypes.Library_Favorite:
                    factory.listKind = BookListKind.FavoriteBooks;
                    return bookService.GetFavoriteBooks(request.CurrentPage, PageSize, request.OrderType);
                case BookListTypes.SearchInLibrary:
                    factory.listKind = BookListKind.BookShelf;
                    return bookService.SearchLocalLibrary(request.Parameter.ToString(), request.CurrentPage, PageSize);
                case BookListTypes.Category:
                    return bookService.GetCategoryBooks(Convert.ToInt32(request.Parameter), request.CurrentPage, PageSize, request.OrderType);
                case BookListTypes.Search:
                    return bookService.SearchBooks(request.Parameter.ToString(), request.CurrentPage, PageSize, request.OrderType);
                case BookListTypes.AuthorBooks:
                    return bookService.GetAuthorBooks(Convert.ToInt32(request.Parameter), request.CurrentPage, PageSize, request.OrderType);
                case BookListTypes.PublisherBooks:
                    return bookService.GetPublisherBooks(Convert.ToInt32(request.Parameter), request.CurrentPage, PageSize, request.OrderType);
                case BookListTypes.AlsoBoughtBooks:
                    return bookService.GetAlsoBought(Convert.ToInt32(request.Parameter), request.CurrentPage, PageSize, request.OrderType);
                default:
                    // List types without their own branch are fetched by the method name carried
                    // in the request.
                    return bookService.GetBooksByMethod(request.MethodName, request.CurrentPage, PageSize, request.OrderType);
            }
        }

        /// <summary>
        /// Does nothing on page 1. Otherwise it steps back and reruns the load through the retry
        /// container, if one is set.
        /// </summary>
        private void GoBackCommand(object parameter)
        {
            if (_currentPage > 1)
            {
                _currentPage--;
                Container?.RunRetry();
            }
        }

        /// <summary>
        /// Moves forward only while pages remain, using the TotalPages from the last load.
        /// </summary>
        private void GoNextCommand(object parameter)
        {
            if (_currentPage < TotalPages)
            {
                _currentPage++;
                Container?.RunRetry();
            }
        }

        public override void ReloadData() => LoadData();

        public override bool NeedsRefresh { get; set; } = false;

        public override bool LoginSensitive { get; set; } = true;

        public override bool SyncSensitive { get; set; } = false;

        public override bool DownloadSensitive { get; set; } = false;

        /// <summary>
        /// Handler for the next-page tile's click, so the tile follows the same bounds as the next
        /// command.
        /// </summary>
        private void OnNextPageClicked() => GoNextCommand(null);

        /// <summary>
        /// Per-tile state for one dispatcher callback: the book, the factory that supplies listKind
        /// and the owner, and the tile once it has been built.
        /// </summary>
        private sealed class BookTileContext
        {
            public UserControl bookTile;
            public BookBrief bookBrief;
            public BookTilesFactory parent;

            internal void AddBookTile()
            {
                bookTile = new BookBriefTileUserControl(new List<object> { bookBrief, parent.listKind });
                parent.owner.BookTiles.Add(bookTile);
            }
        }

        private sealed class BookTilesFactory
        {
            public BookListKind listKind;
            public List<UserControl> tiles;
            public BookListViewModel owner;

            /// <summary>
            /// Queues the tile's construction and insertion into the owner's BookTiles on the
            /// dispatcher, pauses for 5 ms, and returns whatever tile the context holds by then.
            /// The visible list is filled by the callback, not by the caller.
            /// </summary>
            internal UserControl CreateBookTile(BookBrief bookBrief)
            {
                var context = new BookTileContext();
                context.parent = this;
                context.bookBrief = bookBrief;
                context.bookTile = null;
                AppActions.DispatchInvoke(context.AddBookTile, false, DispatcherPriority.Background);
                Thread.Sleep(5);
                return context.bookTile;
            }

            /// <summary>
            /// Runs on the dispatcher and wires the tile's click to the owner's next-page handler
            /// before adding it to both the factory's list and the visible BookTiles.
            /// </summary>
            internal void AddNextPageTile()
            {
                var nextPageTile = new NextpageTileUserControl();
                nextPageTile.NextPageClicked += owner.OnNextPageClicked;
                tiles.Add(nextPageTile);
                owner.BookTiles.Add(nextPageTile);
            }
        }
    }
}

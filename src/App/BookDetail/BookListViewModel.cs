using App.Subscriptions;
using AppServices;
using Commanding;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
        private string _emptyMessage = "هنوز کتابی به این لیست اضافه نکرده‌اید\r\nیا به حساب کاربری خود وارد نشده‌اید";
        private bool _showRequestBook;
        private int _currentPage;
        private int _bookCount;
        private bool _firstLoad = true;
        private Elsaria.Core.IWorkContext _iwc;
        private ObservableCollection<UserControl> _bookTiles;
        private GridViewUserControl.GridValueObject _gridValueObject;


        public string EmptyMessage { get => _emptyMessage; set { _emptyMessage = value; RaisePropertyChanged("EmptyMessage"); } }

        public bool ShowRequestBook { get => _showRequestBook; set { _showRequestBook = value; RaisePropertyChanged("ShowRequestBook"); } }


        public BookListViewModel()
        {
            _iwc = ServiceLocator.Current.ResolveUnregistered<Elsaria.Core.IWorkContext>();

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

        public int CurrentPage => _currentPage;

        public int PageSize => (_iwc.MaxTileCountHorizontalSideBarOpened - 1) * (_iwc.MaxTileCountVertical - 1) - 1;

        public bool ShowOrderButton { get => _showOrderButton; set { _showOrderButton = value; RaisePropertyChanged("ShowOrderButton"); ShowTopBar = ShowOrderButton || ShowDeleteButton; } }

        public bool ShowDeleteButton { get => _showDeleteButton; set { _showDeleteButton = value; RaisePropertyChanged("ShowDeleteButton"); ShowTopBar = ShowOrderButton || ShowDeleteButton; } }

        public bool ShowTopBar { get => _showTopBar; set { _showTopBar = value; RaisePropertyChanged("ShowTopBar"); } }

        public ObservableCollection<UserControl> BookTiles { get => _bookTiles; set { _bookTiles = value; RaisePropertyChanged("BookTiles"); } }

        public override void ReloadData() => LoadData();

        public override bool NeedsRefresh { get; set; } = false;

        public override bool LoginSensitive { get; set; } = true;

        public override bool SyncSensitive { get; set; } = false;

        public override bool DownloadSensitive { get; set; } = false;

        private void OnNextPageClicked() => GoNextCommand(null);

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

            internal UserControl CreateBookTile(BookBrief bookBrief)
            {
                var context = new BookTileContext();
                context.parent = this;
                context.bookBrief = bookBrief;
                context.bookTile = null;
                AppActions.CallUiSafely(context.AddBookTile, false, DispatcherPriority.Background);
                Thread.Sleep(5);
                return context.bookTile;
            }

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

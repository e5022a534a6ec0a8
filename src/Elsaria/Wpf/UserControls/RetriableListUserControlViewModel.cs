/*
 * Loads a short side list of books for an author, a publisher or an also-bought query, and opens
 * the full list when clicked. The list description arrives through ParametersAssigned, which sets
 * ListInfo and Title; LoadData must run after that, since it reads ListInfo.PageType and
 * ListInfo.Parameter. Loaded books become BookBriefTileUserControl tiles, and assigning BookTiles
 * also sets ShowPanel, so an empty result hides the panel.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AppServices;
using App.Subscriptions;
using Commanding;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using ICommand = System.Windows.Input.ICommand;
using static Elsaria.Wpf.UserControls.RetriableListUserControl;

namespace Elsaria.Wpf.UserControls
{
    public sealed class RetriableListUserControlViewModel : BaseRetriableViewModel
    {
        #region Properties & Fields - Public

        /// <summary>
        /// Passed as the last argument to each book service call in LoadData.
        /// </summary>
        private const int SideListSize = 5;

        private ICommand _clickedCommand;

        public ICommand ClickedCommand
        {
            get { return _clickedCommand; }
            set { _clickedCommand = value; }
        }

        #endregion

        #region Constructors & Initializers

        public RetriableListUserControlViewModel()
        {
            ClickedCommand = new RelayCommand(ClickedCommandExecute);
            ParametersAssigned += OnParametersAssigned;
        }

        /// <summary>
        /// The parameter must be a RetriableListValueObject, since Title is read from the cast
        /// result right away.
        /// </summary>
        private void OnParametersAssigned(object parameter)
        {
            ListInfo = parameter as RetriableListValueObject;
            Title = ListInfo.Title;
        }

        #endregion

        #region Methods - Event Handlers

        /// <summary>
        /// Does nothing until ListInfo is set, and a PageType outside the three cases below neither
        /// navigates nor tracks; Parameter and Title are passed unchanged to the target page.
        /// </summary>
        private void ClickedCommandExecute(object parameter)
        {
            if (ListInfo == null)
                return;
            switch (ListInfo.PageType)
            {
                case RetriableBookListTypes.AuthorBooks:
                    AppActions.GotoPage(PageTypes.AuthorBooks, ListInfo.Parameter, $"{ListInfo.Title}");
                    AppActions.PublishEvent(TrackingEvents.Lists,
                        TrackingEvents.BookListEvents.AuthorList, "AuthorListCLicked");
                    break;

                case RetriableBookListTypes.PublisherBooks:
                    AppActions.GotoPage(PageTypes.PublisherBooks, ListInfo.Parameter, $"{ListInfo.Title}");
                    AppActions.PublishEvent(TrackingEvents.Lists,
                        TrackingEvents.BookListEvents.PublisherList, "PublisherListCLicked");
                    break;

                case RetriableBookListTypes.AlsoBoughtBooks:
                    AppActions.GotoPage(PageTypes.AlsoBoughtBooks, ListInfo.Parameter, $"{ListInfo.Title}");
                    AppActions.PublishEvent(TrackingEvents.Lists,
                        TrackingEvents.BookListEvents.AlsoBoughtList, "AlsoBoughtListCLicked");
                    break;
            }
        }

        #endregion

        #region Methods - Overrides

        /// <summary>
        /// Waits on the chosen task's Result before building tiles. Any PageType other than
        /// AuthorBooks or PublisherBooks falls through to GetAlsoBought. Example: PublisherBooks
        /// with Parameter "42" becomes GetPublisherBooks(42, 1, 5).
        /// </summary>
        public override void LoadData()
        {
            var bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
            int id = Convert.ToInt32(ListInfo.Parameter);
            var books = (ListInfo.PageType == RetriableBookListTypes.AuthorBooks ? bookService.GetAuthorBooks(id, 1, SideListSize)
                : ListInfo.PageType == RetriableBookListTypes.PublisherBooks ? bookService.GetPublisherBooks(id, 1, SideListSize)
                : bookService.GetAlsoBought(id, 1, SideListSize)).Result.ToList();
            // Tiles are created inside the DispatchInvoke callback, each given a list holding the
            // book and BookListKind.List; the BookTiles assignment there also updates ShowPanel.
            AppActions.DispatchInvoke(() => BookTiles = new ObservableCollection<BookBriefTileUserControl>(
                books.Select(book => new BookBriefTileUserControl(new System.Collections.Generic.List<object> { book, BookListKind.List }))));
        }

        /// <summary>
        /// Repeats the full load; the earlier tiles are replaced by a new collection rather than
        /// updated.
        /// </summary>
        public override void ReloadData()
        {
            LoadData();
        }

        #endregion

        #region Properties & Fields - Non-Public

        private RetriableListValueObject _listInfo;

        public RetriableListValueObject ListInfo
        {
            get { return _listInfo; }
            set
            {
                _listInfo = value;
                RaisePropertyChanged("ListInfo");
            }
        }

        private ObservableCollection<BookBriefTileUserControl> _bookTiles;

        public ObservableCollection<BookBriefTileUserControl> BookTiles
        {
            get { return _bookTiles; }
            set
            {
                _bookTiles = value;
                RaisePropertyChanged("BookTiles");
                // Zero books gives an empty collection, so ShowPanel becomes false and the panel
                // stays hidden.
                ShowPanel = BookTiles.Any();
            }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        private bool _showPanel;

        public bool ShowPanel
        {
            get { return _showPanel; }
            set
            {
                _showPanel = value;
                RaisePropertyChanged("ShowPanel");
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// All four flags start false and change only through the overriding properties below.
        /// </summary>
        private bool _needsRefresh = false;
        private bool _loginSensitive = false;
        private bool _syncSensitive = false;
        private bool _downloadSensitive = false;

        #endregion

        public override bool NeedsRefresh
        {
            get { return _needsRefresh; }
            set { _needsRefresh = value; }
        }

        public override bool LoginSensitive
        {
            get { return _loginSensitive; }
            set { _loginSensitive = value; }
        }

        public override bool SyncSensitive
        {
            get { return _syncSensitive; }
            set { _syncSensitive = value; }
        }

        public override bool DownloadSensitive
        {
            get { return _downloadSensitive; }
            set { _downloadSensitive = value; }
        }
    }
}

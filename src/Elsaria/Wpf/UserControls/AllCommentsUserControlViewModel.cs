/*
 * Loads one page of a book's comments, builds a CommentUserControl for each, and publishes them as
 * CommentTiles. The book comes in as the parameter; the Back and Next commands move currentPage
 * and ask the Container to rerun, which calls LoadData again for the new page. Each load resets
 * the page title, and setting TotalPages then adds a page suffix to it.
 */
namespace Elsaria.Wpf.UserControls
{
    using System.Windows.Input;
    using System;
    using System.Linq;
    using Elsaria.Wpf.Retry;
    using Elsaria.Core.Domain.Catalog;
    using global::App.Configuration;
    using global::AppServices;
    using global::Commanding;

    public sealed partial class AllCommentsUserControlViewModel : BaseRetriableViewModel
    {
        /// <summary>
        /// Page size passed to GetBookComments; it stays 15 unless PageSize is set.
        /// </summary>
        private int pageSize = 15;
        public ICommand BackCommand { get; set; }
        public ICommand NextCommand { get; set; }
        private int totalPages;
        private bool showPagination;
        private int currentPage;
        private bool needsRefresh;
        /// <summary>
        /// Login sensitivity starts true; the other flags start false.
        /// </summary>
        private bool loginSensitive = true;
        private bool syncSensitive;
        private bool downloadSensitive;

        public AllCommentsUserControlViewModel ()
        {
            BackCommand = new RelayCommand(PreviousPage, null);
            NextCommand = new RelayCommand(NextPage, null);
            // Subscribed in the constructor, which runs before BaseUserControl assigns Parameters.
            ParametersAssigned += Initialize;
        }

        /// <summary>
        /// A parameter that is not a BookBrief leaves bookBrief null, so the next LoadData throws;
        /// every assignment restarts at page 1.
        /// </summary>
        private void Initialize(object parameter)
        {
            bookBrief = parameter as BookBrief;
            currentPage = 1;
        }

        /// <summary>
        /// Stays on page 1; without a Container the page changes but nothing reloads.
        /// </summary>
        private void PreviousPage(object parameter)
        {
            if (currentPage > 1)
            {
                currentPage--;
                Container?.RunRetry();
            }
        }

        /// <summary>
        /// With TotalPages at 0 or 1 this never advances.
        /// </summary>
        private void NextPage(object parameter)
        {
            if (currentPage < TotalPages)
            {
                currentPage++;
                Container?.RunRetry();
            }
        }

        public int TotalPages
        {
            get { return totalPages; }
            set
            {
                totalPages = value;
                RaisePropertyChanged("TotalPages");
                // Pagination shows only from two pages up; page 2 of 5 adds " - صفحه (2 / 5)" to
                // the title LoadData has just set.
                ShowPagination = TotalPages >= 2;
                if (ShowPagination)
                    PageSettings.Title += string.Format(" - صفحه ({0} / {1})", CurrentPage, TotalPages);
            }
        }

        public bool ShowPagination
        {
            get { return showPagination; }
            set
            {
                showPagination = value;
                RaisePropertyChanged("ShowPagination");
            }
        }

        /// <summary>
        /// Has no setter, so the paging commands change the field and LoadData raises the change
        /// itself.
        /// </summary>
        public int CurrentPage { get { return currentPage; } }

        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<CommentUserControl> commentTiles;
        private BookBrief bookBrief;

        public System.Collections.ObjectModel.ObservableCollection<CommentUserControl> CommentTiles
        {
            get { return commentTiles; }
            set
            {
                commentTiles = value;
                RaisePropertyChanged("CommentTiles");
            }
        }

        public override void LoadData()
        {
            if (bookBrief != null)
            {
                PageSettings.Title = string.Format("نظرات کتاب {0}", bookBrief.Title);
                var bookService = ServiceLocator.Current.ResolveRequired<Elsaria.Services.IBookService>();
                // ResultsCount is the book's total comment count, which GetTotalPages turns into a
                // page count.
                var comments = bookService.GetBookComments(bookBrief.Id, CurrentPage, PageSize);
                TotalPages = AppActions.GetTotalPages(comments.ResultsCount, this);
                // Select is lazy; ToList below forces each control to be built before CommentTiles
                // is replaced.
                var coll = comments.Result.Select(c =>
                           {
                               CommentUserControl commentUserControl = null;
                               var commentRating = new CommentRating()
                               {
                                   Comment = c
                               };
                               // Each comment is wrapped in a CommentRating and its control is
                               // created through the dispatcher.
                               AppActions.DispatchInvoke(() => commentUserControl = new CommentUserControl(commentRating), false, System.Windows.Threading.DispatcherPriority.Background);
                               return commentUserControl;
                           });
                var tiles = coll.ToList();
                CommentTiles = new System.Collections.ObjectModel.ObservableCollection<CommentUserControl>(tiles);
                RaisePropertyChanged("CurrentPage");
            }
            else
            {
                // Reached when no BookBrief was supplied as the parameter.
                throw new Exception("اطلاعات ارسالی صحیح نیست.");
            }
        }

        public override void ReloadData()
        {
            // Reloads the current page, keeping currentPage as it is.
            LoadData();
        }

        /// <summary>
        /// These flags are plain fields and raise no change notification when set.
        /// </summary>
        public override bool NeedsRefresh
        {
            get
            {
                return needsRefresh;
            }
            set
            {
                needsRefresh = value;
            }
        }

        public override bool LoginSensitive
        {
            get
            {
                return loginSensitive;
            }
            set
            {
                loginSensitive = value;
            }
        }

        public override bool SyncSensitive
        {
            get
            {
                return syncSensitive;
            }
            set
            {
                syncSensitive = value;
            }
        }

        public override bool DownloadSensitive
        {
            get
            {
                return downloadSensitive;
            }
            set
            {
                downloadSensitive = value;
            }
        }
    }
}

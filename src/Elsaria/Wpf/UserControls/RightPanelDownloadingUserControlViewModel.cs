/*
 * Keeps the download side panel in step with the content provider: the constructor subscribes to
 * DownloadingListChanged and builds the first tiles through AppActions.RebuildDownloadTiles. On
 * each change the handler rebuilds the tiles while downloads remain, and otherwise collapses the
 * download sidebar and clears HasItems. Assigning BookTiles recomputes HasItems from its count.
 */
using System.Linq;
using System.Windows.Input;
using Api.Methods;
using Api.RequestKeys;
using AppServices;
using Commanding;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed class RightPanelDownloadingUserControlViewModel : ViewModelBase
    {
        internal readonly IContentProvider BookDownloadService;

        public RightPanelDownloadingUserControlViewModel()
        {
            BookDownloadService = ServiceLocator.Current.ResolveRequired<IContentProvider>();
            BookDownloadService.DownloadingListChanged += BookDownloadService_DownloadingListChanged;

            AppActions.RebuildDownloadTiles(this);
            GoToDownloadedCommand = new RelayCommand(GoToDownloadedCommandExecute);
        }

        //=========================================================GoToDownloadedCommand
        private ICommand _goToDownloadedCommand;

        public ICommand GoToDownloadedCommand
        {
            get { return _goToDownloadedCommand; }
            set { _goToDownloadedCommand = value; }
        }

        //=========================================================GoToDownloadedCommand

        private void GoToDownloadedCommandExecute(object parameter)
        {
            // Opens the library's downloaded page; the command parameter is ignored.
            AppActions.GotoPage(PageTypes.LibraryDownloaded);
        }

        //=========================================================HasItems
        private bool _hasItems;

        public bool HasItems
        {
            get { return _hasItems; }
            set
            {
                _hasItems = value;
                RaisePropertyChanged("HasItems");
            }
        }

        //=========================================================BookTiles

        private System.Collections.ObjectModel.ObservableCollection<BookBriefTileUserControl> _bookTiles;

        public System.Collections.ObjectModel.ObservableCollection<BookBriefTileUserControl> BookTiles
        {
            get { return _bookTiles; }
            set
            {
                _bookTiles = value;
                RaisePropertyChanged("BookTiles");
                // A count of zero sets HasItems false, and one or more sets it true.
                if (BookTiles.Count == 0)
                    HasItems = false;
                else
                    HasItems = true;
            }
        }

        private void BookDownloadService_DownloadingListChanged(
            System.Collections.Generic.IList<BookDownloadItem> downloadables)
        {
            // Ignores the list argument and checks the provider's Downloads instead; when that is
            // empty, BookTiles is left as it was and only HasItems is cleared.
            if (BookDownloadService.Downloads.Any())
                AppActions.RebuildDownloadTiles(this);
            else
            {
                AppActions.CollapseSidebar(SidebarType.Download);
                HasItems = false;
            }
        }
    }
}

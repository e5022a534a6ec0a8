using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using App.Subscriptions;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.UserControls;

namespace AppServices
{
    public static partial class AppActions
    {
        /// <summary>
        /// Stops a running download; the item then reports the cancel and leaves the download list.
        /// </summary>
        internal static void CancelDownloadItem(BookDownloadItem item)
        {
            item.ResumableDownloader?.Cancel();
        }

        /// <summary>
        /// Rebuilds the downloads panel's tiles from the running downloads, on the UI thread.
        /// </summary>
        internal static void RebuildDownloadTiles(RightPanelDownloadingUserControlViewModel viewModel)
        {
            DispatchInvoke(() => viewModel.BookTiles = new ObservableCollection<BookBriefTileUserControl>(
                viewModel.BookDownloadService.Downloads.Select(item => new BookBriefTileUserControl(new List<object> { item.Book, BookListKind.MyLibrary }))));
        }
    }
}

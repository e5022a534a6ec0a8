using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using App.BookDetail;
using App.Configuration;
using App.Extensions;
using App.Publishing;
using App.Subscriptions;
using Commanding;
using Elsaria.Core;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.UserControls;
using Elsaria.Wpf.Vitrin;

namespace AppServices
{
    public static partial class AppActions
    {
        private const int VitrinShelvesCount = 100;

        /// <summary>
        /// Builds the storefront: a banner for each banner shelf, a book list for every other shelf, in shelf order.
        /// </summary>
        internal static void BuildVitrin(VitrinViewModel viewModel)
        {
            var shelves = ServiceLocator.Current.ResolveRequired<ICachedItemProvider>().GetCachedItems(VitrinShelvesCount);
            var bindingContext = new VitrinViewModel.VitrinBindingContext
            {
                viewModel = viewModel,
                widthBinding = new Binding("Width") { Source = viewModel }
            };
            DispatchInvoke(() => viewModel.BlockUserControls = new ObservableCollection<BaseUserControl>());
            foreach (var shelf in shelves.OrderBy(s => s.Order))
            {
                var builder = new VitrinViewModel.VitrinBlockBuilder
                {
                    blockContext = new VitrinViewModel.VitrinBlockContext { blockData = shelf, bindingContext = bindingContext }
                };
                if (shelf.Type == "banner")
                    DispatchInvoke(() => { builder.CreateBanner(); builder.AddBannerToBlocks(); });
                else
                    DispatchInvoke(() => { builder.CreateLists(); builder.AddListsToBlocks(); });
            }
        }

        /// <summary>
        /// Fetches the image of Parameters {folder, url} into the folder once and shows it from there.
        /// </summary>
        internal static void FetchImage(RetriableImageViewModel viewModel)
        {
            var folderAndUrl = (string[])viewModel.Parameters;
            string url = folderAndUrl[1];
            string localPath = Path.Combine(folderAndUrl[0], Path.GetFileName(url.Split('?')[0]));
            if (!File.Exists(localPath))
                File.WriteAllBytes(localPath, httpClient.GetByteArrayAsync(url).Result);
            viewModel.LocalImagePath = localPath;
        }

        public static int GetTotalPages(int resultsCount, AllCommentsUserControlViewModel viewModel)
        {
            return (resultsCount + viewModel.PageSize - 1) / viewModel.PageSize;
        }

        /// <summary>
        /// Sets a tile's icons and menu items from the book's purchase, file, download and reading state.
        /// </summary>
        internal static void UpdateTileState(BookBriefViewModel tile)
        {
            var book = tile.Book;
            var libraryIds = ServiceLocator.Current.ResolveRequired<IWorkContext>().LocalData.LibraryIds;
            bool inLibraryList = tile.ViewIn == BookListKind.MyLibrary || tile.ViewIn == BookListKind.DownloadedBooks || tile.ViewIn == BookListKind.FavoriteBooks
                                 || tile.ViewIn == BookListKind.ReadenBooks || tile.ViewIn == BookListKind.ReadingBooks || tile.ViewIn == BookListKind.BookShelf;
            bool owned = book.Bought || book.Free || libraryIds.Contains(book.Id);
            bool downloading = tile.DownloadItem != null;
            tile.ShowFullDownloaded = book.HasOriginalFile();
            tile.ShowSampleDownloaded = book.HasSampleFile(true);
            tile.ShowDownloaded = tile.ShowFullDownloaded || tile.ShowSampleDownloaded;
            tile.InReadingPanel = tile.ViewIn == BookListKind.ReaderPanel || tile.ViewIn == BookListKind.Upcomings;
            tile.ShowDownloading = downloading;
            tile.ShowDownloadingViewPanel = downloading;
            tile.ShowCartIcon = !owned;
            tile.ShowDownloadIcon = owned && !tile.ShowFullDownloaded && !downloading;
            tile.ShowDownloadBook = tile.ShowDownloadIcon;
            tile.ShowDownloadedIcon = tile.ShowDownloaded && !downloading;
            tile.ShowReadIcon = book.Read;
            tile.ShowRate = !inLibraryList && !tile.InReadingPanel;
            tile.ShowAboutBook = true;
            tile.ShowContextMenuIcon = !tile.InReadingPanel;
            tile.ShowAddToReaden = inLibraryList && !book.Read;
            tile.ShowRemoveFromLibrary = tile.ViewIn == BookListKind.MyLibrary && !tile.ShowDownloaded;
            tile.ShowRemoveFromList = tile.ViewIn == BookListKind.ReadenBooks || tile.ViewIn == BookListKind.ReadingBooks || tile.ViewIn == BookListKind.FavoriteBooks
                                      || ((tile.ViewIn == BookListKind.MyLibrary || tile.ViewIn == BookListKind.DownloadedBooks) && tile.ShowDownloaded);
        }

        /// <summary>
        /// Sets the book page's buy, download and read buttons from the book's purchase, file and download state.
        /// </summary>
        internal static void UpdateBookPageButtons(BookDetailViewModel page)
        {
            var book = page.Book;
            bool owned = book.Bought || book.Free;
            bool downloading = page.DownloadItem != null;
            bool hasFull = book.HasOriginalFile();
            bool hasSample = book.HasSampleFile(true);
            page.ShowDownloading = downloading;
            page.ShowBuyBookButton = !book.Bought && !book.Free;
            page.ShowBookBoughtButton = book.Bought;
            page.ShowReadBookButton = owned && hasFull;
            page.ShowDownloadButton = owned && !hasFull && !downloading;
            page.ShowReadSampleBookButton = !owned && hasSample;
            page.ShowDownloadSampleButton = !owned && !hasSample && !downloading;
        }
    }
}

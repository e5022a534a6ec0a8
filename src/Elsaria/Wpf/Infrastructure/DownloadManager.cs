/*
 * Tracks book downloads in a static table keyed by book id, which every instance shares.
 * QueueDownload creates an item, subscribes to its finish event, stores it and announces a
 * snapshot of the list. When an item finishes with Completed status, the book id is added to the
 * downloaded ids and saved, and the local book is timestamped and updated. DownloadItemCompleted
 * is then raised. Every finished item, whatever its status, is then removed and the changed list
 * is announced.
 */
using App.Security.Keys;
using System;
using System.Collections.Generic;
using Paths;
using Api.RequestKeys;
using System.Linq;
using Elsaria.Core;
using Api.Device;
using App.Publishing;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;

namespace Elsaria.Wpf.Infrastructure
{
	public delegate void DownloadItemCompletedEvent(BookDownloadItem downloadItem);

	public sealed class DownloadManager : IContentProvider
	{
		public event DownloadItemCompletedEvent DownloadItemCompleted;
        public event DownloadsChangedHandler DownloadingListChanged;

        /// <summary>
        /// Static, so items queued through one instance are visible to, and removed by, all others.
        /// </summary>
        private static readonly Dictionary<int, BookDownloadItem> downloadItems = new Dictionary<int, BookDownloadItem>();
        private readonly IMessenger _messenger;
        private readonly IWorkContext _workContext;
        private readonly ISettingService _settingService;
        private readonly IBookService _bookService;

        public DownloadManager(IMessenger messenger, IWorkContext workContext, ISettingService settingService, IBookService bookService)
        {
            _messenger = messenger;
            _workContext = workContext;
            _settingService = settingService;
            _bookService = bookService;
        }
        private void OnDownloadFinished(BookDownloadItem downloadItem, DownloadStatus status)
        {

            // The item's own Status decides the outcome; only Completed persists anything, and
            // other statuses just drop the entry.
            if (downloadItem.Status == DownloadStatus.Completed)
            {
                _workContext.LocalData.DownloadedIds.Add(downloadItem.Book.Id);
                _settingService.SaveSetting(SettingType.DownloadedIds, _workContext.LocalData.DownloadedIds);
                LocalBook localBook = StringExtensions.FindLocalBook(_workContext.LocalData.Books, downloadItem.Book);
                localBook.LastModificationDateTime = DateTime.Now;
                _bookService.UpdateBook(localBook, false);
                this.OnDownloadItemCompleted(downloadItem);
            }
            // Removal comes after the completion event, so its handlers can still look the item up
            // through GetDownloadItem.
            downloadItems.Remove(downloadItem.Book.Id);
            this.OnDownloadsChanged(this.Downloads);
        }
        public BookDownloadItem GetDownloadItem(int bookId)
        {
            BookDownloadItem result;
            // Returns null when no download is queued for the id.
            downloadItems.TryGetValue(bookId, out result);
            return result;
        }
        public BookDownloadItem QueueDownload(Elsaria.Core.Domain.Catalog.BookBrief book, bool fullVersion)
        {
            BookDownloadItem downloadItem = new BookDownloadItem(book, fullVersion);
            downloadItem.DownloadFinished += OnDownloadFinished;
            // The indexer overwrites any item already queued for the same book id, where Add would
            // throw.
            downloadItems[book.Id] = downloadItem;
            this.OnDownloadsChanged(this.Downloads);
            return downloadItem;
        }
        public IList<BookDownloadItem> Downloads
        {
            get
            {
                // A new list is built on each read, so listeners get a snapshot that later queue
                // changes do not alter.
                return new List<BookDownloadItem>(downloadItems.Select(pair => pair.Value));
            }
        }
        protected void OnDownloadsChanged(IList<BookDownloadItem> downloads)
        {
            DownloadsChangedHandler handler = DownloadingListChanged;
            if (handler != null)
            {
                handler(downloads);
            }
        }
        protected void OnDownloadItemCompleted(BookDownloadItem downloadItem)
        {
            DownloadItemCompletedEvent downloadItemCompletedEvent = this.DownloadItemCompleted;
            if (downloadItemCompletedEvent != null)
            {
                downloadItemCompletedEvent(downloadItem);
            }
        }
	}
}

/*
 * Tracks one book download and exposes its Status and Progress to listeners through
 * INotifyPropertyChanged. StartDownload builds a FileDownloader for the book, wires its events to
 * private handlers, and starts it. Each handler then updates Status or
 * Progress. For a setup error, cancel, failure or success, the handler also posts a Persian
 * message through the messenger and raises DownloadFinished with the final Status. Both services
 * are fetched once from ServiceLocator.Current in the constructor and kept for the item's life.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using Elsaria.Services;
using AppServices;
using Commanding;
using App.Publishing;
using App.Messaging;
using Api.Device;
using App.Security.Keys;

namespace Elsaria.Wpf.Infrastructure
{
    public sealed class BookDownloadItem : INotifyPropertyChanged
    {
        private readonly IBookService bookService;
        private readonly IMessenger messenger;

        /// <summary>
        /// Limits StartDownload to one attempt per item; it is set before anything that can throw,
        /// so even a failed attempt makes later calls do nothing.
        /// </summary>
        private bool downloadStarted = false;

        private DownloadStatus status;

        private long progress;

        private PropertyChangedEventHandler propertyChangedHandler;

        public BookDownloadItem(Elsaria.Core.Domain.Catalog.BookBrief book, bool fullVersion)
        {
            bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
            messenger = ServiceLocator.Current.ResolveRequired<IMessenger>();
            Book = book;
            FullVersion = fullVersion;
        }

        public event DownloadFinishedHandler DownloadFinished;

        public void StartDownload()
        {
            try
            {
                if (!downloadStarted)
                {
                    downloadStarted = true;

                    ResumableDownloader = new FileDownloader(true);

                    // Handlers and File are set before the downloader starts, so
                    // events it raises from then on reach this item.
                    ResumableDownloader.ProgressChanged += OnProgressChanged;
                    ResumableDownloader.FileDownloadStarted += OnDownloadStarted;
                    ResumableDownloader.FileDownloadSucceeded += OnDownloadSucceeded;
                    ResumableDownloader.FileDownloadFailed += OnDownloadFailed;
                    ResumableDownloader.Canceled += OnDownloadCanceled;
                    // Stopping before start is handled exactly like a cancel: the same message,
                    // the Popularity status and DownloadFinished.
                    ResumableDownloader.StoppedBeforeStart += OnDownloadCanceled;

                    string url = bookService.GetDownloadUrl(Book.Id);
                    // The local file name is the book id plus .ff; for example, id 123 gives
                    // 123.ff.
                    string fileName = string.Format("{0}.ff", Book.Id);

                    ResumableDownloader.File = new FileDownloader.DownloadRequest(url, fileName, FullVersion);

                    ResumableDownloader.Start();
                }
            }
            catch (Exception)
            {
                // Any exception during setup is reported like a downloader failure: the "download
                // of … was not done" text, DownloadStatus.Date and DownloadFinished, so listeners
                // see one failure state either way.
                messenger.ShowToastError(string.Format("دانلود {0} انجام نشد.", StringExtensions.Truncate(Book.Title, 35)), "");
                Status = DownloadStatus.Date;

                RaiseDownloadFinished();
            }
        }

        private void OnDownloadCanceled(object sender, EventArgs e)
        {
            messenger.ShowToastError(string.Format("دانلود {0} متوقف شد.", StringExtensions.Truncate(Book.Title, 35)), "");
            // Status is set before RaiseDownloadFinished because that method passes the current
            // Status; swapping the lines would report the previous state.
            Status = DownloadStatus.Popularity;

            RaiseDownloadFinished();
        }

        private void OnDownloadFailed(object sender, Exception exception)
        {
            messenger.ShowToastError(string.Format("دانلود {0} انجام نشد.", StringExtensions.Truncate(Book.Title, 35)), "");
            Status = DownloadStatus.Date;

            RaiseDownloadFinished();
        }

        private void OnProgressChanged(object sender, EventArgs e)
        {
            // The event args carry no value, so the figure is read back from the
            // downloader on each change and cast to int before storing.
            Progress = (int)ResumableDownloader.Progress;
        }

        private void OnDownloadStarted(object sender, EventArgs e)
        {
            // A running download gets the Title status only; there is no message and no
            // DownloadFinished, since the download is not over.
            Status = DownloadStatus.Title;
        }

        private void OnDownloadSucceeded(object sender, EventArgs e)
        {
            // Success calls messenger.ShowToastSuccess with just the text, unlike the cancel and failure
            // paths that use ShowToastError; the text says the download of the title finished
            // successfully.
            messenger.ShowToastSuccess(string.Format("دانلود {0} با موفقیت به پایان رسید.", StringExtensions.Truncate(Book.Title, 35)));
            Status = DownloadStatus.Completed;

            RaiseDownloadFinished();
        }

        public Elsaria.Core.Domain.Catalog.BookBrief Book { get; set; }

        public bool FullVersion { get; set; }

        internal FileDownloader ResumableDownloader { get; private set; }

        public DownloadStatus Status
        {
            get
            {
                return status;
            }
            // Every assignment raises PropertyChanged, even when the new value equals the old one.
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        public long Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
                OnPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// Subscription is lock-free: read the field, combine, and swap only if the field still
        /// holds what was read. For example, reading A and building A+B fails if another thread
        /// already stored A+C; the loop then retries from A+C and ends with A+C+B.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler current = propertyChangedHandler;

                PropertyChangedEventHandler expected;

                do
                {
                    expected = current;

                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(expected, value);

                    current = Interlocked.CompareExchange(ref propertyChangedHandler, updated, expected);
                }
                while (current != expected);
            }
            // Same retry loop using Delegate.Remove; removing a handler that was never added
            // leaves the list unchanged.
            remove
            {
                PropertyChangedEventHandler current = propertyChangedHandler;

                PropertyChangedEventHandler expected;

                do
                {
                    expected = current;

                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(expected, value);

                    current = Interlocked.CompareExchange(ref propertyChangedHandler, updated, expected);
                }
                while (current != expected);
            }
        }

        [NotifyChanged]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // A local copy is taken so a concurrent unsubscribe cannot null the handler between
            // the check and the call.
            PropertyChangedEventHandler handler = propertyChangedHandler;

            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

                handler(this, e);
            }
        }

        protected void RaiseDownloadFinished()
        {
            DownloadFinishedHandler handler = DownloadFinished;

            if (handler != null)
            {
                // Handlers receive this item and the Status at the moment of the call, so each
                // caller sets Status first.
                handler(this, Status);
            }
        }

        public delegate void DownloadFinishedHandler(BookDownloadItem sender, DownloadStatus status);
    }
}

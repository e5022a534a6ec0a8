/*
 * Keeps at most one reader window per product id, in a static registry shared by all instances.
 * OpenBook either activates the registered window, or finds the downloaded book, decrypts its
 * password and opens a PdfMainWindow. It then records the window, saves the reading state and
 * raises BookOpened. A ReaderWindowState carries the id into both the book lookup and the window's
 * Closing handler. That handler removes the registry entry, so closing through CloseBook, CloseAll
 * or the user unregisters the window the same way.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using App.Remote;
using Api.Device;
using Api.Methods;
using BannerPresentation;
using AppServices;
using Elsaria.Wpf.Reader.PdfViewer;

namespace Elsaria.Wpf.Infrastructure
{
    using System.Linq;
    using System.Windows;

    public sealed class ReaderManager: IBookReader
    {
        /// <summary>
        /// Static, so the one-window-per-book rule holds across every ReaderManager instance; keys
        /// are product ids.
        /// </summary>
        private static readonly IDictionary<int, Window> readers = new Dictionary<int, Window>();

        private readonly IWorkContext workContext;

        private readonly IMessenger messenger;

        private readonly IBookService bookService;

        private readonly ITwoKeyEncryptor twoKeyEncryptor;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private BookOpenedHandler bookOpened;

        /// <summary>
        /// Add and remove use a compare-exchange loop: they combine or remove the handler against
        /// the value last read, and retry if another thread replaced the delegate in between. This
        /// way concurrent subscriptions are not lost.
        /// </summary>
        public event BookOpenedHandler BookOpened
        {
            add
            {
                BookOpenedHandler current = this.bookOpened;
                while (true)
                {
                    BookOpenedHandler expected = current;
                    BookOpenedHandler updated = (BookOpenedHandler)System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<BookOpenedHandler>(ref this.bookOpened, updated, expected);
                    if (current == expected)
                    {
                        break;
                    }
                }
            }
            remove
            {
                BookOpenedHandler current = this.bookOpened;
                while (true)
                {
                    BookOpenedHandler expected = current;
                    BookOpenedHandler updated = (BookOpenedHandler)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<BookOpenedHandler>(ref this.bookOpened, updated, expected);
                    if (current == expected)
                    {
                        break;
                    }
                }
            }
        }

        public ReaderManager(IWorkContext workContext, IMessenger messenger, IBookService bookService, ITwoKeyEncryptor twoKeyEncrypt)
        {
            this.workContext = workContext;
            this.messenger = messenger;
            this.bookService = bookService;
            twoKeyEncryptor = twoKeyEncrypt;
        }

        public bool HasReader { get { return readers.Any(); } }

        public void UnregisterReader(int bookId)
        {
            // An id with no registered window is ignored.
            if (readers.ContainsKey(bookId))
                readers.Remove(bookId);
        }

        public Window OpenBook(int productId)
        {
            // For example, calling OpenBook(42) twice: the first call registers a new window under
            // 42, and the second finds it here, activates it and returns it.
            ReaderWindowState state = new ReaderWindowState { bookId = productId, owner = this };
            Window reader;
            if (readers.TryGetValue(productId, out reader))
            {
                reader.Activate();
                return reader;
            }
            LocalBook book = workContext.LocalData.Books.FirstOrDefault(state.MatchesBook);
            // The original file is preferred; the sample path is used only when no original path
            // is returned.
            string filePath = bookService.GetOriginalBookPath(productId) ?? bookService.GetSampleBookPath(productId, true);
            // Both a local record and a file path are required. Without either, an error toast is
            // shown and null is returned, so callers must handle null.
            if (book == null || filePath == null)
            {
                messenger.ShowToastError("فایل این کتاب دانلود نشده است.", "");
                return null;
            }
            // An empty stored password means the viewer receives null. Otherwise the password is
            // decrypted with the encryptor's second key.
            string password = string.IsNullOrEmpty(book.Password) ? null : twoKeyEncryptor.Decrypt(book.Password, twoKeyEncryptor.SecondKey);
            reader = new PdfMainWindow(book, filePath, password, book.Rtl);
            // The Closing handler and the registry entry are both set up before Show, so the
            // registry already holds the window by the time it appears.
            reader.Closing += state.OnWindowClosing;
            readers[productId] = reader;
            book.Reading = true;
            book.LastOpenDateTime = System.DateTime.Now;
            bookService.UpdateBook(book, false);
            reader.Show();
            OnBookOpened(book);
            return reader;
        }

        public void CloseBook(int productId)
        {
            Window reader;
            // Closing raises Closing, whose handler removes the entry; an unknown id does nothing.
            if (readers.TryGetValue(productId, out reader))
                reader.Close();
        }

        public void CloseAll()
        {
          AppActions.DispatchInvoke(() =>
          {
            // The keys are copied first because each Close raises Closing, whose handler removes
            // the entry from readers while the loop is still running.
            var keys = readers.Select(m => m.Key).ToList();
            
            foreach (var key in keys)
              readers[key].Close();
          }, false, DispatcherPriority.Background);
        }

        protected void OnBookOpened(LocalBook book)
        {
            if (this.bookOpened != null)
            {
                this.bookOpened(book);
            }
        }

        private sealed class ReaderWindowState
        {
            public int bookId;

            public ReaderManager owner;

            internal bool MatchesBook(LocalBook book)
            {
                return book.Id == bookId;
            }

            /// <summary>
            /// Runs when closing starts, which removes the entry so a later OpenBook for this id
            /// creates a new window.
            /// </summary>
            internal void OnWindowClosing(object sender, CancelEventArgs e)
            {
                owner.UnregisterReader(bookId);
            }
        }
    }
}

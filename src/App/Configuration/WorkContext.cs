/*
 * Holds the user context for the running app: working currency and language, number of owned
 * books, and whether a user is logged in. Login state is not stored here; it is read from
 * ILocalDataStore, which is resolved from the service locator on each access. The store's
 * LoginChanged event becomes a PropertyChanged for UserLoggedIn. Currency and book-count changes
 * are raised through their own events, and the book count also through PropertyChanged, only when
 * the new value differs. All three events use lock-free add and remove, so handlers can subscribe
 * from any thread.
 */
using Elsaria.Services;
using Elsaria.Wpf.ListInfos;
using Commanding;
using Paths;
using AppServices;
using App.Messaging;
using App.Publishing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace App.Configuration
{
    internal sealed class WorkContext : INotifyPropertyChanged, Elsaria.Core.IWorkContext
    {
        #region Fields
        private int totalBooks;
        /// <summary>
        /// Starts as "TOMAN" until a caller sets another currency. The setter compares ordinally,
        /// so "toman" counts as a change.
        /// </summary>
        private string workingCurrency = "TOMAN";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string workingLanguage = AppConfiguration.ElsariaUiDefaultculture;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CurrencyChangedHandler currencyChangedHandlers;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BooksCountHandler totalBooksChangedHandlers;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PropertyChangedEventHandler propertyChangedHandlers;
       
        #endregion
        #region Constructors
        /// <summary>
        /// Reading LocalData here resolves ILocalDataStore through the service locator, so that
        /// service must already be registered when a WorkContext is created.
        /// </summary>
        public WorkContext()
        {
            LocalData.LoginChanged += new Elsaria.Core.Domain.Local.LoginChangedEvent(HandleLoginChanged);
        }
        #endregion
        /// <summary>
        /// The new delegate list is stored only if the field still holds what was read; otherwise
        /// the loop retries, so concurrent adds or removes are not lost.
        /// </summary>
        public event CurrencyChangedHandler CurrencyChanged
        {
            add
            {
                CurrencyChangedHandler handler = this.currencyChangedHandlers;
                CurrencyChangedHandler comparand;
                do
                {
                    comparand = handler;
                    CurrencyChangedHandler updated = (CurrencyChangedHandler)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<CurrencyChangedHandler>(ref this.currencyChangedHandlers, updated, comparand);
                }
                while ((object)handler != (object)comparand);
            }
            remove
            {
                CurrencyChangedHandler handler = this.currencyChangedHandlers;
                CurrencyChangedHandler comparand;
                do
                {
                    comparand = handler;
                    CurrencyChangedHandler updated = (CurrencyChangedHandler)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<CurrencyChangedHandler>(ref this.currencyChangedHandlers, updated, comparand);
                }
                while ((object)handler != (object)comparand);
            }
        }
        /// <summary>
        /// Lock-free like CurrencyChanged. Removing a handler that was never added leaves the list
        /// unchanged.
        /// </summary>
        public event BooksCountHandler TotalBooksChanged
        {
            add
            {
                BooksCountHandler handler = this.totalBooksChangedHandlers;
                BooksCountHandler comparand;
                do
                {
                    comparand = handler;
                    BooksCountHandler updated = (BooksCountHandler)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<BooksCountHandler>(ref this.totalBooksChangedHandlers, updated, comparand);
                }
                while ((object)handler != (object)comparand);
            }
            remove
            {
                BooksCountHandler handler = this.totalBooksChangedHandlers;
                BooksCountHandler comparand;
                do
                {
                    comparand = handler;
                    BooksCountHandler updated = (BooksCountHandler)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<BooksCountHandler>(ref this.totalBooksChangedHandlers, updated, comparand);
                }
                while ((object)handler != (object)comparand);
            }
        }

        #region Methods
        [NotifyChanged]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is read into a local first so that an unsubscribe on another thread
            // between the check and the call cannot cause a call through null.
            PropertyChangedEventHandler handler = this.propertyChangedHandlers;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Receives the new currency string. The setter calls this only after updating the field,
        /// so handlers that read WorkingCurrency see the new value.
        /// </summary>
        protected void OnCurrencyChanged(string currency)
        {
            CurrencyChangedHandler handler = this.currencyChangedHandlers;
            if (handler != null)
            {
                handler(currency);
            }
        }

        /// <summary>
        /// Same pattern as OnCurrencyChanged: handlers get the new count, and TotalBooks already
        /// returns it.
        /// </summary>
        protected void OnTotalBooksChanged(int count)
        {
            BooksCountHandler handler = this.totalBooksChangedHandlers;
            if (handler != null)
            {
                handler(count);
            }
        }
        /// <summary>
        /// The user argument is ignored; bindings read UserLoggedIn again, which queries the store
        /// afresh.
        /// </summary>
        private void HandleLoginChanged(UserProfile user)
        {
            this.OnPropertyChanged("UserLoggedIn");
        }
        #endregion
        #region Properties
        /// <summary>
        /// Not cached: each read goes through ServiceLocator.Current.
        /// </summary>
        public ILocalDataStore LocalData
        {
            get
            {
                return ServiceLocator.Current.ResolveRequired<ILocalDataStore>();
            }
        }

        public bool UserLoggedIn
        {
            get
            {
                // Decided from the store's current User; no result is cached here.
                return LocalData.User != null;
            }
        }
        #endregion
        public string WorkingCurrency
        {
            get
            {
                return this.workingCurrency;
            }
            // Raises CurrencyChanged only, not PropertyChanged, so XAML bindings on
            // WorkingCurrency are not told about the change.
            set
            {
                if (this.workingCurrency != value)
                {
                    this.workingCurrency = value;
                    OnCurrencyChanged(this.workingCurrency);
                }
            }
        }

        public string WorkingLanguage
        {
            get
            {
                return this.workingLanguage;
            }
            // Plain store with no event, so listeners are not told when the language changes.
            set
            {
                this.workingLanguage = value;
            }
        }

        public int MaxTileCountHorizontalSideBarOpened { get; set; }

        public int MaxTileCountVertical { get; set; }

        public int TotalBooks
        {
            get
            {
                return this.totalBooks;
            }
            // Example: going from 5 to 6 raises TotalBooksChanged(6) and then
            // PropertyChanged("TotalBooks"); assigning 6 again raises nothing.
            set
            {
                if (this.totalBooks != value)
                {
                    this.totalBooks = value;
                    OnTotalBooksChanged(this.totalBooks);
                    this.OnPropertyChanged("TotalBooks");
                }
            }
        }
        /// <summary>
        /// Explicit interface implementation, so subscribers must go through
        /// INotifyPropertyChanged, as WPF bindings do.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler changedEventHandler = this.propertyChangedHandlers;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = changedEventHandler;
                    PropertyChangedEventHandler handler = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    changedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandlers, handler, comparand);
                }
                while ((object)changedEventHandler != (object)comparand);
            }
            remove
            {
                PropertyChangedEventHandler changedEventHandler = this.propertyChangedHandlers;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = changedEventHandler;
                    PropertyChangedEventHandler handler = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    changedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandlers, handler, comparand);
                }
                while ((object)changedEventHandler != (object)comparand);
            }
        }
    }
}

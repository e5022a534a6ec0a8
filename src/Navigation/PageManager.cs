/*
 * Tracks which page the main window shows and keeps a back-stack of earlier pages. CurrentPage is
 * the page on screen; PageStack is a static list shared by every PageManager, with index 0 treated
 * as its top. GoBack pops that entry and disposes the page being left when it is a
 * RetriableContainer, unless it wraps a VitrinUserControl. It then reruns the restored page's
 * retry when that page asks for a refresh. Every CurrentPage assignment turns FullScreen off and
 * raises PropertyChanged for CurrentPage, CurrentPageSettings and HasPage, so bindings update
 * together.
 */
using Elsaria.Core.Domain.Local;
using Elsaria.Wpf;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using MahApps.Metro.Controls;
using Api.Methods;
using AppServices;
using Commanding;
using Api.RequestKeys;
using App.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Navigation
{
    internal sealed partial class PageManager : INotifyPropertyChanged, IPageManager
    {
        #region Static Fields
        /// <summary>
        /// Static, so all PageManager instances share one history; index 0 is the most recent page.
        /// </summary>
        internal static readonly List<UserControl> PageStack = new List<UserControl>();
        #endregion

        #region Fields
        /// <summary>
        /// Direction for the next page change. It is set before CurrentPage so the view already has
        /// the new direction when the page change is announced.
        /// </summary>
        private TransitionType transitionType;
        private UserControl currentPage;
        private FullScreenPage fullScreenPage;
        private bool fullScreen;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PropertyChangedEventHandler propertyChangedHandler;
        #endregion

        #region Constructors
        #endregion


        #region Methods

        /// <summary>
        /// Assigning null and then the same page raises two CurrentPage notifications with
        /// different values, so bound views show the page again; a RetriableContainer then loads its
        /// data again. It runs on the UI thread and resets FullScreen to false.
        /// </summary>
        public void RefreshCurrentPage()
        {
            AppActions.DispatchInvoke(() =>
            {
                UserControl userControl = this.CurrentPage;
                this.CurrentPage = null;
                this.CurrentPage = userControl;
                (userControl as RetriableContainer)?.RunRetry();
            });
        }

        /// <summary>
        /// Returns null on an empty stack; otherwise removes and returns entry 0. The disposal
        /// check looks at CurrentPage, the page being left, so it must run before the caller
        /// assigns the popped page. A container wrapping a VitrinUserControl is not disposed.
        /// </summary>
        private UserControl PopPage()
        {
            UserControl result = null;
             
            if (!HasPage)
                return null;
            result = PageStack[0];
            PageStack.Remove(result);
            var originalRetriableContainer = CurrentPage as RetriableContainer;
            if (originalRetriableContainer != null&&originalRetriableContainer.Retriable.GetType()!=typeof(VitrinUserControl))
                originalRetriableContainer.Dispose();

            return result;           
        }


        public void ShowWaiting()
        {
            this.PushPage(new WaitingUserControl());
        }

        /// <summary>
        /// Shows the page and keeps the page it replaces at the top of the stack; the waiting page is
        /// replaced without being kept.
        /// </summary>
        public void PushPage(UserControl page)
        {
            if (this.CurrentPage != null && !(this.CurrentPage is WaitingUserControl))
                PageStack.Insert(0, this.CurrentPage);
            this.TransitionType = TransitionType.Left;
            this.CurrentPage = page;
        }

        /// <summary>
        /// Empties the back-stack, disposing its containers except the one wrapping the VitrinUserControl.
        /// </summary>
        public void CloseAll()
        {
            foreach (var retriableContainer in PageStack.OfType<RetriableContainer>())
                if (retriableContainer.Retriable.GetType() != typeof(VitrinUserControl))
                    retriableContainer.Dispose();
            PageStack.Clear();
            this.OnPropertyChanged("HasPage");
        }
         
        /// <summary>
        /// Does nothing when the stack is empty, so the current page stays. Example: with stack [B,
        /// A] and C shown, C is disposed if it is a RetriableContainer not wrapping a
        /// VitrinUserControl, B becomes current, and the stack becomes [A].
        /// </summary>
        public void GoBack()
        {
            if (!HasPage)
                return;
            this.TransitionType = TransitionType.Left;
            this.CurrentPage = PopPage();

            // Only containers whose Retriable reports NeedsRefresh reload; other pages reappear
            // with their earlier content.
            var retriableContainer = this.CurrentPage as RetriableContainer;
            if (retriableContainer != null && retriableContainer.Retriable.NeedsRefresh)
                retriableContainer.RunRetry();
        }

        /// <summary>
        /// Reloads the shown page with TransitionType.None. It has no effect when the page is not a
        /// RetriableContainer.
        /// </summary>
        public void RetryCurrent()
        {
            TransitionType = TransitionType.None;
            var retriableContainer = this.CurrentPage as RetriableContainer;
            retriableContainer?.RunRetry();
        }
        [NotifyChanged]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied first so that a concurrent unsubscribe between the null check
            // and the call cannot leave a null delegate.
            var propertyChangedEventHandler = this.propertyChangedHandler;
            if (propertyChangedEventHandler == null)
                return;
            propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Nested Types
        internal sealed class PageSettingsLoader
        {
            #region Fields
            public ViewSettings PageSettings;
            public RetriableHolder Holder;
            #endregion

            #region Constructors
            #endregion

            #region Methods
            /// <summary>
            /// Reads PageSettings from the wrapped control's view model. The result is null when
            /// the retriable or its DataContext is null, or when the DataContext is not a
            /// ViewModelBase. Holder and its RetriableContainer must be set before calling.
            /// </summary>
            internal void LoadSettings()
            {
                this.PageSettings = (((BaseRetriableUserControl)Holder.RetriableContainer.Retriable)?.DataContext as ViewModelBase)?.PageSettings;
            }
            #endregion
        }

        internal sealed class RetriableHolder
        {
            #region Fields
            public RetriableContainer RetriableContainer;
            #endregion

            #region Constructors
            #endregion
        }
        #endregion
        public TransitionType TransitionType
        {
            get
            {
                return this.transitionType;
            }
            set
            {
                this.transitionType = value;
                this.OnPropertyChanged("TransitionType");
            }
        }

        /// <summary>
        /// Reflects the back-stack, not the current page: true when at least one earlier page can
        /// be returned to.
        /// </summary>
        public bool HasPage
        {
            get
            {
                return PageStack.Any();
            }
        }

        /// <summary>
        /// Recomputed through AppActions.GetPageSettings on every read. The CurrentPage setter raises a
        /// change notification for this property so bindings read it again.
        /// </summary>
        public ViewSettings CurrentPageSettings
        {
            get
            {
                return AppActions.GetPageSettings(CurrentPage, this);
            }
        }

        public UserControl CurrentPage
        {
            get
            {
                return this.currentPage;
            }
            set
            {
                // Every page change leaves full-screen mode, and nothing here turns it back on.
                this.FullScreen = false;
                this.currentPage = value;
                this.OnPropertyChanged("CurrentPage");
                this.OnPropertyChanged("CurrentPageSettings");
                this.OnPropertyChanged("HasPage");
            }
        }

        /// <summary>
        /// Raises no change notification, so bindings do not see changes made directly through this
        /// property.
        /// </summary>
        public bool FullScreen
        {
            get
            {
                return this.fullScreen;
            }
            set
            {
                this.fullScreen = value;
            }
        }

        /// <summary>
        /// Lock-free subscribe and unsubscribe. The combined delegate is swapped in only if the
        /// field still holds the value that was read; if another thread changed it in between, the
        /// loop retries with the new value, so no subscription is lost.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler changedEventHandler = this.propertyChangedHandler;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = changedEventHandler;
                    PropertyChangedEventHandler handler = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    changedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, handler, comparand);
                }
                while ((object)changedEventHandler != (object)comparand);
            }

            remove
            {
                PropertyChangedEventHandler changedEventHandler = this.propertyChangedHandler;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = changedEventHandler;
                    PropertyChangedEventHandler handler = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    changedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, handler, comparand);
                }
                while ((object)changedEventHandler != (object)comparand);
            }
        }
    }
}

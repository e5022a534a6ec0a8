/*
 * Subscriber for SessionCreatedMessage, with helpers for the work that follows a new session.
 * SessionHandlers keeps a shared instance and cached delegates. One delegate recomputes the book
 * count from IBookService and stores it in IWorkContext.TotalBooks; another starts a credit sync
 * through IBookSyncService. BookIdFilter matches a local book against a stored id.
 */
using Elsaria.Core;
using App.Publishing;
using App.BookDetail;
using Commanding;
using AppServices;
using BannerPresentation;
using System;

namespace Elsaria.Wpf.Infrastructure
{
    public sealed partial class SessionCreatedConsumer : IEventSubscriber<SessionCreatedMessage>
    {
        #region Constructors
        public SessionCreatedConsumer()
        {
        }
        #endregion
        #region Methods
        public void HandleEvent(SessionCreatedMessage message)
        {
            SessionState session = message.Session;
            IWorkContext workContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            SessionHandlers.Instance.RunWithErrorHandling();
            if (session == null)
                return;
            if (workContext.UserLoggedIn && session.ToDeleteIds != null)
            {
                Elsaria.Services.IBookService bookService = ServiceLocator.Current.ResolveRequired<Elsaria.Services.IBookService>();
                foreach (int id in session.ToDeleteIds)
                {
                    BookIdFilter filter = new BookIdFilter { BookId = id };
                    Elsaria.Core.Domain.Local.LocalBook localBook = System.Linq.Enumerable.FirstOrDefault(workContext.LocalData.Books, filter.MatchesBookId);
                    if (localBook != null)
                        bookService.DeleteDownloadedBook(localBook);
                    workContext.LocalData.LibraryIds.Remove(id);
                }
                ServiceLocator.Current.ResolveRequired<Elsaria.Services.ISettingService>().SaveSetting(Elsaria.Core.Domain.Local.SettingType.LibraryIds, workContext.LocalData.LibraryIds);
            }
            if (session.ForceLogout && workContext.UserLoggedIn)
                ServiceLocator.Current.ResolveRequired<Factories.IAccountService>().Logout();
            if (session.Popup != null)
                ServiceLocator.Current.ResolveRequired<Api.Device.IMessenger>().ShowDismissablePopup(session.Popup);
            if (workContext.UserLoggedIn)
                (SessionHandlers.SyncCreditAction ?? (SessionHandlers.SyncCreditAction = new Action(SessionHandlers.Instance.SyncCredit)))();
        }
        #endregion
        #region Nested Types
        private sealed class BookIdFilter
        {
            #region Fields
            public int BookId;
            #endregion
            #region Methods
            internal bool MatchesBookId(Elsaria.Core.Domain.Local.LocalBook localBook)
            {
                // Compares Id only; BookId must be set before the filter is used.
                return localBook.Id == this.BookId;
            }
            #endregion
        }
        #endregion
        [Serializable]
        private sealed class SessionHandlers
        {
            #region Static Fields
            public static readonly SessionHandlers Instance = new SessionHandlers();
            public static Action UpdateTotalBooksAction;
            public static Action CartRefreshAction;
            public static Action SyncCreditAction;
            #endregion

            #region Methods
            internal void RunWithErrorHandling()
            {
                // The delegate is created once and cached in UpdateTotalBooksAction, so repeated
                // calls reuse it. It is passed to AppActions.RunPreventingException together with true and a
                // Persian error message.
                AppActions.RunPreventingException(UpdateTotalBooksAction ?? (UpdateTotalBooksAction = new Action(Instance.UpdateTotalBooks)), true, "اشکالی در اجرا بوجود آمده است.");
            }

            internal void UpdateTotalBooks()
            {
                // When WorkContext is the implementation, this assignment raises TotalBooksChanged
                // and PropertyChanged only if the count differs from the stored one.
                ServiceLocator.Current.ResolveRequired<IWorkContext>().TotalBooks = ServiceLocator.Current.ResolveRequired<Elsaria.Services.IBookService>().GetBookCount();
            }

            internal void SyncCredit()
            {
                ServiceLocator.Current.ResolveRequired<IBookSyncService>().StartSyncCredit(true);
            }
            #endregion
        }
    }
}

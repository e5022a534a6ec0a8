/*
 * Raises five parameterless sync events without invoking them inline. Each Raise method wraps the
 * matching private On method as an Action and passes it to AppActions.DispatchInvoke with false and
 * DispatcherPriority.Background. When that Action runs, it invokes whatever handlers are attached
 * at that moment. The Raise methods are protected in a sealed partial class, so only this class's
 * own code can call them. The Start methods and SyncData run a sync with the account service and raise the events.
 */
using System;
using System.Windows.Threading;

using BannerPresentation;
using App.Messaging;
using Factories;
using App.Publishing;
using App.Remote;
using AppServices;
using Api.Device;
using Commanding;

using Elsaria.Wpf.Infrastructure;

namespace App.Extensions
{
    internal sealed partial class SyncNotifier : IBookSyncService
    {
        private static bool isSyncing = false;

        private readonly IAccountService userService;

        /// <summary>
        /// The service is stored unchecked, so a null passed here fails only when
        /// a Start method runs.
        /// </summary>
        public SyncNotifier(IAccountService userService)
        {
            this.userService = userService;
        }

        public event SessionSyncedHandler AllSynced;

        public event BooksSyncedEventHandler BooksSynced;

        public event CreditSyncedHandler CreditSynced;

        public event SyncFailedHandler SyncFailed;

        public event SyncStartedHandler SyncStarted;

        /// <summary>
        /// Syncs credit and library; unless forced, a call while another sync runs does nothing.
        /// </summary>
        public void StartSyncAll(bool force = false)
        {
            RunSync(force, SyncAll);
        }

        /// <summary>
        /// The user's own sync of credit and library: it runs even while another sync does and, when
        /// asked, tells the user with a toast that it finished.
        /// </summary>
        public void SyncData(bool showSyncFinishMessage = false)
        {
            RunSync(true, () =>
            {
                SyncAll();
                if (showSyncFinishMessage)
                    ServiceLocator.Current.ResolveRequired<IMessenger>().ShowToastSuccess("همگام سازی کتابخانه انجام شد.");
            });
        }

        private void SyncAll()
        {
            RefreshCreditAndLibrary();
            RaiseCreditSynced();
            RaiseBooksSynced();
            RaiseAllSynced();
        }

        public void StartSyncBooks(bool force = false)
        {
            RunSync(force, () =>
            {
                userService.RefreshLibrary();
                RaiseBooksSynced();
            });
        }

        public void StartSyncCredit(bool force = false)
        {
            RunSync(force, () =>
            {
                userService.RefreshCredit();
                RaiseCreditSynced();
            });
        }

        private void RunSync(bool force, Action sync)
        {
            if (isSyncing && !force)
                return;
            isSyncing = true;
            RaiseSyncStarted();
            try
            {
                sync();
            }
            catch (Exception)
            {
                RaiseSyncFailed();
            }
            finally
            {
                isSyncing = false;
            }
        }

        /// <summary>
        /// All five Raise methods share this shape and differ only in the wrapped On method, so a
        /// new event needs a Raise and an On method wired the same way.
        /// </summary>
        protected void RaiseBooksSynced()
        {
            AppActions.DispatchInvoke(new Action(OnBooksSynced), false, DispatcherPriority.Background);
        }

        protected void RaiseCreditSynced()
        {
            AppActions.DispatchInvoke(new Action(OnCreditSynced), false, DispatcherPriority.Background);
        }

        protected void RaiseAllSynced()
        {
            AppActions.DispatchInvoke(new Action(OnAllSynced), false, DispatcherPriority.Background);
        }

        protected void RaiseSyncFailed()
        {
            AppActions.DispatchInvoke(new Action(OnSyncFailed), false, DispatcherPriority.Background);
        }

        protected void RaiseSyncStarted()
        {
            AppActions.DispatchInvoke(new Action(OnSyncStarted), false, DispatcherPriority.Background);
        }

        private void OnBooksSynced()
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot leave a null to invoke; with no subscribers nothing happens.
            BooksSyncedEventHandler handler = BooksSynced;

            if (handler != null)
            {
                handler();
            }
        }

        private void OnCreditSynced()
        {
            CreditSyncedHandler handler = CreditSynced;

            if (handler != null)
            {
                handler();
            }
        }

        private void OnAllSynced()
        {
            SessionSyncedHandler handler = AllSynced;

            if (handler != null)
            {
                handler();
            }
        }

        private void OnSyncFailed()
        {
            SyncFailedHandler handler = SyncFailed;

            if (handler != null)
            {
                handler();
            }
        }

        private void OnSyncStarted()
        {
            SyncStartedHandler handler = SyncStarted;

            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Order is fixed: credit first, then library. Nothing is caught here, so an exception
        /// from RefreshCredit means RefreshLibrary never runs.
        /// </summary>
        private void RefreshCreditAndLibrary()
        {
            userService.RefreshCredit();
            userService.RefreshLibrary();
        }
    }
}

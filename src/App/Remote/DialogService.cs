/*
 * Moves every message, toast and dialog request onto the UI dispatcher, so callers on any thread
 * can show or hide them. Most public methods copy their arguments into a small closure object. The
 * rest pass a private method directly. Either way the work goes to AppActions.DispatchInvoke at
 * Background priority, and the dispatched code then calls MahApps DialogManager or the toast
 * service. Each kind of metro dialog has one CustomDialog that is created with the service and
 * reused, so a hide call targets the same instance that a show call put on MainWindow. Confirm is
 * the one method that does not dispatch: it opens a ConfirmWindow on the calling thread and blocks
 * until that window closes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Elsaria.Core.Domain.Startup;
using Elsaria.Wpf.UserControls;
using MahApps.Metro.Controls.Dialogs;
using AssemblyMetadata;
using Commanding;
using App.Configuration;
using AppServices;
using Api.Device;
using static Elsaria.Wpf.App;

namespace App.Remote
{
    using System.Windows;
    using mah = MahApps.Metro.Controls.Dialogs;

    internal sealed partial class DialogService: IMessenger
    {
        /// <summary>
        /// Resolved once in the constructor. The toast and popup closures reach it through their
        /// owner field, since it is an instance field of this service.
        /// </summary>
        private IToastService toastService;

        /// <summary>
        /// Each dialog kind has one reusable shell, and every show replaces its Content with a new
        /// user control. The shell itself never changes, so the matching hide always targets the
        /// instance that is on screen.
        /// </summary>
        private readonly mah.CustomDialog loginDialog = new mah.CustomDialog();

        private readonly mah.CustomDialog mobileLoginDialog = new mah.CustomDialog();

        private readonly mah.CustomDialog orderBooksDialog = new mah.CustomDialog();

        private readonly mah.CustomDialog logoutDialog = new mah.CustomDialog();

        private readonly mah.CustomDialog registerDialog = new mah.CustomDialog();

        private readonly mah.CustomDialog discountDialog = new mah.CustomDialog();

        private readonly mah.CustomDialog increaseCreditDialog = new mah.CustomDialog();

        /// <summary>
        /// Shown from ShowNewCommentClosure rather than a private method, because the rating has to
        /// travel with the request.
        /// </summary>
        private readonly mah.CustomDialog newCommentDialog = new mah.CustomDialog();

        public DialogService()
        {
            // The service locator is queried here, so the toast service must be registered before
            // the first DialogService is built.
            this.toastService = ServiceLocator.Current.ResolveRequired<IToastService>();
        }

        public void ShowError(string message)
        {
            // The dispatched delegate takes no arguments, so the message is copied into a closure
            // whose Run method becomes that delegate.
            DialogService.ShowErrorClosure closure = new DialogService.ShowErrorClosure();
            closure.message = message;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        public void ShowMessage(string message)
        {
            DialogService.ShowMessageClosure closure = new DialogService.ShowMessageClosure();
            closure.message = message;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        public void ShowWarning(string message)
        {
            DialogService.ShowWarningClosure closure = new DialogService.ShowWarningClosure();
            closure.message = message;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// Runs synchronously on the calling thread, which must be able to own a WPF window.
        /// ShowDialog returns a nullable bool, so both false and null (closed without a result)
        /// yield false.
        /// </summary>
        public bool Confirm(string message)
        {
            ConfirmWindow confirmWindow = new ConfirmWindow(message);
            return confirmWindow.ShowDialog() == true;
        }

        public void ShowToastMessage(string message)
        {
            DialogService.ShowToastMessageClosure closure = new DialogService.ShowToastMessageClosure();
            closure.owner = this;
            closure.message = message;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// The title defaults to an empty string, the same value the message and success toasts
        /// always pass.
        /// </summary>
        public void ShowToastError(string message, string title = "")
        {
            DialogService.ShowToastErrorClosure closure = new DialogService.ShowToastErrorClosure();
            closure.owner = this;
            closure.message = message;
            closure.title = title;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        public void ShowToastSuccess(string message)
        {
            DialogService.ShowToastSuccessClosure closure = new DialogService.ShowToastSuccessClosure();
            closure.owner = this;
            closure.message = message;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// The private method is passed directly because nothing needs capturing. HideLogin, by
        /// contrast, needs a closure to carry its optional callback.
        /// </summary>
        public void ShowLogin()
        {
            AppActions.DispatchInvoke(new System.Action(ShowLoginDialog), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// With a callback, HideLoginClosure chains it onto the hide task with ContinueWith, so it
        /// runs only after MahApps finishes hiding. Without one, the hide is started and its task
        /// is not awaited.
        /// </summary>
        public void HideLogin(Action<Task> callback = null)
        {
            DialogService.HideLoginClosure closure = new DialogService.HideLoginClosure();
            closure.owner = this;
            closure.callback = callback;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        public void ShowMobileLogin()
        {
            AppActions.DispatchInvoke(new System.Action(ShowMobileLoginDialog), false, DispatcherPriority.Background);
        }

        public void HideMobileLogin(Action<Task> callback = null)
        {
            DialogService.HideMobileLoginClosure closure = new DialogService.HideMobileLoginClosure();
            closure.owner = this;
            closure.callback = callback;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        public void ShowOrderBooks()
        {
            AppActions.DispatchInvoke(new System.Action(ShowOrderBooksDialog), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// Goes through HideOrderBooksIfVisible, which checks IsVisible on the dispatcher and only
        /// then dispatches the actual hide as a second step. If the dialog is not shown, nothing is
        /// hidden.
        /// </summary>
        public void HideOrderBooks()
        {
            AppActions.DispatchInvoke(new System.Action(HideOrderBooksIfVisible), false, DispatcherPriority.Background);
        }

        public void ShowLogout()
        {
            AppActions.DispatchInvoke(new System.Action(ShowLogoutDialog), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// Uses the same two-step path as HideOrderBooks: a visibility check, then a separately
        /// dispatched hide.
        /// </summary>
        public void HideLogout()
        {
            AppActions.DispatchInvoke(new System.Action(HideLogoutIfVisible), false, DispatcherPriority.Background);
        }

        public void ShowRegister()
        {
            AppActions.DispatchInvoke(new System.Action(ShowRegisterDialog), false, DispatcherPriority.Background);
        }

        public void HideRegister(Action<Task> callback = null)
        {
            DialogService.HideRegisterClosure closure = new DialogService.HideRegisterClosure();
            closure.owner = this;
            closure.callback = callback;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        public void ShowDiscount()
        {
            AppActions.DispatchInvoke(new System.Action(ShowDiscountDialog), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// Unlike order books and logout, the visibility check and the hide happen inside one
        /// dispatched call.
        /// </summary>
        public void HideDiscount()
        {
            AppActions.DispatchInvoke(new System.Action(HideDiscountDialog), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// The popup is wrapped in a DismissableToastNotificationWindow and opened through the
        /// toast service, not as a metro dialog.
        /// </summary>
        public void ShowDismissablePopup(Popup popup)
        {
            DialogService.ShowPopupClosure closure = new DialogService.ShowPopupClosure();
            closure.owner = this;
            closure.popup = popup;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        public void ShowIncreaseCredit()
        {
            AppActions.DispatchInvoke(new System.Action(ShowIncreaseCreditDialog), false, DispatcherPriority.Background);
        }

        public void HideIncreaseCredit()
        {
            AppActions.DispatchInvoke(new System.Action(HideIncreaseCreditDialog), false, DispatcherPriority.Background);
        }

        /// <summary>
        /// The rating is captured so the comment control can be constructed with it once the
        /// closure runs on the dispatcher.
        /// </summary>
        public void ShowNewComment(CommentRating rating)
        {
            DialogService.ShowNewCommentClosure closure = new DialogService.ShowNewCommentClosure();
            closure.owner = this;
            closure.rating = rating;
            AppActions.DispatchInvoke(new System.Action(closure.Run), false, DispatcherPriority.Background);
        }

        public void HideNewComment()
        {
            AppActions.DispatchInvoke(new System.Action(HideNewCommentDialog), false, DispatcherPriority.Background);
        }

        private void ShowLoginDialog()
        {
            // The colour scheme is set on MainWindow's shared dialog options, so it also applies
            // to any later dialog on that window, not only this one.
            MainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            // A new control is created and assigned even when the dialog is already visible. A
            // repeated ShowLogin therefore swaps a fresh login control into the open dialog
            // instead of opening it a second time.
            LoginUserControl child = new LoginUserControl();
            this.loginDialog.Content = child;
            // The value under this resource key is cast to Style, so a resource of any other type
            // makes this line throw.
            this.loginDialog.Style = ((Style)Application.Current.Resources["OverwrittenMahAppsMetroDialog"]);
            // The IsVisible guard stops a second ShowMetroDialogAsync call for an instance already
            // on screen. Login, mobile login and register have this guard; the other show methods
            // do not.
            if (!this.loginDialog.IsVisible)
            {
                DialogManager.ShowMetroDialogAsync(MainWindow, loginDialog, null);
            }
        }

        /// <summary>
        /// The returned task is dropped here. HideLoginClosure makes the same call with
        /// ContinueWith when a callback is supplied.
        /// </summary>
        private void HideLoginDialog()
        {
            DialogManager.HideMetroDialogAsync(MainWindow, loginDialog, null);
        }

        private void ShowMobileLoginDialog()
        {
            MainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            MobileLoginUserControl child = new MobileLoginUserControl();
            mobileLoginDialog.Content = child;
            this.mobileLoginDialog.Style = ((Style)Application.Current.Resources["OverwrittenMahAppsMetroDialog"]);
            if (!this.mobileLoginDialog.IsVisible)
            {
                DialogManager.ShowMetroDialogAsync(MainWindow, mobileLoginDialog, null);
            }
        }

        private void HideMobileLoginDialog()
        {
            DialogManager.HideMetroDialogAsync(MainWindow, mobileLoginDialog, null);
        }

        /// <summary>
        /// There is no IsVisible check here. A call while the dialog is open replaces its content
        /// and asks MahApps to show the same instance again.
        /// </summary>
        private void ShowOrderBooksDialog()
        {
            MainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            OrderBooksUserControl child = new OrderBooksUserControl();
            this.orderBooksDialog.Content = child;
            this.orderBooksDialog.Style = ((Style)Application.Current.Resources["OverwrittenMahAppsMetroDialog"]);
            DialogManager.ShowMetroDialogAsync(MainWindow, orderBooksDialog, null);
        }

        /// <summary>
        /// Runs on the dispatcher. When the dialog is visible, it queues HideOrderBooksDialog as a
        /// further Background dispatch instead of hiding immediately.
        /// </summary>
        private void HideOrderBooksIfVisible()
        {
            if (this.orderBooksDialog.IsVisible)
                AppActions.DispatchInvoke(new System.Action(HideOrderBooksDialog), false, DispatcherPriority.Background);
        }

        private void HideOrderBooksDialog()
        {
            DialogManager.HideMetroDialogAsync(MainWindow, orderBooksDialog, null);
        }

        private void ShowLogoutDialog()
        {
            MainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            LogOutUserControl child = new LogOutUserControl();
            this.logoutDialog.Content = child;
            this.logoutDialog.Style = ((Style)Application.Current.Resources["OverwrittenMahAppsMetroDialog"]);
            DialogManager.ShowMetroDialogAsync(MainWindow, logoutDialog, null);
        }

        private void HideLogoutIfVisible()
        {
            if (this.logoutDialog.IsVisible)
                AppActions.DispatchInvoke(new System.Action(HideLogoutDialog), false, DispatcherPriority.Background);
        }

        private void HideLogoutDialog()
        {
            DialogManager.HideMetroDialogAsync(MainWindow, logoutDialog, null);
        }

        private void ShowRegisterDialog()
        {
            MainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            RegisterUserControl child = new RegisterUserControl();
            this.registerDialog.Content = child;
            this.registerDialog.Style = ((Style)Application.Current.Resources["OverwrittenMahAppsMetroDialog"]);
            if (!this.registerDialog.IsVisible)
            {
                DialogManager.ShowMetroDialogAsync(MainWindow, registerDialog, null);
            }
        }

        private void HideRegisterDialog()
        {
            DialogManager.HideMetroDialogAsync(MainWindow, registerDialog, null);
        }

        private void ShowDiscountDialog()
        {
            MainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            DiscountUserControl child = new DiscountUserControl();
            this.discountDialog.Content = child;
            this.discountDialog.Style = ((Style)Application.Current.Resources["OverwrittenMahAppsMetroDialog"]);
            DialogManager.ShowMetroDialogAsync(MainWindow, discountDialog, null);
        }

        /// <summary>
        /// Checks and hides in one step, so a discount dialog that is not shown is left alone.
        /// </summary>
        private void HideDiscountDialog()
        {
            if (this.discountDialog.IsVisible)
                DialogManager.HideMetroDialogAsync(MainWindow, discountDialog, null);
        }

        private void ShowIncreaseCreditDialog()
        {
            MainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            IncreaseCreditUserControl child = new IncreaseCreditUserControl();
            increaseCreditDialog.Content = child;
            increaseCreditDialog.Style = (Style)Application.Current.Resources["OverwrittenMahAppsMetroDialog"];
            DialogManager.ShowMetroDialogAsync(MainWindow, increaseCreditDialog, null);
        }

        private void HideIncreaseCreditDialog()
        {
            if (this.increaseCreditDialog.IsVisible)
                DialogManager.HideMetroDialogAsync(MainWindow, increaseCreditDialog, null);
        }

        private void HideNewCommentDialog()
        {
            if (newCommentDialog.IsVisible)
                DialogManager.HideMetroDialogAsync(MainWindow, newCommentDialog, null);
        }

        /// <summary>
        /// Each closure class stores the arguments of one public call as fields and exposes Run as
        /// the parameterless delegate handed to the dispatcher.
        /// </summary>
        private sealed class ShowErrorClosure
        {
            public string message;

            internal void Run()
            {
                // Shows a modal message with a fixed title and a single affirmative button.
                // ShowMessage and ShowWarning differ only in the title, which is empty for plain
                // messages.
                DialogManager.ShowModalMessageExternal(MainWindow, "خطا", message, MessageDialogStyle.Affirmative, null);
            }
        }

        private sealed class ShowMessageClosure
        {
            public string message;

            internal void Run()
            {
                DialogManager.ShowModalMessageExternal(MainWindow, "", message, MessageDialogStyle.Affirmative, null);
            }
        }

        private sealed class ShowWarningClosure
        {
            public string message;

            internal void Run()
            {
                DialogManager.ShowModalMessageExternal(MainWindow, "توجه", message, MessageDialogStyle.Affirmative, null);
            }
        }

        /// <summary>
        /// Toast closures also keep an owner, because the toast service they open through is an
        /// instance field of DialogService.
        /// </summary>
        private sealed class ShowToastMessageClosure
        {
            public string message;

            public DialogService owner;

            internal void Run()
            {
                // The third ToastNotificationWindow argument is the title; message and success
                // toasts always pass an empty one.
                this.owner.toastService.Open(new ToastNotificationWindow(this.message, ToastNotificationWindow.ToastType.Message, ""));
            }
        }

        private sealed class ShowToastErrorClosure
        {
            public string message;

            public string title;

            public DialogService owner;

            internal void Run()
            {
                this.owner.toastService.Open(new ToastNotificationWindow(this.message, ToastNotificationWindow.ToastType.Error, this.title));
            }
        }

        private sealed class ShowToastSuccessClosure
        {
            public string message;

            public DialogService owner;

            internal void Run()
            {
                this.owner.toastService.Open(new ToastNotificationWindow(this.message, ToastNotificationWindow.ToastType.Success, ""));
            }
        }

        private sealed partial class HideLoginClosure
        {
            public DialogService owner;

            public System.Action hideAction;

            public Action<Task> callback;

            /// <summary>
            /// Chooses between a plain hide and a hide followed by the callback. Both act on the
            /// owner's single loginDialog instance.
            /// </summary>
            internal void Run()
            {
                if (callback == null)
                    owner.HideLoginDialog();
                else
                    HideDialog();
            }

            internal void HideDialog()
            {
                // ContinueWith hands the finished hide task to the callback whether that task
                // completed normally or faulted, so the callback can inspect its state.
                DialogManager.HideMetroDialogAsync(MainWindow, this.owner.loginDialog, null).ContinueWith(callback);
            }
        }

        private sealed partial class HideMobileLoginClosure
        {
            public DialogService owner;

            public System.Action hideAction;

            public Action<Task> callback;

            internal void Run()
            {
                // Same choice as the login closure, applied to the owner's mobileLoginDialog.
                if (callback == null)
                    owner.HideMobileLoginDialog();
                else
                    HideDialog();
            }

            internal void HideDialog()
            {
                DialogManager.HideMetroDialogAsync(MainWindow, this.owner.mobileLoginDialog, null).ContinueWith(callback);
            }
        }

        private sealed partial class HideRegisterClosure
        {
            public DialogService owner;

            public System.Action hideAction;

            public Action<Task> callback;

            internal void Run()
            {
                // Same choice as the login closure, applied to the owner's registerDialog.
                if (callback == null)
                    owner.HideRegisterDialog();
                else
                    HideDialog();
            }

            internal void HideDialog()
            {
                DialogManager.HideMetroDialogAsync(MainWindow, this.owner.registerDialog, null).ContinueWith(
                    callback);
            }
        }

        private sealed class ShowPopupClosure
        {
            public Popup popup;

            public DialogService owner;

            /// <summary>
            /// The popup is opened through the owner's toast service, so it is shown by that
            /// service rather than by DialogManager.
            /// </summary>
            internal void Run()
            {
                this.owner.toastService.Open(new DismissableToastNotificationWindow(this.popup));
            }
        }

        private sealed class ShowNewCommentClosure
        {
            public CommentRating rating;

            public DialogService owner;

            /// <summary>
            /// Builds a new comment control with the captured rating on every call and shows the
            /// shared newCommentDialog without an IsVisible check. HideNewComment hides it only
            /// when it is visible.
            /// </summary>
            internal void Run()
            {
                MainWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
                NewCommentDialogUserControl child = new NewCommentDialogUserControl(rating);
                owner.newCommentDialog.Content = child;
                owner.newCommentDialog.Style = ((Style)Application.Current.Resources["OverwrittenMahAppsMetroDialog"]);
                DialogManager.ShowMetroDialogAsync(MainWindow, owner.newCommentDialog, null);
            }
        }
    }
}

/*
 * Provides the log-out confirmation panel. The control creates a LogOutViewModel as its data
 * context, and the view model exposes a message plus confirm and cancel commands. Confirming looks
 * up the book reader: when it reports HasReader, the login page is shown instead of calling the
 * account service logout; otherwise the account is logged out. Every path ends by hiding the
 * log-out panel through MainShell.
 */
using Elsaria.Wpf.Infrastructure;
using Factories;
using BannerPresentation;
using Commanding;
using AppServices;
using Api.Methods;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using App.Remote;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class LogOutUserControl : BaseUserControl, IComponentConnector
    {
        public LogOutUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called by BaseUserControl to supply the view model; each call creates a new
        /// LogOutViewModel.
        /// </summary>
        protected override ViewModelBase GetDataContext()
        {
            return new LogOutViewModel();
        }
    }
}
namespace BannerPresentation
{
    internal sealed class LogOutViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor and used only by OnLogOut.
        /// </summary>
        private readonly IAccountService accountService;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string message = "با خروج از برنامه همه کتاب\u200Cهای دانلود شده پاک می\u200Cشوند\r\nو نیاز به دانلود مجدد پیدا می\u200Cکنند، آیا ادامه می\u200Cدهید؟؟";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand logOutCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand cancelCommand;

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        public LogOutViewModel()
        {
            this.accountService = ServiceLocator.Current.ResolveRequired<IAccountService>();
            // Both commands get a null second argument, and neither handler reads its parameter.
            this.LogOutCommand = new RelayCommand(new Action<object>(this.OnLogOut), null);
            this.CancelCommand = new RelayCommand(new Action<object>(this.OnCancel), null);
        }
        
        public ICommand LogOutCommand
        {
            [CompilerGenerated]
            get
            {
                return this.logOutCommand;
            }
            [CompilerGenerated]
            set
            {
                this.logOutCommand = value;
            }
        }

        public ICommand CancelCommand
        {
            [CompilerGenerated]
            get
            {
                return this.cancelCommand;
            }
            [CompilerGenerated]
            set
            {
                this.cancelCommand = value;
            }
        }

        private void OnLogOut(object parameter)
        {
            // The reader is resolved at click time rather than cached, so HasReader reflects the
            // moment the user confirms.
            IBookReader reader = ServiceLocator.Current.ResolveRequired<IBookReader>();
            if (reader.HasReader)
            {
                // When a reader is present, accountService.Logout is not called on this path. The
                // login page is shown instead, with an empty first argument and this view model as
                // the second.
                AppActions.ShowLoginPage("", this);
                MainShell.HideLogout();
                return;
            }
            this.accountService.Logout();
            MainShell.HideLogout();
        }

        private void OnCancel(object parameter)
        {
            // Cancel only hides the panel; no account or reader state changes.
            MainShell.HideLogout();
        }

    }
}

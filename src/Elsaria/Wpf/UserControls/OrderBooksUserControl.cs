/*
 * Holds the book request dialog. The user enters a book name, author and publisher, and the send
 * command submits them to IBookService.RequestBook on a background task. InProcess stays raised
 * for the duration of the request. The dialog closes through MainShell only when the request
 * succeeds, while the close command hides it directly.
 */
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Converters;
using MahApps.Metro.Controls;
using Api.RequestKeys;
using BannerPresentation;
using Commanding;
using AppServices;
using Factories;
using Api.Methods;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Markup;
namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for OrderBooksUserControl.xaml
    /// </summary>
    public sealed partial class OrderBooksUserControl : BaseUserControl, IComponentConnector
    {
        public OrderBooksUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates a new OrderBooksViewModel for each call, and BaseUserControl uses it as the data
        /// context.
        /// </summary>
        protected override ViewModelBase GetDataContext()
        {
            return new OrderBooksViewModel();
        }
    }
}
namespace Api.RequestKeys
{
    internal sealed class OrderBooksViewModel : ViewModelBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Windows.Input.ICommand sendOrderBookRequestCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Windows.Input.ICommand closeCommand;
        /// <summary>
        /// Resolved once in the constructor and used only by SendOrderBookRequestCore.
        /// </summary>
        private readonly Elsaria.Services.IBookService bookService;
        /// <summary>
        /// True while SendOrderBookRequest runs on its background task.
        /// </summary>
        private bool inProcess;
        private string bookName;
        private string bookAuthor;
        private string bookPublisher;

        public ICommand SendOrderBookRequestCommand
        {
            get
            {
                return this.sendOrderBookRequestCommand;
            }
            set
            {
                this.sendOrderBookRequestCommand = value;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return closeCommand;
            }
            set
            {
                this.closeCommand = value;
            }
        }

        public OrderBooksViewModel()
        {
            this.bookService = ServiceLocator.Current.ResolveRequired<Elsaria.Services.IBookService>();
            this.SendOrderBookRequestCommand = new RelayCommand(new System.Action<object>(this.OnSendOrderBookRequest), null);
            this.CloseCommand = new RelayCommand(new System.Action<object>(this.OnClose), null);
        }

        private void OnSendOrderBookRequest(object parameter)
        {
            // Only a name with non-whitespace text starts the request. Author and publisher are
            // not checked, so either may be null or empty.
            if (string.IsNullOrEmpty(this.BookName) || this.BookName.Trim() == string.Empty)
                AppActions.ShowLoginPage("", this);
            else
                System.Threading.Tasks.Task.Factory.StartNew(new System.Action(this.SendOrderBookRequest));
        }

        private void OnClose(object parameter)
        {
            this.MainShell.HideOrderBooks();
        }

        public bool InProcess
        {
            get
            {
                return this.inProcess;
            }
            set
            {
                this.inProcess = value;
                this.RaisePropertyChanged("InProcess");
            }
        }

        public string BookName
        {
            get
            {
                return this.bookName;
            }
            set
            {
                this.bookName = value;
                this.RaisePropertyChanged("BookName");
            }
        }

        public string BookAuthor
        {
            get
            {
                return this.bookAuthor;
            }
            set
            {
                this.bookAuthor = value;
                this.RaisePropertyChanged("BookAuthor");
            }
        }

        public string BookPublisher
        {
            get
            {
                return this.bookPublisher;
            }
            set
            {
                this.bookPublisher = value;
                this.RaisePropertyChanged("BookPublisher");
            }
        }

        private void SendOrderBookRequest()
        {
            this.InProcess = true;
            // The request runs inside RunPreventingException with its failure message. A failed
            // result leaves the dialog open with the entered values.
            OperationResult result = AppActions.RunPreventingException(new System.Action(this.SendOrderBookRequestCore), true, "درخواست کتاب ثبت نشد.");
            if (result.Result)
                this.MainShell.HideOrderBooks();
            // Cleared after either outcome, so the view's busy state does not stick.
            this.InProcess = false;
        }

        private void SendOrderBookRequestCore()
        {
            // The field values are passed as they are, without trimming.
            this.bookService.RequestBook(this.BookName, this.BookAuthor, this.BookPublisher);
        }

    }
}

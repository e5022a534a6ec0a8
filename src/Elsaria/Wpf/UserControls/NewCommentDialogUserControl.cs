/*
 * Shows the dialog for writing or editing a book comment and its rating. The code-behind manages
 * the placeholder text in the comment field and turns the mouse position over the rating control
 * into a star value; it forwards clicks to the view model's submit command and mouse-leave to its
 * reset command. CommentDialogViewModel receives the CommentRating through its ParametersAssigned
 * handler and keeps the editable Body and the displayed Rate. On save or delete it calls
 * IBookService on a background task and closes the dialog when the call succeeds. A successful
 * save also sends the rate on a separate background task.
 */
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Controls.RatingControl;
using App.Configuration;
using BannerPresentation;
using Commanding;
using AppServices;
using Factories;
using Api.Methods;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using MahApps.Metro.Controls;
namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for NewCommentDialogUserControl.xaml
    /// </summary>
    public sealed partial class NewCommentDialogUserControl : BaseUserControl, IComponentConnector
    {
        /// <summary>
        /// The view model picks up its comment through a ParametersAssigned handler that expects a
        /// CommentRating like the one passed to the base constructor here. The focus handlers are
        /// attached after InitializeComponent because the field exists only from that point.
        /// </summary>
        public NewCommentDialogUserControl(CommentRating commentValueObject)
            : base(commentValueObject)
        {
            this.InitializeComponent();
            NewCommentDialogCommentField.GotFocus += NewCommentDialogCommentField_OnGotFocus;
            NewCommentDialogCommentField.LostFocus += NewCommentDialogCommentField_OnLostFocus;
        }

        private void NewCommentDialogCommentField_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // This literal must match the placeholder in the view model's body field and in
            // OnSave; if they differ, the placeholder could be saved as a comment.
            if (NewCommentDialogCommentField.Text == "نظر خود را بنویسید ...")
                NewCommentDialogCommentField.Text = "";
        }
        private void NewCommentDialogCommentField_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Whitespace-only text counts as empty and is replaced by the placeholder.
            if (string.IsNullOrWhiteSpace(NewCommentDialogCommentField.Text))
                NewCommentDialogCommentField.Text = "نظر خود را بنویسید ...";
        }

        private void RateCalculate(object sender, MouseEventArgs e)
        {
           
            System.Windows.Point point = e.GetPosition(null);
            point = e.GetPosition(RateControlInBookCompleteDescription);

            // Integer division maps the x offset to a rate that rises toward the left. For
            // example, x=10 gives 190/40=4, plus 1 is 5; x=170 gives 30/40=0, plus 1 is 1; x=0
            // gives 6. Past x=200 the numerator turns negative, so x=250 gives -50/40=-1 and a
            // rate of 0.
            RateControlInBookCompleteDescription.Rate = (200 - (int)point.X) / 40 + 1;
        }

        /// <summary>
        /// A click commits the hovered rate. OnRateSubmit stores it on the CommentRating, so a
        /// later reset keeps it.
        /// </summary>
        private void RateSubmit(object sender, MouseButtonEventArgs e)
        {
            ((CommentDialogViewModel)DataContext).RateSubmitCommand.Execute(RateControlInBookCompleteDescription.Rate);
        }

        /// <summary>
        /// Leaving the control restores the displayed rate from the stored CommentRating, which
        /// drops any hover value that was not committed.
        /// </summary>
        private void RateReset(object sender, MouseEventArgs e)
        {
            ((CommentDialogViewModel)DataContext).ResetRateCommand.Execute(null);
        }

        /// <summary>
        /// Creates a new CommentDialogViewModel for each call. The casts in RateSubmit and
        /// RateReset depend on this type being the DataContext.
        /// </summary>
        protected override ViewModelBase GetDataContext()
        {
            return new CommentDialogViewModel();
        }
    }
}
namespace Commanding
{
    internal sealed class CommentDialogViewModel : ViewModelBase
    {
        private readonly Elsaria.Services.IBookService bookService;
        /// <summary>
        /// Set from the assigned parameter. Its Rate is the committed rating, and its Comment
        /// supplies the id and book id for the service calls.
        /// </summary>
        private CommentRating commentValueObject;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand resetRateCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand rateSubmitCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand saveCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand cancelCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand deleteCommand;
        private bool inProcess;
        private int rate;
        private bool showDelete;

        public ICommand ResetRateCommand
        {
            get
            {
                return this.resetRateCommand;
            }
            set
            {
                this.resetRateCommand = value;
            }
        }

        public ICommand RateSubmitCommand
        {
            get
            {
                return this.rateSubmitCommand;
            }
            set
            {
                this.rateSubmitCommand = value;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return this.saveCommand;
            }
            set
            {
                this.saveCommand = value;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return this.cancelCommand;
            }
            set
            {
                this.cancelCommand = value;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return this.deleteCommand;
            }
            set
            {
                this.deleteCommand = value;
            }
        }

        /// <summary>
        /// Starts as the placeholder, the same literal the code-behind checks, so an untouched
        /// dialog cannot be saved.
        /// </summary>
        private string body = "نظر خود را بنویسید ...";
       

        public CommentDialogViewModel()
        {
            bookService = ServiceLocator.Current.ResolveRequired<Elsaria.Services.IBookService>();
            // The comment arrives through this handler rather than through the constructor.
            ParametersAssigned += new ViewModelBase.ParametersAssignedHandler(OnParametersAssigned);
            ResetRateCommand = new RelayCommand(OnResetRate, null);
            RateSubmitCommand = new RelayCommand(OnRateSubmit, null);
            SaveCommand = new RelayCommand(OnSave, null);
            DeleteCommand = new RelayCommand(OnDelete, null);
            CancelCommand = new RelayCommand(OnCancel, null);
        }

        private void OnCancel(object parameter)
        {
            MainShell.HideNewComment();
        }

        private void OnDelete(object parameter)
        {
            // Deletion starts only when the body has non-whitespace text; the service call itself
            // uses the comment id.
            if (!string.IsNullOrEmpty(this.Body.Trim()))
                Task.Factory.StartNew(new Action(DeleteComment));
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
        public bool ShowDelete
        {
            get
            {
                return showDelete;
            }
            set
            {
                this.showDelete = value;
                this.RaisePropertyChanged("ShowDelete");
            }
        }        

        private void OnSave(object parameter)
        {
            // Rejects null, empty, whitespace-only and placeholder text before starting the
            // background save.
            if (!string.IsNullOrEmpty(this.Body) && this.Body.Trim().Length > 0 && Body != "نظر خود را بنویسید ...")
                Task.Factory.StartNew(new Action(SaveComment));
        }

        private void OnParametersAssigned(object parameter)
        {
            CommentRating comment = parameter as CommentRating;
            if (comment != null)
            {
                this.CommentValueObject = comment;
                // Body is copied out so edits stay in this view model until SaveCommentCore writes
                // it back.
                this.Body = comment.Comment.Body;
                this.Rate = comment.Rate;
                // Delete is offered only for an existing comment. An Id of 0 marks a new one,
                // which SaveCommentCore also relies on.
                this.ShowDelete = this.CommentValueObject != null && this.CommentValueObject.Comment.Id != 0;
            }
            else
                MainShell.HideNewComment();
        }

        public CommentRating CommentValueObject
        {
            get
            {
                return this.commentValueObject;
            }
            set
            {
                this.commentValueObject = value;
                this.RaisePropertyChanged("CommentValueObject");
            }
        }

        private void OnRateSubmit(object parameter)
        {
            // The parameter is the control's integer rate sent from RateSubmit in the code-behind.
            int newRate = Convert.ToInt32(parameter);
            this.CommentValueObject.Rate = newRate;
            this.OnResetRate(null);
        }

        private void OnResetRate(object parameter)
        {
            // With no assigned comment there is nothing to restore, so Rate keeps its value.
            if(CommentValueObject!=null)
            this.Rate = this.CommentValueObject.Rate;
        }


        public string Body
        {
            get
            {
                return this.body;
            }
            set
            {
                this.body = value;
                this.RaisePropertyChanged("Body");
            }
        }

        public int Rate
        {
            get
            {
                return this.rate;
            }
            set
            {
                this.rate = value;
                this.RaisePropertyChanged("Rate");
            }
        }

        private void DeleteComment()
        {
           InProcess = true;
            // InProcess is cleared whatever the result. On failure the dialog stays open, because
            // only DeleteCommentCore hides it.
            AppActions.RunPreventingException(DeleteCommentCore, true, "نظر حذف نشد.");
              InProcess = false;
        }

        private void DeleteCommentCore()
        {                
          // A false return from the service is turned into an exception that carries the failure
          // message.
          if (!this.bookService.DeleteComment(this.CommentValueObject.Comment.Id))
              throw new InvalidOperationException("نظر حذف نشد.");
          MainShell.HideNewComment();            
        }

        private void SaveComment()
        {
            InProcess = true;
            OperationResult result = AppActions.RunPreventingException(SaveCommentCore, true, "نظر ثبت نشد.");
            // After a failed save, the displayed rate is put back to the stored one.
            if(!result.Result)
                OnResetRate(null);
            InProcess = false;

        }

        private void SaveCommentCore()
        {
            bool saved;
            // A nonzero id means an existing comment to edit; zero means a new comment added
            // against the book id.
            if (CommentValueObject.Comment.Id != 0)
                saved = bookService.EditComment(CommentValueObject.Comment.Id, Body);
            else
                saved = bookService.AddComment(CommentValueObject.Comment.BookId, Body);
            if (!saved)
                throw new InvalidOperationException("نظر ثبت نشد.");
            // The local copy is updated only after the service has confirmed the save.
            CommentValueObject.Comment.Body = Body;
            // The rate is read now, so the background task sends the value that was current at
            // save time.
            int commentRate = CommentValueObject.Rate;
            // The rate goes out on its own task with its own error message. A rate failure
            // therefore does not affect the saved comment, and the dialog closes without waiting.
            Task.Factory.StartNew(delegate
            {
                AppActions.RunPreventingException(delegate
                {
                    bookService.SetBookRate(CommentValueObject.Comment.BookId, commentRate);
                }, true, "امتیاز شما ثبت نشد.");
            });
             MainShell.HideNewComment();
        }
    }
}

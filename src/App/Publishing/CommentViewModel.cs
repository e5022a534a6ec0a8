/*
 * Backs the display of one comment. When a CommentRating parameter is assigned, its comment and
 * rate are copied into bindable properties. The comment is flagged as the current user's when the
 * logged-in user name matches the sender email, compared case-insensitively. EditCommentCommand
 * opens the comment editor with a new CommentRating built from the current values.
 */
using Api.Methods;
using App.Configuration;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Wpf.Infrastructure;
using System.Windows.Input;

namespace App.Publishing
{
    internal sealed partial class CommentViewModel : ViewModelBase 
    {

        #region Fields

        private IWorkContext WorkContext;

        #endregion

        #region Ctors

        public CommentViewModel()
        {
            WorkContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            EditCommentCommand = new RelayCommand(EditComment, null);
            // Values arrive through the ParametersAssigned event rather than the constructor, so
            // Comment stays null until it fires.
            ParametersAssigned += OnParametersAssigned;
        }



        #endregion

        private void OnParametersAssigned(object parameter)
        {
            CommentRating comment = parameter as CommentRating;
            if (comment != null)
            {
                Comment = comment.Comment;
                Rate = comment.Rate;
                // With no logged-in user, the null-conditional makes the left side null, which
                // never equals a string, so the flag becomes false.
                CommentBelongsToUser = WorkContext.LocalData.User?.UserName.ToLower() == Comment.SenderEmail.ToLower();
            }
        }

        private void EditComment(object parameter)
        {
            // The editor receives a fresh CommentRating that holds the current Comment reference
            // and Rate.
            MainShell.ShowNewComment(new CommentRating
            {
                Comment = Comment,
                Rate = Rate
            });
        }

        #region Props

        public ICommand EditCommentCommand { get; set; }
        public int Rate { get; set; }
        public Comment Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;

                RaisePropertyChanged("Comment");

            }
        }

        public bool CommentBelongsToUser
        {
            get
            {
                return commentBelongsToUser;
            }
            set
            {
                commentBelongsToUser = value;

                RaisePropertyChanged("CommentBelongsToUser");

            }
        } 
        #endregion
        #region Fields
        private Comment comment;
        /// <summary>
        /// Starts true, so before any parameter is assigned the view treats the comment as the
        /// user's own.
        /// </summary>
        private bool commentBelongsToUser = true;
        #endregion
    }
}

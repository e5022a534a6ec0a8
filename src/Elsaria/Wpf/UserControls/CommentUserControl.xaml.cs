/*
 * Hosts one comment: the CommentRating goes to the base control, and a new CommentViewModel
 * becomes the data context.
 */
using Api.Methods;
using App.Configuration;
using App.Publishing;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class CommentUserControl : BaseUserControl
    {
        public CommentUserControl(CommentRating comment) : base(comment)
        {
            InitializeComponent();
        }

        protected override ViewModelBase GetDataContext()
        {
            return new CommentViewModel();
        }
    }
}

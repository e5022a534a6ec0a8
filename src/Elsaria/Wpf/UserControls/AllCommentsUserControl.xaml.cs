/*
 * Hosts the paged comments of one book, taking the book as its constructor parameter, and rescales
 * the list's side spacing when its width changes.
 */
namespace Elsaria.Wpf.UserControls
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for AllCommentsUserControl.xaml
    /// </summary>
    public partial class AllCommentsUserControl : Retry.BaseRetriableUserControl
    {
        public AllCommentsUserControl(object parameter)
            : base (parameter)
        {
            this.InitializeComponent();
        }

        protected override Retry.BaseRetriableViewModel GetRetriableDataContext()
        {
            return new AllCommentsUserControlViewModel();
        }

        /// <summary>
        /// Insets the list by an equal share of the width on each side: at 1000 wide the left
        /// margin and right padding are both 160, at 850 both are 68, and at 800 or less both are
        /// zero.
        /// </summary>
        private void AllCommentsUserControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width > 900)
            {
                CommentsItemsControl.Padding = new Thickness(0, 0, 0.16 * e.NewSize.Width, 0);
                CommentsItemsControl.Margin = new Thickness(0.16 * e.NewSize.Width, 0, -5, 0);
            }
            else if (e.NewSize.Width > 800 && e.NewSize.Width <= 900)
            {
                CommentsItemsControl.Padding = new Thickness(0, 0, 0.08 * e.NewSize.Width, 0);
                CommentsItemsControl.Margin = new Thickness(0.08 * e.NewSize.Width, 0, -5, 0);
            }
            else
            {
                CommentsItemsControl.Padding = new Thickness(0, 0, 0, 0);
                CommentsItemsControl.Margin = new Thickness(0, 0, 0, 0);
            }
        }
    }
}

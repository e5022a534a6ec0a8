/*
 * Code-behind for a search control with two text boxes that share one
 * SearchTextBoxUserControlViewModel as DataContext. The constructor gives both boxes the same
 * focus handlers, which empty both texts when either box gains focus and trim the text of the box
 * losing focus. The underscore-named handlers toggle the view model's SwitchSearchIconColor and
 * repaint both borders, with one RGB value on focus and another when focus is lost.
 */
using System.Windows;
using System.Windows.Media;
// ReSharper disable InconsistentNaming

namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for SearchTextBoxUserControl.xaml
    /// </summary>
    public sealed partial class SearchTextBoxUserControl
    {
        private SearchTextBoxUserControlViewModel _searchTextBoxUserControlViewModel;

        #region Constructor

        public SearchTextBoxUserControl()
        {
            InitializeComponent();
            DataContext = new SearchTextBoxUserControlViewModel();

            SearchTextBox.GotFocus += SearchTextBoxOnGotFocus;
            SearchTextBox.LostFocus += SearchTextBoxOnLostFocus;

            SearchInLibraryTextBox.GotFocus += SearchTextBoxOnGotFocus;
            SearchInLibraryTextBox.LostFocus += SearchTextBoxOnLostFocus;

            // The as-cast always succeeds here, since DataContext was assigned this exact type
            // just above.
            _searchTextBoxUserControlViewModel =
                DataContext as SearchTextBoxUserControlViewModel;
        }

        private void SearchTextBoxOnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing either box empties both of them, so text typed into one box does not stay
            // behind in the other.
            SearchTextBox.Text = "";
            SearchInLibraryTextBox.Text = "";
        }

        private void SearchTextBoxOnLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (System.Windows.Controls.TextBox)sender;
            // The cast assumes the sender is a TextBox, which holds for the two boxes subscribed
            // in the constructor.
            textBox.Text = textBox.Text.Trim();
        }

        #endregion

        #region Methods

        private void SearchTextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // The flag is toggled rather than set, so it stays correct only while gaining and
            // losing focus alternate. Two focus events in a row would leave it inverted.
            _searchTextBoxUserControlViewModel.SwitchSearchIconColor =
                !_searchTextBoxUserControlViewModel.SwitchSearchIconColor;
            SearchTextBoxBorder.BorderBrush = new
                SolidColorBrush
                (Color.FromRgb(16, 204, 204));
            SearchInLibraryTextBoxBorder.BorderBrush = new
                SolidColorBrush
                (Color.FromRgb(16, 204, 204));
        }

        private void SearchTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            _searchTextBoxUserControlViewModel.SwitchSearchIconColor =
                !_searchTextBoxUserControlViewModel.SwitchSearchIconColor;
            SearchTextBoxBorder.BorderBrush =
                new SolidColorBrush(Color.FromRgb(134, 132, 136));
            SearchInLibraryTextBoxBorder.BorderBrush =
                new SolidColorBrush(Color.FromRgb(134, 132, 136));
        }

        #endregion
    }
}

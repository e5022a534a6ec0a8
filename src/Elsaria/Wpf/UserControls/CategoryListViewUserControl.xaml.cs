using App.BookDetail;
using Elsaria.Wpf.Retry;
using System.Windows;
using System.Windows.Controls;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class CategoryListViewUserControl : BaseRetriableUserControl
    {
        public CategoryListViewUserControl()
        {
            InitializeComponent();
        }

        protected override BaseRetriableViewModel GetRetriableDataContext()
        {
            return new CategoryListViewModel();
        }

        private void CategoryListRightPanelTreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem selectedTreeViewItem = GetTreeViewItem(CategoryListRightPanelTreeView, CategoryListRightPanelTreeView.SelectedItem);
            if (selectedTreeViewItem != null)
                selectedTreeViewItem.IsExpanded = true;
        }
        private void CategoryListViewUserControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}

/*
 * Code-behind for the category tree view. It supplies a new CategoryListViewModel as the retriable
 * data context and expands whichever tree item becomes selected. The selection reports a data item
 * rather than a container, so GetTreeViewItem searches the generated containers depth-first for
 * the matching TreeViewItem.
 */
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
        private static TreeViewItem GetTreeViewItem(ItemsControl container, object item)
        {
            // ContainerFromItem only finds direct children of this control, so the search recurses
            // into each generated child. Children whose containers have not been generated are
            // skipped, and the method can then return null.
            if (container.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem treeViewItem)
                return treeViewItem;
            foreach (object child in container.Items)
            {
                if (container.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem childItem)
                {
                    treeViewItem = GetTreeViewItem(childItem, item);
                    if (treeViewItem != null)
                        return treeViewItem;
                }
            }
            return null;
        }

        private void CategoryListViewUserControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}

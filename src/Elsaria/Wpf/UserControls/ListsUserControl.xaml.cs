/*
 * Code-behind for a list control built from a BookSection, which it passes to its base
 * constructor. It supplies a ListsUserControlViewModel as its data context. On every resize it
 * snaps the top book list's width to a whole number of item widths and publishes a derived width
 * as the ParentWidth dependency property.
 */
using System.Windows;
using System.Windows.Controls;
using Api.Methods;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.ListInfos;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class ListsUserControl
    {
        public ListsUserControl(BookSection listInfo)
            : base(listInfo)
        {
            InitializeComponent();
        }

        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The width of the first item is used as the width of every item, so nothing is
            // resized while the list has no items.
            if (FirstPageTopBookLists.HasItems)
            {
                var containerWidth = ((FrameworkElement) FirstPageTopBookLists.Items[0]).ActualWidth;
                // This keeps only whole columns. For example, with a new width of 800 and items
                // 200 wide, (815 / 200) = 4.075 truncates to 4, giving 4 * 200 - 1 = 799.
                FirstPageTopBookLists.Width = (int) ((e.NewSize.Width + 15) / containerWidth) * containerWidth - 1;
                // Continuing the example, ParentWidth becomes 784, and the top bar grid below
                // becomes 769.
                ParentWidth = FirstPageTopBookLists.Width - 15;
                ListTopbarGrid.Width = ParentWidth - 15;
            }
        }

        public double ParentWidth
        {
            get => (double) GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }

        // Using a DependencyProperty as the backing store for ParentWidth.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ParentWidthProperty =
            DependencyProperty.Register("ParentWidth", typeof(double), typeof(ListsUserControl));

        protected override ViewModelBase GetDataContext()
        {
            return new ListsUserControlViewModel();
        }
    }
}

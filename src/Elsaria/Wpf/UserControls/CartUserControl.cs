/*
 * Cart panel whose data context is a new CartViewModel supplied through GetRetriableDataContext.
 * It shows the increase-credit button only when the current store has IsElsaria set, and it keeps
 * the book list's scroll height tied to the panel size.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Stores;

using App.Security.Keys;
using Elsaria.Wpf.Retry;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class CartUserControl : BaseRetriableUserControl
    {
        public CartUserControl()
        {
            this.InitializeComponent();
            btnIncreaseCredit.Visibility = StoreProvider.CurrentStore.IsElsaria ? System.Windows.Visibility.Visible
                                                : System.Windows.Visibility.Collapsed;
        }

        private void CartRootWrapper_OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // The list gets the panel height minus 200, never below 0. A 700 height gives 500, and
            // 150 gives 0.
            CartBookListScrollViewer.Height = Math.Max(0, e.NewSize.Height - 200);
        }

        protected override BaseRetriableViewModel GetRetriableDataContext()
        {
            return new CartViewModel();
        }

        private void OffCodeTextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // The fixed prompt text is cleared on focus and put back on blur when the box is left
            // blank or whitespace.
            if (OffCodeTextBox.Text == "کد تخفیف دارم")
                OffCodeTextBox.Text = "";
        }

        private void OffCodeTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(OffCodeTextBox.Text))
                OffCodeTextBox.Text = "کد تخفیف دارم";
        }
    }
}

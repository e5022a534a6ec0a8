using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using MahApps.Metro.Controls;

using Stores;

using App.Security.Keys;
using Elsaria.Wpf.Retry;

namespace Elsaria.Wpf.UserControls
{
    public sealed class CartUserControl : BaseRetriableUserControl, IComponentConnector
    {
        internal Grid CartRootWrapper;
        internal ProgressRing Working;
        internal ScrollViewer CartBookListScrollViewer;
        internal ItemsControl CartBookListItemsControl;
        internal StackPanel btnIncreaseCredit;
        internal TextBox OffCodeTextBox;
        internal TextBlock SubmittedOffCodeTextBlock;
        private bool _contentLoaded;

        public CartUserControl()
        {
            this.InitializeComponent();
            btnIncreaseCredit.Visibility = StoreProvider.CurrentStore.IsElsaria ? System.Windows.Visibility.Visible
                                                : System.Windows.Visibility.Collapsed;
        }

        private void CartRootWrapper_OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            CartBookListScrollViewer.Height = Math.Max(0, e.NewSize.Height - 200);
        }

        protected override BaseRetriableViewModel GetRetriableDataContext()
        {
            return new CartViewModel();
        }

        private void OffCodeTextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (OffCodeTextBox.Text == "کد تخفیف دارم")
                OffCodeTextBox.Text = "";
        }

        private void OffCodeTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(OffCodeTextBox.Text))
                OffCodeTextBox.Text = "کد تخفیف دارم";
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Uri resourceLocator = new Uri("/Elsaria;component/elsaria/wpf/usercontrols/cartusercontrol.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.CartRootWrapper = (Grid)target;
                    this.CartRootWrapper.SizeChanged += new SizeChangedEventHandler(this.CartRootWrapper_OnSizeChanged);
                    return;
                case 2:
                    this.Working = (ProgressRing)target;
                    return;
                case 3:
                    this.CartBookListScrollViewer = (ScrollViewer)target;
                    return;
                case 4:
                    this.CartBookListItemsControl = (ItemsControl)target;
                    return;
                case 5:
                    this.btnIncreaseCredit = (StackPanel)target;
                    return;
                case 6:
                    this.OffCodeTextBox = (TextBox)target;
                    this.OffCodeTextBox.GotFocus += new RoutedEventHandler(this.OffCodeTextBox_OnGotFocus);
                    this.OffCodeTextBox.LostFocus += new RoutedEventHandler(this.OffCodeTextBox_OnLostFocus);
                    return;
                case 7:
                    this.SubmittedOffCodeTextBlock = (TextBlock)target;
                    return;
            }
            this._contentLoaded = true;
        }
    }
}

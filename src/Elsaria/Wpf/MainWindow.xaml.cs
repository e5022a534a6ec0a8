using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Shapes.Logos;
using Elsaria.Wpf.UserControls;
using MahApps.Metro.Controls;
using Elsaria.Core.Domain.Catalog;
using AppServices;
using Stores;

namespace Elsaria.Wpf
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public sealed partial class MainWindow : MetroWindow
    {
        private readonly MainWindowViewModel _viewModel;

        public MainWindow ()
        {
            this.InitializeComponent();
            this.DataContext = new MainWindowViewModel(this);
            ((MainWindowViewModel) DataContext).ActiveMenu = Menues.Store;
            ((MainWindowViewModel) DataContext).PreviousActiveMenu = Menues.Store;
            SearchTextBox.GotFocus += SearchTextBoxOnGotFocus;
            SearchTextBox.LostFocus += SearchTextBoxOnLostFocus;
            SearchInLibraryTextBox.GotFocus += SearchTextBoxOnGotFocus;
            SearchInLibraryTextBox.LostFocus += SearchTextBoxOnLostFocus;
            _viewModel = this.DataContext as MainWindowViewModel;
            this.Title = string.Format("{0} {1}", StoreProvider.CurrentStore.StoreName.ToUpperInvariant(), this.Title);
            this.Icon = new BitmapImage(new Uri(string.Format("pack://application:,,,/Images/Icons/{0}.png", StoreProvider.CurrentStore.StoreName)));

        }

        private void SearchTextBoxOnGotFocus(object sender, RoutedEventArgs e)
        {
            SearchTextBox.Text = "";
            SearchInLibraryTextBox.Text = "";
        }

        private void SearchTextBoxOnLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            textBox.Text = textBox.Text.Trim();
        }

        private void SearchTextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            _viewModel.SwitchSearchIconColor = !_viewModel.SwitchSearchIconColor;
            SearchTextBoxBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(16, 204, 204));
            SearchInLibraryTextBoxBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(16, 204, 204));
        }

        private void SearchTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            _viewModel.SwitchSearchIconColor = !_viewModel.SwitchSearchIconColor;
            SearchTextBoxBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(134, 132, 136));
            SearchInLibraryTextBoxBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(134, 132, 136));
        }

        private void BodyContent_OnTransitionCompleted(object sender, RoutedEventArgs e)
        {
            ScrollViewer.ScrollToHome();
        }

        private void MainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            BackToTopButton.Margin = new Thickness(0, e.NewSize.Height - 250, 20, 0);
        }

        private void BackToTopButton_OnClick(object sender, RoutedEventArgs e)
        {
            ScrollToTop();
        }

        private void CartButton_OnClick(object sender, RoutedEventArgs e)
        {
            AppActions.GotoPage(PageTypes.Cart);
        }

        public void ScrollToEnd()
        {
            AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.Comments, "UpperCommentsButtonClicked", 0);
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(30);
            timer.Tick += (sender, args) =>
                          {
                              try
                              {
                                  ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + (ScrollViewer.ScrollableHeight - ScrollViewer.VerticalOffset) * 0.1);
                                  if (Math.Abs(ScrollViewer.VerticalOffset - ScrollViewer.ScrollableHeight) < 2)
                                      timer.Stop();
                              }
                              catch (Exception ex)
                              {
                                  AppActions.LogException(false, ex.ToString());
                              }
                          };

            timer.Start();
        }

        public void ScrollToTop()
        {
            AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.Comments, "UpperCommentsButtonClicked", 0);
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(30);
            timer.Tick += (sender, args) =>
                          {
                              try
                              {
                                  ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset * 0.9);
                                  if (ScrollViewer.VerticalOffset <= 1)
                                      timer.Stop();
                              }
                              catch (Exception ex)
                              {
                                  AppActions.LogException(false, ex.ToString());
                              }
                          };

            timer.Start();
        }

        private void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            BackToTopButton.Visibility = ScrollViewer.VerticalOffset > 600
                                             ? Visibility.Visible
                                             : Visibility.Collapsed;
        }
    }
}

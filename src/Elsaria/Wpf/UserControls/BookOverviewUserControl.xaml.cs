/*
 * Code-behind for the book overview page: it shows store-specific parts, maps the mouse position
 * over the rate control to a star value, and forwards submit and reset to BookDetailViewModel
 * commands. The view model comes from GetRetriableDataContext, and the rate handlers cast
 * DataContext to that type. Clicks on marked elements jump to the comments or to the second tab.
 */
using App.BookDetail;
using AppServices;
using Elsaria.Wpf.Retry;
using Stores;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class BookOverviewUserControl : BaseRetriableUserControl
    {
        private static double _rate;

        public BookOverviewUserControl(int bookId)
            : base(bookId)
        {
            InitializeComponent();

            // The publisher's other books and the gift button are shown only when the current
            // store's IsElsaria flag is set.
            this.PublisherOtherBooksList.Visibility = StoreProvider.CurrentStore.IsElsaria ? Visibility.Visible : Visibility.Collapsed;
            this.GiftButton.Visibility = StoreProvider.CurrentStore.IsElsaria ? Visibility.Visible : Visibility.Collapsed;
        }

        private bool _submitted = false;
        /// <summary>
        /// Integer division splits the control into 40-unit bands, and the rate rises toward the
        /// left. X = 10 gives 190 / 40 = 4, so rate 5; X = 170 gives 30 / 40 = 0, so rate 1.
        /// </summary>
        private void RateCalculate(object sender, MouseEventArgs e)
        {
            var location = e.GetPosition(null);
            location = e.GetPosition(RateControlInBookCompleteDescription);
            RateControlInBookCompleteDescription.Rate = (200 - (int) location.X) / 40 + 1;
        }

        /// <summary>
        /// Submits whatever rate the last mouse move set on the control.
        /// </summary>
        private void RateSubmit(object sender, MouseButtonEventArgs e)
        {
            double rate = RateControlInBookCompleteDescription.Rate;
            _submitted = true;
            ((BookDetailViewModel)DataContext).RateSubmitCommand.Execute(rate);
        }

        private void RateReset(object sender, MouseEventArgs e)
        {
            ((BookDetailViewModel)DataContext).ResetRateCommand.Execute(null);
        }

        protected override BaseRetriableViewModel GetRetriableDataContext()
        {
            return new BookDetailViewModel();
        }

        private void GoToCommentsTextBlock_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            App.MainWindow.ScrollToEnd();
        }

        private void BookOverviewUserControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Marking the preview event handled stops it from being routed further before the tab
        /// switch.
        /// </summary>
        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this.GoToSecondTab();
        }

        private void UIElement_OnPreviewTouchDown(object sender, TouchEventArgs e)
        {
            e.Handled = true;
            this.GoToSecondTab();
        }

        /// <summary>
        /// Index 1 is the second tab; the tracking event uses a fixed label and an id of 0.
        /// </summary>
        private void GoToSecondTab()
        {
            this.BookOverviewTabControl.SelectedIndex = 1;
            AppActions.TrackEvent(TrackingEvents.MAIN_PAGE, TrackingEvents.BookTrackingEvents.GoneToSecondTabOnBookOverview, "GoneToSecondTabOnBookOverview", 0);
        }
    }
}

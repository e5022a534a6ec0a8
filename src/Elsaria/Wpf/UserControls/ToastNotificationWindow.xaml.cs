/*
 * Shows a topmost toast in the lower left of the primary screen, colored by ToastType, and closes
 * it on a timer that starts once the window has loaded. The Action button appears only when
 * exception details are passed, and it opens them in a modal ExceptionWindow. The GoToCart button
 * appears only when the message contains a fixed phrase; in that case the display time is doubled,
 * and clicking the button navigates to the cart page.
 */
using System;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using App.Messaging;
using Elsaria.Wpf.Infrastructure;
using MahApps.Metro.Controls;
using MediaColor = System.Windows.Media.Color;
using static AppServices.AppActions;
// ReSharper disable InconsistentNaming

namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// this class has methods of shows a toast about error in application for seconds
    /// and stop error then close it 
    /// </summary>
    public sealed partial class ToastNotificationWindow : System.ComponentModel.INotifyPropertyChanged
    {
        public enum ToastType
        {
            Error,
            Message,
            Success
        }

        public ToastNotificationWindow(string message, ToastType type, string exceptionDetails = "")
        {
            _exceptionDetails = exceptionDetails;
            InitializeComponent();
            App.MainWindow?.Focus();
            MessageText.Text = message;
            //if there are exception details, the action button is shown
            ActionButton.Visibility = string.IsNullOrEmpty(exceptionDetails) ? Visibility.Collapsed : Visibility.Visible;

            //in here set place of toast to down left window
            Top = Screen.PrimaryScreen.WorkingArea.Bottom - 110 - 5;
            // Top is the working area's bottom minus 110 and a further 5, so a bottom of 1040
            // gives a Top of 925. Left keeps the same 5 pixel margin from the working area's left
            // edge.
            Left = Screen.PrimaryScreen.WorkingArea.Left + 5;
            Topmost = true;

            var showGoToBasket = false;
            if (message.Contains("سبد خرید اضافه")) showGoToBasket = true;
            GoToCart.Visibility = showGoToBasket ? Visibility.Visible : Visibility.Collapsed;
            //type sets color for toast
            ChangeBackgroundBasedOnToastType(type);
            // The countdown starts on Loaded so the full display time is measured from when the
            // window is shown. It lasts 6500 ms normally and 13000 ms when the cart button is
            // visible.
            Loaded += (sender, e) =>
            {
                //set timer 
                var timer = new System.Timers.Timer();
                timer.Interval = 6500;
                if(showGoToBasket)
                    timer.Interval = 13000;
                timer.Elapsed += (ss, ee) =>
                {
                    //stop timer
                    timer.Stop();
                    // Elapsed runs on a thread-pool thread, so the timer is stopped and disposed
                    // there. Close is handed to DispatchInvoke at Background priority rather than
                    // called directly on the window.
                    timer.Dispose();
                    DispatchInvoke(Close, false, DispatcherPriority.Background);
                };
                timer.Start();
            };
        }

        #region PropertyChagedEvent
        /// <summary>
        /// Any ToastType value not listed here leaves the background unchanged.
        /// </summary>
        private void ChangeBackgroundBasedOnToastType(ToastType type)
        {
            switch (type)
            {
                case ToastType.Error:
                    ToastRoot.Background = new SolidColorBrush(MediaColor.FromRgb(251, 72, 75));
                    break;
                case ToastType.Message:
                    ToastRoot.Background = new SolidColorBrush(MediaColor.FromRgb(58, 178, 171));
                    break;
                case ToastType.Success:
                    ToastRoot.Background = new SolidColorBrush(MediaColor.FromRgb(16, 204, 204));
                    break;
            }
        }
        private string _toastType;

        public string toastType
        {
            get => _toastType;
            set
            {
                _toastType = value;
                OnPropertyChanged();
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
       
        [NotifyChanged]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private readonly string _exceptionDetails;

        private void ActionButton_OnClick(object sender, RoutedEventArgs e)
        {
            //open a exception window and show stacktrack and message of exception
            var exceptionWindow = new ExceptionWindow(_exceptionDetails);
            // ShowDialog opens the exception window as a modal dialog over the application.
            exceptionWindow.ShowDialog();
        }

        private void GoToCart_OnClick(object sender, RoutedEventArgs e)
        {
            GotoPage(PageTypes.Cart, null, "");
        }
    }
}

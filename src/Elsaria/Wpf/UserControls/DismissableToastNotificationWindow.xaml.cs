/*
 * Shows a small topmost window with a popup's message and action button near the bottom-left of
 * the primary screen. Clicking the button triggers the popup's action for its target and closes
 * the window.
 */
using System.Windows.Forms;
using AppServices;
using Elsaria.Core.Domain.Startup;
using MahApps.Metro.Controls;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class DismissableToastNotificationWindow : MetroWindow
    {
        private readonly Popup _popup;

        public DismissableToastNotificationWindow(Popup popup)
        {
            InitializeComponent();
            
            App.MainWindow?.Focus();
            
            _popup = popup;

            DismissableToastMessageTextBlock.Text = popup.Message;
            ActionButton.Content = popup.PositiveButton;

            // Positioned from the primary screen's working area, so it stays above the taskbar. It
            // sits 5 pixels in from the left edge.
            Top = Screen.PrimaryScreen.WorkingArea.Bottom - 250 - 5;
            Left = Screen.PrimaryScreen.WorkingArea.Left + 5;
            Topmost = true;
        }

        private void ActionButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            AppActions.TriggerAction(_popup.Action, _popup.Target, "");
            Close();
        }
    }
}

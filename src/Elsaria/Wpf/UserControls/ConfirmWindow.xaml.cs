/*
 * A yes/no confirmation window that shows the given message. The affirm button sets DialogResult
 * to true and cancel sets it to false, and each then closes the window.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using App.Messaging;
using MahApps.Metro.Controls;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class ConfirmWindow : MetroWindow, INotifyPropertyChanged
    {
        public ConfirmWindow(string message)
        {
            this.InitializeComponent();

           
            // Focuses the main window, when one exists, while this dialog is being built.
            App.MainWindow?.Focus();


            MessageTextBlock.Text = message;

        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyChanged]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // When the window is opened with ShowDialog, this value is what ShowDialog returns to
            // the caller.
            DialogResult = false;
            Close();
        }

        private void AffirmButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}

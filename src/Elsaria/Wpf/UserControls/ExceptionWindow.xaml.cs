/*
 * Shows a debug message in a topmost window placed in the middle third of the primary screen's
 * working area.
 */
using App.BookDetail;
using Elsaria.Wpf.Infrastructure;
using MahApps.Metro.Controls;
using System.Windows.Forms;

namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for ExceptionWindow.xaml
    /// </summary>
    public sealed partial class ExceptionWindow : MetroWindow
    {
        public ExceptionWindow(string debugMessage)
        {
            InitializeComponent();

            // The message below is written straight into the text block, not through this view
            // model.
            DataContext = new DebugViewModel();
            
            App.MainWindow?.Focus();

            
            DebugMessage.Text = debugMessage;

            // Each edge is a third of the working area. For 1920 x 1080 the window is 640 x 360 at
            // (640, 360).
            Top = Screen.PrimaryScreen.WorkingArea.Size.Height / 3;
            Height = Screen.PrimaryScreen.WorkingArea.Size.Height / 3;
            Left = Screen.PrimaryScreen.WorkingArea.Size.Width / 3;
            Width = Screen.PrimaryScreen.WorkingArea.Size.Width / 3;
            Topmost = true;
        }
    }
}

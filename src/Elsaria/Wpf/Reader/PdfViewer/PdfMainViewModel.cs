using System.Windows;
using System.Windows.Input;
using Commanding;

namespace Elsaria.Wpf.Reader.PdfViewer
{
    /// <summary>
    /// The reader window's keyboard commands; each runs only once the PDF is loaded.
    /// </summary>
    internal sealed class PdfMainViewModel
    {
        private readonly PdfMainWindow window;

        public PdfMainViewModel(PdfMainWindow window)
        {
            this.window = window;
            NextPageCommand = new RelayCommand(p => window.MoonPdfPanel.GotoNextPage(), p => window.IsPdfLoaded());
            PreviousPageCommand = new RelayCommand(p => window.MoonPdfPanel.GotoPreviousPage(), p => window.IsPdfLoaded());
            FullscreenCommand = new RelayCommand(p => ToggleFullscreen(), p => window.IsPdfLoaded());
        }

        public ICommand NextPageCommand { get; private set; }

        public ICommand PreviousPageCommand { get; private set; }

        public ICommand FullscreenCommand { get; private set; }

        private void ToggleFullscreen()
        {
            bool isFullscreen = window.WindowState != WindowState.Maximized || window.WindowStyle != WindowStyle.None;
            window.WindowStyle = isFullscreen ? WindowStyle.None : WindowStyle.SingleBorderWindow;
            window.WindowState = isFullscreen ? WindowState.Maximized : WindowState.Normal;
            window.OnFullscreenChanged(isFullscreen);
        }
    }
}

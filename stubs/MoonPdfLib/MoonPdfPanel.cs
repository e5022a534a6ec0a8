// Stands in for MoonPdfLib's MoonPdfPanel: PdfPig reads the file (pages, sizes, password, words); a page is drawn as its words, no renderer.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Exceptions;

namespace MoonPdfLib
{
    /// <summary>Shows one page, or two side by side, of a PDF file, with zoom, night mode and page moves.</summary>
    public class MoonPdfPanel : UserControl
    {
        private readonly ScrollViewer scrollViewer = new ScrollViewer
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };
        private readonly StackPanel pagesPanel = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        private PdfDocument document;
        private int currentPage = 1;
        private ViewType viewType = ViewType.SinglePage;
        private bool rtl;

        public event EventHandler ViewTypeChanged;
        public event EventHandler ZoomTypeChanged;
        public event EventHandler PdfLoaded;
        public event EventHandler CurrentPageChanged;
        public event EventHandler NightModeChanged;
        public event EventHandler<PasswordRequiredEventArgs> PasswordRequired;

        public MoonPdfPanel()
        {
            scrollViewer.Content = pagesPanel;
            Content = scrollViewer;
            Background = Brushes.Gray;
            ZoomType = ZoomType.Fixed;
            CurrentZoom = 1.0;
            SizeChanged += (s, e) => ApplyZoomType();
        }

        /// <summary>The path of the open file; null until a file is open.</summary>
        public string CurrentSource { get; private set; }

        public int TotalPages => document?.NumberOfPages ?? 0;

        public double CurrentZoom { get; private set; }

        public ZoomType ZoomType { get; private set; }

        public bool NightMode { get; private set; }

        /// <summary>Lays the two pages of the book view from right to left.</summary>
        public bool Rtl
        {
            get => rtl;
            set
            {
                rtl = value;
                pagesPanel.FlowDirection = value ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
        }

        public ViewType ViewType
        {
            get => viewType;
            set
            {
                if (viewType == value)
                    return;
                viewType = value;
                ShowPages();
                ApplyZoomType();
                ViewTypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Opens the file, asking <see cref="PasswordRequired"/> for a password while the one given does not fit.</summary>
        public void OpenFile(string pdfFilename, string password = null)
        {
            byte[] content = File.ReadAllBytes(pdfFilename);
            PdfDocument opened;
            while (true)
            {
                try
                {
                    opened = PdfDocument.Open(content, new ParsingOptions { Password = password });
                    break;
                }
                catch (PdfDocumentEncryptedException)
                {
                    var args = new PasswordRequiredEventArgs();
                    PasswordRequired?.Invoke(this, args);
                    if (args.Password == null || args.Password == password)
                        throw;
                    password = args.Password;
                }
            }
            document?.Dispose();
            document = opened;
            CurrentSource = pdfFilename;
            currentPage = 1;
            ShowPages();
            PdfLoaded?.Invoke(this, EventArgs.Empty);
        }

        public int GetCurrentPageNumber() => currentPage;

        public void GotoPage(int pageNumber)
        {
            pageNumber = Math.Max(1, Math.Min(pageNumber, TotalPages));
            if (pageNumber == currentPage || document == null)
                return;
            currentPage = pageNumber;
            ShowPages();
            scrollViewer.ScrollToHome();
            CurrentPageChanged?.Invoke(this, EventArgs.Empty);
        }

        public void GotoNextPage() => GotoPage(currentPage + PagesShown);

        public void GotoPreviousPage() => GotoPage(currentPage - PagesShown);

        public void Zoom(double zoomFactor)
        {
            SetZoom(zoomFactor, ZoomType.Fixed);
        }

        public void ZoomToHeight()
        {
            SetZoom(FitZoom(ZoomType.FitToHeight), ZoomType.FitToHeight);
        }

        public void ZoomToWidth()
        {
            SetZoom(FitZoom(ZoomType.FitToWidth), ZoomType.FitToWidth);
        }

        public void SetNightMode(bool nightMode)
        {
            if (NightMode == nightMode)
                return;
            NightMode = nightMode;
            ShowPages();
            NightModeChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ToggleNightMode() => SetNightMode(!NightMode);

        private int PagesShown => viewType == ViewType.BookView ? 2 : 1;

        private void SetZoom(double zoom, ZoomType zoomType)
        {
            if (zoom > 0)
            {
                CurrentZoom = zoom;
                pagesPanel.LayoutTransform = new ScaleTransform(zoom, zoom);
            }
            if (ZoomType != zoomType)
            {
                ZoomType = zoomType;
                ZoomTypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ApplyZoomType()
        {
            if (ZoomType != ZoomType.Fixed)
                SetZoom(FitZoom(ZoomType), ZoomType);
        }

        private double FitZoom(ZoomType zoomType)
        {
            if (document == null || ActualWidth <= 0 || ActualHeight <= 0)
                return 0;
            double width = 0, height = 0;
            for (int i = currentPage; i < currentPage + PagesShown && i <= TotalPages; i++)
            {
                var page = document.GetPage(i);
                width += page.Width;
                height = Math.Max(height, page.Height);
            }
            return zoomType == ZoomType.FitToHeight ? (ActualHeight - 4) / height : (ActualWidth - SystemParameters.VerticalScrollBarWidth - 4) / width;
        }

        private void ShowPages()
        {
            pagesPanel.Children.Clear();
            if (document == null)
                return;
            for (int i = currentPage; i < currentPage + PagesShown && i <= TotalPages; i++)
                pagesPanel.Children.Add(DrawPage(i));
        }

        private FrameworkElement DrawPage(int pageNumber)
        {
            var page = document.GetPage(pageNumber);
            var ink = NightMode ? Brushes.White : Brushes.Black;
            var sheet = new Canvas
            {
                Width = page.Width,
                Height = page.Height,
                Background = NightMode ? Brushes.Black : Brushes.White,
                FlowDirection = FlowDirection.LeftToRight,
                ClipToBounds = true,
                Margin = new Thickness(1)
            };
            foreach (var word in page.GetWords())
            {
                var box = word.BoundingBox;
                var text = new TextBlock { Text = word.Text, Foreground = ink, FontSize = Math.Max(1, box.Height) };
                Canvas.SetLeft(text, box.Left);
                Canvas.SetTop(text, page.Height - box.Top);
                sheet.Children.Add(text);
            }
            return sheet;
        }
    }
}

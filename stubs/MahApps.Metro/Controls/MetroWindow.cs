// Stands in for MahApps.Metro's MetroWindow: a plain Window that shows metro dialogs in an overlay over its content.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MahApps.Metro.Controls.Dialogs;

namespace MahApps.Metro.Controls
{
    /// <summary>A window with a title-bar brush, title-bar switch, window-button styles and a layer for metro dialogs.</summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty ShowTitleBarProperty = DependencyProperty.Register(
            nameof(ShowTitleBar), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true, OnShowTitleBarChanged));

        public static readonly DependencyProperty WindowTitleBrushProperty = DependencyProperty.Register(
            nameof(WindowTitleBrush), typeof(Brush), typeof(MetroWindow), new PropertyMetadata(Brushes.Transparent));

        private Grid dialogLayer;

        public MetroWindow()
        {
            MetroDialogOptions = new MetroDialogSettings();
            WindowButtonCommands = new WindowButtonCommands();
        }

        public bool ShowTitleBar
        {
            get => (bool)GetValue(ShowTitleBarProperty);
            set => SetValue(ShowTitleBarProperty, value);
        }

        /// <summary>The title bar is drawn by the system here: the brush is kept for the window's own templates and styles.</summary>
        public Brush WindowTitleBrush
        {
            get => (Brush)GetValue(WindowTitleBrushProperty);
            set => SetValue(WindowTitleBrushProperty, value);
        }

        public MetroDialogSettings MetroDialogOptions { get; }

        public WindowButtonCommands WindowButtonCommands { get; }

        private static void OnShowTitleBarChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
                ((Window)d).WindowStyle = WindowStyle.None;
        }

        internal void AddDialog(BaseMetroDialog dialog, MetroDialogSettings settings)
        {
            if (dialogLayer == null)
            {
                object content = Content;
                Content = null;
                var root = new Grid();
                root.Children.Add(content as UIElement ?? new ContentPresenter { Content = content });
                dialogLayer = new Grid { Background = new SolidColorBrush(Color.FromArgb(0x99, 0, 0, 0)), Visibility = Visibility.Collapsed };
                root.Children.Add(dialogLayer);
                Content = root;
            }
            if (dialogLayer.Children.Contains(dialog))
                return;
            if ((settings ?? MetroDialogOptions).ColorScheme == MetroDialogColorScheme.Accented
                && dialog.ReadLocalValue(BackgroundProperty) == DependencyProperty.UnsetValue
                && TryFindResource("AccentColorBrush") is Brush accent)
                dialog.Background = accent;
            dialog.VerticalAlignment = VerticalAlignment.Center;
            dialogLayer.Children.Add(dialog);
            dialogLayer.Visibility = Visibility.Visible;
        }

        internal void RemoveDialog(BaseMetroDialog dialog)
        {
            if (dialogLayer == null)
                return;
            dialogLayer.Children.Remove(dialog);
            if (dialogLayer.Children.Count == 0)
                dialogLayer.Visibility = Visibility.Collapsed;
        }
    }
}

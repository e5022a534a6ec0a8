// Stands in for MahApps.Metro's WindowButtonCommands: the styles of a metro window's minimise, maximise and close buttons.
using System.Windows;

namespace MahApps.Metro.Controls
{
    /// <summary>Holds the button styles for a light and a dark title bar.</summary>
    public class WindowButtonCommands : DependencyObject
    {
        public static readonly DependencyProperty LightMinButtonStyleProperty = Register(nameof(LightMinButtonStyle));
        public static readonly DependencyProperty LightMaxButtonStyleProperty = Register(nameof(LightMaxButtonStyle));
        public static readonly DependencyProperty LightCloseButtonStyleProperty = Register(nameof(LightCloseButtonStyle));
        public static readonly DependencyProperty DarkMinButtonStyleProperty = Register(nameof(DarkMinButtonStyle));
        public static readonly DependencyProperty DarkMaxButtonStyleProperty = Register(nameof(DarkMaxButtonStyle));
        public static readonly DependencyProperty DarkCloseButtonStyleProperty = Register(nameof(DarkCloseButtonStyle));

        private static DependencyProperty Register(string name) =>
            DependencyProperty.Register(name, typeof(Style), typeof(WindowButtonCommands));

        public Style LightMinButtonStyle { get => (Style)GetValue(LightMinButtonStyleProperty); set => SetValue(LightMinButtonStyleProperty, value); }
        public Style LightMaxButtonStyle { get => (Style)GetValue(LightMaxButtonStyleProperty); set => SetValue(LightMaxButtonStyleProperty, value); }
        public Style LightCloseButtonStyle { get => (Style)GetValue(LightCloseButtonStyleProperty); set => SetValue(LightCloseButtonStyleProperty, value); }
        public Style DarkMinButtonStyle { get => (Style)GetValue(DarkMinButtonStyleProperty); set => SetValue(DarkMinButtonStyleProperty, value); }
        public Style DarkMaxButtonStyle { get => (Style)GetValue(DarkMaxButtonStyleProperty); set => SetValue(DarkMaxButtonStyleProperty, value); }
        public Style DarkCloseButtonStyle { get => (Style)GetValue(DarkCloseButtonStyleProperty); set => SetValue(DarkCloseButtonStyleProperty, value); }
    }
}

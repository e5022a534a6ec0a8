/*
 * Keeps one static list of open windows shared by every WindowTracker instance. Open adds and
 * shows a window, and the window's Closed handler removes it again; both loading and closing end
 * in a call to method_0.
 */
using System.Collections.Generic;
using System.Windows;

namespace AssemblyMetadata
{
    internal sealed partial class WindowTracker : IToastService
    {
        private static readonly List<Window> openWindows = new List<Window>();

        public void Open(Window window)
        {
            openWindows.Add(window);

            // Loaded is attached before Show, so the first load of the window is caught.
            window.Loaded += OnWindowLoaded;
            window.Show();
            window.Closed += (sender, e) =>
            {
                openWindows.Remove(window);
                method_0();
            };
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            method_0();
        }
    }
}

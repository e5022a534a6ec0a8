/*
 * Keeps one static list of open windows shared by every WindowTracker instance. Open adds and
 * shows a window, and the window's Closed handler removes it again; both loading and closing end
 * in a call to ArrangeWindows.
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
                ArrangeWindows();
            };
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            ArrangeWindows();
        }

        /// <summary>
        /// Stacks the open windows upward from the bottom of the work area, the oldest lowest.
        /// </summary>
        private void ArrangeWindows()
        {
            double bottom = SystemParameters.WorkArea.Bottom - 5;
            foreach (Window window in openWindows)
            {
                bottom -= window.ActualHeight + 5;
                window.Top = bottom + 5;
            }
        }
    }
}

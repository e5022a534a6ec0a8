// Stands in for MahApps.Metro's DialogManager: shows and hides dialogs in a metro window and shows modal message boxes.
using System;
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>Puts dialogs into a <see cref="MetroWindow"/>'s dialog layer and takes them out; shows message boxes.</summary>
    public static class DialogManager
    {
        public static Task ShowMetroDialogAsync(this MetroWindow window, BaseMetroDialog dialog, MetroDialogSettings settings = null)
        {
            return OnUiThread(window, () => window.AddDialog(dialog, settings));
        }

        public static Task HideMetroDialogAsync(this MetroWindow window, BaseMetroDialog dialog, MetroDialogSettings settings = null)
        {
            return OnUiThread(window, () => window.RemoveDialog(dialog));
        }

        /// <summary>Shows a modal message box over the window and returns when the user closes it.</summary>
        public static void ShowModalMessageExternal(this MetroWindow window, string title, string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            if (window == null)
                MessageBox.Show(message, title, MessageBoxButton.OK);
            else
                window.Dispatcher.Invoke(() => MessageBox.Show(window, message, title, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK,
                    window.FlowDirection == FlowDirection.RightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : MessageBoxOptions.None));
        }

        private static Task OnUiThread(MetroWindow window, Action action)
        {
            if (window.Dispatcher.CheckAccess())
            {
                action();
                return Task.CompletedTask;
            }
            return window.Dispatcher.InvokeAsync(action).Task;
        }
    }
}

/*
 * Static entry points that raise and maximize the loaded main window, or start a full book sync.
 */
using BannerPresentation;
using Commanding;
using System.Windows;

namespace Elsaria.Wpf.Infrastructure
{
	public static class ExternalCommandHelper
	{
		public static void FocusMe()
		{
			MainWindow mainWindow = App.MainWindow;
			if (mainWindow != null && mainWindow.IsLoaded)
			{
				// Toggling Topmost brings the window above others without leaving it pinned there.
				mainWindow.Topmost = true;
				mainWindow.Topmost = false;
				mainWindow.WindowState = WindowState.Maximized;
			}
		}
		public static void SyncAll()
		{
			ServiceLocator.Current.ResolveRequired<IBookSyncService>().StartSyncAll(true);
		}
	}
}

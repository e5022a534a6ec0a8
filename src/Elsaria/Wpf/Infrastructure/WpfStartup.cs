/*
 * Startup task that creates and shows the main window, then starts AppActions.StartInBackground on a
 * background task without waiting for it. Its Order of -1000 puts it ahead of tasks with higher
 * Order values, because the engine runs startup tasks in ascending order.
 */
using Elsaria.Wpf.UserControls;
using App.Publishing;
using AppServices;
using Commanding;
using Api.Device;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MouseButton = System.Windows.Input.MouseButton;

namespace Elsaria.Wpf.Infrastructure
{
    public sealed class WpfStartup : IOrdered
    {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int order = -1000;
        #endregion
        #region Constructors

        #endregion
        #region Properties

        #endregion
        #region Methods
        public void Execute()
        {
          // The window is created and shown on the calling thread before the background work
          // starts, so any code reading App.MainWindow afterwards finds it set.
          App.MainWindow=new MainWindow(); App.MainWindow.Show();
          // The messenger's dialogs and toasts are WPF controls, so it is built here on the UI thread
          // before the background start first asks for it.
          ServiceLocator.Current.ResolveRequired<IMessenger>();
          Task.Factory.StartNew(() => { AppActions.StartInBackground() ;});

        }
        #endregion

        public int Order { get { return order; } }
    }
}

/*
 * Small handlers that show or hide a sidebar of a given SidebarType on the main window. Each one
 * reads the main window's view model and passes it, with its SidebarType, to an AppActions method.
 * App.MainWindow must therefore exist and have a MainWindowViewModel as its DataContext; otherwise
 * the cast throws.
 */
using Elsaria.Core.Domain.Local;
using Elsaria.Wpf;
using Elsaria.Wpf.Infrastructure;
using AppServices;
using System.Runtime.CompilerServices;
using System.Windows;


namespace App.Publishing
{
    internal sealed class SidebarCommands
    {
        #region Nested Types
        internal sealed class SidebarShowHandler
        {
            #region Fields
            /// <summary>
            /// Set by whoever creates the handler; ShowSidebar passes it on unchanged.
            /// </summary>
            public SidebarType SidebarType;

            #endregion
            #region Methods
            internal void ShowSidebar()
            {
                var viewModel = (MainWindowViewModel)Elsaria.Wpf.App.MainWindow.DataContext;
                AppActions.OpenSidebar(viewModel,this.SidebarType);
            }
            #endregion
        }

        internal sealed class SidebarHideHandler
        {
            #region Fields
            public SidebarType SidebarType;

            #endregion
            #region Methods
            internal void HideSidebar()
            {
                var viewModel = (MainWindowViewModel)Elsaria.Wpf.App.MainWindow.DataContext;
                AppActions.CloseSidebar(viewModel, this.SidebarType);
            }
            #endregion
        }
        #endregion
    }
}

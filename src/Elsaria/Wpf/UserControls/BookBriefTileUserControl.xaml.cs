/*
 * Code-behind for a book tile: it creates a BookBriefViewModel as its data context and lets a left
 * click on the context-menu icon open that button's context menu.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Api.Methods;
using App.Publishing;
using Elsaria.Wpf.Infrastructure;
using System;
using System.Windows;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class BookBriefTileUserControl : BaseUserControl
    {
        /// <summary>
        /// Fixed tile size in WPF device-independent units.
        /// </summary>
        public const double TileWidth = 150, TileHeight = 260;

        /// <summary>
        /// BookBriefViewModel.OnParametersAssigned reads a list of this shape: the book at index 0
        /// and the list kind at index 1.
        /// </summary>
        public BookBriefTileUserControl(IList<object> bookAndViewIn)
            : base(bookAndViewIn)
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the menu is closed, the click is marked handled and a synthetic right-button
        /// MouseUp, sourced from the button, is fed through InputManager, so WPF's right-click
        /// handling opens the context menu.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (!ContextMenuIconButton.ContextMenu.IsOpen)
            {
                e.Handled = true;
                var eventArg = new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, MouseButton.Right);
                eventArg.RoutedEvent = Mouse.MouseUpEvent;
                eventArg.Source = sender;
                InputManager.Current.ProcessInput(eventArg);
            }
        }

        protected override ViewModelBase GetDataContext()
        {
            return new BookBriefViewModel();
        }

        /// <summary>
        /// Closes the icon button's context menu.
        /// </summary>
        private void ContextMenuIconButtonClick(object sender, RoutedEventArgs e)
        {
            ContextMenuIconButton.ContextMenu.IsOpen = false;
        }
    }
}

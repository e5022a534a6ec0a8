/*
 * Hosts a book list page. The GridValueObject passed to the constructor describes which list to
 * show and goes to the base class. BookListViewModel, created through GetRetriableDataContext,
 * receives it as its parameter. The control also opens its menu on a normal click and offers a
 * command to return to the showcase page.
 */
using App.BookDetail;
using AppServices;
using Commanding;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class GridViewUserControl
    {
        /// <summary>
        /// List description: its type, the id or search text, the service method for generic lists,
        /// the sort order and the page title.
        /// </summary>
        public sealed class GridValueObject
        {
            public BookListTypes ListType { get; set; }

            public object Parameter { get; set; }

            public string MethodName { get; set; }

            public ListOrderTypes OrderType { get; set; }

            public string Title { get; set; }
        }

        public GridViewUserControl(GridValueObject parameter) : base(parameter)
        {
            InitializeComponent();

            GoToVitrinCommand = new RelayCommand(GoToVitrin, null);
        }

        private void FrameworkElement_OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
        }

        protected override BaseRetriableViewModel GetRetriableDataContext()
        {
            return new BookListViewModel();
        }

        public System.Windows.Input.ICommand GoToVitrinCommand { get; set; }

        public void GoToVitrin(object obj)
        {
            AppActions.GotoPage(PageTypes.Vitrin, null, "");
        }

        /// <summary>
        /// When the menu is closed, a left click is marked handled and turned into a synthetic
        /// right-button mouse-up on the same button. That is the gesture WPF uses to open a context
        /// menu, so the menu opens as if right-clicked.
        /// </summary>
        private void ButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!ContextMenuIconButton.ContextMenu.IsOpen)
            {
                e.Handled = true;

                var eventArg = new System.Windows.Input.MouseButtonEventArgs(
                    System.Windows.Input.Mouse.PrimaryDevice, System.Environment.TickCount,
                    System.Windows.Input.MouseButton.Right) 
                { RoutedEvent = System.Windows.Input.Mouse.MouseUpEvent, Source = sender };

                System.Windows.Input.InputManager.Current.ProcessInput(eventArg);
            }
        }

        /// <summary>
        /// Closes the context menu explicitly when its icon button is clicked.
        /// </summary>
        private void ContextMenuIconButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ContextMenuIconButton.ContextMenu.IsOpen = false;
        }
    }
}

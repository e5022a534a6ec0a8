/*
 * Code-behind for the reading side panel; its data context is a new
 * ReadingRightPanelUserControlViewModel returned from GetDataContext.
 */
using System.Windows.Controls;
using Elsaria.Wpf.Infrastructure;
using Api.Methods;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class ReadingRightPanelUserControl
    {
        public ReadingRightPanelUserControl()
        {
            InitializeComponent();
        }
        protected override ViewModelBase GetDataContext()
        {
            return new ReadingRightPanelUserControlViewModel();
        }
    }
}

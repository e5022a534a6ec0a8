/*
 * Shows the side panel for books being downloaded, supplying a new
 * RightPanelDownloadingUserControlViewModel from GetDataContext.
 */
using Api.Methods;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class RightPanelDownloadingUserControl : BaseUserControl
    {
        public RightPanelDownloadingUserControl()
        {
            InitializeComponent();
        }

        protected override ViewModelBase GetDataContext()
        {
            return new RightPanelDownloadingUserControlViewModel();
        }
    }
}

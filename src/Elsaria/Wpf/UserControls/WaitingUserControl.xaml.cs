/*
 * Page control whose GetDataContext override supplies a new WaitingDataContext as its view model.
 */
using Api.Methods;
using App.Security.Keys;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
	public sealed partial class WaitingUserControl : BaseUserControl
	{
		public WaitingUserControl()
		{
			this.InitializeComponent();
		}

		protected override ViewModelBase GetDataContext()
		{
			return new WaitingDataContext();
		}
	}
}

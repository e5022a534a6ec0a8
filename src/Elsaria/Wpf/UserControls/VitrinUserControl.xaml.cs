using Elsaria.Wpf.Retry;
using Elsaria.Wpf.Vitrin;

namespace Elsaria.Wpf.UserControls
{
	public sealed partial class VitrinUserControl : BaseRetriableUserControl
	{
		public VitrinUserControl()
		{
			this.InitializeComponent();
		}

		protected override BaseRetriableViewModel GetRetriableDataContext()
		{
			return new VitrinViewModel();
		}
	}
}

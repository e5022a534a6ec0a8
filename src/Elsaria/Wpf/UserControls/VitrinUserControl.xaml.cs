/*
 * Retriable control whose view model is a new VitrinViewModel. On every resize it passes the new
 * width to that view model.
 */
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

		/// <summary>
		/// The cast truncates the width, so a new width of 812.6 becomes 812.
		/// </summary>
		private void VitrinUserControl_OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
		{
			((VitrinViewModel)DataContext).Width = (int)e.NewSize.Width;
		}
	}
}

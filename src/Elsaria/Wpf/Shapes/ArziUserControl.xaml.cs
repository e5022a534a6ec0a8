/*
 * Code-behind that only loads the control's XAML markup.
 */
using System.Windows.Controls;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class ArziUserControl : UserControl
	{
		public ArziUserControl()
		{
			this.InitializeComponent();
		}
	}
}

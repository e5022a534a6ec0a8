using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class CrossUserControl : UserControl
	{
		public CrossUserControl()
		{
			this.InitializeComponent();
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(CrossUserControl.CrossIconColorProperty);
			}
			set
			{
				base.SetValue(CrossUserControl.CrossIconColorProperty, value);
			}
		}

		public static readonly DependencyProperty CrossIconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(CrossUserControl));
	}
}

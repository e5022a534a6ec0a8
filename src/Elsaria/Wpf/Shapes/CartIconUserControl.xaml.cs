using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class CartIconUserControl : UserControl
	{
		public CartIconUserControl()
		{
			this.InitializeComponent();
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(CartIconUserControl.CartIconColorProperty);
			}
			set
			{
				base.SetValue(CartIconUserControl.CartIconColorProperty, value);
			}
		}

		public static readonly DependencyProperty CartIconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(CartIconUserControl));
	}
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class CartUserControl : UserControl
	{
		public CartUserControl()
		{
			this.InitializeComponent();
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(CartUserControl.MyTextProperty);
			}
			set
			{
				base.SetValue(CartUserControl.MyTextProperty, value);
			}
		}

		public static readonly DependencyProperty MyTextProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(CartUserControl));
	}
}

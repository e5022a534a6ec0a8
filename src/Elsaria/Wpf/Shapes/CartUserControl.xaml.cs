/*
 * Icon control with an IconColor brush dependency property that sets itself as its DataContext, so
 * its XAML can bind to the brush directly.
 */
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
			// From here on, bindings set on this control by a parent resolve against the control
			// itself, not against inherited data.
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(CartUserControl.IconColorProperty);
			}
			set
			{
				base.SetValue(CartUserControl.IconColorProperty, value);
			}
		}

		/// <summary>
		/// Defaults to null because no metadata is given.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(CartUserControl));
	}
}

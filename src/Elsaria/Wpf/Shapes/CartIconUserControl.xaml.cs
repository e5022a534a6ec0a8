/*
 * Icon control that exposes an IconColor brush dependency property without setting its
 * DataContext, so a plain Binding inside it still resolves against the parent's data.
 */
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
				return (Brush)base.GetValue(CartIconUserControl.IconColorProperty);
			}
			set
			{
				base.SetValue(CartIconUserControl.IconColorProperty, value);
			}
		}

		/// <summary>
		/// Registered without metadata, so IconColor defaults to null.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(CartIconUserControl));
	}
}

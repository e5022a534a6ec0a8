/*
 * Icon control that exposes an IconColor brush dependency property and sets itself as its own
 * DataContext, so its XAML can bind to the brush directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class LeftChevronUserControl : UserControl
	{
		public LeftChevronUserControl()
		{
			this.InitializeComponent();
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(LeftChevronUserControl.IconColorProperty);
			}
			set
			{
				base.SetValue(LeftChevronUserControl.IconColorProperty, value);
			}
		}

		/// <summary>
		/// Registered without metadata, so IconColor defaults to null.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(LeftChevronUserControl));
	}
}

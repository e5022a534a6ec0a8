/*
 * Icon control with an IconColor brush dependency property that makes itself its own DataContext
 * so the XAML can bind to IconColor directly.
 */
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
				return (Brush)base.GetValue(CrossUserControl.IconColorProperty);
			}
			set
			{
				base.SetValue(CrossUserControl.IconColorProperty, value);
			}
		}

		/// <summary>
		/// Registered without metadata, so IconColor defaults to null.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(CrossUserControl));
	}
}

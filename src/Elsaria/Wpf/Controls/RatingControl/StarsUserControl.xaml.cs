/*
 * Control with a brush dependency property, IconColor, that serves as its own DataContext so its
 * XAML can bind to IconColor without naming a source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Controls.RatingControl
{
	public sealed partial class StarsUserControl : UserControl
	{
		public StarsUserControl()
		{
			this.InitializeComponent();
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(StarsUserControl.IconColorProperty);
			}
			set
			{
				base.SetValue(StarsUserControl.IconColorProperty, value);
			}
		}

		/// <summary>
		/// No metadata is given, so IconColor stays null until it is set or bound.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(StarsUserControl));
	}
}

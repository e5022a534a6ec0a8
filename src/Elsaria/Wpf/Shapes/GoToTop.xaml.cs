/*
 * Control with two brush dependency properties, IconColor and TextColor, that sets itself as
 * DataContext so its XAML can bind to both. A parent can set the two colours separately.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class GoToTop : UserControl
	{
		public GoToTop()
		{
			this.InitializeComponent();
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(GoToTop.IconColorProperty);
			}
			set
			{
				base.SetValue(GoToTop.IconColorProperty, value);
			}
		}

		public Brush TextColor
		{
			get
			{
				return (Brush)base.GetValue(GoToTop.TextColorProperty);
			}
			set
			{
				base.SetValue(GoToTop.TextColorProperty, value);
			}
		}

		/// <summary>
		/// Both properties are registered without metadata, so each brush defaults to null until
		/// set.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(GoToTop));

		public static readonly DependencyProperty TextColorProperty = DependencyProperty.Register("TextColor", typeof(Brush), typeof(GoToTop));
	}
}

/*
 * Icon control with an IconColor brush dependency property that serves as its own DataContext, so
 * the markup binds to IconColor and not to the parent's data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class CategoryUserControl : UserControl
	{
		public CategoryUserControl()
		{
			this.InitializeComponent();
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(CategoryUserControl.IconColorProperty);
			}
			set
			{
				base.SetValue(CategoryUserControl.IconColorProperty, value);
			}
		}

		/// <summary>
		/// Registered without metadata, so an unset IconColor is null and the icon draws with no
		/// brush from it.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(CategoryUserControl));
	}
}

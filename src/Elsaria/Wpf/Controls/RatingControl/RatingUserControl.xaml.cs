/*
 * Control with a numeric Rate dependency property that serves as its own DataContext, so its XAML
 * binds directly to Rate.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elsaria.Wpf.Controls.RatingControl
{
	public sealed partial class RatingUserControl : UserControl
	{
		public RatingUserControl()
		{
			this.InitializeComponent();
			// Because the control is its own DataContext, a plain Binding that a parent places on
			// it resolves against the control, not against the parent's data.
			base.DataContext = this;
		}

		public double Rate
		{
			get
			{
				return (double)base.GetValue(RatingUserControl.RateProperty);
			}
			set
			{
				base.SetValue(RatingUserControl.RateProperty, value);
			}
		}

		/// <summary>
		/// Registered without metadata, so Rate defaults to 0.0 and changes run no callback.
		/// </summary>
		public static readonly DependencyProperty RateProperty = DependencyProperty.Register("Rate", typeof(double), typeof(RatingUserControl));
	}
}

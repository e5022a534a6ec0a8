/*
 * Icon control that exposes an IconColor brush dependency property and sets itself as its
 * DataContext, so the brush reaches its XAML through simple bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class CancelDownloadUserControl : UserControl
	{
		public CancelDownloadUserControl()
		{
			this.InitializeComponent();
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(CancelDownloadUserControl.IconColorProperty);
			}
			set
			{
				base.SetValue(CancelDownloadUserControl.IconColorProperty, value);
			}
		}

		/// <summary>
		/// With no metadata, the brush defaults to null and nothing is notified beyond normal
		/// dependency property change handling.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(CancelDownloadUserControl));
	}
}

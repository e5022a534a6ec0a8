/*
 * Icon control that exposes an IconColor brush dependency property and sets itself as DataContext,
 * so a parent sets the colour while the markup binds to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class DownloadIconUserControl : UserControl
	{
		public DownloadIconUserControl()
		{
			this.InitializeComponent();
			base.DataContext = this;
		}

		public Brush IconColor
		{
			get
			{
				return (Brush)base.GetValue(DownloadIconUserControl.IconColorProperty);
			}
			set
			{
				base.SetValue(DownloadIconUserControl.IconColorProperty, value);
			}
		}

		/// <summary>
		/// Registered without metadata, so IconColor is null until it is assigned or bound.
		/// </summary>
		public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Brush), typeof(DownloadIconUserControl));
	}
}

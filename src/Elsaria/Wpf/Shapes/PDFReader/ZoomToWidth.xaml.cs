/*
 * Exposes one Brush dependency property, IconColor, and points the control's DataContext at
 * itself, so inner bindings read the brush from this instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes.PDFReader
{
    /// <summary>
    /// Interaction logic for ZoomToWidth.xaml
    /// </summary>
    public sealed partial class ZoomToWidth
    {
        #region Construstor

        public ZoomToWidth()
        {
            InitializeComponent();

            DataContext = this;
        }

        #endregion

        #region Dependency Properties

        public static readonly
            DependencyProperty IconColorProperty =
            DependencyProperty.Register(
              "IconColor",
              typeof(Brush),
              typeof(ZoomToWidth));

        #endregion

        #region Properties

        public Brush IconColor
        {
            get
            {
                // The cast is safe for an unset value because the default is null, which casts to
                // a null Brush; anything the setter stores is already a Brush.
                return (Brush)GetValue(IconColorProperty);
            }
            set
            {
                SetValue(IconColorProperty, value);
            }
        }

        #endregion
    }
}

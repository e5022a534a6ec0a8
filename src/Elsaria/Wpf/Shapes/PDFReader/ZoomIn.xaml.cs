/*
 * Provides a single Brush dependency property, IconColor, and sets the DataContext to the control
 * itself so inner bindings resolve the brush against this instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes.PDFReader
{
    /// <summary>
    /// Interaction logic for ZoomIn.xaml
    /// </summary>
    public sealed partial class ZoomIn
    {
        #region Construstor

        public ZoomIn()
        {
            InitializeComponent();

            DataContext = this;
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Registering without PropertyMetadata leaves the default value null and attaches no
        /// callback, so a new brush reaches the visuals only through bindings.
        /// </summary>
        public static readonly
            DependencyProperty IconColorProperty =
            DependencyProperty.Register(
              "IconColor",
              typeof(Brush),
              typeof(ZoomIn));

        #endregion

        #region Properties

        public Brush IconColor
        {
            get
            {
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

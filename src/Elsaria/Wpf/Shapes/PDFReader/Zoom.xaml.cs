/*
 * Registers IconColor, a Brush dependency property, and makes the control its own DataContext,
 * which gives bindings inside its tree direct access to that brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elsaria.Wpf.Shapes.PDFReader
{
    /// <summary>
    /// Interaction logic for Zoom.xaml
    /// </summary>
    public sealed partial class Zoom
    {
        #region Construstor

        /// <summary>
        /// InitializeComponent builds the element tree before the DataContext assignment, and the
        /// control then supplies its own IconColor to the bindings in that tree.
        /// </summary>
        public Zoom()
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
              typeof(Zoom));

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

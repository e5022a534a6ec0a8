/*
 * Binding converter that hides an element when a numeric value is zero and shows it otherwise.
 * Null or unconvertible values leave the element visible, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Elsaria.Wpf.Converters;

namespace Elsaria.Wpf.Converters
{
    [ValueConversion(typeof(double), typeof(Visibility))]
    public sealed class NumeralToVisibilityConverter : IValueConverter
    {
        #region Properties
        #endregion
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Visible;

            try
            {
                if (value != null)
                    visibility = System.Convert.ToDouble(value) == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
            catch (Exception)
            {
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

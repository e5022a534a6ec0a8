/*
 * Binding converter that shows an element when a bool is false and collapses it when true. Null or
 * non-bool values collapse it, and converting back is not supported.
 */
using Elsaria.Wpf.Converters;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using String = System.String;

namespace Elsaria.Wpf.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public sealed class InverseBooleanToVisibilityConverter : IValueConverter
    {
        #region Properties
        #endregion
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Collapsed;

            try
            {
                if (value != null)
                    visibility = (bool)value ? Visibility.Collapsed : Visibility.Visible;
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

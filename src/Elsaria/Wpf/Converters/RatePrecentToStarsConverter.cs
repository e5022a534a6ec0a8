/*
 * Turns a fractional rating into a four-number string "0 0 w 300", where w grows with the rating.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elsaria.Wpf.Converters
{
    public sealed class RatePrecentToStarsConverter : IValueConverter
    {
        #region Constructors
       
        #endregion

        #region Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Scales by 40 and truncates: 3.5 becomes 140 and 2.99 becomes 119, giving "0 0 140
            // 300" and "0 0 119 300". The value must be a boxed double.
            var rate= (int)((double)value*40);

            return string.Format("0 0 {0} 300", rate);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null rather than throwing, so a two-way binding receives null back.
            return null;
        }
        #endregion
    }
}

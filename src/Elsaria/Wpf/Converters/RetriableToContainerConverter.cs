using System;
using System.Globalization;
using System.Windows.Data;
using Elsaria.Wpf.Retry;

namespace Elsaria.Wpf.Converters
{
    /// <summary>
    /// Puts a bound IRetriable view into a RetriableContainer, which loads it off the UI thread and
    /// offers a retry when loading fails.
    /// </summary>
    public sealed class RetriableToContainerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var retriable = value as IRetriable;
            return retriable == null ? null : new RetriableContainer(retriable, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System.Globalization;

namespace Elsaria.Wpf
{
    /// <summary>
    /// The fa-IR culture with the Persian (solar hijri) calendar.
    /// </summary>
    public sealed class PersianCultureInfo : CultureInfo
    {
        public PersianCultureInfo()
            : base("fa-IR")
        {
            DateTimeFormat.Calendar = new PersianCalendar();
        }
    }
}

/*
 * Code-behind for the profile editing page. It supplies an EditProfileViewModel as the retriable
 * data context and filters the three birthday fields. Pasted text is cancelled unless it is a
 * string of digits and dots. After each text change, a field is cleared unless its number fits
 * that field's length and range.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elsaria.Wpf.Retry;
using App.Publishing;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class ProfilePageUserControl
    {
        public ProfilePageUserControl()
        {
            InitializeComponent();
        }

        protected override BaseRetriableViewModel GetRetriableDataContext()
        {
            return new EditProfileViewModel();
        }

        private void BirthdayDayTextBox_OnKeyUp(object sender, KeyEventArgs e) { }

        /// <summary>
        /// The length argument is not used; only the pattern decides. Empty text passes, because
        /// the pattern needs at least one disallowed character to match.
        /// </summary>
        static bool IsTextAllowed(string text, int length)
        {
            Regex regex = new Regex("[^0-9.]+");
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Text that doesn't parse leaves number at 0, so it fails the greater-than-zero test. For
        /// the month field, "12" passes (2 characters, 0 &lt; 12 &lt; 13) and "13" clears the box.
        /// </summary>
        bool CheckInput(object sender, int length, int max)
        {
            var textInput = ((TextBox) sender).Text;
            var number = 0;
            int.TryParse(textInput, out number);
            return textInput.Length <= length && number < max && number > 0;
        }
        private void BirthdayDayTextBox_OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            // Non-string clipboard data cancels the paste as well as disallowed characters.
            if (!e.DataObject.GetDataPresent(typeof(string)) || !IsTextAllowed((string)e.DataObject.GetData(typeof(string)), 4))
                e.CancelCommand();
        }

        private void BirthdayDayTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps values 1 to 31 of at most two characters.
            if (!CheckInput(sender, 2, 32)) BirthdayDayTextBox.Text = "";
        }

        private void BirthdayMonthTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!CheckInput(sender, 2, 13)) BirthdayMonthTextBox.Text = "";
        }

        private void BirthdayYearTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps values 1 to 1450 of at most four characters.
            if (!CheckInput(sender, 4, 1451)) BirthdayYearTextBox.Text = "";
        }
    }
}

/*
 * Hosts the discount dialog: it binds a DiscountViewModel and makes the code field behave like a
 * placeholder box. The fixed text is cleared when the field gains focus and restored when the
 * field is left blank or whitespace.
 */
using System.Windows;
using Api.Methods;
using App.Configuration;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class DiscountUserControl
    {
        public DiscountUserControl()
        {
            InitializeComponent();
            DataContext = new DiscountViewModel();
            DiscountDialogeDiscountField.GotFocus += DiscountDialogeDiscountField_OnGotFocus;
            DiscountDialogeDiscountField.LostFocus += DiscountDialogeDiscountField_OnLostFocus;
        }

        private void DiscountDialogeDiscountField_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Only the exact placeholder text is cleared, so a code the user has already typed is
            // kept.
            if (DiscountDialogeDiscountField.Text == "کد تخفیف")
                DiscountDialogeDiscountField.Text = "";
        }

        private void DiscountDialogeDiscountField_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(DiscountDialogeDiscountField.Text))
                DiscountDialogeDiscountField.Text = "کد تخفیف";
        }


        /// <summary>
        /// Supplies a view model through the base class hook. This is a separate instance from the
        /// one assigned in the constructor.
        /// </summary>
        protected override ViewModelBase GetDataContext()
        {
            return new DiscountViewModel();
        }
    }
}

/*
 * Code-behind for the registration form. It creates a RegisterViewModel as the data context and
 * fills the terms checkbox label with the current store's Persian name. It also forwards each
 * password box change to the view model.
 */
using System.Windows.Controls;
using Elsaria.Wpf.Infrastructure;
using Api.Methods;
using App.Subscriptions;
using Stores;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class RegisterUserControl
    {
        public RegisterUserControl()
        {
            InitializeComponent();
            AcceptTOU.Content = $"شرایط استفاده از {StoreProvider.CurrentStore.StoreFarsiName} را قبول دارم";
        }

        /// <summary>
        /// WPF's PasswordBox.Password is not bindable, so the handler passes the box itself and the
        /// command reads its Password.
        /// </summary>
        private void PasswordBox_OnPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ((RegisterViewModel)DataContext).PasswordChangedCommand.Execute(PasswordBox);
        }

        private void RePasswordBox_OnPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ((RegisterViewModel)DataContext).RePasswordChangedCommand.Execute(RePasswordBox);
        }

        protected override ViewModelBase GetDataContext()
        {
            return new RegisterViewModel();
        }
    }
}

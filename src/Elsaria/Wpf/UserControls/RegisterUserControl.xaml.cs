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

        protected override ViewModelBase GetDataContext()
        {
            return new RegisterViewModel();
        }
    }
}

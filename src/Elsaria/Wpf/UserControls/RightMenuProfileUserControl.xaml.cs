/*
 * Builds the profile side menu and adapts it to the current store. After InitializeComponent
 * creates the named buttons, three labels switch on whether the store name equals a fixed value,
 * and four buttons are shown only when the store's IsElsaria flag is true. GetDataContext supplies
 * a new RightMenuProfileViewModel.
 */
using System.Windows;
using Api.Methods;
using App.Publishing;
using Elsaria.Wpf.Infrastructure;
using Stores;

namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    ///     Interaction logic for RightMenuProfileUserControl.xaml
    /// </summary>
    public sealed partial class RightMenuProfileUserControl : BaseUserControl
    {
        public RightMenuProfileUserControl()
        {
            InitializeComponent();
            AboutUsButton.Content = StoreProvider.CurrentStore.StoreName == "elsaria" ? "درباره Elsaria" : "درباره ما";
            ContactUsButtom.Content = StoreProvider.CurrentStore.StoreName == "elsaria" ? "تماس با Elsaria" : "تماس با پشتیبانی";
            SignUpButton.Content = StoreProvider.CurrentStore.StoreName == "elsaria" ? "ثبت نام در Elsaria" : "ثبت نام";
            // For other stores these four buttons are collapsed rather than hidden, so they take
            // no layout space.
            btnActivateGiftCard.Visibility = StoreProvider.CurrentStore.IsElsaria
                ? Visibility.Visible
                : Visibility.Collapsed;
            btnInviteFriends.Visibility = StoreProvider.CurrentStore.IsElsaria
                ? Visibility.Visible
                : Visibility.Collapsed;
            btnRequestBook.Visibility = StoreProvider.CurrentStore.IsElsaria
                ? Visibility.Visible
                : Visibility.Collapsed;
            btnIncreaseCredit.Visibility = StoreProvider.CurrentStore.IsElsaria
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        protected override ViewModelBase GetDataContext()
        {
            return new RightMenuProfileViewModel();
        }
    }
}

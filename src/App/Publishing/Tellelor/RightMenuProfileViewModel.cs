using System.ComponentModel;
using System.Web;
using System.Windows.Input;
using Api.Methods;
using AppServices;
using Commanding;
using Elsaria.Core;
using Elsaria.Wpf.Infrastructure;
using ns26;
using Stores;
using ICommand = System.Windows.Input.ICommand;

namespace App.Publishing.Tellelor
{
    internal sealed class RightMenuProfileViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region Properties & Fields - Public

        private IWorkContext _workContext;

        private readonly IAccountService mAuthenticationService;

        public IWorkContext WorkContext
        {
            get { return _workContext; }
            set { _workContext = value; }
        }

        private ICommand _loginCommand;

        public ICommand LoginCommand
        {
            get { return _loginCommand; }
            set { _loginCommand = value; }
        }

        private ICommand _registerCommand;

        public ICommand RegisterCommand
        {
            get { return _registerCommand; }
            set { _registerCommand = value; }
        }

        private ICommand _increaseCreditCommand;

        public ICommand IncreaseCreditCommand
        {
            get { return _increaseCreditCommand; }
            set { _increaseCreditCommand = value; }
        }

        private ICommand _activateDiscountCodeCommand;

        public ICommand ActivateDiscountCodeCommand
        {
            get { return _activateDiscountCodeCommand; }
            set { _activateDiscountCodeCommand = value; }
        }

        private ICommand _activateGiftCardCommand;

        public ICommand ActivateGiftCardCommand
        {
            get { return _activateGiftCardCommand; }
            set { _activateGiftCardCommand = value; }
        }

        private ICommand _linkClickedCommand;

        public ICommand LinkClickedCommand
        {
            get { return _linkClickedCommand; }
            set { _linkClickedCommand = value; }
        }

        private ICommand _orderBookCommand;

        public ICommand OrderBookCommand
        {
            get { return _orderBookCommand; }
            set { _orderBookCommand = value; }
        }

        private ICommand _editProfileCommand;

        public ICommand EditProfileCommand
        {
            get { return _editProfileCommand; }
            set { _editProfileCommand = value; }
        }

        private ICommand _logoutCommand;

        public ICommand LogoutCommand
        {
            get { return _logoutCommand; }
            set { _logoutCommand = value; }
        }

        private ICommand _inviteFriendsCommand;

        public ICommand InviteFriendsCommand
        {
            get { return _inviteFriendsCommand; }
            set { _inviteFriendsCommand = value; }
        }

        private bool _inProcess;

        public bool InProcess
        {
            get { return _inProcess; }
            set
            {
                _inProcess = value;
                RaisePropertyChanged("InProcess");
            }
        }


        #endregion

        #region Constructors & Initializers

        public RightMenuProfileViewModel()
        {
            WorkContext = ServiceLocator.Current.Resolve<IWorkContext>();
            mAuthenticationService = ServiceLocator.Current.Resolve<IAccountService>();
            LoginCommand = new RelayCommand(LoginCommandExecute);
            RegisterCommand = new RelayCommand(RegisterCommandExecute);
            IncreaseCreditCommand = new RelayCommand(IncreaseCreditCommandExecute);
            ActivateDiscountCodeCommand = new RelayCommand(ActivateDiscountCodeCommandExecute);
            ActivateGiftCardCommand = new RelayCommand(ActivateGiftCardCommandExecute);
            LinkClickedCommand = new RelayCommand(LinkClickedCommandExecute);
            EditProfileCommand = new RelayCommand(EditProfileCommandExecute);
            LogoutCommand = new RelayCommand(LogoutCommandExecute);
            OrderBookCommand = new RelayCommand(OrderBookCommandExecute);
            InviteFriendsCommand = new RelayCommand(InviteFriendsCommandExecute);
        }

        #endregion

        #region Methods - Event Handlers

        private void InviteFriendsCommandExecute(object parameter)
        {
            AppActions.ShareOnSocialNetworks("اشتراک گذاری از طریق",
                "http://elsaria.example/apps",
                HttpUtility.UrlEncode(
                    $"می دانم شما هم مثل من از کتاب خواندن لذت می برید؛ پیشنهاد می کنم خواندن کتاب در اپلیکیشن {StoreProvider.CurrentStore.StoreFarsiName} تجربه کنید تا هم هزینه کمتری برای خرید کتاب بدهید و هم به حفظ محیط زیست کمک کنید."));

            AppActions.SendAppMetric(TrackingEvents.MenuCategory,
                TrackingEvents.MenuTrackingEvents.InviteFriends,
                "InviteFriends");
        }

        private void LogoutCommandExecute(object parameter)
        {
            MainShell.ShowLogout();
            AppActions.SendAppMetric(TrackingEvents.UserCategory,
                TrackingEvents.UserTrackingEvents.Logout,
                "logout button clicked");
        }

        #region Event Handlers

        public delegate void EditProfileHandler();

        public event EditProfileHandler EditProfileButtonClicked;

        #endregion

        protected void RaiseEditProfileButtonClicked()
        {
            EditProfileHandler handler = EditProfileButtonClicked;
            if (handler != null) handler();
        }

        private void EditProfileCommandExecute(object parameter)
        {
            AppActions.ShowPage(PageTypes.Profile);
            RaiseEditProfileButtonClicked();
            AppActions.SendAppMetric(TrackingEvents.UserCategory,
                TrackingEvents.UserTrackingEvents.EditProfile,
                "Edit Profile Button Clicked");
        }

        private void OrderBookCommandExecute(object parameter)
        {
            MainShell.ShowOrderBooks();
            AppActions.SendAppMetric(TrackingEvents.MenuCategory,
                TrackingEvents.MenuTrackingEvents.OrderBook,
                "Show Order Book Modal");
        }

        private void LinkClickedCommandExecute(object parameter)
        {
            if (parameter == null)
                return;
            var command = parameter.ToString();
            switch (command)
            {
                case "AboutUs":
                    AppActions.ShowPage(PageTypes.Url,
                        $"http://elsaria.example/staticpages/about?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp",
                        "درباره Elsaria");
                    AppActions.SendAppMetric(TrackingEvents.MenuCategory,
                        TrackingEvents.MenuTrackingEvents.About,
                        "about");
                    break;
                case "ContactUs":
                    AppActions.ShowPage(PageTypes.Url,
                        $"http://elsaria.example/contact?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp",
                        "تماس با Elsaria");
                    AppActions.SendAppMetric(TrackingEvents.MenuCategory,
                        TrackingEvents.MenuTrackingEvents.Contact,
                        "contact");
                    break;
                case "Help":
                    AppActions.ShowPage(PageTypes.Url,
                        $"http://elsaria.example/staticpages/help?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp",
                        "راهنما");
                    AppActions.SendAppMetric(TrackingEvents.MenuCategory,
                        TrackingEvents.MenuTrackingEvents.Help,
                        "help");
                    break;
            }
        }

        private void ActivateGiftCardCommandExecute(object parameter)
        {
            if (!WorkContext.UserLoggedIn)
            {
                AppActions.ShowLoginPage("", this);
                AppActions.SendAppMetric(TrackingEvents.UserCategory,
                    TrackingEvents.UserTrackingEvents.GiftCardWithoutLogin,
                    "TriedToSendGiftButNotLoggedIn");
                return;
            }

            AppActions.ShowPage(PageTypes.Url,
                $"https://elsaria.example/gift?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp&d={HttpUtility.UrlEncode(mAuthenticationService.GetEncryptedCredentials())}&token={mAuthenticationService.GetDeviceToken()}",
                "فعالسازی کارت هدیه");
            AppActions.SendAppMetric(TrackingEvents.MenuCategory,
                TrackingEvents.MenuTrackingEvents.ActivateGiftCard,
                "activateGiftCard");
        }

        private void ActivateDiscountCodeCommandExecute(object parameter)
        {
            MainShell.ShowDiscount();
            AppActions.SendAppMetric(TrackingEvents.MenuCategory,
                TrackingEvents.MenuTrackingEvents.ActivateDiscountCode,
                "activateDiscountCode");
        }

        private void IncreaseCreditCommandExecute(object parameter)
        {
            MainShell.ShowIncreaseCredit();
            AppActions.SendAppMetric(TrackingEvents.MenuCategory,
                TrackingEvents.MenuTrackingEvents.IncreaseCredit,
                "showIncreaseCredit");
        }

        private void RegisterCommandExecute(object parameter)
        {
            MainShell.ShowRegister();
            AppActions.SendAppMetric(TrackingEvents.UserCategory,
                TrackingEvents.UserTrackingEvents.Register,
                "register");
        }

        private void LoginCommandExecute(object parameter)
        {
            MainShell.ShowLogin();
            AppActions.SendAppMetric(TrackingEvents.UserCategory,
                TrackingEvents.UserTrackingEvents.Login,
                "login");
        }

        #endregion
    }
}

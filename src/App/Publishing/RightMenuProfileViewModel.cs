/*
 * Backs the profile side menu: the constructor resolves the work context and account service from
 * the service locator and wraps one private handler per menu action in a RelayCommand exposed for
 * binding. Each handler opens a dialog through MainShell or navigates with AppActions.GotoPage,
 * then publishes a tracking event, so the visible action comes before the tracking call. Web page
 * addresses start from the ELSARIA_SITE_URL environment variable, or a built-in base when it is
 * unset, and add the current store id with fixed app and view query values. Only the gift card
 * action checks login state, and editing the profile also raises EditProfileButtonClicked for
 * outside listeners.
 */
using System.ComponentModel;
using System.Web;
using System.Windows.Input;
using Api.Methods;
using AppServices;
using Commanding;
using Elsaria.Core;
using Elsaria.Wpf.Infrastructure;
using Factories;
using Stores;
using ICommand = System.Windows.Input.ICommand;

namespace App.Publishing
{
    internal sealed class RightMenuProfileViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region Properties & Fields - Public

        /// <summary>
        /// Set in the constructor; ActivateGiftCardCommandExecute reads its UserLoggedIn flag to
        /// choose between the login page and the gift card page.
        /// </summary>
        private IWorkContext _workContext;

        /// <summary>
        /// Read only by the gift card action, which puts its encrypted credentials and device token
        /// into the page's query string.
        /// </summary>
        private readonly IAccountService mAuthenticationService;

        /// <summary>
        /// The setter is public, so the context can be swapped after construction; the gift card
        /// handler uses whatever value is current when it runs.
        /// </summary>
        public IWorkContext WorkContext
        {
            get { return _workContext; }
            set { _workContext = value; }
        }

        /// <summary>
        /// The command properties below raise no change notification, so a command replaced later
        /// through its setter is not picked up by bindings that already read the old one.
        /// </summary>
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

        /// <summary>
        /// Unlike the command properties, this one raises PropertyChanged, so bound views refresh
        /// whenever its value is assigned.
        /// </summary>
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

        /// <summary>
        /// All ten command properties are assigned here, so none is null once construction
        /// completes.
        /// </summary>
        public RightMenuProfileViewModel()
        {
            WorkContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            mAuthenticationService = ServiceLocator.Current.ResolveRequired<IAccountService>();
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

        /// <summary>
        /// Shares the site's /apps link with a caption and a message that embeds the current
        /// store's Farsi name; the message is URL-encoded before being passed to
        /// ShareOnSocialNetworks.
        /// </summary>
        private void InviteFriendsCommandExecute(object parameter)
        {
            AppActions.ShareOnSocialNetworks("اشتراک گذاری از طریق",
                (System.Environment.GetEnvironmentVariable("ELSARIA_SITE_URL") ?? "http://elsaria.example") + "/apps",
                HttpUtility.UrlEncode(
                    $"می دانم شما هم مثل من از کتاب خواندن لذت می برید؛ پیشنهاد می کنم خواندن کتاب در اپلیکیشن {StoreProvider.CurrentStore.StoreFarsiName} تجربه کنید تا هم هزینه کمتری برای خرید کتاب بدهید و هم به حفظ محیط زیست کمک کنید."));

            AppActions.PublishEvent(TrackingEvents.SideBarLinks,
                TrackingEvents.NavigationTargets.InviteFriends,
                "InviteFriends");
        }

        /// <summary>
        /// Logout itself is left to MainShell.ShowLogout; the tracking event is published after
        /// that call returns.
        /// </summary>
        private void LogoutCommandExecute(object parameter)
        {
            MainShell.ShowLogout();
            AppActions.PublishEvent(TrackingEvents.User,
                TrackingEvents.UserTrackingEvents.Logout,
                "logout button clicked");
        }

        #region Event Handlers

        public delegate void EditProfileHandler();

        /// <summary>
        /// Carries no arguments; listeners only learn that the edit action ran.
        /// </summary>
        public event EditProfileHandler EditProfileButtonClicked;

        #endregion

        /// <summary>
        /// Copies the delegate into a local before the null check, so a subscriber removed between
        /// the check and the call cannot make the invocation run on null.
        /// </summary>
        protected void RaiseEditProfileButtonClicked()
        {
            EditProfileHandler handler = EditProfileButtonClicked;
            if (handler != null) handler();
        }

        /// <summary>
        /// Order is navigate to the profile page, then notify EditProfileButtonClicked subscribers,
        /// then track, so subscribers run after the navigation request has been made.
        /// </summary>
        private void EditProfileCommandExecute(object parameter)
        {
            AppActions.GotoPage(PageTypes.Profile);
            RaiseEditProfileButtonClicked();
            AppActions.PublishEvent(TrackingEvents.User,
                TrackingEvents.UserTrackingEvents.EditProfile,
                "Edit Profile Button Clicked");
        }

        private void OrderBookCommandExecute(object parameter)
        {
            MainShell.ShowOrderBooks();
            AppActions.PublishEvent(TrackingEvents.SideBarLinks,
                TrackingEvents.NavigationTargets.Order,
                "Show Order Book Modal");
        }

        /// <summary>
        /// The parameter is converted to a string and matched against "AboutUs", "ContactUs" and
        /// "Help"; a null parameter or any other value does nothing, with no navigation and no
        /// tracking event. For example "Help" with store id 3 opens the help static page with
        /// storeId=3, app=win and view=inapp in its query.
        /// </summary>
        private void LinkClickedCommandExecute(object parameter)
        {
            if (parameter == null)
                return;
            var command = parameter.ToString();
            switch (command)
            {
                case "AboutUs":
                    AppActions.GotoPage(PageTypes.Url,
                        $"{System.Environment.GetEnvironmentVariable("ELSARIA_SITE_URL") ?? "http://elsaria.example"}/staticpages/about?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp",
                        "درباره Elsaria");
                    AppActions.PublishEvent(TrackingEvents.SideBarLinks,
                        TrackingEvents.NavigationTargets.About,
                        "about");
                    break;
                // The contact page sits directly under the base path, unlike the about and help
                // pages, which sit under staticpages.
                case "ContactUs":
                    AppActions.GotoPage(PageTypes.Url,
                        $"{System.Environment.GetEnvironmentVariable("ELSARIA_SITE_URL") ?? "http://elsaria.example"}/contact?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp",
                        "تماس با Elsaria");
                    AppActions.PublishEvent(TrackingEvents.SideBarLinks,
                        TrackingEvents.NavigationTargets.Contact,
                        "contact");
                    break;
                case "Help":
                    AppActions.GotoPage(PageTypes.Url,
                        $"{System.Environment.GetEnvironmentVariable("ELSARIA_SITE_URL") ?? "http://elsaria.example"}/staticpages/help?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp",
                        "راهنما");
                    AppActions.PublishEvent(TrackingEvents.SideBarLinks,
                        TrackingEvents.NavigationTargets.Help,
                        "help");
                    break;
            }
        }

        /// <summary>
        /// When no user is logged in, opens the login page with this view model passed along,
        /// tracks the attempt and returns before any gift card page is built.
        /// </summary>
        private void ActivateGiftCardCommandExecute(object parameter)
        {
            if (!WorkContext.UserLoggedIn)
            {
                AppActions.ShowLoginPage("", this);
                AppActions.PublishEvent(TrackingEvents.User,
                    TrackingEvents.UserTrackingEvents.TriedToSendGiftButNotLoggedIn,
                    "TriedToSendGiftButNotLoggedIn");
                return;
            }

            // The encrypted credentials are URL-encoded because they become a query value; the
            // page title is a fixed label.
            AppActions.GotoPage(PageTypes.Url,
                $"{System.Environment.GetEnvironmentVariable("ELSARIA_SITE_URL") ?? "https://elsaria.example"}/gift?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp&d={HttpUtility.UrlEncode(mAuthenticationService.GetEncryptedCredentials())}&token={mAuthenticationService.GetDeviceToken()}",
                "فعالسازی کارت هدیه");
            AppActions.PublishEvent(TrackingEvents.SideBarLinks,
                TrackingEvents.NavigationTargets.ActivateGiftCard,
                "activateGiftCard");
        }

        /// <summary>
        /// This handler and the credit, register and login handlers below share one pattern: open a
        /// MainShell dialog, then publish a tracking event, ignoring the command parameter.
        /// </summary>
        private void ActivateDiscountCodeCommandExecute(object parameter)
        {
            MainShell.ShowDiscount();
            AppActions.PublishEvent(TrackingEvents.SideBarLinks,
                TrackingEvents.NavigationTargets.ActivateDiscountCode,
                "activateDiscountCode");
        }

        private void IncreaseCreditCommandExecute(object parameter)
        {
            MainShell.ShowIncreaseCredit();
            AppActions.PublishEvent(TrackingEvents.SideBarLinks,
                TrackingEvents.NavigationTargets.ShowIncreaseCredit,
                "showIncreaseCredit");
        }

        private void RegisterCommandExecute(object parameter)
        {
            MainShell.ShowRegister();
            AppActions.PublishEvent(TrackingEvents.User,
                TrackingEvents.UserTrackingEvents.Register,
                "register");
        }

        private void LoginCommandExecute(object parameter)
        {
            MainShell.ShowLogin();
            AppActions.PublishEvent(TrackingEvents.User,
                TrackingEvents.UserTrackingEvents.Login,
                "login");
        }

        #endregion
    }
}

/*
 * Drives the login dialog. Username and password come in through bindings and the password-changed
 * command, and the login command runs PerformLogin. PerformLogin authenticates through
 * IAccountService, stores the returned profile in the work context and the saved user setting,
 * then hides the dialog and starts a credit sync. Google sign-in runs on a background task: a
 * nested closure opens the browser at the sign-in address, waits on a local HTTP listener for the
 * redirect that carries an authorization code, and exchanges that code for an account whose
 * credentials are fed back into PerformLogin. Register, mobile login and forgot-password each
 * close the dialog and route elsewhere.
 */
namespace Elsaria.Wpf.UserControls
{
    using Factories;
    using BannerPresentation;
    using Stores;
    using Elsaria.Wpf.Infrastructure;
    using Commanding;
    using AppServices;
    using Api.Methods;
    using Elsaria.Core;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Elsaria.Wpf;
    using MahApps.Metro.Controls;
    using System.Threading.Tasks;
    using System.Web;
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;

    public sealed partial class LoginUserControlViewModel : ViewModelBase
    {
        #region Members
        
        private string username;
        private string password;
        /// <summary>
        /// Set from the Google account before PerformLogin. Authenticate copies it onto the profile
        /// only when it is non-empty.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string userDeviceToken;
        private string errorMessage;        
        /// <summary>
        /// True while PerformLogin runs, so the view can show progress; it is reset whether the
        /// login succeeds or not.
        /// </summary>
        private bool inProcess;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Elsaria.Core.IWorkContext workContext;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand loginCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand loginCancelCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand registerCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand forgotPasswordCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand passwordChangedCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand loginWithGoogleCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand loginWithMobileCommand;
        /// <summary>
        /// Client id sent in the authorization request that SignInWithGoogle builds.
        /// </summary>
        private const string GoogleClientId = "YOUR_GOOGLE_CLIENT_ID";
        private const string GoogleClientSecret = "YOUR_GOOGLE_CLIENT_SECRET";
        /// <summary>
        /// Default authorization endpoint, used when the ELSARIA_SIGNIN_URL environment variable is
        /// not set.
        /// </summary>
        private const string GoogleAuthUrl = "https://accounts.google.com/o/oauth2/v2/auth";

        #endregion
        
        #region Properties
        
        public string Username
        {
            get => username;
            set
            {
                username = value;
                RaisePropertyChanged("Username");
            }
        }

        public string Password
        {

            get => password;
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }

        public string UserDeviceToken
        {
            [CompilerGenerated]
            get => userDeviceToken;
            [CompilerGenerated]
            set => userDeviceToken = value;
        }

        public string ErrorMessage
        {
            get => errorMessage;
            set
            {
                errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        public bool InProcess
        {
            get => inProcess;
            set
            {
                inProcess = value;
                RaisePropertyChanged("InProcess");
            }
        }

        public Elsaria.Core.IWorkContext WorkContext
        {
            [CompilerGenerated]
            get => workContext;
            [CompilerGenerated]
            set => workContext = value;
        }

        public ICommand LoginCommand
        {
            [CompilerGenerated]
            get => loginCommand;
            [CompilerGenerated]
            set => loginCommand = value;
        }

        public ICommand LoginCancelCommand
        {
            [CompilerGenerated]
            get => loginCancelCommand;
            [CompilerGenerated]
            set => loginCancelCommand = value;
        }

        public ICommand RegisterCommand
        {
            [CompilerGenerated]
            get => registerCommand;
            [CompilerGenerated]
            set => registerCommand = value;
        }

        public ICommand ForgotPasswordCommand
        {
            [CompilerGenerated]
            get => forgotPasswordCommand;
            [CompilerGenerated]
            set => forgotPasswordCommand = value;
        }

        public ICommand PasswordChangedCommand
        {
            [CompilerGenerated]
            get => passwordChangedCommand;
            [CompilerGenerated]
            set => passwordChangedCommand = value;
        }

        public ICommand LoginWithGoogleCommand
        {
            [CompilerGenerated]
            get => loginWithGoogleCommand;
            [CompilerGenerated]
            set => loginWithGoogleCommand = value;
        }

        public ICommand LoginWithMobileCommand
        {
            [CompilerGenerated]
            get => loginWithMobileCommand;
            [CompilerGenerated]
            set => loginWithMobileCommand = value;
        }

        #endregion
        
        #region Constructor
        
        public LoginUserControlViewModel()
        {
            // The work context must be resolvable when the view model is created, because
            // Authenticate writes through it without a null check.
            WorkContext = ServiceLocator.Current.ResolveRequired<Elsaria.Core.IWorkContext>();
            LoginCommand = new RelayCommand(OnLogin, null);
            LoginCancelCommand = new RelayCommand(OnLoginCancel, null);
            RegisterCommand = new RelayCommand(OnRegister, null);
            ForgotPasswordCommand = new RelayCommand(OnForgotPassword, null);
            PasswordChangedCommand = new RelayCommand(OnPasswordChanged, null);
            LoginWithGoogleCommand = new RelayCommand(OnLoginWithGoogle, null);
            LoginWithMobileCommand = new RelayCommand(OnLoginWithMobile, null);
        }
        
        #endregion
        
        #region Methods
        
        #region CommandHandlers

        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be bound, so the view
        /// passes the box itself. Any other parameter leaves Password null.
        /// </summary>
        private void OnPasswordChanged(object parameter) => Password = (parameter as PasswordBox)?.Password;

        private void OnLoginCancel(object parameter) => MainShell.HideLogin(null);

        private void OnForgotPassword(object parameter)
        {
            // The base site address comes from the ELSARIA_SITE_URL environment variable, with a
            // built-in fallback. The query carries fixed app and view flags plus the current store
            // id.
            AppActions.GotoPage(PageTypes.Url, $"{Environment.GetEnvironmentVariable("ELSARIA_SITE_URL") ?? "http://elsaria.example"}/forgotpass/?app=win&view=inapp&storeid={StoreProvider.CurrentStore.StoreId}", "فراموشی رمز عبور");            
            MainShell.HideLogin(null);
        }

        /// <summary>
        /// ShowRegister is handed to HideLogin as its Task callback rather than called directly.
        /// OnLoginWithMobile follows the same pattern with ShowMobileLogin.
        /// </summary>
        private void OnRegister(object parameter) => MainShell.HideLogin(ShowRegister);

        private void OnLoginWithMobile(object parameter) => MainShell.HideLogin(ShowMobileLogin);

        private void ShowMobileLogin(Task task) => MainShell.ShowMobileLogin();

        private void ShowRegister(Task task) => MainShell.ShowRegister();

        private void OnLogin(object parameter) => PerformLogin();

        private void OnLoginWithGoogle(object parameter)
        {
            // Runs on a background task because SignInWithGoogle blocks on HttpListener.GetContext
            // until the browser redirects; on the UI thread that wait would freeze the window.
            Task.Factory.StartNew(LoginWithGoogle);
        }
        #endregion

        /// <summary>
        /// Also called from LoginWithGoogle, where it runs on that method's background thread.
        /// </summary>
        internal void PerformLogin()
        {
            InProcess = true;
            // Authenticate runs inside RunPreventingException with the given failure message, and
            // only result.Result decides whether the dialog closes.
            OperationResult result = AppActions.RunPreventingException(Authenticate, true, "ورود انجام نشد.");
            if (result.Result)
            {                              
                MainShell.HideLogin(null);               
                // The credit sync starts on its own task with true as its argument, so
                // PerformLogin returns without waiting for it.
                Task.Factory.StartNew(delegate { ServiceLocator.Current.ResolveRequired<IBookSyncService>().StartSyncCredit(true); });
            }

            InProcess = false;
        }
        private void Authenticate()
        {
            var accountService = ServiceLocator.Current.ResolveRequired<IAccountService>();           
            // Login may return null; a null profile is still written to LocalData.User and saved
            // below.
            UserProfile profile = accountService.Login(Username, Password);
            // A device token is applied only when one was set, which happens on the Google path. A
            // plain login keeps whatever token the profile came back with.
            if (profile != null && !string.IsNullOrEmpty(UserDeviceToken))
                profile.UserDeviceToken = UserDeviceToken;
            var settingService = ServiceLocator.Current.ResolveRequired<Elsaria.Services.ISettingService>();
            WorkContext.LocalData.User = profile;
            // Saves the same profile object under the User setting type, so the stored user and
            // the in-memory user match.
            settingService.SaveSetting(Elsaria.Core.Domain.Local.SettingType.User, WorkContext.LocalData.User);
        }

        private void LoginWithGoogle()
        {
            // The closure carries this view model and receives the account that SignInWithGoogle
            // produces.
            LoginClosure closure = new LoginClosure();
            closure.viewModel = this;
            // The dialog is hidden before the browser opens, so the user finishes sign-in in the
            // browser.
            MainShell.HideLogin(null);
            closure.account = null;
            OperationResult result = AppActions.RunPreventingException(closure.SignInWithGoogle, true, "ورود انجام نشد.");            
            // Both a successful run and a non-null account are required; otherwise the credential
            // fields stay untouched.
            if (result.Result && closure.account != null)
            {
                Username = closure.account.UserName;
                Password = closure.account.Password;
                UserDeviceToken = closure.account.UserDeviceToken;
                // Re-enters the normal login flow with the Google account's credentials and token,
                // so the profile is stored and the sync started in the same way.
                PerformLogin();
            }
        }

        #endregion

        private sealed partial class LoginClosure
        {
            /// <summary>
            /// Set by SignInWithGoogle from the code exchange, and read by LoginWithGoogle once the
            /// run completes.
            /// </summary>
            public UserProfile account;
            public LoginUserControlViewModel viewModel;

            internal void SignInWithGoogle()
            {
                // Binding to port 0 lets the system pick a free loopback port. The listener is
                // stopped at once, and only the port number is kept for the redirect address.
                var portFinder = new TcpListener(IPAddress.Loopback, 0);
                portFinder.Start();
                string redirectUri = $"http://localhost:{((IPEndPoint)portFinder.LocalEndpoint).Port}/";
                portFinder.Stop();
                using (var listener = new HttpListener())
                {
                    listener.Prefixes.Add(redirectUri);
                    listener.Start();
                    string signInUrl = Environment.GetEnvironmentVariable("ELSARIA_SIGNIN_URL") ?? GoogleAuthUrl;
                    // Opens the browser through the shell with the client id, the URL-encoded
                    // local redirect address, a code response type and the email and profile
                    // scopes.
                    Process.Start(new ProcessStartInfo($"{signInUrl}?client_id={GoogleClientId}&redirect_uri={HttpUtility.UrlEncode(redirectUri)}&response_type=code&scope=email%20profile") { UseShellExecute = true });
                    // Blocks until the first request reaches the redirect address, and treats that
                    // request as the authorization redirect.
                    HttpListenerContext context = listener.GetContext();
                    byte[] page = Encoding.UTF8.GetBytes("<html><body>به برنامه برگردید.</body></html>");
                    context.Response.ContentType = "text/html; charset=utf-8";
                    // Writes a short UTF-8 HTML page back so the browser tab shows a message;
                    // closing the response sends it.
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    context.Response.Close();
                    // Passes the code query value to the account service. If the redirect had no
                    // code parameter, QueryString yields null and that null is passed on.
                    account = ServiceLocator.Current.ResolveRequired<IAccountService>().LoginWithGoogle(context.Request.QueryString["code"]);
                }
            }
        }
    }
}

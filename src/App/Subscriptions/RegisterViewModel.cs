/*
 * Drives a registration form. The two password boxes push their text in through dedicated
 * commands. The register command checks that both entries match, then runs account registration on
 * a background task. That task stores the returned profile in the work context and saves it as the
 * user setting. InProcess is true while the task runs, and the form is hidden only when the
 * wrapped call reports a true Result. The remaining commands hide the form before showing login,
 * or open the terms-of-use page.
 */
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using System.Windows.Controls;
using System.Windows.Input;
using Api.Methods;
using AppServices;
using Commanding;
using Factories;

namespace App.Subscriptions
{
    sealed partial class RegisterViewModel : ViewModelBase
    {
        public string Username
        {
            get { return _username; }
            set { _username = value; RaisePropertyChanged("Username"); }
        }
        private string _username;

        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged("Password"); }
        }
        private string _password;

        public string RePassword
        {
            get { return _rePassword; }
            set { _rePassword = value; RaisePropertyChanged("RePassword"); }
        }
        private string _rePassword;

        public IWorkContext WorkContext { get; set; }

        //Commands
        public ICommand PasswordChangedCommand { get; set; }
        public ICommand RePasswordChangedCommand { get; set; }
        public ICommand RegisterClickCommand { get; set; }
        public ICommand RegisterCancelCommand { get; set; }
        public ICommand GoToLoginCommand { get; set; }
        public ICommand LoginCommand { get; set; }
        public ICommand AcceptTOUCommand { get; set; }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; RaisePropertyChanged("ErrorMessage"); }
        }
        private string _errorMessage;

        public bool InProcess
        {
            get { return _inProcess; }
            set { _inProcess = value; RaisePropertyChanged("InProcess"); }
        }
        private bool _inProcess = false;

        public bool AcceptCondition
        {
            get { return _acceptCondition; }
            set { _acceptCondition = value; RaisePropertyChanged("AcceptCondition"); }
        }
        private bool _acceptCondition;

        public RegisterViewModel()
        {
            // Resolved once here. The same context later receives the registered profile in
            // ExecuteRegisterClickCommandSafe.
            WorkContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();

            RegisterCancelCommand = new RelayCommand(ExecuteRegisterCancelCommand);
            RegisterClickCommand = new RelayCommand(ExecuteRegisterClickCommand);
            GoToLoginCommand = new RelayCommand(ExecuteGoToLoginCommand);
            PasswordChangedCommand = new RelayCommand(ExecutePasswordChangedCommand);
            RePasswordChangedCommand = new RelayCommand(ExecuteRePasswordChangedCommand);
            LoginCommand = new RelayCommand(ExecuteLoginCommand);
            AcceptTOUCommand = new RelayCommand(ExecuteAcceptTOUCommand);
        }

        private void ExecuteAcceptTOUCommand(object obj)
        {
            // The site base comes from the ELSARIA_STORE_SITE_URL environment variable, with the
            // fixed address used only when the variable is unset. The terms path is appended to
            // either one.
            AppActions.GotoPage(PageTypes.Url, (System.Environment.GetEnvironmentVariable("ELSARIA_STORE_SITE_URL") ?? "http://bookstore.example") + "/staticpages/terms_of_use", "");
        }

        private void ExecuteLoginCommand(object obj)
        {
            // Login is not shown directly; ShowLogin is handed to HideRegister as a callback, the
            // same as GoToLoginCommand.
            MainShell.HideRegister(ShowLogin);
        }

        private void ExecuteGoToLoginCommand(object obj)
        {
            MainShell.HideRegister(ShowLogin);
        }

        /// <summary>
        /// Matches the callback shape HideRegister expects; the Task argument is ignored.
        /// </summary>
        private void ShowLogin(System.Threading.Tasks.Task task)
        {
            MainShell.ShowLogin();
        }

        private void ExecuteRePasswordChangedCommand(object obj)
        {
            // A sender that isn't a PasswordBox sets RePassword to null through the
            // null-conditional.
            RePassword = (obj as PasswordBox)?.Password;
        }

        private void ExecuteRegisterCancelCommand(object obj)
        {
            MainShell.HideRegister();
        }

        private void ExecutePasswordChangedCommand(object obj)
        {
            Password = (obj as PasswordBox)?.Password;
        }

        private void ExecuteRegisterClickCommand(object obj)
        {
            // Ordinal string comparison. If neither box was ever touched, both values are null,
            // they count as equal, and registration proceeds.
            if (Password != RePassword)
            {
                ErrorMessage = "رمز عبور و تکرار آن یکسان نیستند.";
                return;
            }
            // Clears any earlier mismatch message before the background run starts.
            ErrorMessage = null;
            // Returns at once. Registration, InProcess updates and hiding the form all happen on
            // the started task.
            System.Threading.Tasks.Task.Factory.StartNew(Register);
        }

        private void Register()
        {
            InProcess = true;
            // The registration call goes through RunPreventingException together with a failure
            // message. Only a true Result hides the form, and InProcess is reset afterwards.
            var result = AppActions.RunPreventingException(ExecuteRegisterClickCommandSafe, true, "ثبت نام انجام نشد.");
            if (result.Result) MainShell.HideRegister();
            InProcess = false;
        }

        /// <summary>
        /// If Register throws, the lines after it don't run, so the local user and the saved
        /// setting stay unchanged. On success the profile is placed in LocalData first, because
        /// SaveSetting stores that same LocalData.User value.
        /// </summary>
        void ExecuteRegisterClickCommandSafe()
        {
            var accountService = ServiceLocator.Current.ResolveRequired<IAccountService>();
            UserProfile userData = accountService.Register(Username, Password);

            var settingService = ServiceLocator.Current.ResolveRequired<ISettingService>();
            WorkContext.LocalData.User = userData;
            settingService.SaveSetting(SettingType.User, WorkContext.LocalData.User);
        }
    }
}

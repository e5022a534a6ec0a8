/*
 * Runs a two-step mobile login. RequestActivationCode asks the account service to send a code to
 * Mobile; on success it switches from MobileMode to ActivationMode, disables resend, and starts a
 * 120-second countdown driven by a one-second timer. Login checks the code with CheckMobileCode
 * and, when a profile comes back, hands its credentials to LoginContext. LoginContext logs in,
 * stores and saves the user, hides the dialog and starts a credit sync. Every service call runs
 * through AppActions.RunPreventingException with a message, and InProcess stays true while work is
 * under way.
 */
using System;
using System.Dynamic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Api.Methods;
using AppServices;
using BannerPresentation;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using Factories;
using Timer = System.Timers.Timer;

namespace Elsaria.Wpf.UserControls
{
    public sealed class MobileLoginUserControlViewModel : ViewModelBase
    {
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the countdown setters
        /// raise PropertyChanged off the thread that started the timer.
        /// </summary>
        private Timer _timer = new Timer();
        /// <summary>
        /// This is DateTime's default midnight value. Adding the remaining seconds and formatting
        /// with "mm:ss" renders the countdown: 120 shows "02:00" and 75 shows "01:15".
        /// </summary>
        private DateTime _timerBase = new DateTime();

        private bool _mobileMode;
        public bool MobileMode
        {
            get => _mobileMode;
            set
            {
                _mobileMode = value;
                RaisePropertyChanged("MobileMode");
            }
        }

        private bool _activationMode;
        public bool ActivationMode
        {
            get => _activationMode;
            set
            {
                _activationMode = value;
                RaisePropertyChanged("ActivationMode");
            }
        }

        private bool _resendButtonEnabled;

        public bool ResendButtonEnabled
        {
            get => _resendButtonEnabled;
            set
            {
                _resendButtonEnabled = value;
                RaisePropertyChanged("ResendButtonEnabled");
            }
        }

        private string _mobile;
        public string Mobile
        {
            get => _mobile;
            set
            {
                _mobile = value;
                RaisePropertyChanged("Mobile");

                // Setting Mobile also rebuilds the activation prompt, so the prompt always embeds
                // the number most recently entered.
                ActivationMobileTitleText =
                    $"لطفا کد ارسال شده به شماره {Mobile} را وارد کنید";
            }
        }

        private string _activationMobileTitleText;
        public string ActivationMobileTitleText
        {
            get => _activationMobileTitleText;
            set
            {
                _activationMobileTitleText = value;
                RaisePropertyChanged("ActivationMobileTitleText");
            }
        }

        private string _activationCode;
        public string ActivationCode
        {
            get => _activationCode;
            set
            {
                _activationCode = value;
                RaisePropertyChanged("ActivationCode");
            }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        private string _timerTime;
        public string TimerTime
        {
            get => _timerTime;
            set
            {
                _timerTime = value;
                RaisePropertyChanged("TimerTime");
            }
        }

        private bool _inProcess;
        public bool InProcess
        {
            get => _inProcess;
            set
            {
                _inProcess = value;
                RaisePropertyChanged("InProcess");
            }
        }

        private IWorkContext _workContext;
        public IWorkContext WorkContext
        {
            get => _workContext;
            set => _workContext = value;
        }

        private ICommand _sendActivationCodeCommand;
        public ICommand SendActivationCodeCommand
        {
            get => _sendActivationCodeCommand;
            set => _sendActivationCodeCommand = value;
        }

        private ICommand _loginCancelCommand;
        public ICommand LoginCancelCommand
        {
            get => _loginCancelCommand;
            set => _loginCancelCommand = value;
        }

        private ICommand _submitActivationCodeCommand;
        public ICommand SubmitActivationCodeCommand
        {
            get => _submitActivationCodeCommand;
            set => _submitActivationCodeCommand = value;
        }

        private ICommand _correctMobileNumberCommand;

        public ICommand CorrectMobileNumberCommand
        {
            get => _correctMobileNumberCommand;
            set => _correctMobileNumberCommand = value;
        }

        /// <summary>
        /// Counts the seconds left before a resend is allowed. It is reset to 120 on each
        /// successful request and drops by one on each timer tick.
        /// </summary>
        int _remainingSeconds;

        public MobileLoginUserControlViewModel()
        {
            WorkContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            MobileMode = true;
            ActivationMode = false;
            SendActivationCodeCommand = new RelayCommand(SendActivationCode);
            LoginCancelCommand = new RelayCommand(CancelLogin);
            SubmitActivationCodeCommand = new RelayCommand(SubmitActivationCode);
            CorrectMobileNumberCommand = new RelayCommand(CorrectMobileNumber);

            // An interval of 1000 ms gives one tick per second. The handler is attached once here,
            // so later Start calls add no further handlers.
            _timer.Interval = 1000;
            _timer.Elapsed += OnTimerElapsed;
        }

        void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The count drops before it is displayed, so the first tick after a request shows
            // "01:59".
            _remainingSeconds--;
            TimerTime = _timerBase.AddSeconds(_remainingSeconds).ToString("mm:ss");
            // When the count reaches zero, the timer stops, resend is enabled, and the countdown
            // text is replaced by the resend label.
            if (_remainingSeconds <= 0)
            {
                _timer.Stop();
                ResendButtonEnabled = true;
                TimerTime = "ارسال مجدد کد";
            }
        }

        private void CancelLogin(object parameter)
        {
            MainShell.HideMobileLogin(null);
        }

        private void CorrectMobileNumber(object parameter)
        {
            // Only the mode flags change; the countdown, ResendButtonEnabled and ActivationCode
            // are left as they were.
            MobileMode = true;
            ActivationMode = false;
        }

        private void SendActivationCode(object parameter)
        {
            // The command delegates to the internal method that the Enter handler also calls.
            RequestActivationCode();
        }

        private void SubmitActivationCode(object parameter)
        {
            Login();
        }

        internal void RequestActivationCode()
        {
            InProcess = true;
            OperationResult result = AppActions.RunPreventingException(SendActivationRequest, true, "ارسال کد انجام نشد");
            // The view moves to the code step only on success; on failure it stays in the number
            // step.
            if (result.Result)
            {
                MobileMode = false;
                ActivationMode = true;
                ResendButtonEnabled = false;
                _remainingSeconds = 120;
                TimerTime = _timerBase.AddSeconds(_remainingSeconds).ToString("mm:ss");
                _timer.Start();
            }

            InProcess = false;
        }

        private void SendActivationRequest()
        {
            IAccountService accountService = ServiceLocator.Current.ResolveRequired<IAccountService>();
            // RunPreventingException returns its result to the caller, so the caller waits for
            // this pause and the service call to finish.
            Thread.Sleep(200);
            accountService.GetSecurityCode(Mobile);
        }

        internal void Login()
        {
            InProcess = true;
            // The lambda assigns account; it stays null if the check fails or returns nothing,
            // which is why both conditions are tested below.
            UserProfile account = null;
            OperationResult result = AppActions.RunPreventingException(() =>
            {
                IAccountService accountService = ServiceLocator.Current.ResolveRequired<IAccountService>();
                Thread.Sleep(200);
                account = accountService.CheckMobileCode(Mobile, ActivationCode);
            }, true, "تایید کد انجام نشد");
            if (result.Result && account != null)
            {
                // LoginContext gets the profile's user name, password and device token, plus a
                // reference back to this view model for InProcess, WorkContext and MainShell.
                new LoginContext { deviceToken = account.UserDeviceToken, userName = account.UserName, owner = this, password = account.Password }.ExecuteLogin();
            }

            // This runs after ExecuteLogin returns, so it clears the InProcess flag that
            // ExecuteLogin also sets and clears.
            InProcess = false;
        }

        /// <summary>
        /// Carries the credentials of a verified mobile login through the final account login, and
        /// writes the result into its owner view model.
        /// </summary>
        internal sealed class LoginContext
        {
            public string userName;
            public string password;
            public string deviceToken;
            public MobileLoginUserControlViewModel owner;

            internal void ExecuteLogin()
            {
                owner.InProcess = true;
                OperationResult result = AppActions.RunPreventingException(SaveLoggedInUser, true, "ورود انجام نشد.");
                if (result.Result)
                {
                    owner.MainShell.HideMobileLogin(null);
                    // The credit sync starts on its own task, and only after the user has been
                    // saved and the dialog hidden.
                    Task.Factory.StartNew(() => ServiceLocator.Current.ResolveRequired<IBookSyncService>().StartSyncCredit(true));
                }

                owner.InProcess = false;
            }

            internal void SaveLoggedInUser()
            {
                IAccountService accountService = ServiceLocator.Current.ResolveRequired<IAccountService>();
                UserProfile user = accountService.Login(userName, password);
                // The device token from the mobile check replaces the one Login returned, but only
                // when it is non-empty and a user came back.
                if (user != null && !string.IsNullOrEmpty(deviceToken))
                    user.UserDeviceToken = deviceToken;
                ISettingService settingService = ServiceLocator.Current.ResolveRequired<ISettingService>();
                // The user, even a null one, is placed in the work context first, and the save
                // then reads it back from there.
                owner.WorkContext.LocalData.User = user;
                settingService.SaveSetting(SettingType.User, owner.WorkContext.LocalData.User);
            }
        }
    }
}

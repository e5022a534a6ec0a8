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
using ns26;
using Timer = System.Timers.Timer;

namespace Elsaria.Wpf.UserControls
{
    public sealed class MobileLoginUserControlViewModel : ViewModelBase
    {
        private Timer _timer = new Timer();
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

        int _remainingSeconds;

        public MobileLoginUserControlViewModel()
        {
            WorkContext = ServiceLocator.Current.imethod_1<IWorkContext>();
            MobileMode = true;
            ActivationMode = false;
            SendActivationCodeCommand = new RelayCommand(SendActivationCode);
            LoginCancelCommand = new RelayCommand(CancelLogin);
            SubmitActivationCodeCommand = new RelayCommand(SubmitActivationCode);
            CorrectMobileNumberCommand = new RelayCommand(CorrectMobileNumber);

            _timer.Interval = 1000;
            _timer.Elapsed += OnTimerElapsed;
        }

        void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            _remainingSeconds--;
            TimerTime = _timerBase.AddSeconds(_remainingSeconds).ToString("mm:ss");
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
            MobileMode = true;
            ActivationMode = false;
        }

        private void SendActivationCode(object parameter)
        {
            AppActions.smethod_180(this);
        }

        private void SubmitActivationCode(object parameter)
        {
            AppActions.smethod_292(this);
        }

        internal void RequestActivationCode()
        {
            InProcess = true;
            OperationResult result = AppActions.smethod_173(SendActivationRequest, true, "ارسال کد انجام نشد");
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
            IAccountService accountService = ServiceLocator.Current.imethod_1<IAccountService>();
            Thread.Sleep(200);
            accountService.GetSecurityCode(Mobile);
        }

        internal void Login()
        {
            InProcess = true;
            UserProfile account = null;
            OperationResult result = AppActions.smethod_173(() =>
            {
                IAccountService accountService = ServiceLocator.Current.imethod_1<IAccountService>();
                Thread.Sleep(200);
                account = accountService.CheckMobileCode(Mobile, ActivationCode);
            }, true, "ارسال کد انجام نشد");
            if (result.Result && AppActions.smethod_206(account, null))
            {
                var userName = account.UserName;
                var password = account.Password;
                var deviceToken = account.UserDeviceToken;

                AppActions.smethod_274(deviceToken, userName, this, password);
            }

            InProcess = false;
        }

        internal sealed class LoginContext
        {
            public string mobileNumber;
            public string loginActivationCode;
            public string deviceToken;
            public MobileLoginUserControlViewModel owner;

            internal void ExecuteLogin()
            {
                owner.InProcess = true;
                OperationResult result = AppActions.smethod_173(SaveLoggedInUser, true, "ورود انجام نشد.");
                if (result.Result)
                {
                    owner.MainShell.HideMobileLogin(null);
                    Task.Factory.StartNew(() => ServiceLocator.Current.imethod_1<IBookSyncService>().StartSyncCredit(true));
                }

                owner.InProcess = false;
            }

            internal void SaveLoggedInUser()
            {
                IAccountService accountService = ServiceLocator.Current.imethod_1<IAccountService>();
                UserProfile user = accountService.Login(mobileNumber, loginActivationCode);
                if (AppActions.smethod_206(user, null) && !string.IsNullOrEmpty(deviceToken))
                    user.UserDeviceToken = deviceToken;
                ISettingService settingService = ServiceLocator.Current.imethod_1<ISettingService>();
                owner.WorkContext.LocalData.User = user;
                settingService.SaveSetting(SettingType.User, owner.WorkContext.LocalData.User);
            }
        }
    }
}

/*
 * A WPF view model for a profile-editing page: it exposes bindable name, phone, email, gender and
 * birth-date fields, loads them through AppActions.LoadProfile, and offers save and log-out
 * commands. Saving copies the form into a UserProfile snapshot and runs it on a thread-pool task,
 * which sends it to the account service, copies the returned values into the cached local user and
 * stores that user as a setting. InProcess is raised for the duration of the save.
 */
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf.Retry;
using System;
using System.Windows.Input;
using Elsaria.Core;
using AppServices;
using Commanding;
using Factories;

namespace App.Publishing
{
    sealed partial class EditProfileViewModel : BaseRetriableViewModel
    {
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; RaisePropertyChanged("FirstName"); }
        }
        private string _firstName;

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; RaisePropertyChanged("LastName"); }
        }
        private string _lastName;

        public DateTime BornDate
        {
            get { return _bornDate; }
            set { _bornDate = value; RaisePropertyChanged("BornDate"); }
        }
        private DateTime _bornDate;


        public string Phone
        {
            get { return _phone; }
            set { _phone = value; RaisePropertyChanged("Phone"); }
        }
        private string _phone;

        public string Email
        {
            get { return _email; }
            set { _email = value; RaisePropertyChanged("Email"); }
        }
        private string _email;

        public bool IsMale
        {
            get { return _isMale; }
            set
            {
                _isMale = value;
                RaisePropertyChanged("IsMale");
                // Keeps the two gender flags opposite. Setting IsMale to true while IsFemale is
                // true sets IsFemale to false. That nested setter then finds IsMale already
                // different from its own value, so the recursion stops after one step.
                if (IsFemale == value) IsFemale = !value;
            }
        }
        private bool _isMale;

        public bool IsFemale
        {
            get { return _isFemale; }
            set { _isFemale = value; RaisePropertyChanged("IsFemale"); if (IsMale == value) IsMale = !value; }
        }
        private bool _isFemale;

        public int Day
        {
            get { return _day; }
            set { _day = value; RaisePropertyChanged("Day"); }
        }
        /// <summary>
        /// Day, Month and Year start at 1, so an unloaded form would format its birth date as
        /// "1/01/01".
        /// </summary>
        private int _day = 1;

        public int Month
        {
            get { return _month; }
            set { _month = value; RaisePropertyChanged("Month"); }
        }
        private int _month = 1;

        public int Year
        {
            get { return _year; }
            set { _year = value; RaisePropertyChanged("Year"); }
        }
        private int _year = 1;

        public bool InProcess
        {
            get { return _inProcess; }
            set { _inProcess = value; RaisePropertyChanged("InProcess"); }
        }
        private bool _inProcess;

        //Commands
        public ICommand SaveChangesCommand { get; set; }
        public ICommand LogOutCommand { get; set; }

        private readonly ISettingService _settingService;
        internal readonly IWorkContext workContext;
        internal readonly IAccountService _authService;

        /// <summary>
        /// Services come from the service locator, so every instance shares whatever the container
        /// registers.
        /// </summary>
        public EditProfileViewModel()
        {
            _authService = ServiceLocator.Current.ResolveRequired<IAccountService>();
            workContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            _settingService = ServiceLocator.Current.ResolveRequired<ISettingService>();

            SaveChangesCommand = new RelayCommand(ExecuteSaveChangesCommand);
            LogOutCommand = new RelayCommand(LogOut);

            PageSettings.Id = "EditProfile";
            PageSettings.Title = "ویرایش پروفایل";
        }

        private void ExecuteSaveChangesCommand(object obj)
        {
            // Snapshots the form so later edits cannot change an in-flight save. Example: Year
            // 1370, Month 5, Day 3 gives Borndate "1370/05/03"; only month and day are
            // zero-padded. Gender is "female" whenever IsMale is false, even if neither flag is
            // set. ReceivesNews is taken from the cached user, or false when there is none. Email
            // is not sent.
            var context = new SaveProfileContext { owner = this, userInfo = new UserProfile { FirstName = FirstName, LastName = LastName, Phone = Phone, Gender = IsMale ? "male" : "female", Borndate = $"{Year}/{Month:00}/{Day:00}", ReceivesNews = workContext.LocalData.User?.ReceivesNews ?? false } };
            // Runs the save on the thread pool and returns without waiting, so InProcess is set
            // from that background thread.
            System.Threading.Tasks.Task.Factory.StartNew(context.Save);
        }

        public void LogOut(object p)
        {
            MainShell.ShowLogout();
        }

        public override void LoadData()
        {
            AppActions.LoadProfile(this);
        }

        public override void ReloadData()
        {
            AppActions.LoadProfile(this);
        }

        public override bool NeedsRefresh { get; set; } = true;
        public override bool LoginSensitive { get; set; } = true;
        public override bool SyncSensitive { get; set; } = false;
        public override bool DownloadSensitive { get; set; } = false;

        /// <summary>
        /// Carries one save's data and its owner across the background task.
        /// </summary>
        private sealed class SaveProfileContext
        {
            public UserProfile userInfo;
            public EditProfileViewModel owner;
            public Action saveAction;

            internal void Save()
            {
                owner.InProcess = true;
                // The action is created on first use and cached in saveAction. InProcess is reset
                // only after this call returns.
                AppActions.RunPreventingException(saveAction ?? (saveAction = PersistProfile), true, "اطلاعات پروفایل ثبت نشد");
                owner.InProcess = false;
            }

            internal void PersistProfile()
            {
                // The profile returned by the service replaces the snapshot, so the service's
                // values, not the form's, are cached locally.
                userInfo = owner._authService.UpdateProfile(userInfo);

                owner.workContext.LocalData.User.FirstName = userInfo.FirstName;
                owner.workContext.LocalData.User.LastName = userInfo.LastName;
                owner.workContext.LocalData.User.Phone = userInfo.Phone;
                owner.workContext.LocalData.User.Gender = userInfo.Gender;
                owner.workContext.LocalData.User.Borndate = userInfo.Borndate;
                // Persists the updated cached user as the User setting once all five fields are
                // copied; ReceivesNews is left as it was.
                owner._settingService.SaveSetting(SettingType.User, owner.workContext.LocalData.User);
            }
        }
    }
}

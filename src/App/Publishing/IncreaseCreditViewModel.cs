/*
 * Drives the credit-increase dialog. The constructor resolves the work context, wires the Pay and
 * Cancel commands, copies the user's current credit, and starts loading credit packages on a
 * separate task. LoadPackages keeps InProcess true while FetchPackages runs inside
 * AppActions.RunPreventingException, and closes the dialog when that call reports failure.
 * FetchPackages replaces the package collection and preselects its first entry. Pay opens a store
 * URL for the selected package and then hides the dialog, while Cancel only hides it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Methods;
using AppServices;
using Commanding;
using Elsaria.Core;
using Elsaria.Wpf.Infrastructure;
using Factories;
using Stores;

namespace App.Publishing
{
    sealed class IncreaseCreditViewModel : ViewModelBase
    {
        public IncreaseCreditViewModel()
        {
            _workContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();

            PayCommand = new RelayCommand(Pay);
            CancelCommand = new RelayCommand(Cancel);

            // UserCredit is read once at construction, and nothing in this class refreshes it
            // afterwards.
            UserCredit = _workContext.LocalData.User.Credit;
            // LoadPackages runs on a task, so the setters it triggers raise PropertyChanged from
            // that task rather than from the constructor's thread.
            Task.Factory.StartNew(LoadPackages);
        }

        public ICommand PayCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public bool InProcess
        {
            get => _inProcess;
            set
            {
                _inProcess = value;
                RaisePropertyChanged("InProcess");
            }
        }

        public int UserCredit
        {
            get => _userCredit;
            set
            {
                _userCredit = value;
                RaisePropertyChanged("UserCredit");
            }
        }

        public CreditPackage SelectedPackage
        {
            get => _selectedPackage;
            set
            {
                _selectedPackage = value;
                RaisePropertyChanged("SelectedPackage");
            }
        }

        public ObservableCollection<CreditPackage> CreditPackages
        {
            get => _creditPackages;
            set
            {
                _creditPackages = value;
                RaisePropertyChanged("CreditPackages");
            }
        }

        private IWorkContext _workContext;
        private bool _inProcess;
        private ObservableCollection<CreditPackage> _creditPackages;
        private CreditPackage _selectedPackage;
        private int _userCredit;

        private void Pay(object parameter)
        {
            // Pay does nothing while no package is selected, for example before the packages have
            // loaded.
            if (SelectedPackage != null)
            {
                // The base address comes from the ELSARIA_CREDIT_URL environment variable, or the
                // built-in address when it is unset. The query string carries the store id, user
                // id, selected package id and the user's device token.
                AppActions.GotoPage(PageTypes.Url,
                    $"{System.Environment.GetEnvironmentVariable("ELSARIA_CREDIT_URL") ?? "https://store.example/user/increase_credit.php"}?storeId={StoreProvider.CurrentStore.StoreId}&user={_workContext.LocalData.User.Id}&package={SelectedPackage.Id}&token={_workContext.LocalData.User.UserDeviceToken}",
                    "");
                MainShell.HideIncreaseCredit();
            }
        }

        private void Cancel(object parameter)
        {
            MainShell.HideIncreaseCredit();
        }

        private void LoadPackages()
        {
            // InProcess goes true before the fetch and false after it, whether the fetch succeeds
            // or fails.
            InProcess = true;
            OperationResult result = AppActions.RunPreventingException(FetchPackages, true, "بسته\u200Cهای افزایش اعتبار بارگذاری نشد.");
            // On failure the whole dialog closes instead of showing an empty package list.
            if (!result.Result) MainShell.HideIncreaseCredit();
            InProcess = false;
        }

        private void FetchPackages()
        {
            IAccountService accountService = ServiceLocator.Current.ResolveRequired<IAccountService>();
            var packages = accountService.GetCreditPackages();
            CreditPackages = new ObservableCollection<CreditPackage>(packages);
            // First() throws when the service returns no packages, so this step needs at least one
            // package to succeed.
            SelectedPackage = CreditPackages.First();
        }
    }
}

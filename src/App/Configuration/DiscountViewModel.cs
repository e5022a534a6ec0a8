/*
 * Backs the discount-code dialog. Send and delete run the cart service call on a background task
 * and set InProcess around the call. On success they close the dialog through the dispatcher.
 * Cancel closes the dialog at once.
 */
using System.Threading.Tasks;
using System.Windows.Threading;
using Api.Methods;
using AppServices;
using Commanding;
using Paths;

namespace App.Configuration
{
    internal sealed class DiscountViewModel : ViewModelBase
    {
        #region Commands

        public System.Windows.Input.ICommand SendClickCommand { get; set; }

        public System.Windows.Input.ICommand DeleteClickCommand { get; set; }

        public System.Windows.Input.ICommand CancelClickCommand { get; set; }

        #endregion

        #region Fields

        private readonly ICartService _cartService;
        private bool _inProcess;
        private string _offCode;

        #endregion

        #region Properties

        /// <summary>
        /// True only while a submit or remove call is running on its background task.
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

        public string OffCode
        {
            get { return _offCode; }
            set
            {
                _offCode = value;
                RaisePropertyChanged("OffCode");
            }
        }

        #endregion


        public DiscountViewModel()
        {
            _cartService = ServiceLocator.Current.ResolveRequired<ICartService>();

            SendClickCommand = new RelayCommand(SendClick, null);
            DeleteClickCommand = new RelayCommand(DeleteClick, null);
            CancelClickCommand = new RelayCommand(CancelClick, null);
        }


        /// <summary>
        /// An empty or null code is ignored. Otherwise the submit runs off the calling thread.
        /// </summary>
        public void SendClick(object obj)
        {
            if (!string.IsNullOrEmpty(OffCode))
            {
                Task.Factory.StartNew(SendSubmitOffCode);
            }
        }


        public void DeleteClick(object obj)
        {
            Task.Factory.StartNew(DeleteSubmitOffCode);
        }

        public void CancelClick(object obj)
        {
            MainShell.HideDiscount();
        }

        /// <summary>
        /// Runs on a worker task. The cart call is wrapped by RunPreventingException, and only a
        /// true Result closes the dialog, which is dispatched back to the UI thread. InProcess is
        /// cleared whether or not the call succeeded.
        /// </summary>
        private void SendSubmitOffCode()
        {
            InProcess = true;
            var result = AppActions.RunPreventingException(() => _cartService.SubmitOffCode(OffCode), true, "کد تخفیف ثبت نشد.");
            if (result.Result)
                AppActions.DispatchInvoke(() => MainShell.HideDiscount(), false, DispatcherPriority.Background);

            InProcess = false;
        }

        /// <summary>
        /// Same flow as SendSubmitOffCode, but removes the current code and shows its own failure
        /// text.
        /// </summary>
        private void DeleteSubmitOffCode()
        {
            InProcess = true;
            var result = AppActions.RunPreventingException(() => _cartService.RemoveOffCode(), true, "کد تخفیف حذف نشد.");
            if (result.Result)
                AppActions.DispatchInvoke(() => MainShell.HideDiscount(), false, DispatcherPriority.Background);

            InProcess = false;
        }
    }
}

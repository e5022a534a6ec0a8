/*
 * Code-behind for the two-step mobile login. It shares one MobileLoginUserControlViewModel with
 * its view and maps Enter to whichever step the view model is in.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Api.Methods;
using AppServices;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class MobileLoginUserControl
    {
        /// <summary>
        /// GetDataContext returns this same instance, so the Enter handler acts on the state the
        /// view is bound to.
        /// </summary>
        MobileLoginUserControlViewModel _mobileLoginUserControlViewModel = new MobileLoginUserControlViewModel();
        
        public MobileLoginUserControl()
        {
            InitializeComponent();

            PreviewKeyDown += OnPreviewKeyDown;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // In the number step, Enter requests a code when a mobile number has been entered.
                if (!_mobileLoginUserControlViewModel.ActivationMode && !string.IsNullOrEmpty(_mobileLoginUserControlViewModel.Mobile)) _mobileLoginUserControlViewModel.RequestActivationCode();
                // In the activation step, Enter submits the code when one has been entered.
                if (_mobileLoginUserControlViewModel.ActivationMode && !string.IsNullOrEmpty(_mobileLoginUserControlViewModel.ActivationCode)) _mobileLoginUserControlViewModel.Login();
            }
        }

        protected override ViewModelBase GetDataContext()
        {
            return _mobileLoginUserControlViewModel;
        }
    }
}

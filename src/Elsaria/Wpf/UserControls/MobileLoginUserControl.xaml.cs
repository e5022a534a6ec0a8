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
                if (!_mobileLoginUserControlViewModel.ActivationMode && !string.IsNullOrEmpty(_mobileLoginUserControlViewModel.Mobile)) AppActions.smethod_180(_mobileLoginUserControlViewModel);
                if (_mobileLoginUserControlViewModel.ActivationMode && !string.IsNullOrEmpty(_mobileLoginUserControlViewModel.ActivationCode)) AppActions.smethod_292(_mobileLoginUserControlViewModel);
            }
        }

        protected override ViewModelBase GetDataContext()
        {
            return _mobileLoginUserControlViewModel;
        }
    }
}

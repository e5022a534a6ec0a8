/*
 * Code-behind for username and password login. It holds a single LoginUserControlViewModel,
 * returns it as its data context, forwards PasswordBox changes to it, and submits the login on
 * Enter.
 */
using System.Windows.Input;
using Api.Methods;
using AppServices;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class LoginUserControl
    {
        /// <summary>
        /// The key handler, the password handler and GetDataContext all use this one instance, so
        /// the view and the handlers share the same state.
        /// </summary>
        LoginUserControlViewModel _loginUserControlViewModel = new LoginUserControlViewModel();
        
        public LoginUserControl()
        {
            InitializeComponent();

            PreviewKeyDown += OnPreviewKeyDown;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts a login only when both Username and Password are non-empty; otherwise
            // the key is ignored here.
            if (e.Key == Key.Return && !string.IsNullOrEmpty(_loginUserControlViewModel.Username) && !string.IsNullOrEmpty(_loginUserControlViewModel.Password))
                _loginUserControlViewModel.PerformLogin();
        }

        private void PasswordBox_OnPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // The PasswordBox control itself is passed as the command parameter.
            _loginUserControlViewModel.PasswordChangedCommand.Execute(PasswordBox);
        }
        
        protected override ViewModelBase GetDataContext()
        {
            return _loginUserControlViewModel;
        }
    }
}

/*
 * Wraps a user control whose view model is a BaseRetriableViewModel, so a hosting
 * IRetriableContainer can drive loading and read the view model's state flags through the
 * IRetriable members. Each member reads DataContext through AppActions.DispatchInvoke at
 * background priority, then calls the view model outside that delegate. Setting Container also
 * copies it onto the current view model, which its paging commands use.
 */
namespace Elsaria.Wpf.Retry
{
    using Infrastructure;
    using System.Windows.Threading;
    using global::Api.Methods;
    using global::AppServices;

    
    public abstract class BaseRetriableUserControl : BaseUserControl, IRetriable
    {
        public IRetriableContainer Container
        {
            get
            {
                return _container;
            }
            set
            {
                _container = value;
                // If DataContext is not a BaseRetriableViewModel, the container is kept only on
                // the control.
                var vm = DataContext as BaseRetriableViewModel;
                if (vm !=null)
                    vm.Container = Container;
            }
        }

        private IRetriableContainer _container;

        protected BaseRetriableUserControl()
        {

        }

        protected BaseRetriableUserControl(object parameters)
            : base (parameters)
        {
        }

        public void Try()
        {
            BaseRetriableViewModel vm = null;
            // LoadData then runs on the thread that called Try, not inside the dispatched
            // delegate.
            AppActions.DispatchInvoke(()=>vm = DataContext as BaseRetriableViewModel, false, System.Windows.Threading.DispatcherPriority.Background);
            vm.LoadData();
        }

        public void Retry()
        {
            BaseRetriableViewModel vm = null;
            AppActions.DispatchInvoke(()=>vm = DataContext as BaseRetriableViewModel, false, System.Windows.Threading.DispatcherPriority.Background);
            // ReloadData is used here instead of LoadData, so a view model can treat a retry
            // differently from a first load.
            vm.ReloadData();
        }

        /// <summary>
        /// The flag properties below each repeat the dispatched lookup and return the view model's
        /// value as it is.
        /// </summary>
        public bool NeedsRefresh
        {
            get
            {
                BaseRetriableViewModel vm = null;
                AppActions.DispatchInvoke(()=>vm = DataContext as BaseRetriableViewModel, false, System.Windows.Threading.DispatcherPriority.Background);
                return vm.NeedsRefresh;
            }
        }

        public bool LoginSensitive
        {
            get
            {
                BaseRetriableViewModel vm = null;
                AppActions.DispatchInvoke(()=>vm = DataContext as BaseRetriableViewModel, false, System.Windows.Threading.DispatcherPriority.Background);
                return vm.LoginSensitive;
            }
        }

        public bool SyncSensitive
        {
            get
            {
                BaseRetriableViewModel vm = null;
                AppActions.DispatchInvoke(()=>vm = DataContext as BaseRetriableViewModel, false, System.Windows.Threading.DispatcherPriority.Background);
                return vm.SyncSensitive;
            }
        }

        public bool DownloadSensitive
        {
            get
            {
                BaseRetriableViewModel vm = null;
                AppActions.DispatchInvoke(() => vm = DataContext as BaseRetriableViewModel, false, System.Windows.Threading.DispatcherPriority.Background);
                return vm.DownloadSensitive;
            }
        }

        /// <summary>
        /// The base constructor calls this before the derived constructor body runs, so overrides
        /// must not depend on fields that constructor sets.
        /// </summary>
        protected override ViewModelBase GetDataContext()
        {
            return GetRetriableDataContext();
        }

        protected abstract BaseRetriableViewModel GetRetriableDataContext();

    }
}

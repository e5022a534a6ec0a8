using Elsaria.Wpf.Retry;
using Elsaria.Wpf.Infrastructure;
using System.Windows;
using Elsaria.Wpf.UserControls;
using System.Windows.Media.Animation;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Input;
using AppServices;
using Commanding;
using System.Windows.Controls;
using Api.Device;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Elsaria.Wpf.ListInfos;
using App.Remote;
using App.Messaging;
using Api.Methods;
using BannerPresentation;
using App.Publishing;
using Stores;
using Api.RequestKeys;
using AssemblyMetadata;
using App.Security.Keys;
using App.Configuration;
using App.Extensions;
using Navigation;

namespace Elsaria.Wpf
{
    using Elsaria.Core;

    public sealed partial class MainWindowViewModel : ViewModelBase
    {
        private bool _showTabControl;
        private bool _showSearchInLibraryIcon;
        private bool _showSearchIcon = true;
        private bool _showInVitrin;
        private string _brand;
        private bool _switchSearchIconColor;
        private bool _showInBookOverview;

        public bool ShowTabControl
        {
            get => _showTabControl;
            set
            {
                _showTabControl = value;
                RaisePropertyChanged();
            }
        }

        public string Brand
        {
            get => _brand;
            set
            {
                _brand = value;
                RaisePropertyChanged();
            }
        }

        private string _booksTillNow;
        public string BooksTillNow
        {
            get => _booksTillNow;
            set
            {
                _booksTillNow = value;
                RaisePropertyChanged();
            }
        }

        public ICommand SearchInStoreCommand { get; set; }
        public ICommand SearchInLibraryCommand { get; set; }
         
        void SearchInStoreRun(object param)
        {
            var searchString = param.ToString().Trim();
            if (!string.IsNullOrEmpty(searchString))
            {
                AppActions.GotoPage(PageTypes.Search, searchString, searchString);
                AppActions.PublishEvent(TrackingEvents.Search,TrackingEvents.SearchEvents.SearchInStore, searchString);
            }
        }

        void SearchInLibraryRun(object param)
        {
            var searchString = param.ToString().Trim();
            if (!string.IsNullOrEmpty(searchString))
            {
                AppActions.GotoPage(PageTypes.SearchInLibrary, searchString, searchString);
                AppActions.PublishEvent(TrackingEvents.Search,TrackingEvents.SearchEvents.SearchInLibrary, searchString);
            }
        }

        public bool ShowInVitrin
        {
            get => _showInVitrin;
            set
            {
                _showInVitrin = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowInBookOverview
        {
            get => _showInBookOverview;
            set
            {
                _showInBookOverview = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowSearchIcon
        {
            get => _showSearchIcon;
            set
            {
                _showSearchIcon = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowSearchInLibraryIcon
        {
            get => _showSearchInLibraryIcon;
            set
            {
                _showSearchInLibraryIcon = value;
                RaisePropertyChanged();
            }
        }

        public bool SwitchSearchIconColor
        {
            get => _switchSearchIconColor;
            set
            {
                _switchSearchIconColor = value;
                RaisePropertyChanged();
            }
        }

        private IPageManager _pageManager;
        public IPageManager PageManager
        {
            get => _pageManager;
            set
            {
                _pageManager = value;
                RaisePropertyChanged();
            }
        }

        private IWorkContext _workContext;
        private IBookSyncService _syncManager;

        public MainWindowViewModel(MainWindow window)
        {
            PageManager = ServiceLocator.Current.ResolveRequired<IPageManager>();
            _workContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            _syncManager = ServiceLocator.Current.ResolveRequired<IBookSyncService>();
            _syncManager.SyncStarted += ISyncManager_SyncStarted;
            _syncManager.SyncFailed += ISyncManager_SyncFailed;
            _syncManager.BooksSynced += ISyncManager_BooksSynced;
            _syncManager.AllSynced += ISyncManager_AllSynced;
            _syncManager.CreditSynced += ISyncManager_CreditSynced;
            _workContext.CurrencyChanged += IWorkContext_CurrencyChanged;
            _workContext.TotalBooksChanged += IWorkContext_TotalBooksChanged;

            mainWindow = window;
            showRightMenuStoryboard = mainWindow.Resources["SbShowRightMenu"] as Storyboard;
            hideRightMenuStoryboard = mainWindow.Resources["SbHideRightMenu"] as Storyboard;

            MenuItemClickCommand = new RelayCommand(MenuItemClick);
            SwitchRialiAndArziCommand = new RelayCommand(SwitchRialiAndArzi);
            BackwardPage = new RelayCommand(Backward);
            SyncCommand = new RelayCommand(Sync);
            GoToReadingTabCommand = new RelayCommand(GoToReadingTab);
            GoToDownloadedTabCommand = new RelayCommand(GoToDownloadedTab);
            GoToReadenTabCommand = new RelayCommand(GoToReadenTab);
            GoToToBeReadenTabCommand = new RelayCommand(GoToToBeReadenTab);
            GoToAllBooksTabCommand = new RelayCommand(GoToAllBooksTab);
            SearchInStoreCommand = new RelayCommand(SearchInStoreRun);
            SearchInLibraryCommand = new RelayCommand(SearchInLibraryRun);
            ShowSharerCommand = new RelayCommand(ShowSharer);
            CloseSharerCommand = new RelayCommand(CloseSharer);

            rightMenuProfileViewModel = new RightMenuProfileViewModel();
            rightMenuProfileViewModel.EditProfileButtonClicked += () => MenuItemClick("FullProfile");

            Brand = StoreProvider.CurrentStore.StoreName;
        }

        private void GoToReadingTab(object param)
        {
            AppActions.GotoPage(PageTypes.LibraryReading, prevPage: "");
            AppActions.PublishEvent(TrackingEvents.TabNames.Library, TrackingEvents.TabNames.Reading, "GoToReadingTab");
        }

        private void GoToDownloadedTab(object param)
        {
            AppActions.GotoPage(PageTypes.LibraryDownloaded, prevPage: "");
            AppActions.PublishEvent(TrackingEvents.TabNames.Library, TrackingEvents.TabNames.Download, "GoToLibraryTab");
        }

        private void GoToReadenTab(object param)
        {
            AppActions.GotoPage(PageTypes.LibraryRead, prevPage: "");
            AppActions.PublishEvent(TrackingEvents.TabNames.Library, TrackingEvents.TabNames.Readen, "GoToReadenTab");
        }

        private void GoToToBeReadenTab(object param)
        {
            AppActions.GotoPage(PageTypes.LibraryFavorites, prevPage: "");
            AppActions.PublishEvent(TrackingEvents.TabNames.Library, TrackingEvents.TabNames.ToBeReaden, "ToBeReaden");
        }
        private void GoToAllBooksTab(object param)
        {
            AppActions.GotoPage(PageTypes.LibraryAll, prevPage: "");
            AppActions.PublishEvent(TrackingEvents.TabNames.Library, TrackingEvents.TabNames.Profile, "AllBooks");
        }

        private void Sync(object param)
        {
            if (_workContext.UserLoggedIn)
            {
                Task.Factory.StartNew(() => _syncManager.SyncData(showSyncFinishMessage: true));
                AppActions.PublishEvent(TrackingEvents.TabNames.Library, TrackingEvents.TabNames.Sync, "Sync");
            }
        }

        private void Backward(object param)
        {
            PageManager.GoBack();
            AppActions.PublishEvent(TrackingEvents.TabNames.Library, TrackingEvents.TabNames.Backward, "Backward");
        }

        public ICommand SwitchRialiAndArziCommand { get; set; }
        private bool _showRiali = true;
        public bool ShowRiali
        {
            get => _showRiali;
            set
            {
                _showRiali = value;
                RaisePropertyChanged();
            }
        }
        private void SwitchRialiAndArzi(object param)
        {
            _workContext.WorkingCurrency = _workContext.WorkingCurrency == "TOMAN" ? "DOLLAR" : "TOMAN";
        }

        private bool _showOverlay;
        public bool ShowOverlay
        {
            get => _showOverlay;
            set
            {
                _showOverlay = value;
                RaisePropertyChanged();
            }
        }

        internal readonly MainWindow mainWindow;
        internal readonly Storyboard showRightMenuStoryboard;
        internal readonly Storyboard hideRightMenuStoryboard;

        internal string activeRightPanel;
        internal RightMenuProfileViewModel rightMenuProfileViewModel;

        private Menues _activeMenu;
        private Menues _previousActiveMenu;
        private bool _showSyncInProcess;

        public Menues ActiveMenu
        {
            get => _activeMenu;
            set
            {
                _activeMenu = value;
                RaisePropertyChanged();
            }
        }

        public Menues PreviousActiveMenu
        {
            get => _previousActiveMenu;
            set
            {
                _previousActiveMenu = value;
                RaisePropertyChanged();
            }
        }

        public ICommand MenuItemClickCommand { get; set; }

        private void MenuItemClick(object param)
        {
            var rightPanelSwitch = new RightPanelSwitch { panelName = param.ToString(), viewModel = this };
            AppActions.DispatchInvoke(rightPanelSwitch.ApplyRightPanel);
        }

        public ICommand BackwardPage { get; set; }
        public ICommand SyncCommand { get; set; }

        public ICommand GoToReadingTabCommand { get; set; }
        public ICommand GoToDownloadedTabCommand { get; set; }
        public ICommand GoToReadenTabCommand { get; set; }
        public ICommand GoToToBeReadenTabCommand { get; set; }
        public ICommand GoToAllBooksTabCommand { get; set; }

        public ICommand ShowSharerCommand { get; set; }
        public ICommand CloseSharerCommand { get; set; }

        public bool ShowSyncInProcess
        {
            get => _showSyncInProcess;
            set
            {
                _showSyncInProcess = value;
                RaisePropertyChanged();
            }
        }

        #region End of File
        private void ISyncManager_SyncStarted()
        {
            ShowSyncInProcess = true;
        }

        private void ISyncManager_SyncFailed()
        {
            ShowSyncInProcess = false;
        }

        private void ISyncManager_BooksSynced()
        {
            ShowSyncInProcess = false;
            var page = PageManager.CurrentPage as RetriableContainer;
            if (page != null && page.Retriable.SyncSensitive)
                AppActions.DispatchInvoke(page.RunRetry);
        }

        private void ISyncManager_AllSynced()
        {
            ShowSyncInProcess = false;
        }

        private void ISyncManager_CreditSynced()
        {
            ShowSyncInProcess = false;
        }

        private void IWorkContext_CurrencyChanged(string currencySign)
        {
            ShowRiali = currencySign == "TOMAN";
        }

        private void IWorkContext_TotalBooksChanged(int newTotal)
        {
            BooksTillNow = $"{newTotal} اثر تا این لحظه";
        }
        #endregion

        public void ShowSharer(object prm)
        {
            MainShell.Confirm("salam");
        }

        public void CloseSharer(object prm)
        {
            AppActions.CloseConfirmWindows(this);
        }

        internal sealed class RightPanelSwitch
        {
            public string panelName;
            public MainWindowViewModel viewModel;

            internal void ApplyRightPanel()
            {
                var mainWindow = viewModel.mainWindow;

                if (AppActions.IsRightPanelOpen(viewModel, mainWindow.rightPanelsWrapper) && viewModel.activeRightPanel == panelName)
                {
                    viewModel.hideRightMenuStoryboard.Begin(mainWindow.rightPanelsWrapper);
                }
                else if (!AppActions.IsRightPanelOpen(viewModel, mainWindow.rightPanelsWrapper))
                {
                    mainWindow.RightPanelTransitionControl.Tag = panelName;
                    viewModel.showRightMenuStoryboard.Begin(mainWindow.rightPanelsWrapper);
                }

                switch (panelName)
                {
                    case "ClosePanel":
                    case "FullProfile":
                        viewModel.hideRightMenuStoryboard.Begin(mainWindow.rightPanelsWrapper);
                        viewModel.activeRightPanel = "";
                        break;
                    case "Category":
                        mainWindow.RightPanelTransitionControl.Content = new RetriableContainer(new CategoryListViewUserControl(), false);
                        viewModel.activeRightPanel = panelName;
                        AppActions.PublishEvent(TrackingEvents.SideBarLinks, TrackingEvents.NavigationTargets.Category, "button");
                        break;
                    case "Profile":
                        mainWindow.RightPanelTransitionControl.Content = new RightMenuProfileUserControl { DataContext = viewModel.rightMenuProfileViewModel };
                        viewModel.activeRightPanel = panelName;
                        AppActions.PublishEvent(TrackingEvents.SideBarLinks, TrackingEvents.NavigationTargets.Profile, "button");
                        break;
                    case "Reading":
                        mainWindow.RightPanelTransitionControl.Content = new ReadingRightPanelUserControl();
                        viewModel.activeRightPanel = panelName;
                        AppActions.PublishEvent(TrackingEvents.SideBarLinks, TrackingEvents.NavigationTargets.Reading, "button");
                        break;
                    case "Download":
                        mainWindow.RightPanelTransitionControl.Content = new RightPanelDownloadingUserControl();
                        viewModel.activeRightPanel = panelName;
                        AppActions.PublishEvent(TrackingEvents.SideBarLinks, TrackingEvents.NavigationTargets.Download, "button");
                        break;
                }
            }
        }
    }
}
namespace Elsaria.Wpf.ListInfos
{
    using Elsaria.Core;
    using Elsaria.Core.Infrastructure.DependencyManagement;

    internal sealed class DependencyRegistrar : IDependencyRegistrar
    {
        public void RegisterServices(IContainerBuilder dependencyManager, ITypeFinder finder)
        {
            dependencyManager.RegisterMappedInstance<IWorkContext, WorkContext>(AppActions.PerLifetimeScope());
            dependencyManager.RegisterMappedInstance<IPageManager, PageManager>(AppActions.PerLifetimeScope());
            dependencyManager.RegisterMappedInstance<IContentProvider, DownloadManager>(AppActions.PerLifetimeScope());
            dependencyManager.RegisterMappedInstance<IMessenger, DialogService>(AppActions.PerLifetimeScope());
            dependencyManager.RegisterMappedInstance<IToastService, WindowTracker>(AppActions.PerLifetimeScope());
            dependencyManager.RegisterMappedInstance<INotifier, NamedPipeNotifier>(AppActions.PerLifetimeScope());
            dependencyManager.RegisterMappedInstance<IBookReader, ReaderManager>(AppActions.PerLifetimeScope());
            dependencyManager.RegisterMappedInstance<IBookSyncService, SyncNotifier>(AppActions.PerLifetimeScope());
        }

        public int Order => 3;
    }
}

using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Api.Device;
using Api.Methods;
using Api.RequestKeys;
using App.BookDetail;
using App.Publishing;
using App.Remote;
using Commanding;
using Elsaria.Wpf;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using Factories;
using MahApps.Metro.Controls;
using Navigation;
using Paths;

namespace AppServices
{
    public static partial class AppActions
    {
        private static readonly HttpClient httpClient = new HttpClient();

        private static RetriableContainer vitrinPage;

        /// <summary>
        /// Runs the action on the UI thread: at once when already there, otherwise waiting for it unless async.
        /// </summary>
        public static void DispatchInvoke(Action action, bool async = false, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            Dispatcher dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else if (async)
                dispatcher.BeginInvoke(action, priority);
            else
                dispatcher.Invoke(action, priority);
        }

        /// <summary>
        /// Builds the page of the given type and shows it in the main window; the reader opens in its own window.
        /// </summary>
        public static void GotoPage(PageTypes page, object param = null, string prevPage = "")
        {
            DispatchInvoke(() =>
            {
                UserControl view;
                switch (page)
                {
                    case PageTypes.Vitrin:
                        view = vitrinPage ?? (vitrinPage = new RetriableContainer(new VitrinUserControl(), true));
                        break;
                    case PageTypes.BookOverview:
                        view = new BookOverviewUserControl(Convert.ToInt32(param));
                        break;
                    case PageTypes.Comments:
                        view = new AllCommentsUserControl(param);
                        break;
                    case PageTypes.Search:
                        view = BookList(BookListTypes.Search, param, prevPage);
                        break;
                    case PageTypes.SearchInLibrary:
                        view = BookList(BookListTypes.SearchInLibrary, param, prevPage);
                        break;
                    case PageTypes.Category:
                        view = BookList(BookListTypes.Category, param, prevPage);
                        break;
                    case PageTypes.AuthorBooks:
                        view = BookList(BookListTypes.AuthorBooks, param, prevPage);
                        break;
                    case PageTypes.PublisherBooks:
                        view = BookList(BookListTypes.PublisherBooks, param, prevPage);
                        break;
                    case PageTypes.AlsoBoughtBooks:
                        view = BookList(BookListTypes.AlsoBoughtBooks, param, prevPage);
                        break;
                    case PageTypes.LibraryAll:
                        view = BookList(BookListTypes.Library_AllBooks, param, prevPage);
                        break;
                    case PageTypes.LibraryReading:
                        view = BookList(BookListTypes.Library_Reading, param, prevPage);
                        break;
                    case PageTypes.LibraryRead:
                        view = BookList(BookListTypes.Library_Read, param, prevPage);
                        break;
                    case PageTypes.LibraryDownloaded:
                        view = BookList(BookListTypes.Library_Downloaded, param, prevPage);
                        break;
                    case PageTypes.LibraryFavorites:
                        view = BookList(BookListTypes.Library_Favorite, param, prevPage);
                        break;
                    case PageTypes.Cart:
                        view = new CartUserControl();
                        break;
                    case PageTypes.Profile:
                        view = new ProfilePageUserControl();
                        break;
                    case PageTypes.Url:
                        view = new WebBrowserUserControl(Convert.ToString(param), prevPage);
                        break;
                    case PageTypes.Reader:
                        ServiceLocator.Current.ResolveRequired<IBookReader>().OpenBook(Convert.ToInt32(param));
                        return;
                    default:
                        return;
                }
                var retriable = view as IRetriable;
                if (retriable != null)
                    view = new RetriableContainer(retriable, true);

                IPageManager pageManager = ServiceLocator.Current.ResolveRequired<IPageManager>();
                pageManager.PushPage(view);
                if (page >= PageTypes.LibraryAll && page <= PageTypes.LibraryFavorites)
                {
                    ViewSettings settings = pageManager.CurrentPageSettings;
                    settings.ShowLibraryTabs = true;
                    settings.SearchInLibrary = true;
                    settings.ShowSyncButton = true;
                    settings.LibraryAllSelected = page == PageTypes.LibraryAll;
                    settings.LibraryReadingSelected = page == PageTypes.LibraryReading;
                    settings.LibraryReadSelected = page == PageTypes.LibraryRead;
                    settings.LibraryDownloadedsSelected = page == PageTypes.LibraryDownloaded;
                    settings.LibraryFavoritesSelected = page == PageTypes.LibraryFavorites;
                }
            });
        }

        private static UserControl BookList(BookListTypes listType, object param, string title)
        {
            return new GridViewUserControl(new GridViewUserControl.GridValueObject { ListType = listType, Parameter = param, Title = title });
        }

        /// <summary>
        /// Navigates by a page name held as text (a popup's or banner's action); a name that is no page type opens the target as an address.
        /// </summary>
        public static void TriggerAction(string action, object target, string title)
        {
            PageTypes page;
            if (Enum.TryParse(action, true, out page))
                GotoPage(page, target, title);
            else
                GotoPage(PageTypes.Url, target, title);
        }

        /// <summary>
        /// Runs the action; a failure is logged and, when showError is set, shown as an error toast with its details.
        /// </summary>
        internal static OperationResult RunPreventingException(Action action, bool showError, string errorMessage)
        {
            try
            {
                action();
                return new OperationResult { Result = true };
            }
            catch (Exception ex)
            {
                LogException(false, ex.ToString());
                if (showError)
                    ServiceLocator.Current.ResolveRequired<IMessenger>().ShowToastError(errorMessage, ex.ToString());
                return new OperationResult { Result = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Writes the error to the log file under the app folder.
        /// </summary>
        public static void LogException(bool isFatal, string details)
        {
            try
            {
                File.AppendAllText(Path.Combine(StoragePaths.MasterFolder, "errors.log"), $"{DateTime.Now:u}{(isFatal ? " fatal" : "")}\r\n{details}\r\n\r\n");
            }
            catch
            {
                // logging never throws
            }
        }

        public static void PublishEvent(string category, string action, string label)
        {
            TrackEvent(category, action, label, 0);
        }

        /// <summary>
        /// Sends an analytics event hit without waiting for it.
        /// </summary>
        public static void TrackEvent(string category, string action, string label, int value)
        {
            SendTrackingHitAsync(() => BuildTrackingHitUrl("event") + "&ec=" + (category ?? "").UrlEncode() + "&ea=" + (action ?? "").UrlEncode()
                + "&el=" + (label ?? "").UrlEncode() + "&ev=" + value);
        }

        private static void SendTrackingHitAsync(Func<string> buildUrl)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    SendTrackingHit(buildUrl());
                }
                catch
                {
                    // tracking never interrupts the caller
                }
            });
        }

        /// <summary>
        /// Builds an analytics hit address of the given hit type with the client, screen and app fields.
        /// </summary>
        internal static string BuildTrackingHitUrl(string hitType)
        {
            string query = string.Format(TrackingService.TrackingPayloadFormat, TrackingService.AnalyticsPropertyId, hitType, TrackingService.ApplicationName.UrlEncode())
                + "&cid=" + TrackingService.ClientId.UrlEncode()
                + "&sr=" + TrackingService.ScreenResolution.Width + "x" + TrackingService.ScreenResolution.Height
                + "&ul=" + (TrackingService.Language ?? "").UrlEncode()
                + "&av=" + (TrackingService.AppVersion ?? "").UrlEncode()
                + "&cd1=" + (TrackingService.Manufacturer ?? "").UrlEncode();
            if (!string.IsNullOrEmpty(TrackingService.ScreenName))
                query += "&cd=" + TrackingService.ScreenName.UrlEncode();
            if (!string.IsNullOrEmpty(TrackingService.UserName))
                query += "&uid=" + TrackingService.UserName.UrlEncode();
            return TrackingService.AnalyticsEndpoint + "?" + query;
        }

        /// <summary>
        /// Sends an analytics hit; a failed request throws.
        /// </summary>
        internal static void SendTrackingHit(string url)
        {
            httpClient.GetAsync(url).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Asks the user to log in; a non-empty message is shown first.
        /// </summary>
        public static void ShowLoginPage(string message, ViewModelBase viewModel)
        {
            if (!string.IsNullOrEmpty(message))
                viewModel.MainShell.ShowToastMessage(message);
            viewModel.MainShell.ShowLogin();
        }

        public static void ShowStatusMessage(ViewModelBase viewModel, string message)
        {
            viewModel.MainShell.ShowToastMessage(message);
        }

        /// <summary>
        /// Shows the share buttons for the address and text in a small window over the main window.
        /// </summary>
        public static void ShareOnSocialNetworks(string title, string url, string text)
        {
            DispatchInvoke(() => new MetroWindow
            {
                Title = title,
                Content = new ShareUserControl(url, text, title),
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                Owner = Elsaria.Wpf.App.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.Show());
        }

        /// <summary>
        /// The settings of the page on screen: read from the hosted retriable's view model for a RetriableContainer.
        /// </summary>
        internal static ViewSettings GetPageSettings(UserControl page, PageManager pageManager)
        {
            var container = page as RetriableContainer;
            if (container == null)
                return (page?.DataContext as ViewModelBase)?.PageSettings;
            var loader = new PageManager.PageSettingsLoader { Holder = new PageManager.RetriableHolder { RetriableContainer = container } };
            DispatchInvoke(loader.LoadSettings);
            return loader.PageSettings;
        }

        /// <summary>
        /// The right panel is open while the show storyboard holds the wrapper wider than zero.
        /// </summary>
        internal static bool IsRightPanelOpen(MainWindowViewModel viewModel, FrameworkElement rightPanelsWrapper)
        {
            return rightPanelsWrapper.Width > 0;
        }

        internal static void OpenSidebar(MainWindowViewModel viewModel, SidebarType sidebar)
        {
            if (!IsRightPanelOpen(viewModel, viewModel.mainWindow.rightPanelsWrapper) || viewModel.activeRightPanel != sidebar.ToString())
                new MainWindowViewModel.RightPanelSwitch { panelName = sidebar.ToString(), viewModel = viewModel }.ApplyRightPanel();
        }

        internal static void CloseSidebar(MainWindowViewModel viewModel, SidebarType sidebar)
        {
            if (IsRightPanelOpen(viewModel, viewModel.mainWindow.rightPanelsWrapper) && viewModel.activeRightPanel == sidebar.ToString())
                new MainWindowViewModel.RightPanelSwitch { panelName = "ClosePanel", viewModel = viewModel }.ApplyRightPanel();
        }

        public static void CollapseSidebar(SidebarType sidebar)
        {
            DispatchInvoke(new SidebarCommands.SidebarHideHandler { SidebarType = sidebar }.HideSidebar, true);
        }

        /// <summary>
        /// Closes the confirm windows the sharer opened.
        /// </summary>
        internal static void CloseConfirmWindows(MainWindowViewModel viewModel)
        {
            foreach (ConfirmWindow window in Application.Current.Windows.OfType<ConfirmWindow>().ToList())
                window.Close();
        }

        /// <summary>
        /// Background start once the window shows: the waiting page while a session from the server is published to its consumers, then the storefront.
        /// </summary>
        public static void StartInBackground()
        {
            DispatchInvoke(ServiceLocator.Current.ResolveRequired<IPageManager>().ShowWaiting);
            RunPreventingException(StartSession, false, "");
            GotoPage(PageTypes.Vitrin);
        }

        public static string GetManufacturer()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT Manufacturer FROM Win32_ComputerSystem"))
                    return searcher.Get().Cast<ManagementObject>().Select(o => Convert.ToString(o["Manufacturer"])).FirstOrDefault() ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Loads the analytics client id kept in the app folder, creating it on the first run.
        /// </summary>
        public static void LoadClientId()
        {
            string path = Path.Combine(StoragePaths.MasterFolder, "client.id");
            if (!File.Exists(path))
                File.WriteAllText(path, Guid.NewGuid().ToString());
            TrackingService.ClientId = File.ReadAllText(path).Trim();
        }

        /// <summary>
        /// Deletes the TLS key log the browser writes when SSLKEYLOGFILE is set; called after the browser shuts down.
        /// </summary>
        public static void CleanSSLKeys()
        {
            string keyLogFile = Environment.GetEnvironmentVariable("SSLKEYLOGFILE");
            if (!string.IsNullOrEmpty(keyLogFile) && File.Exists(keyLogFile))
                File.Delete(keyLogFile);
        }
    }
}

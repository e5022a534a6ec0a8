/*
 * Hosts a PDF reader window for one local book around a MoonPdfPanel. The constructor resolves the
 * book, setting and work-context services, wires the panel's events and sets the reading
 * direction; the file is opened once the window has loaded. When the panel reports the PDF loaded,
 * the window sets the title and fit-to-height zoom, sizes the page slider, restores the view type
 * and night mode from a "BookView:n|NightMode:b" string, then jumps to the book's saved page. The
 * slider, page text box and panel keep each other in sync, with guards that stop one change
 * echoing back as a second navigation. SetButtonsStates is the shared refresh after each view or
 * mode change, and closing the window writes the settings and current page back through the
 * services.
 */
using Elsaria.Core.Domain;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using MoonPdfLib;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Elsaria.Core;
using App.Messaging;
using App.Publishing;
using AppServices;
using Commanding;
using Stores;

namespace Elsaria.Wpf.Reader.PdfViewer
{
    public sealed partial class PdfMainWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so one value is shared by every window instance; UpdateTitle fills it lazily
        /// from the current store the first time a PDF loads.
        /// </summary>
        private static string _appName;
        public event PropertyChangedEventHandler PropertyChanged;
        private readonly string _filePath;
        private readonly LocalBook _book;
        /// <summary>
        /// Used twice: passed to OpenFile directly, and returned to the panel if it raises
        /// PasswordRequired.
        /// </summary>
        private readonly string _password;
        private readonly string _title;
        /// <summary>
        /// When true, SetDirection flips GrdMain to right-to-left and passes the same flag to the
        /// panel.
        /// </summary>
        public readonly bool Rtl;

        public IBookService _bookService;
        public ISettingService _settingService;
        public IWorkContext _WorkContext;

        /// <summary>
        /// Window-relative position of the last mouse press; moonPdfPanel_MouseUp compares against
        /// it to tell a plain click from a drag.
        /// </summary>
        private Point _mouseDownPoint;

        /// <summary>
        /// Services are resolved before InitializeComponent, but the event wiring and SetDirection
        /// must come after it, because they touch moonPdfPanel and GrdMain, which exist only once
        /// the XAML is loaded.
        /// </summary>
        public PdfMainWindow(LocalBook book,string filePath, string password, bool rtl = false)
        {
            _book = book;
            _password = password;
            _title = book.Title;
            Rtl = rtl;
            _filePath = filePath;
            _bookService = ServiceLocator.Current.ResolveRequired<IBookService>();
            _settingService = ServiceLocator.Current.ResolveRequired<ISettingService>();
            _WorkContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            InitializeComponent();

            // The view model receives the window itself, so it can reach members such as
            // MoonPdfPanel and IsPdfLoaded.
            DataContext = new PdfMainViewModel(this);
            moonPdfPanel.ViewTypeChanged += moonPdfPanel_ViewTypeChanged;
            moonPdfPanel.ZoomTypeChanged += moonPdfPanel_ZoomTypeChanged;
            moonPdfPanel.PdfLoaded += moonPdfPanel_PdfLoaded;
            moonPdfPanel.PasswordRequired += moonPdfPanel_PasswordRequired;
            moonPdfPanel.CurrentPageChanged += MoonPdfPanel_CurrentPageChanged;
            moonPdfPanel.NightModeChanged += MoonPdfPanel_NightModeChanged;
            SetDirection();

            UpdateZoomMenuItems();
            UpdateViewTypeItems();

            // Opening the file is deferred to Loaded so it happens after the window and its
            // controls are fully set up.
            Loaded += PdfMainWindow_Loaded;
            PreviewKeyDown += OnPreviewKeyDown;
            // The icon is a pack URI built from the store name, so a matching PNG must exist under
            // Images/Icons for the constructor to succeed.
            Icon = new BitmapImage(new Uri($"pack://application:,,,/Images/Icons/{ StoreProvider.CurrentStore.StoreName }.png"));
        }



        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Exact equality means only Control on its own matches; Ctrl+Shift or Ctrl+Alt fall
            // through with no action.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                switch (e.Key)
                {
                    case Key.OemMinus:
                        ZoomOut();
                        break;
                    case Key.OemPlus:
                        ZoomIn();
                        break;
                    case Key.G:
                        // Focusable is set first because Keyboard.Focus only moves focus to a
                        // focusable element.
                        TxtPageNumber.Focusable = true;
                        Keyboard.Focus(TxtPageNumber);
                        break;
                }
            }

        }


        private void MoonPdfPanel_NightModeChanged(object sender, EventArgs e)
        {
            SetStylesBaseOnDayModeSetting();
        }
        /// <summary>
        /// Picks one of two palettes from the panel's NightMode and sets DayMode to match, so
        /// bindings and later SetButtonsStates calls see the same mode. The window button styles
        /// are cast straight from application resources by key, so each key named here must be
        /// defined.
        /// </summary>
        private void SetStylesBaseOnDayModeSetting()
        {
            if (moonPdfPanel.NightMode)
            {
                DayMode = false;
                GrdContainer.Background = new SolidColorBrush(Colors.Black);
                TxtPageNumber.Background = new SolidColorBrush(Colors.Black);
                TxtPageNumber.Foreground = new SolidColorBrush(Colors.White);
                LblPageCount.Foreground = new SolidColorBrush(Colors.White);
                GrdTop.Background = new SolidColorBrush(Colors.Black);
                ZoomMenu.Background = new SolidColorBrush(Colors.Black);
                WindowButtonCommands.DarkMinButtonStyle = (Style)Application.Current.Resources["WindowsMinBlackStyle"];
                WindowButtonCommands.LightMinButtonStyle = (Style)Application.Current.Resources["WindowsMinBlackStyle"];
                WindowButtonCommands.DarkMaxButtonStyle = (Style)Application.Current.Resources["WindowsMaxBlackStyle"];
                WindowButtonCommands.LightMaxButtonStyle = (Style)Application.Current.Resources["WindowsMaxBlackStyle"];
                WindowButtonCommands.DarkCloseButtonStyle = (Style)Application.Current.Resources["WindowsCloseBlackStyle"];
                WindowButtonCommands.LightCloseButtonStyle = (Style)Application.Current.Resources["WindowsCloseBlackStyle"];
                RightPanelBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(179, 179, 179));
                RightPanelZoomBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(179, 179, 179));
                CurrentZoomLevelTextBlock.Foreground = new SolidColorBrush(Color.FromRgb(179, 179, 179));
                WindowTitleBrush = new SolidColorBrush(Color.FromRgb(30, 30, 30));
            }
            else
            {
                DayMode = true;
                GrdContainer.Background = new SolidColorBrush(Colors.White);
                TxtPageNumber.Background = new SolidColorBrush(Colors.White);
                TxtPageNumber.Foreground = new SolidColorBrush(Colors.Black);
                LblPageCount.Foreground = new SolidColorBrush(Colors.Black);
                GrdTop.Background = new SolidColorBrush(Colors.White);
                ZoomMenu.Background = new SolidColorBrush(Colors.White);
                WindowButtonCommands.DarkMinButtonStyle = (Style)Application.Current.Resources["WindowsMinWhiteStyle"];
                WindowButtonCommands.LightMinButtonStyle = (Style)Application.Current.Resources["WindowsMinWhiteStyle"];
                WindowButtonCommands.DarkMaxButtonStyle = (Style)Application.Current.Resources["WindowsMaxWhiteStyle"];
                WindowButtonCommands.LightMaxButtonStyle = (Style)Application.Current.Resources["WindowsMaxWhiteStyle"];
                WindowButtonCommands.DarkCloseButtonStyle = (Style)Application.Current.Resources["WindowsCloseWhiteStyle"];
                WindowButtonCommands.LightCloseButtonStyle = (Style)Application.Current.Resources["WindowsCloseWhiteStyle"];
                RightPanelBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                RightPanelZoomBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                CurrentZoomLevelTextBlock.Foreground = new SolidColorBrush(Color.FromRgb(128, 128, 128));
                WindowTitleBrush = new SolidColorBrush(Color.FromRgb(249, 249, 249));
            }
        }
        private void MoonPdfPanel_CurrentPageChanged(object sender, EventArgs e)
        {
            var currentPage = this.moonPdfPanel.GetCurrentPageNumber();
            // Comparing before assigning stops a loop: setting the slider fires
            // sldPages_ValueChanged, which in turn only calls GotoPage when the panel is on a
            // different page.
            if ((int)SldPages.Value != currentPage)
            {
                SldPages.Value = currentPage;
                // The text box update is queued at Background priority rather than run inline.
                AppActions.DispatchInvoke(() =>
                {
                    this.TxtPageNumber.Text = currentPage.ToString();
                }, false, DispatcherPriority.Background);
            }
        }
        /// <summary>
        /// Starts true, so day-mode buttons show until LoadSettings or the panel says otherwise;
        /// the setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        private bool _dayMode = true;
        public bool DayMode
        {
            get => _dayMode;
            set
            {
                _dayMode = value;
                OnPropertyChanged("DayMode");
            }
        }


        private void moonPdfPanel_PasswordRequired(object sender, PasswordRequiredEventArgs e)
        {
            e.Password = this._password;
        }

        private void PdfMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Paths of length 0 or 1, or missing files, are skipped silently and the window stays
            // empty; open failures are shown in a message box instead of propagating.
            if (this._filePath.Length > 1 && File.Exists(this._filePath))
            {
                try
                {
                    this.moonPdfPanel.OpenFile(this._filePath, this._password);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        string.Format("An error occured: {0}", ex.Message)
                        );
                }
            }
        }

        private void moonPdfPanel_ZoomTypeChanged(object sender, EventArgs e)
        {
            UpdateZoomMenuItems();
        }

        private void UpdateZoomMenuItems()
        {
        }

        private void moonPdfPanel_ViewTypeChanged(object sender, EventArgs e)
        {
            UpdateViewTypeItems();
        }

        private void UpdateViewTypeItems()
        {
        }
        /// <summary>
        /// Gives other types in the assembly, such as the view model, access to the panel from the
        /// XAML.
        /// </summary>
        internal MoonPdfPanel MoonPdfPanel => moonPdfPanel;

        private void UpdateTitle()
        {
            if (_appName == null)
                _appName = StoreProvider.CurrentStore.StoreFarsiName;
            // Produces "<book title> - <app name>", e.g. "History - Reader".
            Title = string.Format("{0} - {1}", _title, _appName);
        }

        private void sldPages_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast truncates, so a slider value of 12.7 navigates to page 12.
            var page = (int)e.NewValue;
            if (moonPdfPanel.GetCurrentPageNumber() != page)
                moonPdfPanel.GotoPage(page);
            TxtPageNumber.Text = page.ToString();
        }

        private void LoadLastPosition()
        {
            int page;
            // Falls back to page 1 when ReadPosition is not an integer or is out of range; for a
            // 200-page book, "0", "250" and "abc" all give page 1.
            if (!int.TryParse(_book.ReadPosition, out page) || page < 1 || page > moonPdfPanel.TotalPages)
                page = 1;
            moonPdfPanel.GotoPage(page);
            // The panel is already on the page by now, so the slider's ValueChanged handler sees a
            // match and does not navigate again.
            SldPages.Value = page;
            TxtPageNumber.Text = page.ToString();
        }
        /// <summary>
        /// Order matters: the slider Maximum is set before any value is assigned, because WPF
        /// clamps Value to Maximum. The ValueChanged handler is attached only here, so it never
        /// fires before a document exists. Settings are restored before the page jump so the jump
        /// happens under the restored view type.
        /// </summary>
        private void moonPdfPanel_PdfLoaded(object sender, EventArgs e)
        {
            UpdateTitle();
            
            moonPdfPanel.ZoomToHeight();
            SetButtonsStates();
            SldPages.Maximum = moonPdfPanel.TotalPages;
            LblPageCount.Text = " / " + moonPdfPanel.TotalPages;
            SldPages.ValueChanged += sldPages_ValueChanged;
            LoadSettings();
            LoadLastPosition();
            SldPages.Focus();
        }

        /// <summary>
        /// Expects "BookView:&lt;int&gt;|NightMode:&lt;bool&gt;", e.g. "BookView:1|NightMode:True":
        /// the text after the first colon becomes the ViewType and the text after the second is
        /// parsed by Convert.ToBoolean. A null or empty string leaves the panel's defaults.
        /// </summary>
        private void LoadSettings()
        {
            var setting = _WorkContext.LocalData.PdfReaderSettings;
            if (!string.IsNullOrEmpty(setting))
            {
                var bookView = setting.Split('|')[0].Split(':')[1];
                var bookViewInt = Convert.ToInt32(bookView);
                moonPdfPanel.ViewType = (ViewType)bookViewInt;
                var nightMode = setting.Split('|')[1].Split(':')[1];
                var nightModeBool = Convert.ToBoolean(nightMode);
                moonPdfPanel.SetNightMode(nightModeBool);
                DayMode = !nightModeBool;
                SetButtonsStates();
            }
        }
        private void SaveSettings()
        {
            // Writes the same layout LoadSettings reads; the bool is formatted as "True" or
            // "False", which Convert.ToBoolean accepts back.
            var setting = string.Format("BookView:{0}|NightMode:{1}", (int)moonPdfPanel.ViewType, moonPdfPanel.NightMode);
            // Updates the in-memory copy that LoadSettings reads and persists it through the
            // setting service, so the next window opened in this run and later runs both see it.
            _WorkContext.LocalData.PdfReaderSettings = setting;
            _settingService.SaveSetting(SettingType.PdfReaderSettings, setting);
        }

        private void SaveLastPosition()
        {
            // The page is stored as a string, which LoadLastPosition parses back with
            // int.TryParse.
            this._book.ReadPosition = this.moonPdfPanel.GetCurrentPageNumber().ToString();
            this._bookService.UpdateBook(_book,true);
        }

        private void SetDirection()
        {
            GrdMain.FlowDirection = Rtl ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            this.moonPdfPanel.Rtl = this.Rtl;
        }

        internal bool IsPdfLoaded()
        {
            // Treats the document as loaded whenever the panel has a current source.
            return moonPdfPanel.CurrentSource != null;
        }

        internal void OnFullscreenChanged(bool isFullscreen)
        {
        }

        private void MoonPdfPanel_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Recorded in window coordinates, the same frame moonPdfPanel_MouseUp uses.
            this._mouseDownPoint = e.GetPosition(this); ;
        }

        /// <summary>
        /// Looks up a Storyboard in the window's resources by key and starts it on the given
        /// element, through Dispatcher.Invoke so the animation starts on the UI thread.
        /// </summary>
        private void ShowHideMenu(string Storyboard, FrameworkElement pnl)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                Storyboard sb = this.Resources[Storyboard] as Storyboard;
                sb.Begin(pnl);
            }));
        }

        private void SetZoomState()
        {
            // Reapplies the fit for the two fit modes, e.g. after a view-type change; any other
            // zoom type keeps its current zoom.
            switch (moonPdfPanel.ZoomType)
            {
                case ZoomType.FitToHeight:
                    moonPdfPanel.ZoomToHeight();
                    break;
                case ZoomType.FitToWidth:
                    moonPdfPanel.ZoomToWidth();
                    break;
            }
            // The zoom factor is shown as a rounded percentage, e.g. 0.856 becomes "86%".
            this.CurrentZoomLevelTextBlock.Text = $"{moonPdfPanel.CurrentZoom * 100:0}%";
        }

        /// <summary>
        /// Each Day/Night button pair shows exactly one member, chosen by DayMode. The view-type
        /// buttons hide whichever button matches the current view, so in single-page day mode only
        /// BtnBookViewDay is visible. SetStylesBaseOnDayModeSetting runs last and sets DayMode from
        /// the panel's NightMode.
        /// </summary>
        private void SetButtonsStates()
        {
            BtnDayMode.Visibility = !moonPdfPanel.NightMode ? Visibility.Visible : Visibility.Collapsed;
            BtnNightMode.Visibility = moonPdfPanel.NightMode ? Visibility.Visible : Visibility.Collapsed;
            BtnSinglePageViewDay.Visibility = moonPdfPanel.ViewType == ViewType.SinglePage || !DayMode ? Visibility.Collapsed : Visibility.Visible;
            BtnSinglePageViewNight.Visibility = moonPdfPanel.ViewType == ViewType.SinglePage || DayMode ? Visibility.Collapsed : Visibility.Visible;
            BtnBookViewDay.Visibility = moonPdfPanel.ViewType == ViewType.BookView || !DayMode ? Visibility.Collapsed : Visibility.Visible;
            BtnBookViewNight.Visibility = moonPdfPanel.ViewType == ViewType.BookView || DayMode ? Visibility.Collapsed : Visibility.Visible;
            ZoomToWidthButtonDay.Visibility = DayMode ? Visibility.Visible : Visibility.Collapsed;
            ZoomToWidthButtonNight.Visibility = !DayMode ? Visibility.Visible : Visibility.Collapsed;
            ZoomToHeightButtonDay.Visibility = DayMode ? Visibility.Visible : Visibility.Collapsed;
            ZoomToHeightButtonNight.Visibility = !DayMode ? Visibility.Visible : Visibility.Collapsed;
            ZoomInButtonDay.Visibility = DayMode ? Visibility.Visible : Visibility.Collapsed;
            ZoomInButtonNight.Visibility = !DayMode ? Visibility.Visible : Visibility.Collapsed;
            ZoomOutButtonDay.Visibility = DayMode ? Visibility.Visible : Visibility.Collapsed;
            ZoomOutButtonNight.Visibility = !DayMode ? Visibility.Visible : Visibility.Collapsed;
            ShowZoomMenuButtonDay.Visibility = DayMode ? Visibility.Visible : Visibility.Collapsed;
            ShowZoomMenuButtonNight.Visibility = !DayMode ? Visibility.Visible : Visibility.Collapsed;
            BtnNextDay.Visibility = DayMode ? Visibility.Visible : Visibility.Collapsed;
            BtnNextNight.Visibility = !DayMode ? Visibility.Visible : Visibility.Collapsed;
            BtnPreviousDay.Visibility = DayMode ? Visibility.Visible : Visibility.Collapsed;
            BtnPreviousNight.Visibility = !DayMode ? Visibility.Visible : Visibility.Collapsed;
            // The slider steps two pages at a time in book view, since two pages are shown side by
            // side.
            SldPages.SmallChange = moonPdfPanel.ViewType == ViewType.SinglePage ? 1 : 2;
            SetZoomState();
            SetStylesBaseOnDayModeSetting();
        }

        private void BtnNightMode_OnClick(object sender, RoutedEventArgs e)
        {
            // The panel may also raise NightModeChanged, which reapplies the styles;
            // SetButtonsStates then refreshes the button visibility as well.
            moonPdfPanel.ToggleNightMode();
            SetButtonsStates();
        }

        private void BtnSinglePageView_OnClick(object sender, RoutedEventArgs e)
        {
            moonPdfPanel.ViewType = ViewType.SinglePage;
            SetButtonsStates();
        }

        private void BtnBookView_OnClick(object sender, RoutedEventArgs e)
        {
            moonPdfPanel.ViewType = ViewType.BookView;
            SetButtonsStates();
        }

        private void ZoomToHeightMenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            moonPdfPanel.ZoomToHeight();
            this.CurrentZoomLevelTextBlock.Text = $"{moonPdfPanel.CurrentZoom * 100:0}%";
        }

        private void ZoomToWidthMenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            moonPdfPanel.ZoomToWidth();
            this.CurrentZoomLevelTextBlock.Text = $"{moonPdfPanel.CurrentZoom * 100:0}%";
        }

        private void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;

            // The menu item's header text is read as a percentage, e.g. a header of "150" zooms to
            // 1.5; a header that is not numeric text makes double.Parse throw.
            var zoomLevel = double.Parse(menuItem.Header.ToString()) / 100;
            moonPdfPanel.Zoom(zoomLevel);
        }

        private void PdfMainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            // Both run on every close, including closes through BtnClose_OnClick, so view mode and
            // page are kept.
            SaveSettings();
            SaveLastPosition();
        }

        private void BtnPrevious_OnClick(object sender, RoutedEventArgs e)
        {
            moonPdfPanel.GotoPreviousPage();
        }

        private void BtnNext_OnClick(object sender, RoutedEventArgs e)
        {
            moonPdfPanel.GotoNextPage();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// True means the right panel is hidden and can be shown; AccessButton_OnClick clears it
        /// and CloseAccessButton_OnClick sets it again.
        /// </summary>
        bool _panelShow = true;
        bool _slideShow = true;
        private void AccessButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while the panel is already open, so the show animation never
            // restarts.
            if (_panelShow)
            {
                _panelShow = false;


                ShowHideMenu("SbShowRightMenu", PnlRightMenu);
            }
        }

        private void CloseAccessButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The zoom sub-panel is hidden first so it does not stay visible after its parent
            // panel slides away.
            if (_isZoomOpen)
            {
                _isZoomOpen = false;
                ShowHideMenu("SbHideZoomMenu", PnlZoomMenu);
            }
            _panelShow = true;
            ShowHideMenu("SbHideRightMenu", PnlRightMenu);
        }

        private void BtnZoom_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the button's context menu anchored to the button on mouse-up; marking it
            // handled stops the event going any further.
            BtnZoom.ContextMenu.PlacementTarget = BtnZoom;
            BtnZoom.ContextMenu.IsOpen = true;
            e.Handled = true;
        }

        private void moonPdfPanel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Closes the open right panel only when the mouse comes up exactly where it went down,
            // so dragging the document does not close it.
            if (!_panelShow && e.GetPosition(this) == _mouseDownPoint)
                CloseAccessButton_OnClick(sender, e);
        }

        [NotifyChanged]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }



        private void ZoomInButton_OnClick(object sender, RoutedEventArgs e)
        {
            ZoomIn();
        }

        /// <summary>
        /// Steps up the ladder 60, 80, 100, 120, 150, 200, 300 percent by finding which interval
        /// the current zoom is in; e.g. 0.9 is in (0.8, 1] and becomes 1.2, and 0.4 jumps to 0.8.
        /// Above 3 no branch matches and the zoom stays put. The label is set to the literal
        /// target, not read back from the panel.
        /// </summary>
        private void ZoomIn()
        {
            if (this.moonPdfPanel.CurrentZoom <= 0.6) //60%
            {
                this.moonPdfPanel.Zoom(0.8);
                this.CurrentZoomLevelTextBlock.Text = "80%";
            }
            else if (this.moonPdfPanel.CurrentZoom > 0.6 && this.moonPdfPanel.CurrentZoom <= 0.8)  //80%
            {
                this.moonPdfPanel.Zoom(1.0);
                this.CurrentZoomLevelTextBlock.Text = "100%";

            }
            else if (this.moonPdfPanel.CurrentZoom > 0.8 && this.moonPdfPanel.CurrentZoom <= 1) //100%
            {
                this.moonPdfPanel.Zoom(1.2);
                this.CurrentZoomLevelTextBlock.Text = "120%";
            }
            else if (this.moonPdfPanel.CurrentZoom > 1 && this.moonPdfPanel.CurrentZoom <= 1.2) //120%
            {
                this.moonPdfPanel.Zoom(1.5);
                this.CurrentZoomLevelTextBlock.Text = "150%";
            }
            else if (this.moonPdfPanel.CurrentZoom > 1.2 && this.moonPdfPanel.CurrentZoom <= 1.5)//150%
            {
                this.moonPdfPanel.Zoom(2);
                this.CurrentZoomLevelTextBlock.Text = "200%";
            }
            else if (this.moonPdfPanel.CurrentZoom > 1.5 && this.moonPdfPanel.CurrentZoom <= 2)//200%
            {
                this.moonPdfPanel.Zoom(3);
                this.CurrentZoomLevelTextBlock.Text = "300%";
            }
        }

        private void ZoomOutButton_OnClick(object sender, RoutedEventArgs e)
        {
            ZoomOut();
        }

        /// <summary>
        /// Steps down the same ladder; e.g. 1.3 is in [1.2, 1.5) and becomes 1.0, and exactly 3
        /// reaches the final branch and becomes 2. Below 0.8 no branch matches, so 60% is the
        /// floor.
        /// </summary>
        private void ZoomOut()
        {
            if (this.moonPdfPanel.CurrentZoom < 1 && this.moonPdfPanel.CurrentZoom >= 0.8)
            {
                this.moonPdfPanel.Zoom(0.6);
                this.CurrentZoomLevelTextBlock.Text = "60%";
            }

            else if (this.moonPdfPanel.CurrentZoom < 1.2 && this.moonPdfPanel.CurrentZoom >= 1)
            {
                this.moonPdfPanel.Zoom(0.8);
                this.CurrentZoomLevelTextBlock.Text = "80%";
            }
            else if (this.moonPdfPanel.CurrentZoom < 1.5 && this.moonPdfPanel.CurrentZoom >= 1.2)
            {
                this.moonPdfPanel.Zoom(1.0);
                this.CurrentZoomLevelTextBlock.Text = "100%";
            }
            else if (this.moonPdfPanel.CurrentZoom < 2 && this.moonPdfPanel.CurrentZoom >= 1.5)
            {
                this.moonPdfPanel.Zoom(1.2);
                this.CurrentZoomLevelTextBlock.Text = "120%";
            }
            else if (this.moonPdfPanel.CurrentZoom < 3 && this.moonPdfPanel.CurrentZoom >= 2)
            {
                this.moonPdfPanel.Zoom(1.5);
                this.CurrentZoomLevelTextBlock.Text = "150%";
            }
            else if (this.moonPdfPanel.CurrentZoom > 2 && this.moonPdfPanel.CurrentZoom <= 3)
            {
                this.moonPdfPanel.Zoom(2);
                this.CurrentZoomLevelTextBlock.Text = "200%";
            }
        }

        private static bool IsTextAllowed(string text)
        {
            // The pattern matches any run of characters other than digits and dots; text is
            // allowed when no such run exists, so an empty string passes.
            Regex regex = new Regex("[^0-9.]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }

        private void TxtPageNumber_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // A disallowed character makes the box fall back to the panel's current page, which
            // raises TextChanged again with allowed text.
            if (!IsTextAllowed(TxtPageNumber.Text))
                TxtPageNumber.Text = moonPdfPanel.GetCurrentPageNumber().ToString();
        }

        private void TxtPageNumber_OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            // Cancels pastes that carry no string data, or whose string holds a disallowed
            // character.
            if (!e.DataObject.GetDataPresent(typeof(string)) || !IsTextAllowed((string)e.DataObject.GetData(typeof(string))))
                e.CancelCommand();
        }

        private void TxtPageNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter commits; other keys pass through to the text box.
            if (e.Key != Key.Enter)
                return;
            int page;
            // A valid in-range page is applied through the slider, whose ValueChanged handler does
            // the navigation; anything else puts back the current page number.
            if (int.TryParse(TxtPageNumber.Text, out page) && page >= 1 && page <= moonPdfPanel.TotalPages)
                SldPages.Value = page;
            else
                TxtPageNumber.Text = moonPdfPanel.GetCurrentPageNumber().ToString();
            e.Handled = true;
        }

        /// <summary>
        /// Tracks whether the zoom sub-panel is shown; it flips after the animation starts, so the
        /// key picks the opposite of the current state.
        /// </summary>
        bool _isZoomOpen = false;
        private void ShowZoomMenuButton_OnClick(object sender, RoutedEventArgs e)
        {
            ShowHideMenu(_isZoomOpen ? "SbHideZoomMenu" : "SbShowZoomMenu", PnlZoomMenu); ;
            _isZoomOpen = !_isZoomOpen;
        }
    }
}

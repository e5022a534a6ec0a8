using System;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using System.Threading;
using AppServices;
using Commanding;
using Elsaria.Wpf.Infrastructure;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CefSharp;
using Stores;
using AssemblyMetadata;
using JetBrains.Annotations;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using App.Publishing;

namespace Elsaria.Wpf
{
    using System.Diagnostics;
    using Elsaria.Core;

    public sealed partial class App : Application, INotifyPropertyChanged
    {
        private string _appName;
        public string AppName 
        {
            get => _appName;
            set
            {
                _appName = value;
                OnPropertyChanged();
            }
        }

        public static MainWindow MainWindow;
        private Mutex _mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            AppName = StoreProvider.CurrentStore.StoreName;

            Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Controls.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Fonts.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"pack://application:,,,/Styles/{AppName.ToUpperInvariant()}Colors.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/Accents/Elsaria.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/BaseLight.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Controls.AnimatedSingleRowTabControl.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/Overwrites/TabControl.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/Overwrites/Controls.ProgressBar.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/Styles.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/ScrollBar.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/Overwrites/TreeView.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/Overwrites/BaseMetroDialog.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/Overwrites/Controls.RadioButton.xaml") });

            ShutdownMode = ShutdownMode.OnMainWindowClose;

            if (StartAsSingleInstance(e))
            {
                var screen = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                var size = screen.Size;

                TrackingService.ScreenResolution = new Size(size.Width, size.Height);
                TrackingService.Manufacturer = AppActions.GetManufacturer();
                TrackingService.Language = System.Globalization.CultureInfo.CurrentCulture.EnglishName;
                TrackingService.AppVersion = "2.0.2";
                TrackingService.ApplicationName = StoreProvider.CurrentStore.GoogleAnalyticsAppName;

                AppActions.LoadClientId();
                Task.Factory.StartNew(TrackingService.TimingTracker.TimingStartedHandler ?? (TrackingService.TimingTracker.TimingStartedHandler = TrackingService.TimingTracker.Instance.SendTimingStart));

                Thread.CurrentThread.CurrentCulture = new PersianCultureInfo();
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

                _ = ServiceLocator.Current;
            }
            else
            {
                Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Keeps one running instance: a second start hands its arguments to the first through the
        /// store's pipe and ends; the first listens on that pipe and comes to the front.
        /// </summary>
        private bool StartAsSingleInstance(StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            _mutex = new Mutex(true, $"{StoreProvider.CurrentStore.StoreName}mutex", out bool createdNew);
            if (!createdNew)
            {
                new NamedPipeNotifier().SendToPipe(string.Join(" ", e.Args));
                return false;
            }
            Task.Factory.StartNew(ListenToPipe, TaskCreationOptions.LongRunning);
            return true;
        }

        private void ListenToPipe()
        {
            while (true)
            {
                using (var server = new NamedPipeServerStream($"{StoreProvider.CurrentStore.StoreName}pipe", PipeDirection.In))
                {
                    server.WaitForConnection();
                    using (var reader = new StreamReader(server))
                        reader.ReadLine();
                }
                Dispatcher.Invoke(ExternalCommandHelper.FocusMe);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (Cef.IsInitialized)
                Cef.Shutdown();
            AppActions.CleanSSLKeys();
            (TrackingService.TimingTracker.TimingEndedHandler ?? (TrackingService.TimingTracker.TimingEndedHandler = TrackingService.TimingTracker.Instance.SendTimingEnd))();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                var exception = (Exception)e.ExceptionObject;
                var msg = "Unhadled domain exception:\n\n" + exception.Message;
                var details = msg + "\r\n\r\n" + exception.Data + "\r\n\r\n" + exception.StackTrace + "\r\n\r\n" + exception.InnerException + "\r\n\r\n" + exception.Source + "\r\n\r\n" + exception.ToString();
                AppActions.LogException(true, details);

                MessageBox.Show(msg , "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                try
                {
                    var msg = "Fatal exception happend inside UnhadledExceptionHandler: \n\n" + ex.Message;
                    var details = msg + "\r\n\r\n" + ex.Data + "\r\n\r\n" + ex.StackTrace + "\r\n\r\n" + ex.InnerException + "\r\n\r\n" + ex.Source + "\r\n\r\n" + ex.ToString();
                    AppActions.LogException(true, details);

                    MessageBox.Show(msg,"", MessageBoxButton.OK, MessageBoxImage.Error);    
                }
                catch
                {
                }
            }
        }

        public static class Fonts
        {
            public static string IranSansLight { get; set; } = "pack://application:,,,/Fonts/#IRANSans Light";
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

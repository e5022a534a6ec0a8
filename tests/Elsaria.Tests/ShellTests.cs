using System;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using App.Security.Keys;
using AppServices;
using Elsaria.Wpf;
using Stores;
using Xunit;

namespace Elsaria.Tests
{
    /// <summary>
    /// The shell's WPF-free rules. Navigation (GotoPage, TriggerAction), the back stack (PageManager) and the
    /// right panels build or hold WPF controls, and every analytics or error-log call reads TrackingService's
    /// WPF Size, so none of those can run here.
    /// </summary>
    public class ShellTests
    {
        [Fact]
        public void ASecondStartHandsItsArgumentsToTheRunningOneThroughTheStoresPipe()
        {
            using (var listener = new NamedPipeServerStream($"{StoreProvider.CurrentStore.StoreName}pipe", PipeDirection.In))
            {
                var received = Task.Run(() =>
                {
                    listener.WaitForConnection();
                    using (var reader = new StreamReader(listener))
                        return reader.ReadLine();
                });

                TestHost.Resolver.ResolveRequired<INotifier>().SendToPipe("--open 101");

                Assert.True(received.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal("--open 101", received.Result);
            }
        }

        [Fact]
        public void ExitDeletesTheTlsKeyLogTheBrowserWrote()
        {
            string keyLog = Path.Combine(Path.GetTempPath(), "elsaria-keylog-" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(keyLog, "CLIENT_RANDOM 00 00");
            Environment.SetEnvironmentVariable("SSLKEYLOGFILE", keyLog);
            try
            {
                AppActions.CleanSSLKeys();
            }
            finally
            {
                Environment.SetEnvironmentVariable("SSLKEYLOGFILE", null);
            }

            Assert.False(File.Exists(keyLog));
        }

        [Fact]
        public void TheCultureSetAtStartWritesDatesInThePersianCalendar()
        {
            CultureInfo culture = new PersianCultureInfo();

            Assert.Equal("1405/01/01", new DateTime(2026, 3, 21).ToString("yyyy/MM/dd", culture));
        }
    }
}

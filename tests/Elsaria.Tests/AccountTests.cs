using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using App.Messaging;
using App.Providers;
using App.Publishing;
using App.Remote;
using App.Subscriptions;
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf.UserControls;
using Factories;
using Paths;
using Xunit;

namespace Elsaria.Tests
{
    /// <summary>
    /// The tests that log in and out share the one local store and user, so they run alone, one at a time.
    /// </summary>
    [CollectionDefinition("Account", DisableParallelization = true)]
    public class AccountCollection
    {
    }

    internal static class Session
    {
        public static IResolver R => TestHost.Resolver;

        public static ILocalDataStore Local => R.ResolveRequired<IWorkContext>().LocalData;

        public static string SavedUser => R.ResolveRequired<IRepository<Setting>>().Find(SettingType.User)?.Value;

        public static void LogIn(string userName, string password)
        {
            new LoginUserControlViewModel { Username = userName, Password = password }.PerformLogin();
            Assert.Equal(userName, Local.User?.UserName);
        }

        public static string LogInNewUser()
        {
            string name = "user-" + Guid.NewGuid().ToString("N");
            R.ResolveRequired<IAccountService>().Register(name, "pw1");
            LogIn(name, "pw1");
            return name;
        }

        public static void LogOut() => R.ResolveRequired<IAccountService>().Logout();

        public static void Eventually(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(15), "timed out");
                Thread.Sleep(20);
            }
        }

        public static int Shown(string what)
        {
            lock (TestHost.Messenger.Shown)
                return TestHost.Messenger.Shown.Count(s => s == what);
        }
    }

    [Collection("Account")]
    public class AccountTests : IDisposable
    {
        private static readonly HttpClient http = new HttpClient();

        public AccountTests() => Session.LogOut();

        public void Dispose() => Session.LogOut();

        [Fact]
        public void LoginWithUserNameAndPasswordSavesTheUserWithItsCreditAndTellsTheBindings()
        {
            var changed = new List<string>();
            var workContext = (INotifyPropertyChanged)Session.R.ResolveRequired<IWorkContext>();
            PropertyChangedEventHandler handler = (s, e) => changed.Add(e.PropertyName);
            workContext.PropertyChanged += handler;
            int hidden = Session.Shown("HideLogin");

            new LoginUserControlViewModel { Username = "ali@example.com", Password = "secret1" }.LoginCommand.Execute(null);

            workContext.PropertyChanged -= handler;
            Assert.Equal(50000, Session.Local.User.Credit);
            Assert.True(Session.R.ResolveRequired<IWorkContext>().UserLoggedIn);
            Assert.Contains("UserLoggedIn", changed);
            Assert.Contains(Session.Local.User.UserDeviceToken, Session.SavedUser);
            Assert.Equal(hidden + 1, Session.Shown("HideLogin"));
        }

        [Fact]
        public void ARefusedPasswordLeavesTheUserLoggedOutAndSaysSo()
        {
            int errors = Session.Shown("ToastError: ورود انجام نشد.");
            var login = new LoginUserControlViewModel { Username = "ali@example.com", Password = "wrong" };

            login.LoginCommand.Execute(null);

            Assert.Null(Session.Local.User);
            Assert.False(login.InProcess);
            Assert.Equal(errors + 1, Session.Shown("ToastError: ورود انجام نشد."));
        }

        [Fact]
        public void MobileLoginSendsACodeStartsTheResendTimerAndLogsInWithTheCode()
        {
            var mobile = new MobileLoginUserControlViewModel { Mobile = "09125550001" };

            mobile.SendActivationCodeCommand.Execute(null);
            Assert.True(mobile.ActivationMode && !mobile.MobileMode && !mobile.ResendButtonEnabled);
            Assert.Equal("02:00", mobile.TimerTime);
            mobile.ActivationCode = http.GetStringAsync(TestHost.Server.BaseUrl + "sms?mobile=09125550001").Result;
            mobile.SubmitActivationCodeCommand.Execute(null);

            Assert.Equal("09125550001", Session.Local.User?.UserName);
            Assert.Contains(Session.Local.User.UserDeviceToken, Session.SavedUser);
        }

        [Fact]
        public void AWrongMobileCodeIsRefusedWithTheFailedCheckMessage()
        {
            int errors = Session.Shown("ToastError: تایید کد انجام نشد");
            var mobile = new MobileLoginUserControlViewModel { Mobile = "09125550002" };
            mobile.SendActivationCodeCommand.Execute(null);

            mobile.ActivationCode = "0";
            mobile.SubmitActivationCodeCommand.Execute(null);

            Assert.Null(Session.Local.User);
            Assert.Equal(errors + 1, Session.Shown("ToastError: تایید کد انجام نشد"));
        }

        [Fact]
        public void GoogleLoginGoesThroughTheSignInPageAndTheServersExchange()
        {
            string bin = Path.Combine(TestHost.DataFolder, "bin");
            string opener = Path.Combine(bin, "xdg-open");
            Directory.CreateDirectory(bin);
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > \"$0.url\"\n");
            File.SetUnixFileMode(opener, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            File.Delete(opener + ".url");
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(bin))
                Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));

            new LoginUserControlViewModel().LoginWithGoogleCommand.Execute(null);
            Session.Eventually(() => File.Exists(opener + ".url") && File.ReadAllText(opener + ".url").Length > 0);
            http.GetStringAsync(File.ReadAllText(opener + ".url").Trim()).Wait();

            Session.Eventually(() => Session.Local.User?.UserName == "sara@example.com");
            Assert.Contains(Session.Local.User.UserDeviceToken, Session.SavedUser);
        }

        [Fact]
        public void RegisterCreatesTheAccountOnTheServerAndLogsIn()
        {
            string name = "new-" + Guid.NewGuid().ToString("N");
            var register = new RegisterViewModel { Username = name, Password = "pw9", RePassword = "pw9" };

            register.RegisterClickCommand.Execute(null);

            Session.Eventually(() => Session.Local.User?.UserName == name);
            Session.LogOut();
            Session.LogIn(name, "pw9");
        }

        [Fact]
        public void RegisterRefusesAPasswordThatDiffersFromItsRepetition()
        {
            string name = "new-" + Guid.NewGuid().ToString("N");
            var register = new RegisterViewModel { Username = name, Password = "pw9", RePassword = "pw8" };

            register.RegisterClickCommand.Execute(null);

            Assert.Equal("رمز عبور و تکرار آن یکسان نیستند.", register.ErrorMessage);
            Assert.Throws<StoreException>(() => Session.R.ResolveRequired<IAccountService>().Login(name, "pw9"));
        }

        [Fact]
        public void TheProfilePageShowsTheServersCopyAndSavesChangesThereAndLocallyKeepingTheNewsFlag()
        {
            string name = Session.LogInNewUser();
            Session.Local.User.ReceivesNews = true;
            var profile = new EditProfileViewModel();
            profile.LoadData();
            Assert.Equal(name, profile.Email);

            profile.FirstName = "مریم";
            profile.LastName = "کاظمی";
            profile.Phone = "02112345678";
            profile.IsFemale = true;
            profile.Year = 1370;
            profile.Month = 5;
            profile.Day = 9;
            profile.SaveChangesCommand.Execute(null);
            Session.Eventually(() => Session.SavedUser.Contains("1370/05/09"));

            var again = new EditProfileViewModel();
            again.LoadData();
            Assert.Equal(("مریم", "کاظمی", "02112345678", true, 1370, 5, 9), (again.FirstName, again.LastName, again.Phone, again.IsFemale, again.Year, again.Month, again.Day));
            Assert.Equal("مریم", Session.Local.User.FirstName);
            Assert.True(Session.R.ResolveRequired<IAccountService>().GetProfile().ReceivesNews);
        }

        [Fact]
        public void LogoutWipesTheLocalBooksDownloadsSettingsAndUser()
        {
            Session.LogIn("ali@example.com", "secret1");
            var settings = Session.R.ResolveRequired<ISettingService>();
            Session.R.ResolveRequired<IBookService>().UpdateBook(new LocalBook { Id = 9001, Title = "x" }, false);
            string file = Path.Combine(StoragePaths.OrginalBookPath, "9001.ff");
            File.WriteAllText(file, "x");
            Session.Local.DownloadedIds.Add(9001);
            settings.SaveSetting(SettingType.DownloadedIds, Session.Local.DownloadedIds);
            Session.Local.PdfReaderSettings = "{\"Zoom\":2}";
            settings.SaveSetting(SettingType.PdfReaderSettings, Session.Local.PdfReaderSettings);

            Session.R.ResolveRequired<IAccountService>().Logout();

            Assert.False(Session.R.ResolveRequired<IWorkContext>().UserLoggedIn);
            Assert.Empty(Session.Local.Books);
            Assert.Empty(Session.R.ResolveRequired<IRepository<LocalBook>>().Table);
            Assert.Empty(Session.Local.DownloadedIds);
            Assert.False(File.Exists(file));
            Assert.Empty(Session.Local.PdfReaderSettings);
            Assert.Equal("null", Session.SavedUser);
        }

        [Fact]
        public void TheSideMenuShowsTheCreditTheServerHolds()
        {
            Session.LogIn("ali@example.com", "secret1");
            Session.Local.User.Credit = 0;

            Session.R.ResolveRequired<IAccountService>().RefreshCredit();

            Assert.Equal(50000, new RightMenuProfileViewModel().WorkContext.LocalData.User.Credit);
            Assert.Contains("\"Credit\":50000", Session.SavedUser);
        }

        [Fact]
        public void TheSideMenuOpensTheLoginRegisterDiscountCreditOrderAndLogoutDialogs()
        {
            var dialogs = new[] { "ShowLogin", "ShowRegister", "ShowDiscount", "ShowIncreaseCredit", "ShowOrderBooks", "ShowLogout" };
            var before = dialogs.Select(Session.Shown).ToList();
            var menu = new RightMenuProfileViewModel();

            foreach (var command in new[] { menu.LoginCommand, menu.RegisterCommand, menu.ActivateDiscountCodeCommand, menu.IncreaseCreditCommand, menu.OrderBookCommand, menu.LogoutCommand })
                command.Execute(null);

            Assert.Equal(before.Select(n => n + 1), dialogs.Select(Session.Shown));
        }
    }
}

using System.Collections.Generic;
using App.Accounts;
using App.BookDetail;
using App.Messaging;
using App.Publishing;
using App.Remote;
using BannerPresentation;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Newtonsoft.Json;

namespace Elsaria.Services
{
    public sealed class UserService : IAccountService
    {

        internal readonly IApiClient Api;
        private readonly ISettingService SettingService;
        internal readonly IBookService bookService;
        internal readonly IWorkContext workContext;
        private readonly ITwoKeyEncryptor TwoKeyEncrypt;

        public UserService(IApiClient api, IWorkContext workContext, ISettingService settingService, IBookService bookService, ITwoKeyEncryptor twoKeyEncrypt)
        {
            Api = api;
            this.workContext = workContext;
            SettingService = settingService;
            this.bookService = bookService;
            TwoKeyEncrypt = twoKeyEncrypt;
        }
        public string GetSecurityCode(string mobile)
        {
            return Api.GetSecurityCode<string>(mobile).Result;
        }
        public UserProfile Login(string username, string password)
        {
            return Api.Login<UserProfile>(username, password).Result;
        }
        public UserProfile RequestVerificationCode(string mobile)
        {
            return Api.RequestVerificationCode<UserProfile>(mobile).Result;
        }
        public UserProfile Register(string name, string lastName)
        {
            return Api.Register<UserProfile>(name, lastName).Result;
        }
        public void Logout()
        {
            bookService.DeletAll();
            SettingService.ClearSettings();
            WorkContextHolder.initialized = false;
        }
        public UserProfile ChangePassword(string oldPassword, string newPassword)
        {
            return Api.ChangePassword<UserProfile>(oldPassword, newPassword).Result;
        }
        public UserProfile GetProfile()
        {
            return Api.GetProfile<UserProfile>().Result;
        }
        public UserProfile UpdateProfile(UserProfile user)
        {
            return Api.UpdateProfile<UserProfile>(user).Result;
        }
        public void RefreshCredit()
        {
            var userCredit = Api.GetCredit<int>().Result;
            workContext.LocalData.User.Credit = userCredit;
            SettingService.SaveSetting(SettingType.User, workContext.LocalData.User);
        }
        public IEnumerable<Announcement> GetTransactions()
        {
            return Api.GetTransactions<IEnumerable<Announcement>>().Result;
        }

        public string GetEncryptedCredentials()
        {
            if (!workContext.UserLoggedIn)
                throw new DiagnosticException("");
            var user = new Dictionary<string, object>
            {
                {"username", workContext.LocalData.User.UserName },
                {"password", workContext.LocalData.User.Password },
            };
            var json = JsonConvert.SerializeObject(user);
            return TwoKeyEncrypt.Encrypt(json, "ENCRYPTION_KEY_PLACEHOLDER");
        }
        public string GetDeviceToken()
        {
            if (!workContext.UserLoggedIn) return null;
            return workContext.LocalData.User.UserDeviceToken;
        }
    }

}

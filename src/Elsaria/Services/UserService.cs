/*
 * Handles account operations through the API client, with remote calls blocking on the task's
 * Result, and also looks after the local session. Logout wipes downloaded books and saved settings
 * and resets the shared initialized flag. RefreshLibrary first pushes unsynced local books, then
 * rebuilds the local list and library ids from the server's books while keeping local timestamps.
 * Credentials are serialized to JSON and passed to the two-key encryptor.
 */
using System.Collections.Generic;
using System.Linq;
using Elsaria.Core.Domain.Catalog;
using App.BookDetail;
using App.Messaging;
using App.Publishing;
using App.Remote;
using BannerPresentation;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Factories;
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
            return Api.SendMobileActivationCode<string>(mobile).Result;
        }
        public UserProfile CheckMobileCode(string mobile, string code)
        {
            return Api.CheckMobileCode<UserProfile>(mobile, code).Result;
        }
        public UserProfile Login(string username, string password)
        {
            return Api.Login<UserProfile>(username, password).Result;
        }
        public UserProfile Register(string username, string password)
        {
            return Api.Register<UserProfile>(username, password).Result;
        }
        public UserProfile LoginWithGoogle(string authCode)
        {
            return Api.GoogleLogin<UserProfile>(authCode).Result;
        }
        public void Logout()
        {
            // Books and their files are removed before the settings are cleared; the reset flag is
            // the static field on WorkContextHolder.
            bookService.DeletAll();
            SettingService.ClearSettings();
            WorkContextHolder.initialized = false;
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
            var userCredit = Api.GetUserCredit<int>().Result;
            // Only the credit is replaced, and the whole user object is then saved so the stored
            // copy matches.
            workContext.LocalData.User.Credit = userCredit;
            SettingService.SaveSetting(SettingType.User, workContext.LocalData.User);
        }
        public void RefreshLibrary()
        {
            var localData = workContext.LocalData;
            // Unsynced books are pushed first; ToList copies the selection because UpdateBook
            // replaces entries in the same list.
            foreach (var book in localData.Books.Where(b => !b.Synced).ToList())
                bookService.UpdateBook(book, true);
            var userBooks = Api.GetUserBooks<IEnumerable<BookBrief>>().Result.ToList();
            foreach (var brief in userBooks)
            {
                var local = localData.Books.FirstOrDefault(b => b.Id == brief.Id);
                // A JSON round trip copies the brief into a LocalBook, so same-named properties
                // carry over and local-only fields start at their defaults.
                var book = JsonConvert.DeserializeObject<LocalBook>(JsonConvert.SerializeObject(brief));
                if (local != null)
                {
                    // A book already held locally keeps its open, modification and save times
                    // instead of the defaults.
                    book.LastOpenDateTime = local.LastOpenDateTime;
                    book.LastModificationDateTime = local.LastModificationDateTime;
                    book.LastSaveDateTime = local.LastSaveDateTime;
                }
                // The data came from the server, so it is marked synced and saved with sync false
                // rather than sent back.
                book.Synced = true;
                bookService.UpdateBook(book, false);
            }
            // The library set is rebuilt to exactly the server's ids, so books missing from the
            // response leave the library but stay in the local list.
            localData.LibraryIds.Clear();
            foreach (var brief in userBooks)
                localData.LibraryIds.Add(brief.Id);
            SettingService.SaveSetting(SettingType.LibraryIds, localData.LibraryIds);
        }
        public IEnumerable<CreditPackage> GetCreditPackages()
        {
            return Api.GetCreditsList<IEnumerable<CreditPackage>>().Result;
        }

        public string GetEncryptedCredentials()
        {
            // Requires a logged-in user; the username and password are serialized to JSON and then
            // encrypted.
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
            // Returns null instead of throwing when no user is logged in.
            if (!workContext.UserLoggedIn) return null;
            return workContext.LocalData.User.UserDeviceToken;
        }
    }

}

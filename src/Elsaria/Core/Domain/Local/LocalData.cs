/*
 * Lazily loads books, the user, categories, id lists and reader settings from two repositories on
 * first access, then serves them from memory. Everything except books comes from setting rows
 * keyed by a setting type and holding JSON text, which ReadSetting turns back into objects.
 * Assigning the user raises a property-change notification and then LoginChanged; nothing here
 * writes back to either repository.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Elsaria.Core.Domain.Catalog;
using Commanding;
using App.Remote;
using App.Messaging;

namespace Elsaria.Core.Domain.Local
{
    public sealed class LocalData : INotifyPropertyChanged, ILocalDataStore
    {
        private readonly IRepository<LocalBook> bookRepository;
        private readonly IRepository<Setting> settingRepository;
        private UserProfile user;
        private System.Collections.Generic.IList<LocalBook> books;
        private System.Collections.Generic.IList<Category> categories;
        private System.Collections.Generic.IList<int> downloadedIds;
        private System.Collections.Generic.IList<int> libraryIds;
        private string epubReaderSettings;
        private string pdfReaderSettings;
        private PropertyChangedEventHandler propertyChanged;

        public LocalData(IRepository<LocalBook> bookRepository, IRepository<Setting> settingRepository)
        {
            this.bookRepository = bookRepository;
            this.settingRepository = settingRepository;
        }

        public event LoginChangedEvent LoginChanged;

        public System.Collections.Generic.IList<LocalBook> Books
        {
            get
            {
                // The table is copied into a list once, and later calls return that same cached
                // list.
                return books ?? (books = System.Linq.Enumerable.ToList<LocalBook>(bookRepository.Table));
            }
        }

        public UserProfile User
        {
            get
            {
                // A null result from ReadSetting is not cached, so the repository is queried again
                // on each access until a user is found or assigned.
                return user ?? (user = ReadSetting<UserProfile>(SettingType.User));
            }
            set
            {
                user = value;
                OnPropertyChanged("User");
                // LoginChanged receives the new value, which may be null; the setting row is not
                // updated here.
                OnLoginChanged(user);
            }
        }

        public System.Collections.Generic.IList<Category> Categories
        {
            get
            {
                // An empty cached list counts as missing, so the repository is read again; unlike
                // the other properties, this getter never returns null.
                if (categories != null &&
                    Enumerable.Any(categories)) return categories;
                Setting setting =
                    Enumerable.FirstOrDefault(settingRepository.Table, s => s.Key == SettingType.Categories);
                if (setting?.Value != null)
                {
                    List<Category> storedCategories = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Category>>(setting.Value);
                    if (storedCategories != null) return categories = storedCategories;
                }
                // A missing row, null value or null deserialization result all end here with an
                // empty list, and because of the check above this read repeats on each get while
                // the list stays empty.
                return categories = new List<Category>();
            }
            set
            {
                categories = value;
                OnPropertyChanged("Categories");
            }
        }

        public System.Collections.Generic.IList<int> LibraryIds
        {
            get
            {
                // A missing setting becomes an empty list that is then cached, so the repository
                // is read at most once for this value.
                return libraryIds ?? (libraryIds = ReadSetting<List<int>>(SettingType.LibraryIds) ?? new List<int>());
            }
        }

        public System.Collections.Generic.IList<int> DownloadedIds
        {
            get
            {
                return downloadedIds ?? (downloadedIds = ReadSetting<List<int>>(SettingType.DownloadedIds) ?? new List<int>());
            }
        }

        public string EpubReaderSettings
        {
            get { return epubReaderSettings ?? (epubReaderSettings = ReadSetting<string>(SettingType.EpubReaderSettings)); }
            // Setters only change the in-memory copy and raise no notification.
            set { epubReaderSettings = value; }
        }

        public string PdfReaderSettings
        {
            get { return pdfReaderSettings ?? (pdfReaderSettings = ReadSetting<string>(SettingType.PdfReaderSettings)); }
            set { pdfReaderSettings = value; }
        }

        private T ReadSetting<T>(SettingType key) where T : class
        {
            Setting setting = Enumerable.FirstOrDefault(settingRepository.Table, s => s.Key == key);
            // Returns null when no row matches or its value is null, otherwise deserializes the
            // JSON text into T; if several rows share a key, the first one wins.
            return setting?.Value == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<T>(setting.Value);
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        [NotifyChanged]
        protected void OnPropertyChanged(string propertyName)
        {
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnLoginChanged(UserProfile changedUser)
        {
            LoginChanged?.Invoke(changedUser);
        }
    }
}

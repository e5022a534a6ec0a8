/*
 * Persists typed settings as JSON values in a repository keyed by setting type. SaveSetting
 * serializes the value and then inserts or updates. ClearSettings saves null for the user, reader
 * and id settings and resets the matching in-memory fields of the work context.
 */
using App.Remote;
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Newtonsoft.Json;
namespace App.Publishing
{
    internal sealed class SettingService : ISettingService
    {
        private readonly IRepository<Setting> _settingRepository;
        private readonly IWorkContext _workContext;
        public SettingService(IRepository<Setting> settingRepository, IWorkContext workContext)
        {
            _settingRepository = settingRepository;
            _workContext = workContext;
        }
        public void ClearSettings()
        {
            // Saving null stores the JSON text null rather than removing the entry, so the key
            // still exists afterwards.
            SaveSetting(SettingType.User, null);
            _workContext.LocalData.User = null;
            SaveSetting(SettingType.PdfReaderSettings, null);
            _workContext.LocalData.PdfReaderSettings = string.Empty;
            SaveSetting(SettingType.EpubReaderSettings, null);
            _workContext.LocalData.EpubReaderSettings = string.Empty;
            SaveSetting(SettingType.DownloadedIds, null);
            // The null-conditional skips clearing when the in-memory set is absent; the stored
            // value has already been overwritten either way.
            _workContext.LocalData.DownloadedIds?.Clear();
            SaveSetting(SettingType.LibraryIds, null);
            _workContext.LocalData.LibraryIds?.Clear();
        }

        public void SaveSetting(SettingType settingType, object value)
        {
            var setting = new Setting
            {
                Key = settingType
            };
            switch (settingType)
            {
                case SettingType.Categories:
                    // Category values are written with reference loops ignored, so a child that
                    // points back to its parent is left out instead of causing a serialization
                    // error.
                    setting.Value = JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore});
                    break;
                default:
                    setting.Value = JsonConvert.SerializeObject(value);
                    break;
            }
            // Whether the key already exists decides between update and insert.
            if (_settingRepository.Exists(settingType)) _settingRepository.Update(setting);
            else _settingRepository.Add(setting);
        }

       
    }

}

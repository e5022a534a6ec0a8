using Elsaria.Core.Domain.Local;

namespace Elsaria.Services
{
    /// <summary>
    /// Stored settings, one per SettingType, kept as JSON.
    /// </summary>
    public interface ISettingService
    {
        void ClearSettings();
        void SaveSetting(SettingType settingType, object value);
    }
}

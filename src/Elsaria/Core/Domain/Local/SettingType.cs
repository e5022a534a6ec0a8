namespace Elsaria.Core.Domain.Local
{
    /// <summary>
    /// Key of a stored Setting.
    /// </summary>
    public enum SettingType
    {
        User,
        Categories,
        LibraryIds,
        DownloadedIds,
        PdfReaderSettings,
        EpubReaderSettings
    }

    public delegate void LoginChangedEvent(Commanding.UserProfile user);
}

using App.Messaging;
using App.Publishing;
using Elsaria.Wpf.ListInfos;

namespace Elsaria.Core
{
    /// <summary>
    /// The running user's context: local data, login state, working currency and language, the store's book count.
    /// </summary>
    public interface IWorkContext
    {
        event CurrencyChangedHandler CurrencyChanged;
        event BooksCountHandler TotalBooksChanged;
        ILocalDataStore LocalData { get; }
        bool UserLoggedIn { get; }
        string WorkingCurrency { get; set; }
        string WorkingLanguage { get; set; }
        int TotalBooks { get; set; }
        int MaxTileCountHorizontalSideBarOpened { get; set; }
        int MaxTileCountVertical { get; set; }
    }
}

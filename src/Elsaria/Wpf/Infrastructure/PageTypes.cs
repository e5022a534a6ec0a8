namespace Elsaria.Wpf.Infrastructure
{
    public enum PageTypes
    {
        Vitrin,
        BookOverview,
        Comments,
        Search,
        SearchInLibrary,
        Category,
        AuthorBooks,
        PublisherBooks,
        AlsoBoughtBooks,
        LibraryAll,
        LibraryReading,
        LibraryRead,
        LibraryDownloaded,
        LibraryFavorites,
        Cart,
        Profile,
        Url,
        Reader
    }

    public enum Menues
    {
        Store
    }

    public enum SidebarType
    {
        Category,
        Profile,
        Reading,
        Download
    }

    public enum FullScreenPage
    {
        None
    }

    public delegate void BooksSyncedEventHandler();

    /// <summary>
    /// The page on screen and the back-stack of the main window.
    /// </summary>
    public interface IPageManager
    {
        System.Windows.Controls.UserControl CurrentPage { get; }

        Api.RequestKeys.ViewSettings CurrentPageSettings { get; }

        void ShowWaiting();

        void GoBack();

        void CloseAll();

        void PushPage(System.Windows.Controls.UserControl page);

        void RefreshCurrentPage();
    }
}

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
        Store,
        Library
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
        None,
        Reader
    }

    public delegate void BooksSyncedEventArgs();

    /// <summary>
    /// The page on screen and the back-stack of the main window.
    /// </summary>
    public interface IPageManager
    {
        System.Windows.Controls.UserControl CurrentPage { get; set; }

        Api.RequestKeys.ViewSettings CurrentPageSettings { get; }

        bool HasPage { get; }

        MahApps.Metro.Controls.TransitionType TransitionType { get; set; }

        bool FullScreen { get; set; }

        void ShowWaiting();

        void GoBack();

        void RetryCurrent();

        void CloseAll();

        void PushPage(System.Windows.Controls.UserControl page);

        void RefreshCurrentPage();
    }
}

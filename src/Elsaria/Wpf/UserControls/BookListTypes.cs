namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// What a GridViewUserControl lists: a library tab or a store list.
    /// </summary>
    public enum BookListTypes
    {
        Library_AllBooks,
        Library_Reading,
        Library_Read,
        Library_Downloaded,
        Library_Favorite,
        Category,
        Search,
        SearchInLibrary,
        AuthorBooks,
        PublisherBooks,
        AlsoBoughtBooks,
        ByMethod
    }
}

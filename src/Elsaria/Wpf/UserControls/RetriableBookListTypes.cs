namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// The side lists of the book page.
    /// </summary>
    public enum RetriableBookListTypes
    {
        AlsoBoughtBooks,
        AuthorBooks,
        PublisherBooks
    }
}

namespace Elsaria.Core.Domain.Catalog
{
    /// <summary>
    /// Sort order of a paged book list; Recent is the default of the list queries.
    /// </summary>
    public enum ListOrderTypes
    {
        Recent,
        Price,
        TitleAscending,
        TitleDescending,
        Popular,
        Sales
    }
}

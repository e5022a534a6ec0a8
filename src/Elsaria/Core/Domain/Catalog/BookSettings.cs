/*
 * Holds a single position string under a lowercase property name.
 */
namespace Elsaria.Core.Domain.Catalog
{
    public sealed class BookSettings
    {
        public string position { get; set; }
    }
}

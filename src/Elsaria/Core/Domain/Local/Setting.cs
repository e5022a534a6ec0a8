/*
 * Pairs a SettingType key with its string value.
 */
namespace Elsaria.Core.Domain.Local
{
    using Elsaria.Core.Domain.Catalog;

    public sealed class Setting
    {
        public SettingType Key { get; set; }
        public string Value { get; set; }
    }
}

/*
 * Describes one navigation entry: an image path, a view, a title and a target of any type.
 */
namespace BannerModels
{
    public sealed class NavigationItem
    {
        public string ImagePath { get; set; }
        public string View { get; set; }
        public string Title { get; set; }
        public object Target { get; set; }
    }
}

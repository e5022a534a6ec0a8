/*
 * Carries one chapter's point id, play order, label and source, and inherits BaseEntity.
 */
namespace App.Configuration
{
    using App.Messaging;

    public sealed class ChapterEntry : BaseEntity
    {
        public string PointId { get; set; }
        public int PlayOrder { get; set; }
        public string Label { get; set; }
        public string Source { get; set; }
    }
}

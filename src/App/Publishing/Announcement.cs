using App.Messaging;

namespace App.Publishing
{
    public sealed class Announcement : BaseEntity
    {
        public string Title { get; set; }
    }
}

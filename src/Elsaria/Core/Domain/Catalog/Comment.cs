/*
 * A comment on a book, with the book id, the sender email and hashed sender, the body, and the
 * date and time as strings.
 */
namespace Elsaria.Core.Domain.Catalog
{
    using App.Messaging;

    public sealed class Comment : BaseEntity
    {
        public int BookId { get; set; }
        public string SenderEmail { get; set; }
        public string HashedSender { get; set; }
        public string Body { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
    }
}

namespace Elsaria.Data.Api
{
    /// <summary>
    /// Keys of the request data the client sends.
    /// </summary>
    public static class ApiRequestKeys
    {
        public const string Method = "method";
        public const string Token = "token";
        public const string Selects = "selects";
        public const string BookName = "bookName";
        public const string AuthorName = "authorName";
        public const string PublisherName = "publisherName";
        public const string Keyword = "keyword";
        public const string PageNumber = "pageNumber";
        public const string PageSize = "pageSize";
        public const string Sort = "sort";
        public const string BookId = "bookId";
        public const string CategoryId = "categoryId";
        public const string PublisherId = "publisherId";
        public const string AuthorId = "authorId";
        public const string FavoriteValue = "favoriteValue";
        public const string CommentBody = "commentBody";
        public const string CommentId = "commentId";
        public const string Rate = "rate";
        public const string Reading = "reading";
        public const string Read = "read";
        public const string LastPosition = "lastPosition";
        public const string Mobile = "mobile";
        public const string Code = "code";
        public const string UserName = "userName";
        public const string Password = "password";
        public const string FirstName = "firstName";
        public const string LastName = "lastName";
        public const string Phone = "phone";
        public const string Gender = "gender";
        public const string Borndate = "borndate";
        public const string ReceivesNews = "receivesNews";
        public const string ItemId = "itemId";
        public const string UseCredit = "useCredit";
        public const string Currency = "currency";
        public const string DiscountCode = "discountCode";
    }
}

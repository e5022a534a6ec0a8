namespace Elsaria.Data.Api
{
    /// <summary>
    /// Values of the "method" request key, one per store API call.
    /// </summary>
    public static class ApiMethods
    {
        public const string AllBooksCount = "allBooksCount";
        public const string BookRequest = "bookRequest";
        public const string UserBooks = "userBooks";
        public const string BookSearch = "bookSearch";
        public const string AlsoBought = "alsoBought";
        public const string CategoryBooks = "categoryBooks";
        public const string PublisherBooks = "publisherBooks";
        public const string AuthorBooks = "authorBooks";
        public const string GetFavorite = "getFavorite";
        public const string SetFavorite = "setFavorite";
        public const string TableOfContent = "tableOfContent";
        public const string AddToBasket = "addToBasket";
        public const string GetCategoryTree = "getCategoryTree";
        public const string GetComments = "getComments";
        public const string AddComment = "addComment";
        public const string EditComment = "editComment";
        public const string DeleteComment = "deleteComment";
        public const string SetBookRate = "setBookRate";
        public const string SetBookStatus = "setBookStatus";
        public const string DeleteBook = "deleteBook";
        public const string GetCreditsList = "getCreditsList";
        public const string GetUserCredit = "getUserCredit";
        public const string SendMobileActivationCode = "sendMobileActivationCode";
        public const string GetVitrin = "getVitrin";
        public const string BookDownload = "bookDownload";
        public const string Login = "login";
        public const string CheckMobileCode = "checkMobileCode";
        public const string Register = "register";
        public const string GoogleLogin = "googleLogin";
        public const string GetProfile = "getProfile";
        public const string UpdateProfile = "updateProfile";
        public const string BookDetails = "bookDetails";
        public const string GetBasket = "getBasket";
        public const string RemoveFromBasket = "removeFromBasket";
        public const string UseCredit = "useCredit";
        public const string SetBasketCurrency = "setBasketCurrency";
        public const string ApplyDiscount = "applyDiscount";
        public const string RemoveDiscount = "removeDiscount";
        public const string StartSession = "startSession";
    }
}

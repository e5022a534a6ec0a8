/*
 * Groups plain string names for tracked user actions: ten top-level names plus nested static
 * classes for user, navigation, tab, click, category, search, book-list, purchase and book
 * actions. Every value is spelled exactly like its field name. The fields are public static but
 * neither const nor readonly, so any code in the assembly can reassign them at runtime, and every
 * later read sees the new text.
 */
namespace AppServices
{
    internal static class TrackingEvents
    {
        /// <summary>
        /// Top-level Category and Basket hold the same text as NavigationTargets.Category and
        /// TabNames.Basket, so a string alone cannot tell which field it came from.
        /// </summary>
        public static string User = "User";

        public static string SideBarLinks = "SideBarLinks";

        public static string TopBarLinks = "TopBarLinks";

        public static string Vitrin = "Vitrin";

        public static string Category = "Category";

        public static string Search = "Search";

        public static string Lists = "Lists";

        public static string Basket = "Basket";

        public static string Book = "Book";

        public static string MAIN_PAGE = "MAIN_PAGE";

        /// <summary>
        /// Login here equals TabNames.Login; a consumer that needs the group must carry it
        /// separately from the string.
        /// </summary>
        public static class UserTrackingEvents
        {
            public static string Login = "Login";

            public static string Logout = "Logout";

            public static string Register = "Register";

            public static string EditProfile = "EditProfile";

            /// <summary>
            /// Each TriedTo...ButNotLoggedIn value differs from its counterpart such as SendGift or
            /// ShowNewComment, so the two cases stay separable by value.
            /// </summary>
            public static string TriedToCommentButNotLoggedIn = "TriedToCommentButNotLoggedIn";

            public static string ShowNewComment = "ShowNewComment";

            public static string TriedToSendGiftButNotLoggedIn = "TriedToSendGiftButNotLoggedIn";

            public static string SendGift = "SendGift";
        }

        /// <summary>
        /// Library, Reading, Profile, Download and About here repeat values held by TabNames or
        /// BookTrackingEvents, and Category repeats the top-level field.
        /// </summary>
        public static class NavigationTargets
        {
            public static string Store = "Store";

            public static string Library = "Library";

            public static string Cart = "Cart";

            public static string Category = "Category";

            public static string Profile = "Profile";

            public static string Reading = "Reading";

            public static string Download = "Download";

            public static string Favorites = "Favorites";

            public static string Contact = "Contact";

            public static string About = "About";

            public static string Order = "Order";

            public static string Help = "Help";

            public static string ActivateGiftCard = "ActivateGiftCard";

            public static string ActivateDiscountCode = "ActivateDiscountCode";

            public static string ShowIncreaseCredit = "ShowIncreaseCredit";

            public static string InviteFriends = "InviteFriends";
        }

        /// <summary>
        /// Readen and ToBeReaden are spelled the same in name and value; renaming a field keeps its
        /// text, while changing the text alters what every reader of the field gets.
        /// </summary>
        public static class TabNames
        {
            public static string Library = "Library";

            public static string Reading = "Reading";

            public static string Readen = "Readen";

            public static string ToBeReaden = "ToBeReaden";

            public static string Sync = "Sync";

            public static string Basket = "Basket";

            public static string Profile = "Profile";

            public static string Login = "Login";

            public static string AllBooks = "AllBooks";

            public static string Backward = "Backward";

            public static string Download = "Download";
        }

        /// <summary>
        /// Three click names, none of them shared with another group.
        /// </summary>
        public static class ClickEvents
        {
            public static string More = "More";

            public static string BookClick = "BookClick";

            public static string BannerClick = "BannerClick";
        }

        /// <summary>
        /// Single-member group whose value differs from the top-level Category field.
        /// </summary>
        public static class CategoryEvents
        {
            public static string CategorySelect = "CategorySelect";
        }

        /// <summary>
        /// Store and library searches get distinct values, so the two can be told apart.
        /// </summary>
        public static class SearchEvents
        {
            public static string SearchInStore = "SearchInStore";

            public static string SearchInLibrary = "SearchInLibrary";
        }

        /// <summary>
        /// These names end in List, which keeps them distinct from the Author and Publisher fields
        /// in BookTrackingEvents.
        /// </summary>
        public static class BookListEvents
        {
            public static string AuthorList = "AuthorList";

            public static string PublisherList = "PublisherList";

            public static string AlsoBoughtList = "AlsoBoughtList";
        }

        /// <summary>
        /// OffCode and RemoveOffCode are separate values, so the two actions are recorded
        /// distinctly.
        /// </summary>
        public static class PurchaseEvents
        {
            public static string Purchase = "Purchase";

            public static string Support = "Support";

            public static string OffCode = "OffCode";

            public static string RemoveOffCode = "RemoveOffCode";
        }

        /// <summary>
        /// Largest group; Download, About and Reading here share text with NavigationTargets and
        /// TabNames fields, so matching by value alone is ambiguous.
        /// </summary>
        public static class BookTrackingEvents
        {
            public static string Delete = "Delete";

            public static string AddToReaden = "AddToReaden";

            public static string AddToBasket = "AddToBasket";

            public static string AddToMainPage = "AddToMainPage";

            public static string Download = "Download";

            public static string DownloadSample = "DownloadSample";

            public static string About = "About";

            public static string RemovedFromLibrary = "RemovedFromLibrary";

            public static string RemovedFromReaden = "RemovedFromReaden";

            public static string RemovedFromReading = "RemovedFromReading";

            public static string PauseDownload = "PauseDownload";

            public static string Reading = "Reading";

            public static string Overview = "Overview";

            public static string Share = "Share";

            public static string Author = "Author";

            public static string Publisher = "Publisher";

            public static string Comments = "Comments";

            public static string Like = "Like";

            public static string TriedToLikeBookButNotLoggedIn = "TriedToLikeBookButNotLoggedIn";

            public static string StopDownload = "StopDownload";

            public static string BuyBook = "BuyBook";

            public static string TriedToRateButNotLoggedIn = "TriedToRateButNotLoggedIn";

            /// <summary>
            /// RateSubmitted, RateNotSubmitted and TriedToRateButNotLoggedIn give three separate
            /// values, so each rating case can be recorded on its own.
            /// </summary>
            public static string RateSubmitted = "RateSubmitted";

            public static string RateNotSubmitted = "RateNotSubmitted";

            public static string ReadSampleBook = "ReadSampleBook";

            public static string ReadBook = "ReadBook";

            public static string BookIndex = "BookIndex";

            public static string OpenReader = "OpenReader";

            public static string GoToAboutBookPage = "GoToAboutBookPage";

            public static string GoneToSecondTabOnBookOverview = "GoneToSecondTabOnBookOverview";

            public static string RemoveDownloadedFile = "RemoveDownloadedFile";
        }
    }
}

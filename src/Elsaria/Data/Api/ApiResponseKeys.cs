namespace Elsaria.Data.Api
{
    /// <summary>
    /// Keys of the reply: {"status": bool, "message": string, "output": {...}}; objects inside output carry
    /// the domain classes' property names.
    /// </summary>
    public static class ApiResponseKeys
    {
        public const string Status = "status";
        public const string Message = "message";
        public const string Output = "output";
        public const string Result = "result";
        public const string BookCount = "bookCount";
        public const string Books = "books";
        public const string Count = "count";
        public const string TableOfContent = "tableOfContent";
        public const string CategoriesTree = "categoriesTree";
        public const string Comments = "comments";
        public const string List = "list";
        public const string Credit = "credit";
        public const string Mobile = "mobile";
        public const string Vitrin = "vitrin";
        public const string ShelvesCount = "shelvesCount";
        public const string User = "user";
        public const string Book = "book";
        public const string Basket = "basket";
        public const string Session = "session";
    }
}

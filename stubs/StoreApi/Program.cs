/*
 * Stands in for the store's HTTP API (the address of ELSARIA_API_URL): one request address that takes
 * data = Base64(AES-256-CBC(JSON of the request keys)), keyed with the client's second key, and answers
 * {"status", "message", "output"}. Catalogue, users, baskets, comments, libraries and credit live in memory,
 * seeded from seed.json. It also stands in for the analytics endpoint (/collect records hits, /hits lists
 * them), the Google sign-in page (/signin redirects back with a code), the SMS gateway (/sms shows the
 * last code sent to a mobile), the store site's pages (billing ones answer unpaid), book files and cover images.
 * Usage: dotnet run --project stubs/StoreApi -- PORT [SEED_FILE]
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StoreApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            string seedFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "seed.json");
            using (var server = new StoreServer(File.ReadAllText(seedFile), port))
            {
                server.Start();
                Console.WriteLine("StoreApi listening on " + server.BaseUrl + " (API: " + server.BaseUrl + "api/request?data=)");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }

    /// <summary>
    /// A failed call: answered with status false and the message.
    /// </summary>
    public sealed class ApiError : Exception
    {
        public ApiError(string message) : base(message)
        {
        }
    }

    public sealed class StoreServer : IDisposable
    {
        public const string SecondKey = "elsaria-store-api";

        /// <summary>The placeholder of every cover and banner: a plain light grey PNG of 96x144.</summary>
        private const string BlankPicture = "iVBORw0KGgoAAAANSUhEUgAAAGAAAACQCAIAAAB4aPl2AAAAwklEQVR42u3QMQ0AAAwDoPr3WC91sGQ/SCDlFAWCBAkSJEiQIEEIEiRIkCBBggQhSJAgQYIECRKEIEGCBAkSJEiQIAQJEiRIkCBBghAkSJAgQYIECUKQIEGCBAkSJEgQggQJEiRIkCBBCBIkSJAgQYIEIUiQIEGCBAkSJAhBggQJEiRIkCAECRIkSJAgQYIQJEiQIEGCBAkShCBBggQJEiRIEIIECRIkSJAgQQgSJEiQIEGCBAlCkCBBggQJEiQIQT8DJ0biJttwCUMAAAAASUVORK5CYII=";

        private readonly HttpListener listener = new HttpListener();
        private readonly object sync = new object();
        private readonly Seed seed;
        private readonly Random random = new Random();
        private readonly Dictionary<string, string> mobileCodes = new Dictionary<string, string>();
        private readonly Dictionary<string, string> googleCodes = new Dictionary<string, string>();
        private int nextId = 1000;

        /// <summary>The basket of requests without a user: the replacement serves one client.</summary>
        private readonly SeedUser guest = new SeedUser();

        public StoreServer(string seedJson, int port)
        {
            seed = JsonConvert.DeserializeObject<Seed>(seedJson);
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
        }

        public string BaseUrl { get; }

        /// <summary>Query strings of the analytics hits received.</summary>
        public List<string> Hits { get; } = new List<string>();

        /// <summary>Book requests received: name, author, publisher.</summary>
        public List<string[]> BookRequests { get; } = new List<string[]>();

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                string path = request.Url.AbsolutePath.TrimEnd('/');
                var query = ParseQuery(request.Url.Query);
                if (path == "/api/request")
                    Write(response, "application/json", Encoding.UTF8.GetBytes(HandleApi(query.TryGetValue("data", out var data) ? data : "")));
                else if (path == "/collect")
                {
                    lock (sync)
                        Hits.Add(request.Url.Query.TrimStart('?'));
                    Write(response, "text/plain", Encoding.UTF8.GetBytes("ok"));
                }
                else if (path == "/hits")
                    lock (sync)
                        Write(response, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Hits)));
                else if (path == "/signin")
                {
                    string code = NewSecret();
                    lock (sync)
                        googleCodes[code] = query.TryGetValue("login_hint", out var email) ? email : seed.GoogleDefaultEmail;
                    string redirect = query["redirect_uri"];
                    response.Redirect(redirect + (redirect.Contains("?") ? "&" : "?") + "code=" + Uri.EscapeDataString(code));
                    response.Close();
                }
                else if (path == "/sms")
                    lock (sync)
                        Write(response, "text/plain", Encoding.UTF8.GetBytes(mobileCodes.TryGetValue(query["mobile"], out var code) ? code : ""));
                else if (SitePages.Any(page => path == page || path.StartsWith(page + "/")))
                    Write(response, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(SitePage(path, query)));
                else if (path.StartsWith("/files/"))
                    Write(response, "application/pdf", BookFile(path, query));
                else if (path.StartsWith("/images/"))
                    Write(response, "image/png", Convert.FromBase64String(BlankPicture));
                else
                {
                    response.StatusCode = 404;
                    response.Close();
                }
            }
            catch (ApiError e)
            {
                response.StatusCode = 403;
                Write(response, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                Write(response, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }

        /// <summary>The store site's pages that the app opens in its browser; the first three are billing.</summary>
        private static readonly string[] SitePages = { "/basket", "/addgift", "/gift", "/forgotpass", "/contact", "/apps", "/staticpages" };

        /// <summary>A plain page that names itself and what it was asked; a billing page answers unpaid.</summary>
        private static string SitePage(string path, Dictionary<string, string> query)
        {
            bool billing = Array.IndexOf(SitePages, "/" + path.Split('/')[1]) < 3;
            string asked = string.Join("<br>", query.Select(q => WebUtility.HtmlEncode(q.Key + " = " + q.Value)));
            return "<html><body><h1>" + WebUtility.HtmlEncode(path) + "</h1><p>" + asked + "</p>" + (billing ? "<p>unpaid</p>" : "") + "</body></html>";
        }

        private static void Write(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (var pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(i < 0 ? pair : pair.Substring(0, i));
                result[key] = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
            }
            return result;
        }

        #region API

        /// <summary>
        /// Decrypts and answers one API request; the reply is the JSON envelope, or the raw download address.
        /// </summary>
        public string HandleApi(string data)
        {
            JObject request;
            try
            {
                request = JObject.Parse(Decrypt(data, SecondKey));
            }
            catch (Exception)
            {
                return Envelope(false, "bad request", null);
            }
            lock (sync)
            {
                try
                {
                    string method = (string)request["method"];
                    if (method == "bookDownload")
                        return BookDownload(request);
                    return Envelope(true, "", Dispatch(method, request));
                }
                catch (ApiError e)
                {
                    return Envelope(false, e.Message, null);
                }
            }
        }

        private static string Envelope(bool status, string message, JObject output)
        {
            var envelope = new JObject { ["status"] = status, ["message"] = message };
            if (output != null)
                envelope["output"] = output;
            return envelope.ToString(Formatting.None);
        }

        private JObject Dispatch(string method, JObject r)
        {
            SeedUser user = UserOf(r);
            switch (method)
            {
                case "allBooksCount":
                    return new JObject { ["bookCount"] = seed.Books.Count };
                case "bookRequest":
                    if (string.IsNullOrWhiteSpace((string)r["bookName"]))
                        throw new ApiError("نام کتاب لازم است.");
                    BookRequests.Add(new[] { (string)r["bookName"], (string)r["authorName"], (string)r["publisherName"] });
                    return Result(true);
                case "userBooks":
                    Required(user);
                    return BookPage(user, user.Library.Select(BookById).ToList(), 1, int.MaxValue);
                case "bookSearch":
                    string keyword = ((string)r["keyword"] ?? "").Trim();
                    return BookPage(user, seed.Books.Where(b => new[] { b.Title, b.Author, b.Translator, b.Publisher, b.Keywords }.Any(t => t != null && t.Contains(keyword))), r);
                case "alsoBought":
                    int bookId = Int(r, "bookId");
                    var buyers = seed.Users.Where(u => u.Library.Contains(bookId)).ToList();
                    var also = seed.Books.Where(b => b.Id != bookId && buyers.Any(u => u.Library.Contains(b.Id))).ToList();
                    if (also.Count == 0)
                        also = seed.Books.Where(b => b.Id != bookId && b.CategoryId == BookById(bookId).CategoryId).ToList();
                    return BookPage(user, also, r);
                case "categoryBooks":
                    var ids = CategoryIds(FindCategory(seed.Categories, Int(r, "categoryId")));
                    return BookPage(user, seed.Books.Where(b => ids.Contains(b.CategoryId)), r);
                case "publisherBooks":
                    return BookPage(user, seed.Books.Where(b => b.PublisherId == Int(r, "publisherId")), r);
                case "authorBooks":
                    return BookPage(user, seed.Books.Where(b => b.AuthorId == Int(r, "authorId")), r);
                case "newestBooks":
                    return BookPage(user, seed.Books.OrderByDescending(b => b.New).ThenByDescending(b => b.Id), r);
                case "bestSellerBooks":
                    return BookPage(user, seed.Books.OrderByDescending(b => b.Sales), r);
                case "popularBooks":
                    return BookPage(user, seed.Books.OrderByDescending(b => b.Rate), r);
                case "freeBooks":
                    return BookPage(user, seed.Books.Where(b => b.Free), r);
                case "featuredBooks":
                    return BookPage(user, seed.Books.Where(b => b.Featured), r);
                case "getFavorite":
                    Required(user);
                    return BookPage(user, user.Favorites.Select(BookById), r);
                case "setFavorite":
                    Required(user);
                    BookById(Int(r, "bookId"));
                    user.Favorites.Remove(Int(r, "bookId"));
                    if ((string)r["favoriteValue"] == "true")
                        user.Favorites.Add(Int(r, "bookId"));
                    return Result(true);
                case "tableOfContent":
                    return new JObject { ["tableOfContent"] = JArray.FromObject(BookById(Int(r, "bookId")).TableOfContent) };
                case "addToBasket":
                    user = user ?? guest;
                    var book = BookById(Int(r, "bookId"));
                    if (user.Library.Contains(book.Id))
                        throw new ApiError("این کتاب را پیش از این خریده اید.");
                    if (user.Basket.Items.All(i => i.BookId != book.Id))
                        user.Basket.Items.Add(new BasketLine { Id = ++nextId, BookId = book.Id });
                    return Result(true);
                case "getCategoryTree":
                    return new JObject { ["categoriesTree"] = new JArray(seed.Categories.Select(CategoryJson)) };
                case "getComments":
                    var comments = seed.Comments.Where(c => c.BookId == Int(r, "bookId")).OrderByDescending(c => c.Id).ToList();
                    int page = Math.Max(1, Int(r, "pageNumber")), size = Math.Max(1, Int(r, "pageSize"));
                    return new JObject
                    {
                        ["comments"] = new JArray(comments.Skip((page - 1) * size).Take(size).Select(c => new JObject
                        {
                            ["Id"] = c.Id, ["SenderEmail"] = c.UserName, ["HashedSender"] = Hash(c.UserName), ["Body"] = c.Body, ["Date"] = c.Date, ["Time"] = c.Time
                        })),
                        ["count"] = comments.Count
                    };
                case "addComment":
                    Required(user);
                    BookById(Int(r, "bookId"));
                    if (string.IsNullOrWhiteSpace((string)r["commentBody"]))
                        throw new ApiError("متن نظر خالی است.");
                    seed.Comments.Add(new SeedComment { Id = ++nextId, BookId = Int(r, "bookId"), UserName = user.UserName, Body = (string)r["commentBody"], Date = DateTime.Now.ToString("yyyy/MM/dd"), Time = DateTime.Now.ToString("HH:mm") });
                    return Result(true);
                case "editComment":
                    OwnComment(user, r).Body = (string)r["commentBody"];
                    return Result(true);
                case "deleteComment":
                    seed.Comments.Remove(OwnComment(user, r));
                    return Result(true);
                case "setBookRate":
                    Required(user);
                    int rate = Int(r, "rate");
                    if (rate == 0)
                        return Result(true);
                    if (rate < 1 || rate > 5)
                        throw new ApiError("امتیاز باید از ۱ تا ۵ باشد.");
                    var rated = BookById(Int(r, "bookId"));
                    double sum = rated.Rate * rated.RateCount;
                    if (user.Rates.TryGetValue(rated.Id, out var old))
                        sum -= old;
                    else
                        rated.RateCount++;
                    user.Rates[rated.Id] = rate;
                    rated.Rate = Math.Round((sum + rate) / rated.RateCount, 2);
                    return Result(true);
                case "setBookStatus":
                    Required(user);
                    if (!Owns(user, BookById(Int(r, "bookId"))))
                        throw new ApiError("این کتاب در کتابخانه شما نیست.");
                    user.Status[Int(r, "bookId")] = new BookStatus { Reading = (string)r["reading"] == "1", Read = (string)r["read"] == "1", LastPosition = (string)r["lastPosition"] };
                    return new JObject { ["status"] = true };
                case "deleteBook":
                    Required(user);
                    return Result(user.Library.Remove(Int(r, "bookId")));
                case "getCreditsList":
                    return new JObject { ["list"] = JArray.FromObject(seed.CreditPackages) };
                case "getUserCredit":
                    Required(user);
                    return new JObject { ["credit"] = user.Credit };
                case "sendMobileActivationCode":
                    string mobile = (string)r["mobile"];
                    if (string.IsNullOrEmpty(mobile) || mobile.Length < 10 || !mobile.All(char.IsDigit))
                        throw new ApiError("شماره موبایل درست نیست.");
                    mobileCodes[mobile] = random.Next(10000, 100000).ToString();
                    return new JObject { ["mobile"] = mobile };
                case "checkMobileCode":
                    string forMobile = (string)r["mobile"];
                    if (forMobile == null || !mobileCodes.TryGetValue(forMobile, out var sent) || sent != (string)r["code"])
                        throw new ApiError("کد درست نیست.");
                    mobileCodes.Remove(forMobile);
                    return UserJson(seed.Users.FirstOrDefault(u => u.Mobile == forMobile) ?? NewUser(forMobile, u => u.Mobile = forMobile));
                case "login":
                    var found = seed.Users.FirstOrDefault(u => u.UserName == (string)r["userName"] && u.Password == (string)r["password"]);
                    if (found == null)
                        throw new ApiError("نام کاربری یا رمز عبور درست نیست.");
                    return UserJson(found);
                case "register":
                    string userName = (string)r["userName"], password = (string)r["password"];
                    if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password))
                        throw new ApiError("نام کاربری و رمز عبور لازم است.");
                    if (seed.Users.Any(u => u.UserName == userName))
                        throw new ApiError("این نام کاربری پیش از این ثبت شده است.");
                    return UserJson(NewUser(userName, u => u.Password = password));
                case "googleLogin":
                    if ((string)r["code"] == null || !googleCodes.TryGetValue((string)r["code"], out var email))
                        throw new ApiError("ورود با گوگل انجام نشد.");
                    googleCodes.Remove((string)r["code"]);
                    return UserJson(seed.Users.FirstOrDefault(u => u.GoogleEmail == email) ?? NewUser(email, u => u.GoogleEmail = email));
                case "getProfile":
                    Required(user);
                    return UserJson(user);
                case "updateProfile":
                    Required(user);
                    user.FirstName = (string)r["firstName"];
                    user.LastName = (string)r["lastName"];
                    user.Phone = (string)r["phone"];
                    user.Gender = (string)r["gender"];
                    user.Borndate = (string)r["borndate"];
                    user.ReceivesNews = (string)r["receivesNews"] == "true";
                    return UserJson(user);
                case "getVitrin":
                    var shelves = seed.Shelves.OrderBy(shelf => shelf.Order).ToList();
                    int vitrinPage = Math.Max(1, Int(r, "pageNumber")), vitrinSize = Math.Max(1, Int(r, "pageSize"));
                    return new JObject
                    {
                        ["vitrin"] = new JObject
                        {
                            ["result"] = new JArray(shelves.Skip((vitrinPage - 1) * vitrinSize).Take(vitrinSize).Select(shelf => new JObject
                            {
                                ["Type"] = shelf.Type, ["CategoryId"] = shelf.CategoryId, ["Title"] = shelf.Title, ["Order"] = shelf.Order,
                                ["Image"] = shelf.Image == null ? null : BaseUrl + "images/" + shelf.Image, ["Target"] = shelf.Target, ["View"] = shelf.View,
                                ["Books"] = new JArray(shelf.BookIds.Select(id => BookJson(user, BookById(id), false)))
                            })),
                            ["shelvesCount"] = shelves.Count
                        }
                    };
                case "bookDetails":
                    return new JObject { ["book"] = BookJson(user, BookById(Int(r, "bookId")), true) };
                case "getBasket":
                    user = user ?? guest;
                    return BasketJson(user);
                case "removeFromBasket":
                    user = user ?? guest;
                    if (user.Basket.Items.RemoveAll(i => i.Id == Int(r, "itemId")) == 0)
                        throw new ApiError("این کتاب در سبد نیست.");
                    return BasketJson(user);
                case "useCredit":
                    user = user ?? guest;
                    user.Basket.UseCredit = (string)r["useCredit"] == "true";
                    return BasketJson(user);
                case "setBasketCurrency":
                    user = user ?? guest;
                    string currency = ((string)r["currency"] ?? "").ToUpperInvariant();
                    if (currency != "TOMAN" && currency != "DOLLAR")
                        throw new ApiError("واحد پول درست نیست.");
                    user.Basket.Currency = currency;
                    return BasketJson(user);
                case "applyDiscount":
                    user = user ?? guest;
                    string discount = ((string)r["discountCode"] ?? "").Trim().ToUpperInvariant();
                    if (!seed.DiscountCodes.ContainsKey(discount))
                        throw new ApiError("کد تخفیف درست نیست.");
                    user.Basket.DiscountCode = discount;
                    return BasketJson(user);
                case "removeDiscount":
                    Required(user);
                    user.Basket.DiscountCode = null;
                    return BasketJson(user);
                case "startSession":
                    var session = new JObject
                    {
                        ["Session"] = Guid.NewGuid().ToString("N"),
                        ["ForceLogout"] = user != null && user.ForceLogout,
                        ["ShowBetaVersionMessage"] = false,
                        ["ToDeleteIds"] = new JArray(user?.ToDeleteIds ?? new List<int>()),
                        ["Popup"] = seed.Popup == null ? null : JObject.FromObject(seed.Popup)
                    };
                    if (user != null)
                    {
                        user.ForceLogout = false;
                        user.ToDeleteIds.Clear();
                    }
                    return new JObject { ["session"] = session };
                default:
                    throw new ApiError("روش ناشناخته: " + method);
            }
        }

        /// <summary>
        /// The file address: the whole book for its owner (of a free book, anyone), the sample for anyone else.
        /// </summary>
        private string BookDownload(JObject r)
        {
            SeedUser user = UserOf(r);
            var book = BookById(Int(r, "bookId"));
            if (!Owns(user, book))
                return BaseUrl + "files/" + book.Id + ".ff?sample=1";
            return BaseUrl + "files/" + book.Id + ".ff?token=" + Uri.EscapeDataString(user?.Token ?? "");
        }

        private byte[] BookFile(string path, Dictionary<string, string> query)
        {
            lock (sync)
            {
                int id = int.Parse(Path.GetFileNameWithoutExtension(path));
                var book = BookById(id);
                bool sample = query.TryGetValue("sample", out var s) && s == "1";
                var user = query.TryGetValue("token", out var token) ? seed.Users.FirstOrDefault(u => u.Token == token) : null;
                if (!sample && !Owns(user, book))
                    throw new ApiError("not bought");
                return MinimalPdf(book.Title + (sample ? " (sample)" : ""));
            }
        }

        /// <summary>A one-page PDF showing the text.</summary>
        private static byte[] MinimalPdf(string text)
        {
            string content = "BT /F1 18 Tf 72 720 Td (" + new string(text.Select(c => c < 128 && c != '(' && c != ')' && c != '\\' ? c : '?').ToArray()) + ") Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        private SeedUser UserOf(JObject r)
        {
            string token = (string)r["token"];
            return token == null ? null : seed.Users.FirstOrDefault(u => u.Token == token);
        }

        private static void Required(SeedUser user)
        {
            if (user == null)
                throw new ApiError("ابتدا وارد شوید.");
        }

        /// <summary>A free book is everyone's, logged in or not; any other the user's library holds.</summary>
        private static bool Owns(SeedUser user, SeedBook book)
        {
            return book.Free || (user != null && user.Library.Contains(book.Id));
        }

        private static int Int(JObject r, string key)
        {
            return int.TryParse((string)r[key], out int value) ? value : 0;
        }

        private static JObject Result(bool result)
        {
            return new JObject { ["result"] = result };
        }

        private SeedBook BookById(int id)
        {
            return seed.Books.FirstOrDefault(b => b.Id == id) ?? throw new ApiError("کتاب پیدا نشد.");
        }

        private SeedComment OwnComment(SeedUser user, JObject r)
        {
            Required(user);
            var comment = seed.Comments.FirstOrDefault(c => c.Id == Int(r, "commentId")) ?? throw new ApiError("نظر پیدا نشد.");
            if (comment.UserName != user.UserName)
                throw new ApiError("این نظر از شما نیست.");
            return comment;
        }

        private SeedUser NewUser(string userName, Action<SeedUser> fill)
        {
            var user = new SeedUser { Id = ++nextId, UserName = userName, Password = NewSecret() };
            fill(user);
            seed.Users.Add(user);
            return user;
        }

        private string NewSecret()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        private static string Hash(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text ?? ""))).ToLowerInvariant();
        }

        private JObject UserJson(SeedUser user)
        {
            if (user.Token == null)
                user.Token = "tok-" + Guid.NewGuid().ToString("N");
            return new JObject
            {
                ["user"] = new JObject
                {
                    ["Id"] = user.Id, ["UserName"] = user.UserName, ["Password"] = user.Password, ["UserDeviceToken"] = user.Token,
                    ["FirstName"] = user.FirstName, ["LastName"] = user.LastName, ["Credit"] = user.Credit, ["Borndate"] = user.Borndate,
                    ["ReceivesNews"] = user.ReceivesNews, ["Gender"] = user.Gender, ["Phone"] = user.Phone
                }
            };
        }

        /// <summary>
        /// One page of a book list, sorted by the request's sort key (ListOrderTypes names; Recent when absent).
        /// </summary>
        private JObject BookPage(SeedUser user, IEnumerable<SeedBook> books, JObject r)
        {
            var list = books.ToList();
            switch ((string)r["sort"])
            {
                case "Price": list = list.OrderBy(b => b.Price).ToList(); break;
                case "TitleAscending": list = list.OrderBy(b => b.Title, StringComparer.Ordinal).ToList(); break;
                case "TitleDescending": list = list.OrderByDescending(b => b.Title, StringComparer.Ordinal).ToList(); break;
                case "Popular": list = list.OrderByDescending(b => b.Rate).ToList(); break;
                case "Sales": list = list.OrderByDescending(b => b.Sales).ToList(); break;
                case "Recent": list = list.OrderByDescending(b => b.Id).ToList(); break;
            }
            return BookPage(user, list, Math.Max(1, Int(r, "pageNumber")), Math.Max(1, Int(r, "pageSize")));
        }

        private JObject BookPage(SeedUser user, List<SeedBook> books, int page, int size)
        {
            return new JObject
            {
                ["books"] = new JArray(books.Skip((int)Math.Min(int.MaxValue, (long)(page - 1) * size)).Take(size).Select(b => BookJson(user, b, false))),
                ["count"] = books.Count
            };
        }

        private JObject BookJson(SeedUser user, SeedBook book, bool details)
        {
            bool owned = user != null && Owns(user, book);
            BookStatus status = null;
            user?.Status.TryGetValue(book.Id, out status);
            var json = new JObject
            {
                ["Id"] = book.Id, ["Title"] = book.Title, ["Keywords"] = book.Keywords, ["PublisherId"] = book.PublisherId, ["Publisher"] = book.Publisher,
                ["Price"] = book.Price, ["PriceAsDollor"] = book.PriceAsDollor, ["ImagePath"] = BaseUrl + "images/" + book.Image,
                ["AuthorId"] = book.AuthorId, ["Author"] = book.Author, ["Translator"] = book.Translator, ["Rtl"] = true, ["Rate"] = book.Rate,
                ["RateCount"] = book.RateCount, ["Free"] = book.Free, ["Format"] = book.Format, ["PaperPrice"] = book.PaperPrice,
                ["New"] = book.New, ["Featured"] = book.Featured, ["Bought"] = user != null && user.Library.Contains(book.Id),
                ["Favorite"] = user != null && user.Favorites.Contains(book.Id), ["Reading"] = status?.Reading ?? false,
                ["Read"] = status?.Read ?? false, ["ReadPosition"] = status?.LastPosition,
                ["Password"] = owned ? Encrypt(book.Password ?? "", SecondKey) : null
            };
            if (details)
            {
                json["CurrentUserRate"] = user != null && user.Rates.TryGetValue(book.Id, out var rate) ? rate : 0;
                json["Description"] = book.Description;
                json["Extension"] = book.Format;
                json["Type"] = "book";
            }
            return json;
        }

        private JObject CategoryJson(SeedCategory category)
        {
            var ids = CategoryIds(category);
            return new JObject
            {
                ["Id"] = category.Id, ["Title"] = category.Title, ["BooksCount"] = seed.Books.Count(b => ids.Contains(b.CategoryId)),
                ["SubCategories"] = new JArray(category.SubCategories.Select(CategoryJson))
            };
        }

        private static SeedCategory FindCategory(IEnumerable<SeedCategory> categories, int id)
        {
            foreach (var category in categories)
            {
                var found = category.Id == id ? category : FindCategory(category.SubCategories, id);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static HashSet<int> CategoryIds(SeedCategory category)
        {
            var ids = new HashSet<int>();
            if (category == null)
                return ids;
            ids.Add(category.Id);
            foreach (var sub in category.SubCategories)
                ids.UnionWith(CategoryIds(sub));
            return ids;
        }

        /// <summary>
        /// The basket in its currency: book prices summed, the discount code's percentage taken off, then the
        /// user's credit (kept in tomans) used up to the rest when asked.
        /// </summary>
        private JObject BasketJson(SeedUser user)
        {
            var basket = user.Basket;
            bool dollar = basket.Currency == "DOLLAR";
            double rate = dollar ? seed.DollarRate : 1;
            var items = basket.Items.Select(i => new { Line = i, Book = BookById(i.BookId) }).ToList();
            double cost = items.Sum(i => dollar ? i.Book.PriceAsDollor : i.Book.Price);
            double discount = basket.DiscountCode != null ? Math.Round(cost * seed.DiscountCodes[basket.DiscountCode] / 100.0, 2) : 0;
            double total = cost - discount;
            double creditByUnit = Math.Round(user.Credit / rate, 2);
            double usedByUnit = basket.UseCredit ? Math.Min(creditByUnit, total) : 0;
            return new JObject
            {
                ["basket"] = new JObject
                {
                    ["Id"] = user.Id, ["Currency"] = basket.Currency, ["BasketCost"] = cost, ["DiscountAmount"] = discount, ["TotalCost"] = total,
                    ["DiscountCode"] = basket.DiscountCode, ["DiscountCardId"] = basket.DiscountCode, ["UseCredit"] = basket.UseCredit,
                    ["UserCredit"] = user.Credit, ["UserCreditByUnit"] = creditByUnit, ["CreditAmountByUnit"] = usedByUnit,
                    ["CreditAmount"] = Math.Round(usedByUnit * rate), ["PaymentAmount"] = Math.Round(total - usedByUnit, 2), ["GiftCreditAmount"] = 0,
                    ["Items"] = new JArray(items.Select(i => new JObject
                    {
                        ["Id"] = i.Line.Id, ["BookId"] = i.Book.Id, ["Title"] = i.Book.Title, ["Price"] = i.Book.Price.ToString(),
                        ["PriceAsDollor"] = i.Book.PriceAsDollor.ToString(System.Globalization.CultureInfo.InvariantCulture), ["Publisher"] = i.Book.Publisher,
                        ["Author"] = i.Book.Author, ["ImagePath"] = BaseUrl + "images/" + i.Book.Image, ["GiftEmail"] = i.Line.GiftEmail
                    }))
                }
            };
        }

        #endregion

        #region Cipher (the client's AesCipher: AES-256-CBC, key SHA-256 of the key text, IV before the cipher text)

        public static string Encrypt(string text, string key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.GenerateIV();
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length)).ToArray());
            }
        }

        public static string Decrypt(string text, string key)
        {
            byte[] data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.IV = data.Take(16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
            }
        }

        #endregion
    }

    #region Seed and state

    public sealed class Seed
    {
        public double DollarRate { get; set; } = 1;
        public Dictionary<string, int> DiscountCodes { get; set; } = new Dictionary<string, int>();
        public string GoogleDefaultEmail { get; set; }
        public JObject Popup { get; set; }
        public List<SeedCategory> Categories { get; set; } = new List<SeedCategory>();
        public List<SeedBook> Books { get; set; } = new List<SeedBook>();
        public List<SeedUser> Users { get; set; } = new List<SeedUser>();
        public List<SeedComment> Comments { get; set; } = new List<SeedComment>();
        public List<SeedShelf> Shelves { get; set; } = new List<SeedShelf>();
        public List<JObject> CreditPackages { get; set; } = new List<JObject>();
    }

    public sealed class SeedCategory
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public List<SeedCategory> SubCategories { get; set; } = new List<SeedCategory>();
    }

    public sealed class SeedBook
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }
        public int AuthorId { get; set; }
        public string Translator { get; set; }
        public string Publisher { get; set; }
        public int PublisherId { get; set; }
        public int CategoryId { get; set; }
        public int Price { get; set; }
        public double PriceAsDollor { get; set; }
        public string PaperPrice { get; set; }
        public double Rate { get; set; }
        public int RateCount { get; set; }
        public int Sales { get; set; }
        public bool Free { get; set; }
        public bool New { get; set; }
        public bool Featured { get; set; }
        public string Format { get; set; }
        public string Keywords { get; set; }
        public string Image { get; set; }
        public string Password { get; set; }
        public string Description { get; set; }
        public List<JObject> TableOfContent { get; set; } = new List<JObject>();
    }

    public sealed class SeedUser
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Mobile { get; set; }
        public string GoogleEmail { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string Gender { get; set; }
        public string Borndate { get; set; }
        public bool ReceivesNews { get; set; }
        public int Credit { get; set; }
        public bool ForceLogout { get; set; }
        public List<int> Library { get; set; } = new List<int>();
        public List<int> Favorites { get; set; } = new List<int>();
        public List<int> ToDeleteIds { get; set; } = new List<int>();
        public string Token { get; set; }
        public Dictionary<int, int> Rates { get; } = new Dictionary<int, int>();
        public Dictionary<int, BookStatus> Status { get; } = new Dictionary<int, BookStatus>();
        public Basket Basket { get; } = new Basket();
    }

    public sealed class SeedComment
    {
        public int Id { get; set; }
        public int BookId { get; set; }
        public string UserName { get; set; }
        public string Body { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
    }

    public sealed class SeedShelf
    {
        public string Type { get; set; }
        public int CategoryId { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public int Order { get; set; }
        public string Target { get; set; }
        public string View { get; set; }
        public List<int> BookIds { get; set; } = new List<int>();
    }

    public sealed class BookStatus
    {
        public bool Reading { get; set; }
        public bool Read { get; set; }
        public string LastPosition { get; set; }
    }

    public sealed class Basket
    {
        public string Currency { get; set; } = "TOMAN";
        public bool UseCredit { get; set; }
        public string DiscountCode { get; set; }
        public List<BasketLine> Items { get; } = new List<BasketLine>();
    }

    public sealed class BasketLine
    {
        public int Id { get; set; }
        public int BookId { get; set; }
        public string GiftEmail { get; set; }
    }

    #endregion
}

/*
 * Declares the contracts the client's parts talk through: a dependency-injection container,
 * catalog and cart queries, downloads, library and credit sync, the book reader, settings and
 * encryption. Registration goes through IBootstrapper, which takes type pairs, ready instances,
 * expression-tree factories over IInvoker, assembly scans, and IModule classes whose Load receives
 * the bootstrapper. Resolution goes through IInvoker, IResolver and IContainerBuilder, and
 * IActivationHandler decides how each factory call becomes an object. Download and sync services
 * report progress and completion through events, while catalog and cart queries return ApiResponse
 * envelopes. DelegateCommand is the only type here with behavior.
 */
using App.Publishing;
using AppServices;
using Api.RequestKeys;
using App.Remote;
using Elsaria.Wpf.ListInfos;
using AssemblyMetadata;
using Navigation;
using Api.Methods;
using BannerPresentation;
using App.BookDetail;
using System;
using System.Collections.Generic;

namespace App.Publishing
{
    /// <summary>
    /// Puts an integer Order next to Execute, so a set of these can be run in a chosen sequence.
    /// </summary>
    internal interface IOrdered
	{
		void Execute();

		int Order
		{
			get;
		}
	}

	/// <summary>
	/// Container exposes the builder behind this resolver, while Inject accepts an EngineStartupConfig
	/// directly instead of going through the builder's Bind methods.
	/// </summary>
	internal interface IResolver
	{
		IContainerBuilder Container
		{
			get;
		}

		void Inject(EngineStartupConfig startupConfig);

		T ResolveRequired<T>() where T: class;

		/// <summary>
		/// Untyped counterpart of ResolveRequired, for when the type is known only at runtime;
		/// callers must cast the returned object.
		/// </summary>
		object ResolveByType(Type type);

		/// <summary>
		/// Returns an array of every match for T rather than a single instance.
		/// </summary>
		T[] ResolveAll<T>();
	}

	/// <summary>
	/// Takes the factory rather than a built object, so an implementation decides whether and when
	/// to invoke it, and can use the ActivationContext to vary the result per request.
	/// </summary>
	internal interface IActivationHandler
	{
		object Activate(Func<object> factory, ActivationContext context);
	}

	/// <summary>
	/// Values run 0 to 3 in declaration order, so an uninitialized field of this type reads as
	/// Downloaded.
	/// </summary>
	public enum LibraryType
	{
		Downloaded,
		Downloading,
		Downloaded_Books,
		ReadingLibrary
	}
}

namespace AppServices
{
    /// <summary>
    /// RegisterModule&lt;T&gt; requires new(), so the bootstrapper can create the module itself and
    /// then hand itself to Load for the module's registrations.
    /// </summary>
    internal interface IModule
    {
        void Load(Elsaria.Wpf.Vitrin.IBootstrapper services);
    }

    internal interface IAssemblyTypeProvider
    {
        Type[] GetAssemblyTypes(System.Reflection.Assembly assembly);
    }

    /// <summary>
    /// WhenInjected is set to 4, the same value implicit numbering would give after
    /// InSingletonScope (3).
    /// </summary>
    internal enum RegistrationStep
	{
		None,
		Bind,
		ToSelf,
		InSingletonScope,
		WhenInjected = 4
	}

	/// <summary>
	/// Most binding forms come as a Type-based method and a generic twin, such as
	/// RegisterType/RegisterMapping or RegisterNamedType/RegisterNamedMapping; the generic constraint U : T moves the
	/// assignability check to compile time.
	/// </summary>
	public interface IContainerBuilder
	{
		void RegisterType(Type from, Type to);

		void RegisterMapping<T, U>() where U: T;

		void RegisterInstance(Type from, Type to, object lifetime);

		void RegisterMappedInstance<T, U>(object lifetime) where U: T;

		void RegisterNamedType(Type from, Type to, string name);

		void RegisterNamedMapping<T, U>(string name) where U: T;

		void RegisterNamedInstance(Type from, Type to, string name, object lifetime);

		void RegisterNamedMappedInstance<T, U>(string name, object lifetime) where U: T;

		void RegisterObject(Type type, object instance);

		/// <summary>
		/// Takes a ready instance instead of a type to construct; the Named variant below adds a
		/// name.
		/// </summary>
		void RegisterValue<T>(T instance);

		void RegisterNamedObject(Type type, object instance, string name);

		void RegisterNamedValue<T>(T instance, string name);

		void RegisterConcreteType(Type type);

		void RegisterConcrete<T>();

		void RegisterConcreteInstance(Type type, object lifetime);

		void RegisterConcreteInstance<T>(object lifetime);

		T Resolve<T>(string name = "") where T: class;

		object ResolveType(Type type);

		T[] ResolveAll<T>(string name = "");

		T ResolveOptional<T>() where T: class;

		object ResolveOptionalType(Type type);

		/// <summary>
		/// Follows the Try pattern: the bool reports success and the instance comes back in the out
		/// parameter.
		/// </summary>
		bool TryResolve(Type type, out object instance);

		bool IsRegistered(Type type);

		object TryResolveObject(Type type);
	}

	/// <summary>
	/// All is 7, the OR of Read (1), Write (2) and Execute (4); Admin (8) lies outside it, so a
	/// check against All does not include Admin.
	/// </summary>
	[Flags]
	internal enum RegistrationAccess
	{
		All = 7,
		Read = 1,
		Write = 2,
		Execute = 4,
		Admin = 8
	}
}

namespace App.Publishing
{
    [Flags]
    internal enum HandlerFlags
    {
        None = 0,
        Default = 1,
        Async = 2,
        /// <summary>
        /// Combined is 3, the bitwise OR of Default (1) and Async (2).
        /// </summary>
        Combined = 3
    }

    /// <summary>
    /// One HandleEvent per message type, so a class can implement this interface several times for
    /// different T; ISubscriptionRegistry.GetSubscribers&lt;T&gt; returns lists of this shape.
    /// </summary>
    internal interface IEventSubscriber<T>
    {
        void HandleEvent(T message);
    }

    internal interface IAssemblyLoader
    {
        IEnumerable<System.Reflection.Assembly> LoadAssemblies(string includeExpr);
    }
}

namespace App.Configuration
{
    /// <summary>
    /// Every member is read-write, so any holder of this interface can change the store identity,
    /// file path, theme and share link at runtime.
    /// </summary>
    internal interface IStoreSettings
    {
        bool IsElsaria
        {
            get;
            set;
        }

        string StoreId
        {
            get;
            set;
        }

        string StoreName
        {
            get;
            set;
        }

        string StoreFarsiName
        {
            get;
            set;
        }

        string FilesPath
        {
            get;
            set;
        }

        string GoogleAnalyticsTrackId
        {
            get;
            set;
        }

        string GoogleAnalyticsAppName
        {
            get;
            set;
        }

        string Theme
        {
            get;
            set;
        }

        string ShareUrl
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Both methods take the key on each call rather than holding it; ITwoKeyEncryptor extends this
    /// with Encrypt, Decrypt and a get-only SecondKey.
    /// </summary>
    public interface ITextCipher
    {
        string Transform(string text, string key);

        string TransformBack(string text, string key);
    }

    /// <summary>
    /// Works on one constructor at a time; IConstructorFactory.GetConstructor yields the
    /// ConstructorInfo a caller would pass in here.
    /// </summary>
    internal interface IConstructorTypeProvider
    {
        IEnumerable<App.Publishing.ConstructorDescriptor> GetConstructorTypes(System.Reflection.ConstructorInfo constructor);
    }

    /// <summary>
    /// Yields the same CategoryShelf element type that IApiClient.GetVitrin&lt;T&gt; is
    /// constrained to.
    /// </summary>
    internal interface ICachedItemProvider
    {
        IEnumerable<CategoryShelf> GetCachedItems(int count);
    }
}

namespace Commanding
{
    /// <summary>
    /// Unknown is 0, so a default-initialized StatusCode reads as Unknown.
    /// </summary>
    internal enum StatusCode
	{
		Unknown,
		Pending,
		Active,
		Closed
	}

	/// <summary>
	/// Success is 0, so a default-initialized ResultCode reads as Success, not as a failure.
	/// </summary>
	internal enum ResultCode
	{
		Success,
		Warning,
		Failure,
		Cancelled
	}
}

namespace Api.RequestKeys
{
    /// <summary>
    /// DownloadingListChanged delivers the full download list through DownloadsChangedHandler, and
    /// DownloadItemCompleted reports a single item.
    /// </summary>
    internal interface IContentProvider
    {
        event Paths.DownloadsChangedHandler DownloadingListChanged;
        event Elsaria.Wpf.Infrastructure.DownloadItemCompletedEvent DownloadItemCompleted;

        Elsaria.Wpf.Infrastructure.BookDownloadItem GetDownloadItem(int productId);
        /// <summary>
        /// Returns the queued BookDownloadItem, so a caller can track that book at once;
        /// GetDownloadItem fetches it later by product id.
        /// </summary>
        Elsaria.Wpf.Infrastructure.BookDownloadItem QueueDownload(Elsaria.Core.Domain.Catalog.BookBrief book, bool fullVersion);

        IList<Elsaria.Wpf.Infrastructure.BookDownloadItem> Downloads
        {
            get;
        }
    }

    /// <summary>
    /// RegisterDownloadPlugin has the same argument set as IBootstrapper.RegisterAssembly with a
    /// handler factory and filter, but takes the bootstrapper explicitly.
    /// </summary>
    internal interface IDownloadPluginRegistrar
    {
        /// <summary>
        /// The factory is a Func, so a fresh activation handler can be requested for each
        /// registered type instead of one shared instance.
        /// </summary>
        void RegisterDownloadPlugin(System.Reflection.Assembly assembly, Elsaria.Wpf.Vitrin.IBootstrapper services,
            Func<App.Publishing.IActivationHandler> injectionObjectFactory,
            Func<Type, Type, bool> predicate);

        void RegisterDownloadAssembly(System.Reflection.Assembly assembly, Elsaria.Wpf.Vitrin.IBootstrapper services);
    }
}

namespace App.Remote
{
    [Flags]
    internal enum ReaderAccess
    {
        None = 0,
        Read = 1,
        Write = 2,
        Annotate = 4,
        Share = 8
    }

    /// <summary>
    /// OpenBook returns the WPF Window that shows the book, keyed by productId; CloseBook takes the
    /// same id, and CloseAll needs none.
    /// </summary>
    internal interface IBookReader
    {
        event Api.Methods.BookOpenedHandler BookOpened;

        bool HasReader
        {
            get;
        }

        System.Windows.Window OpenBook(int productId);
        void CloseBook(int productId);
        void CloseAll();
    }

    /// <summary>
    /// Accepts an untyped LambdaExpression, so one builder serves lambdas of any delegate type.
    /// </summary>
    internal interface IExpressionQueryBuilder
    {
        QueryResult BuildQuery(System.Linq.Expressions.LambdaExpression expression);
    }
    /// <summary>
    /// Find and Exists take keys typed object, so the compiler does not check the key type against
    /// T.
    /// </summary>
    public interface IRepository<T>
    {
        T Find(object key);
        bool Exists(object key);
        void Add(T item);
        void Update(T item);
        void Remove(T item);
        void Clear();
        IEnumerable<T> Table
        {
            get;
        }
    }
    /// <summary>
    /// Parameterless; the type of IBookSyncService's SyncStarted event.
    /// </summary>
    internal delegate void SyncStartedHandler();

    /// <summary>
    /// Adapts a pair of delegates to CommandBase; the name and input gesture go to the base
    /// constructor.
    /// </summary>
    public sealed class DelegateCommand : App.BookDetail.CommandBase
    {
        /// <summary>
        /// Must not be null: Execute calls it directly.
        /// </summary>
        private readonly Action<object> executeAction;
        /// <summary>
        /// May be null, in which case CanExecute always returns true.
        /// </summary>
        private readonly Predicate<object> canExecuteFunc;

        public DelegateCommand(string name, Action<object> executeAction, Predicate<object> canExecuteFunc,
            System.Windows.Input.InputGesture inputGesture) : base(name, inputGesture)
        {
            this.executeAction = executeAction;
            this.canExecuteFunc = canExecuteFunc;
        }

        public override bool CanExecute(object parameter)
        {
            // A null predicate gives true; otherwise the parameter is passed through, so with p =>
            // p != null a null parameter disables the command.
            return canExecuteFunc == null || canExecuteFunc(parameter);
        }

        public override void Execute(object parameter)
        {
            // Runs without consulting CanExecute; WPF command sources check CanExecute first, but
            // direct callers must check it themselves.
            executeAction(parameter);
        }
    }
}

namespace App.Subscriptions
{
    /// <summary>
    /// First is 1, so Second to Sixth are 2 to 6 and default(ItemKind) is 0, which no member names;
    /// Alias shares 3 with Third, so the two compare equal.
    /// </summary>
    public enum ItemKind
	{
		First = 1,
		Second,
		Third,
		Fourth,
		Fifth,
		Sixth,
		Alias = 3
	}

	internal static class ServiceHolder
	{
		private static Api.Device.IMessenger messenger;
	}

	internal enum BookListKind
	{
		MyLibrary,
		ReadingBooks,
		ReadenBooks,
		DownloadedBooks,
		FavoriteBooks,
		BookShelf,
		ReaderPanel,
		List,
		Upcomings,
		Level9,
		Level10
	}
}

namespace App.Publishing
{
    /// <summary>
    /// IScopedBootstrapper exposes a settable property of this type, so scope management can be
    /// swapped on a live container.
    /// </summary>
    internal interface IScopeManagerProvider
    {
        ScopeManager GetScopeManager();
    }
}

namespace Elsaria.Wpf.ListInfos
{
    public delegate void CurrencyChangedHandler(string currency);
}

namespace Paths
{
    /// <summary>
    /// Handlers receive the whole download list, not just the item that changed.
    /// </summary>
    public delegate void DownloadsChangedHandler(IList<Elsaria.Wpf.Infrastructure.BookDownloadItem> downloads);

    [Flags]
    internal enum DownloadFlags
    {
        None = 0,
        Queued = 1,
        Running = 2,
        Paused = 4
    }

    /// <summary>
    /// Each basket call returns the same ApiResponse&lt;BasketSummary&gt; envelope, so callers unwrap
    /// results one way whatever the call; only AddBookToCard answers with a plain bool.
    /// </summary>
    internal interface ICartService
    {
        bool AddBookToCard(int bookId);
        Api.RequestKeys.ApiResponse<Elsaria.Wpf.ListInfos.BasketSummary> GetBasket();
        Api.RequestKeys.ApiResponse<Elsaria.Wpf.ListInfos.BasketSummary> RemoveItem(int id);
        Api.RequestKeys.ApiResponse<Elsaria.Wpf.ListInfos.BasketSummary> UpdateCredit(bool useCredit);
        Api.RequestKeys.ApiResponse<Elsaria.Wpf.ListInfos.BasketSummary> SetCurrency(bool inDollars);
        Api.RequestKeys.ApiResponse<Elsaria.Wpf.ListInfos.BasketSummary> SubmitOffCode(string code);
        Api.RequestKeys.ApiResponse<Elsaria.Wpf.ListInfos.BasketSummary> RemoveOffCode();
        Api.RequestKeys.ApiResponse<Elsaria.Wpf.ListInfos.BasketSummary> SetCurrency(string currency);
    }
}

namespace App.Providers
{
    /// <summary>
    /// Flush is separate from SetValue, so an implementation can hold writes until it is called.
    /// </summary>
    public interface IKeyValueStore
    {
        object GetValue(string key);
        void SetValue(string key, object value, Navigation.InvocationOptions options);
        void Flush();
        void DeleteValue(string key);
    }
}

namespace App.Messaging
{
    /// <summary>
    /// Books, LibraryIds and DownloadedIds are get-only, so callers change their contents rather
    /// than replace them, while User and Categories can be reassigned whole.
    /// </summary>
    public interface ILocalDataStore
    {
        event Elsaria.Core.Domain.Local.LoginChangedEvent LoginChanged;
        Commanding.UserProfile User
        {
            get;
            set;
        }
        IList<Elsaria.Core.Domain.Catalog.Category> Categories
        {
            get;
            set;
        }
        IList<Elsaria.Core.Domain.Local.LocalBook> Books
        {
            get;
        }
        IList<int> LibraryIds
        {
            get;
        }
        IList<int> DownloadedIds
        {
            get;
        }
        /// <summary>
        /// Reader settings are kept as strings, one for EPUB and one for PDF, leaving their format
        /// to the readers.
        /// </summary>
        string EpubReaderSettings
        {
            get;
            set;
        }
        string PdfReaderSettings
        {
            get;
            set;
        }
    }
    internal delegate void SessionSyncedHandler();
    /// <summary>
    /// LoggedOut is 0, so a default value means logged out.
    /// </summary>
    internal enum SessionState
	{
		LoggedOut,
		LoggedIn
	}
}

namespace Stores
{
    internal interface IPluginTypeProvider
    {
        IEnumerable<App.Remote.TypeDescriptor> GetPluginTypes(Type type);
    }
}

namespace AssemblyMetadata
{
    internal interface IToastService
    {
        void Open(System.Windows.Window window);
    }
}

namespace Api.Device
{
    internal interface IPropertyProvider
    {
        IEnumerable<System.Reflection.PropertyInfo> GetProperties(Type type);
    }
    /// <summary>
    /// Each search comes in a Type-argument form and a generic form, each with an optional assembly
    /// list; onlyConcrete defaults to true throughout.
    /// </summary>
    public interface ITypeFinder
    {
        IList<System.Reflection.Assembly> GetLoadedAssemblies();
        IEnumerable<Type> FindTypes(Type type, bool onlyConcrete = true);
        IEnumerable<Type> FindTypesIn(Type type, IEnumerable<System.Reflection.Assembly> assemblies,
            bool onlyConcrete = true);

        IEnumerable<Type> FindTypesOf<T>(bool onlyConcrete = true);

        IEnumerable<Type> FindTypesOfIn<T>(IEnumerable<System.Reflection.Assembly> assemblies,
            bool onlyConcrete = true);
    }
    /// <summary>
    /// The async variants take an optional Action&lt;Task&gt; continuation, defaulting to null,
    /// which receives the Task so the caller can inspect its outcome.
    /// </summary>
    public interface IMessenger
    {
        void ShowError(string message);
        void ShowMessage(string message);
        void ShowWarning(string message);
        bool Confirm(string message);
        void ShowToastMessage(string message);
        void ShowToastError(string message, string title = "");
        void ShowToastSuccess(string message);
        void ShowLogin();
        void HideLogin(System.Action<System.Threading.Tasks.Task> callback = null);
        void ShowMobileLogin();
        void HideMobileLogin(System.Action<System.Threading.Tasks.Task> callback = null);
        void ShowOrderBooks();
        void HideOrderBooks();
        void ShowLogout();
        void HideLogout();
        void ShowRegister();
        void HideRegister(System.Action<System.Threading.Tasks.Task> callback = null);
        void ShowDiscount();
        void HideDiscount();
        void ShowDismissablePopup(Elsaria.Core.Domain.Startup.Popup popup);
        void ShowIncreaseCredit();
        void HideIncreaseCredit();
        void ShowNewComment(App.Configuration.CommentRating rating);
        void HideNewComment();
    }
    /// <summary>
    /// There is no zero member, so default(ServiceMode) is 0 and matches neither Single (1) nor
    /// Multiple (2).
    /// </summary>
    internal enum ServiceMode
	{
		Single = 1,
		Multiple
	}
}

namespace BannerModels
{
    /// <summary>
    /// Navigate has the same SyncRequest-to-QueryResult shape as IDataSelector.SelectData and
    /// IBootstrapperFactory.CreateBootstrapper.
    /// </summary>
    internal interface INavigator
    {
        QueryResult Navigate(SyncRequest request);

        void GoBack();
    }
}

namespace Factories
{
    internal interface IConstructorFactory
    {
        System.Reflection.ConstructorInfo GetConstructor(Type type);
    }

    /// <summary>
    /// CreateDelegate builds a Delegate for a Type, and GetDelegateProvider hands out the
    /// IIlEmitter used to emit IL.
    /// </summary>
    internal interface IDelegateFactory
    {
        App.Security.Keys.IIlEmitter GetDelegateProvider();

        Delegate CreateDelegate(Type type);
    }

    internal interface IAccountService
    {
        string GetSecurityCode(string mobile);
        Commanding.UserProfile CheckMobileCode(string mobile, string code);
        Commanding.UserProfile Login(string username, string password);
        Commanding.UserProfile Register(string username, string password);
        Commanding.UserProfile LoginWithGoogle(string authCode);
        void Logout();
        Commanding.UserProfile GetProfile();
        Commanding.UserProfile UpdateProfile(Commanding.UserProfile user);
        void RefreshCredit();
        void RefreshLibrary();
        IEnumerable<App.Publishing.CreditPackage> GetCreditPackages();
        string GetEncryptedCredentials();
        string GetDeviceToken();
    }
}

namespace Navigation
{
    /// <summary>
    /// Most members have a Named twin that adds a name argument; the generic forms return typed
    /// results, and Invoke, InvokeTyped and InvokeObject return object.
    /// </summary>
    internal interface IInvoker
    {
        App.Publishing.ActivationContext GetTarget();

        void Reset();

        object Invoke(Type type);

        object InvokeWithArgs(Type type, object[] args);

        object InvokeNamed(Type type, string name, object[] args);

        object InvokeNamedNoArgs(Type type, string name);

        T InvokeGeneric<T>();

        T InvokeGenericNamed<T>(string name);

        U InvokeMap<T, U>(T first);

        U InvokeMapNamed<T, U>(T first, string name);

        /// <summary>
        /// The Map methods take arguments typed by the leading type parameters and return the last
        /// one, so InvokeMap2&lt;T, U, V&gt;(t, u) yields a V.
        /// </summary>
        V InvokeMap2<T, U, V>(T first, U second);

        V InvokeMap2Named<T, U, V>(T first, U second, string name);

        W InvokeMap3<T, U, V, W>(T first, U second, V third);

        W InvokeMap3Named<T, U, V, W>(T first, U second, V third, string name);

        X InvokeMap4<T, U, V, W, X>(T first, U second, V third, W fourth);

        X InvokeMap4Named<T, U, V, W, X>(T first, U second, V third, W fourth, string name);

        object InvokeTyped(Type type);

        object InvokeTypedNamed(Type type, string name);

        T InvokeResult<T>();

        T InvokeResultNamed<T>(string name);

        IEnumerable<object> InvokeEnumerable(Type type);

        IEnumerable<T> InvokeEnumerableOf<T>();

        T InvokeClass<T>() where T : class;

        object InvokeObject(Type type);
    }
}

namespace App.Publishing
{
    public delegate void BooksCountHandler(int booksCount);
    public enum DownloadStatus
    {
        Default,
        Title,
        Completed,
        Date,
        Popularity
    }

    internal interface IWorkContextHolder
    {
        App.Publishing.SessionState Current
        {
            get;
            set;
        }
    }

    internal interface ICategoryProvider
    {
        IEnumerable<Elsaria.Core.Domain.Catalog.Category> GetCategories();
    }
}

namespace Api.Methods
{
    public delegate void BookOpenedHandler(Elsaria.Core.Domain.Local.LocalBook book);

    internal interface IOpenBookListener
    {
        void OnOpened(Type type);
    }
}

namespace BannerPresentation
{
    public interface ITwoKeyEncryptor : App.Configuration.ITextCipher
    {

        string SecondKey
        {
            get;
        }
        string Encrypt(string text, string key);
        string Decrypt(string text, string key);
    }

    /// <summary>
    /// Passes parameters as a string-to-object dictionary and returns the response body as a string
    /// inside ApiResponse, so the caller does any parsing.
    /// </summary>
    public interface INetworkService
    {
        Api.RequestKeys.ApiResponse<string> SendData(
            IDictionary<string, object> parameters);
    }

    /// <summary>
    /// The Start methods return void, so results reach callers only through the events; a handler
    /// subscribed after an event fires misses it. force defaults to false.
    /// </summary>
    internal interface IBookSyncService
    {
        event App.Messaging.SessionSyncedHandler AllSynced;
        event Elsaria.Wpf.Infrastructure.BooksSyncedEventHandler BooksSynced;

        event App.Publishing.CreditSyncedHandler CreditSynced;
        event App.Publishing.SyncFailedHandler SyncFailed;
        event App.Remote.SyncStartedHandler SyncStarted;

        void StartSyncAll(bool force = false);
        void SyncData(bool showSyncFinishMessage = false);
        void StartSyncBooks(bool force = false);
        void StartSyncCredit(bool force = false);
    }

    internal interface IDataSelector
    {
        QueryResult SelectData(SyncRequest request);
    }

    /// <summary>
    /// Returns an IList, so callers can add or remove subscribers for T in place.
    /// </summary>
    internal interface ISubscriptionRegistry
    {
        IList<App.Publishing.IEventSubscriber<T>> GetSubscribers<T>();
    }
}

namespace App.BookDetail
{
    internal delegate object ArgsHandler(object[] args);

    /// <summary>
    /// Combines GetName from INamed with a typed GetResult wrapped in ResultWrapper&lt;T&gt;.
    /// </summary>
    public interface IQueryResult<T> : INamed
    {
        App.Publishing.ResultWrapper<T> GetResult();
    }
    public interface INamed
    {
        string GetName();
    }
    public interface IApiClient
    {
        Api.RequestKeys.ApiResponse<T> GetAllBooksCount<T>();
        Api.RequestKeys.ApiResponse<T> RequestBook<T>(string bookName, string authorName, string publisherName);
        Api.RequestKeys.ApiResponse<T> GetUserBooks<T>()
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.BookBrief>;

        /// <summary>
        /// The paged list queries share offset (the page), count (the page size) and an optional order
        /// defaulting to ListOrderTypes.Recent; T must be a class implementing IEnumerable&lt;BookBrief&gt;,
        /// which List&lt;BookBrief&gt; satisfies.
        /// </summary>
        Api.RequestKeys.ApiResponse<T> SearchBooks<T>(string term, int offset, int count,
            Elsaria.Core.Domain.Catalog.ListOrderTypes sortOrder = Elsaria.Core.Domain.Catalog.ListOrderTypes.Recent)
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.BookBrief>;
        Api.RequestKeys.ApiResponse<T> GetAlsoBought<T>(int bookId, int offset, int count,
            Elsaria.Core.Domain.Catalog.ListOrderTypes sortOrder = Elsaria.Core.Domain.Catalog.ListOrderTypes.Recent)
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.BookBrief>;
        Api.RequestKeys.ApiResponse<T> GetCategoryBooks<T>(int categoryId, int offset, int count,
            Elsaria.Core.Domain.Catalog.ListOrderTypes sortOrder = Elsaria.Core.Domain.Catalog.ListOrderTypes.Recent)
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.BookBrief>;
        Api.RequestKeys.ApiResponse<T> GetPublisherBooks<T>(int publisherId, int offset, int count,
            Elsaria.Core.Domain.Catalog.ListOrderTypes sortOrder = Elsaria.Core.Domain.Catalog.ListOrderTypes.Recent)
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.BookBrief>;
        Api.RequestKeys.ApiResponse<T> GetAuthorBooks<T>(int authorId, int offset, int count,
            Elsaria.Core.Domain.Catalog.ListOrderTypes sortOrder = Elsaria.Core.Domain.Catalog.ListOrderTypes.Recent)
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.BookBrief>;
        Api.RequestKeys.ApiResponse<T> GetBooksByMethod<T>(string methodName, int offset, int count,
            Elsaria.Core.Domain.Catalog.ListOrderTypes sortOrder = Elsaria.Core.Domain.Catalog.ListOrderTypes.Recent)
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.BookBrief>;
        Api.RequestKeys.ApiResponse<T> GetFavoriteBooks<T>(int offset, int count,
            Elsaria.Core.Domain.Catalog.ListOrderTypes sortOrder = Elsaria.Core.Domain.Catalog.ListOrderTypes.Recent)
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.BookBrief>;

        Api.RequestKeys.ApiResponse<T> SetFavorite<T>(int bookId, bool value);
        Api.RequestKeys.ApiResponse<T> GetTableOfContents<T>(int bookId) where T : class, IEnumerable<App.Configuration.ChapterEntry>;
        Api.RequestKeys.ApiResponse<T> AddToBasket<T>(int bookId);

        Api.RequestKeys.ApiResponse<T> GetCategoryTree<T>()
            where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.Category>;

        /// <summary>
        /// Comments are paged like book lists, but T must enumerate Comment instead of BookBrief.
        /// </summary>
        Api.RequestKeys.ApiResponse<T> GetComments<T>(int bookId, int offset, int count) where T : class, IEnumerable<Elsaria.Core.Domain.Catalog.Comment>;
        Api.RequestKeys.ApiResponse<T> AddComment<T>(int bookId, string message);
        Api.RequestKeys.ApiResponse<T> EditComment<T>(int commentId, string message);
        Api.RequestKeys.ApiResponse<T> DeleteComment<T>(int commentId);
        Api.RequestKeys.ApiResponse<T> SetBookRate<T>(int bookId, int rate);

        Api.RequestKeys.ApiResponse<T> SetBookStatus<T>(int bookId, bool reading, bool read, string lastPosition);
        Api.RequestKeys.ApiResponse<T> DeleteBook<T>(int bookId);
        Api.RequestKeys.ApiResponse<T> GetCreditsList<T>() where T : class, IEnumerable<App.Publishing.CreditPackage>;
        Api.RequestKeys.ApiResponse<T> GetUserCredit<T>();
        Api.RequestKeys.ApiResponse<T> SendMobileActivationCode<T>(string mobile);
        Api.RequestKeys.ApiResponse<T> GetVitrin<T>(int offset, int count) where T : class, IEnumerable<App.Configuration.CategoryShelf>;
        Api.RequestKeys.ApiResponse<T> DownloadBook<T>(int bookId);

        Api.RequestKeys.ApiResponse<T> Login<T>(string username, string password);
        Api.RequestKeys.ApiResponse<T> CheckMobileCode<T>(string mobile, string code);
        Api.RequestKeys.ApiResponse<T> Register<T>(string username, string password);
        Api.RequestKeys.ApiResponse<T> GoogleLogin<T>(string authCode);
        Api.RequestKeys.ApiResponse<T> GetProfile<T>();
        Api.RequestKeys.ApiResponse<T> UpdateProfile<T>(Commanding.UserProfile user);
        Api.RequestKeys.ApiResponse<T> GetBookDetails<T>(int bookId);
        Api.RequestKeys.ApiResponse<T> GetBasket<T>();
        Api.RequestKeys.ApiResponse<T> RemoveFromBasket<T>(int itemId);
        Api.RequestKeys.ApiResponse<T> UseCredit<T>(bool useCredit);
        Api.RequestKeys.ApiResponse<T> SetBasketCurrency<T>(string currency);
        Api.RequestKeys.ApiResponse<T> ApplyDiscount<T>(string code);
        Api.RequestKeys.ApiResponse<T> RemoveDiscount<T>();
        Api.RequestKeys.ApiResponse<T> StartSession<T>();
    }
}

namespace App.Security.Keys
{
    /// <summary>
    /// The Emit methods follow ILGenerator, with one overload per operand kind; the operand must
    /// suit the opcode, so Ldc_I4_S takes an sbyte and Newobj a ConstructorInfo.
    /// </summary>
    internal interface IIlEmitter
    {
        Type StackType
        {
            get;
        }

        List<App.Publishing.Instruction> Instructions
        {
            get;
        }

        void EmitOp(System.Reflection.Emit.OpCode opCode);

        void EmitInt(System.Reflection.Emit.OpCode opCode, int value);

        void EmitSByte(System.Reflection.Emit.OpCode opCode, sbyte value);

        void EmitByte(System.Reflection.Emit.OpCode opCode, byte value);

        void EmitType(System.Reflection.Emit.OpCode opCode, Type type);

        void EmitConstructor(System.Reflection.Emit.OpCode opCode, System.Reflection.ConstructorInfo constructor);

        void EmitLocal(System.Reflection.Emit.OpCode opCode, System.Reflection.Emit.LocalBuilder local);

        void EmitMethod(System.Reflection.Emit.OpCode opCode, System.Reflection.MethodInfo method);

        /// <summary>
        /// The returned LocalBuilder is what EmitLocal expects, so locals must be declared before
        /// they are loaded or stored.
        /// </summary>
        System.Reflection.Emit.LocalBuilder DeclareLocal(Type type);
    }

    internal interface INotifier
    {
        void Notify(string message);

        void SendToPipe(string message);
    }
}

namespace App.Publishing
{
    internal delegate void CreditSyncedHandler();

    /// <summary>
    /// Parameterless, like CreditSyncedHandler: handlers get no details and must read any state
    /// they need elsewhere.
    /// </summary>
    internal delegate void SyncFailedHandler();

    /// <summary>
    /// Generic per call, so one publisher handles any message type, matching
    /// IEventSubscriber&lt;T&gt;.HandleEvent.
    /// </summary>
    internal interface IEventPublisher
    {
        void PublishEvent<T>(T message);
    }
}

namespace App.Extensions
{
    [Flags]
    internal enum PermissionFlags
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = 3
    }
}

namespace Elsaria.Wpf.Vitrin
{
    /// <summary>
    /// Default and Enabled share the value 1; Full is 3, the OR of Enabled and Verbose.
    /// </summary>
    [Flags]
    internal enum BootstrapFlags
    {
        Default = 1,
        Enabled = 1,
        Verbose = 2,
        Full = 3
    }

    /// <summary>
    /// Registration API of the container; factories come as expression trees, so the bootstrapper
    /// receives the lambda's structure rather than only a compiled delegate.
    /// </summary>
    internal interface IBootstrapper
    {
        IEnumerable<global::Factories.ServiceDescriptor> AvailableServices
        {
            get;
        }

        void BindTypes(Type serviceType, Type implementationType);

        void Register(Type serviceType, Type implementationType, global::App.Publishing.IActivationHandler activationHandler);

        void Register(Type serviceType, Type implementationType, string name);

        void Register(Type serviceType, Type implementationType, string name, global::App.Publishing.IActivationHandler activationHandler);

        void BindGenericTypes<T, U>() where U: T;

        void BindGenericTypes<T, U>(global::App.Publishing.IActivationHandler activationHandler) where U: T;

        void BindGenericTypes<T, U>(string name) where U: T;

        void BindGenericTypes<T, U>(string name, global::App.Publishing.IActivationHandler activationHandler) where U: T;

        void Register<T>(T instance);

        void RegisterNamedInstance<T>(T instance, string name);

        void Register(Type type, object instance);

        void Register(Type type, object instance, string name);

        void RegisterGeneric<T>();

        void Register<T>(global::App.Publishing.IActivationHandler activationHandler);

        void RegisterType(Type type);

        void Register(Type type, global::App.Publishing.IActivationHandler activationHandler);

        /// <summary>
        /// The factory receives the IInvoker, so it can resolve its own dependencies while building
        /// T.
        /// </summary>
        void Register<T>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T>> factory);

        void Register<T, U>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, U>> factory);

        void Register<T, U>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, U>> factory, string name);

        void Register<T, U, V>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, U, V>> factory);

        void Register<T, U, V>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, U, V>> factory, string name);

        void Register<T, U, V, W>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, U, V, W>> factory);

        void Register<T, U, V, W>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, U, V, W>> factory, string name);

        void Register<T, U, V, W, X>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, U, V, W, X>> factory);

        void Register<T, U, V, W, X>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, U, V, W, X>> factory, string name);

        void Register<T>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T>> factory, global::App.Publishing.IActivationHandler activationHandler);

        void Register<T>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T>> factory, string name);

        void Register<T>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T>> factory, string name, global::App.Publishing.IActivationHandler activationHandler);

        /// <summary>
        /// Matches requests by a predicate over type and name instead of one fixed service type;
        /// the factory gets a ValueContext.
        /// </summary>
        void Register(Func<Type, string, bool> predicate, Func<global::App.Providers.ValueContext, object> factory);

        void Register(Func<Type, string, bool> predicate, Func<global::App.Providers.ValueContext, object> factory, global::App.Publishing.IActivationHandler activationHandler);

        void RegisterService(global::Factories.ServiceDescriptor descriptor);

        void RegisterAssembly(System.Reflection.Assembly assembly);

        /// <summary>
        /// The Func&lt;Type, Type, bool&gt; filter has the same shape as the one
        /// IDownloadPluginRegistrar.RegisterDownloadPlugin accepts.
        /// </summary>
        void RegisterAssembly(System.Reflection.Assembly assembly, Func<Type, Type, bool> predicate);

        void RegisterAssembly(System.Reflection.Assembly assembly, Func<global::App.Publishing.IActivationHandler> activationHandlerFactory);

        void RegisterAssembly(System.Reflection.Assembly assembly, Func<global::App.Publishing.IActivationHandler> activationHandlerFactory,
            Func<Type, Type, bool> predicate);

        void RegisterModule<T>() where T : global::AppServices.IModule, new();

        /// <summary>
        /// The factory also receives a ParameterInfo, or a PropertyInfo in the next overload, so
        /// the value it builds can depend on that member.
        /// </summary>
        void Register<T>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, System.Reflection.ParameterInfo, T>>
            factory);

        void Register<T>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, System.Reflection.PropertyInfo, T>>
            factory);

        void RegisterName(string name);

        void Register(Type serviceType, Type implementationType, Func<global::Factories.ServiceDescriptor, bool> predicate);

        void Register(Type serviceType, Type implementationType);
        void Register<T, U>() where U : T;

        /// <summary>
        /// Takes an existing T and returns a T, so the registered lambda can wrap or replace the
        /// instance.
        /// </summary>
        void Register<T>(System.Linq.Expressions.Expression<Func<global::Navigation.IInvoker, T, T>> decorator);

        void RegisterHandler(global::App.Publishing.HandlerDescriptor handler);

        /// <summary>
        /// The factory maps each ServiceDescriptor that passes the predicate to another descriptor,
        /// with the IInvoker at hand.
        /// </summary>
        void RegisterFilteredService(Func<global::Factories.ServiceDescriptor, bool> predicate,
            Func<global::Navigation.IInvoker, global::Factories.ServiceDescriptor, global::Factories.ServiceDescriptor> factory);

        /// <summary>
        /// Runs an action on the object resolved for each descriptor that passes the predicate.
        /// </summary>
        void RegisterAction(Func<global::Factories.ServiceDescriptor, bool> predicate, Action<global::Navigation.IInvoker, object> action);
    }

    /// <summary>
    /// One object both registers and resolves, and disposing it ends the scope; Dispose(object)
    /// takes an instance and returns an object, which is a different member from the parameterless
    /// IDisposable.Dispose.
    /// </summary>
    internal interface IScopedBootstrapper : IDisposable, IBootstrapper, global::Navigation.IInvoker
    {
        global::App.Publishing.IScopeManagerProvider ScopeManagerProvider
        {
            get;
            set;
        }

        bool HasNamedService(Type type, string name);

        object Dispose(object instance);
    }

    /// <summary>
    /// Has the same SyncRequest-to-QueryResult shape as INavigator.Navigate and
    /// IDataSelector.SelectData.
    /// </summary>
    internal interface IBootstrapperFactory
    {
        global::App.BookDetail.QueryResult CreateBootstrapper(global::BannerPresentation.SyncRequest request);
    }
}

/*
 * Backs a book's detail page. LoadData fetches the book's details and first comments from the book
 * service, fills the bound properties, builds the cover, the related-book lists and the comment
 * controls, and then hands itself to AppActions.UpdateBookPageButtons. User actions arrive through
 * RelayCommands wired in the constructor. Actions that need an account check login first and open
 * the login page otherwise, and liking, adding to cart and rating run on background tasks. Two
 * nested helpers hold per-call state: RateSubmitContext holds one rating attempt and
 * BookSectionsLoader builds the page sections. DownloadItem tracks the book's active download and
 * is cleared when its DownloadFinished event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Publishing;
using AppServices;
using App.Configuration;
using Commanding;
using Api.RequestKeys;
using Paths;
using Stores;
using Factories;
using Elsaria.Core;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using App.Security.Keys;
using System.Diagnostics;
using System.Web;
using System.Windows.Input;
using System.Windows.Threading;

namespace App.BookDetail
{
	internal sealed partial class BookDetailViewModel : BaseRetriableViewModel
	{
		/// <summary>
		/// LoadData passes this count to GetBookComments and turns whatever comes back into comment
		/// controls.
		/// </summary>
		private const int CommentsCount = 5;

		private readonly IAccountService _accountService;

		/// <summary>
		/// Resolved once in the constructor. The nested RateSubmitContext also uses it, through
		/// Owner, to send ratings.
		/// </summary>
		internal readonly IBookService BookService;

		private readonly IWorkContext _workContext;

		private readonly ICartService _cartService;

		internal readonly IContentProvider ContentProvider;

		/// <summary>
		/// Set from the current store name here, then assigned the same comparison again in the
		/// constructor through the property, so that the change notification is raised.
		/// </summary>
		private bool _showOnWhiteVersion = StoreProvider.CurrentStore.StoreName != "elsaria";

		/// <summary>
		/// Starts true, so the page reads as busy from construction until LoadData finishes and
		/// clears it.
		/// </summary>
		private bool _inProcess = true;

		/// <summary>
		/// No Show* button flag is assigned in this class. Their public setters raise change
		/// notifications for code outside it, and LoadData, StartDownload and OnDownloadFinished
		/// each end with a call to AppActions.UpdateBookPageButtons(this).
		/// </summary>
		private bool _showDownloadButton;

		private bool _showDownloadSampleButton;

		private bool _showBuyBookButton;

		private bool _showBookBoughtButton;

		private bool _showReadBookButton;

		private bool _showReadSampleBookButton;

		private bool _showDownloading;

		/// <summary>
		/// Set by LoadData: true when the book's Translator is neither null nor empty.
		/// </summary>
		private bool _isTranslated;

		/// <summary>
		/// Recomputed by CheckNoComments after every assignment to Comments.
		/// </summary>
		private bool _noComments;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _buyBookClickCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _downloadSampleBookClickCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _downloadBookClickCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _readBookClickCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _readSampleBookClickCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _resetRateCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _rateSubmitCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _likeCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _shareCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _giftCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _yourCommentCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _openAllCommentsCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _textClickCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand _stopDownloadCommand;

		/// <summary>
		/// The cover and the three list sections are built by BookSectionsLoader inside the
		/// dispatcher callback in LoadData.
		/// </summary>
		private IRetriable _bookCover;

		private BookDetails _book;

		private IEnumerable<CommentUserControl> _comments;

		/// <summary>
		/// The book's current download, or null. LoadData takes it from the content provider,
		/// StartDownload sets it to a newly queued item, and OnDownloadFinished clears it.
		/// </summary>
		private BookDownloadItem _downloadItem;

		/// <summary>
		/// Star value shown to the user, which can differ from Book.CurrentUserRate while a choice
		/// is pending. ResetRate and RateSubmitContext.Submit set it back to the stored value.
		/// </summary>
		private int _rate;

		private IRetriable _alsoBoughtBooks;

		private IRetriable _authorBooks;

		private IRetriable _publisherBooks;

		/// <summary>
		/// These four fields back the base-class overrides below. Login and sync sensitivity
		/// default to true, download sensitivity to false, and NeedsRefresh stays false until
		/// something sets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _needsRefresh = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _loginSensitive = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _syncSensitive = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _downloadSensitive = false;

		public bool ShowOnWhiteVersion
		{
			get
			{
				return _showOnWhiteVersion;
			}
			set
			{
				_showOnWhiteVersion = value;
				RaisePropertyChanged("ShowOnWhiteVersion");
			}
		}

		public bool InProcess
		{
			get
			{
				return _inProcess;
			}
			set
			{
				_inProcess = value;
				RaisePropertyChanged("InProcess");
			}
		}

		public bool ShowDownloadButton
		{
			get
			{
				return _showDownloadButton;
			}
			set
			{
				_showDownloadButton = value;
				RaisePropertyChanged("ShowDownloadButton");
			}
		}

		public bool ShowDownloadSampleButton
		{
			get
			{
				return _showDownloadSampleButton;
			}
			set
			{
				_showDownloadSampleButton = value;
				RaisePropertyChanged("ShowDownloadSampleButton");
			}
		}

		public bool ShowBuyBookButton
		{
			get
			{
				return _showBuyBookButton;
			}
			set
			{
				_showBuyBookButton = value;
				RaisePropertyChanged("ShowBuyBookButton");
			}
		}

		public bool ShowBookBoughtButton
		{
			get
			{
				return _showBookBoughtButton;
			}
			set
			{
				_showBookBoughtButton = value;
				RaisePropertyChanged("ShowBookBoughtButton");
			}
		}

		public bool ShowReadBookButton
		{
			get
			{
				return _showReadBookButton;
			}
			set
			{
				_showReadBookButton = value;
				RaisePropertyChanged("ShowReadBookButton");
			}
		}

		public bool ShowReadSampleBookButton
		{
			get
			{
				return _showReadSampleBookButton;
			}
			set
			{
				_showReadSampleBookButton = value;
				RaisePropertyChanged("ShowReadSampleBookButton");
			}
		}

		public bool ShowDownloading
		{
			get
			{
				return _showDownloading;
			}
			set
			{
				_showDownloading = value;
				RaisePropertyChanged("ShowDownloading");
			}
		}

		public bool IsTranslated
		{
			get
			{
				return _isTranslated;
			}
			set
			{
				_isTranslated = value;
				RaisePropertyChanged("IsTranslated");
			}
		}

		public bool NoComments
		{
			get
			{
				return _noComments;
			}
			set
			{
				_noComments = value;
				RaisePropertyChanged("NoComments");
			}
		}

		public int Rate
		{
			get
			{
				return _rate;
			}
			set
			{
				_rate = value;
				RaisePropertyChanged("Rate");
			}
		}

		public IRetriable BookCover
		{
			get
			{
				return _bookCover;
			}
			set
			{
				_bookCover = value;
				RaisePropertyChanged("BookCover");
			}
		}

		public IRetriable AlsoBoughtBooks
		{
			get
			{
				return _alsoBoughtBooks;
			}
			set
			{
				_alsoBoughtBooks = value;
				RaisePropertyChanged("AlsoBoughtBooks");
			}
		}

		public IRetriable AuthorBooks
		{
			get
			{
				return _authorBooks;
			}
			set
			{
				_authorBooks = value;
				RaisePropertyChanged("AuthorBooks");
			}
		}

		public IRetriable PublisherBooks
		{
			get
			{
				return _publisherBooks;
			}
			set
			{
				_publisherBooks = value;
				RaisePropertyChanged("PublisherBooks");
			}
		}

		public BookDetails Book
		{
			get
			{
				return _book;
			}
			set
			{
				_book = value;
				RaisePropertyChanged("Book");
			}
		}

		public IEnumerable<CommentUserControl> Comments
		{
			get
			{
				return _comments;
			}
			set
			{
				_comments = value;
				RaisePropertyChanged("Comments");
				// NoComments is recomputed through the dispatcher at Background priority, so it
				// follows every assignment, including the one at the end of LoadData.
				AppActions.DispatchInvoke(CheckNoComments, false, DispatcherPriority.Background);
			}
		}

		public BookDownloadItem DownloadItem
		{
			get
			{
				return _downloadItem;
			}
			// The private setter raises no change notification. Each assignment in this class is
			// followed by AppActions.UpdateBookPageButtons(this) instead.
			private set
			{
				_downloadItem = value;
			}
		}

		public override bool NeedsRefresh
		{
			get
			{
				return _needsRefresh;
			}
			set
			{
				_needsRefresh = value;
			}
		}

		public override bool LoginSensitive
		{
			get
			{
				return _loginSensitive;
			}
			set
			{
				_loginSensitive = value;
			}
		}

		public override bool SyncSensitive
		{
			get
			{
				return _syncSensitive;
			}
			set
			{
				_syncSensitive = value;
			}
		}

		public override bool DownloadSensitive
		{
			get
			{
				return _downloadSensitive;
			}
			set
			{
				_downloadSensitive = value;
			}
		}

		public ICommand BuyBookClickCommand
		{
			get
			{
				return _buyBookClickCommand;
			}
			set
			{
				_buyBookClickCommand = value;
			}
		}

		public ICommand DownloadSampleBookClickCommand
		{
			get
			{
				return _downloadSampleBookClickCommand;
			}
			set
			{
				_downloadSampleBookClickCommand = value;
			}
		}

		public ICommand DownloadBookClickCommand
		{
			get
			{
				return _downloadBookClickCommand;
			}
			set
			{
				_downloadBookClickCommand = value;
			}
		}

		public ICommand ReadBookClickCommand
		{
			get
			{
				return _readBookClickCommand;
			}
			set
			{
				_readBookClickCommand = value;
			}
		}

		public ICommand ReadSampleBookClickCommand
		{
			get
			{
				return _readSampleBookClickCommand;
			}
			set
			{
				_readSampleBookClickCommand = value;
			}
		}

		public ICommand ResetRateCommand
		{
			get
			{
				return _resetRateCommand;
			}
			set
			{
				_resetRateCommand = value;
			}
		}

		public ICommand RateSubmitCommand
		{
			get
			{
				return _rateSubmitCommand;
			}
			set
			{
				_rateSubmitCommand = value;
			}
		}

		public ICommand LikeCommand
		{
			get
			{
				return _likeCommand;
			}
			set
			{
				_likeCommand = value;
			}
		}

		public ICommand ShareCommand
		{
			get
			{
				return _shareCommand;
			}
			set
			{
				_shareCommand = value;
			}
		}

		public ICommand GiftCommand
		{
			get
			{
				return _giftCommand;
			}
			set
			{
				_giftCommand = value;
			}
		}

		public ICommand YourCommentCommand
		{
			get
			{
				return _yourCommentCommand;
			}
			set
			{
				_yourCommentCommand = value;
			}
		}

		public ICommand OpenAllCommentsCommand
		{
			get
			{
				return _openAllCommentsCommand;
			}
			set
			{
				_openAllCommentsCommand = value;
			}
		}

		public ICommand TextClickCommand
		{
			get
			{
				return _textClickCommand;
			}
			set
			{
				_textClickCommand = value;
			}
		}

		public ICommand StopDownloadCommand
		{
			get
			{
				return _stopDownloadCommand;
			}
			set
			{
				_stopDownloadCommand = value;
			}
		}

		/// <summary>
		/// Services come from ServiceLocator through ResolveRequired. Each command is created once
		/// here, and although the command setters are public, nothing in this class replaces them.
		/// </summary>
		public BookDetailViewModel()
		{
			_accountService = ServiceLocator.Current.ResolveRequired<IAccountService>();
			BookService = ServiceLocator.Current.ResolveRequired<IBookService>();
			_cartService = ServiceLocator.Current.ResolveRequired<ICartService>();
			ContentProvider = ServiceLocator.Current.ResolveRequired<IContentProvider>();
			_workContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
			BuyBookClickCommand = new RelayCommand(BuyBook, null);
			DownloadSampleBookClickCommand = new RelayCommand(DownloadSampleBook, null);
			DownloadBookClickCommand = new RelayCommand(DownloadBook, null);
			ReadBookClickCommand = new RelayCommand(ReadBook, null);
			ReadSampleBookClickCommand = new RelayCommand(ReadSampleBook, null);
			ResetRateCommand = new RelayCommand(ResetRate, null);
			RateSubmitCommand = new RelayCommand(SubmitRate, null);
			LikeCommand = new RelayCommand(ToggleLike, null);
			ShareCommand = new RelayCommand(ShareBook, null);
			GiftCommand = new RelayCommand(SendGift, null);
			YourCommentCommand = new RelayCommand(WriteComment, null);
			OpenAllCommentsCommand = new RelayCommand(OpenAllComments, null);
			TextClickCommand = new RelayCommand(OnTextClick, null);
			StopDownloadCommand = new RelayCommand(StopDownload, null);
			ShowOnWhiteVersion = StoreProvider.CurrentStore.StoreName != "elsaria";
		}

		/// <summary>
		/// Only the parameters "author" and "publisher" do anything; null or any other text is
		/// ignored. For example, "publisher" calls GotoPage(PublisherBooks, Book.PublisherId,
		/// Book.Publisher) and tracks the publisher name.
		/// </summary>
		private void OnTextClick(object parameter)
		{
			if (parameter != null)
			{
				string target = parameter.ToString();
				if (!(target == "author"))
				{
					if (target == "publisher")
					{
						AppActions.GotoPage(PageTypes.PublisherBooks, Book.PublisherId, Book.Publisher);
						AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.Publisher, Book.Publisher, 0);
					}
				}
				else
				{
					AppActions.GotoPage(PageTypes.AuthorBooks, Book.AuthorId, Book.Author);
					AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.Author, Book.Author, 0);
				}
			}
		}

		private void OpenAllComments(object parameter)
		{
			// The whole Book object is passed as the page parameter, with an empty title.
			AppActions.GotoPage(PageTypes.Comments, Book, "");
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.Comments, Book.Title, 0);
		}

		private void WriteComment(object parameter)
		{
			// If the user is logged in, the new-comment dialog opens with the book id and the
			// user's existing rate for this book already filled in.
			if (!_workContext.UserLoggedIn)
			{
				AppActions.ShowLoginPage("", this);
				AppActions.TrackEvent(TrackingEvents.User, TrackingEvents.UserTrackingEvents.TriedToCommentButNotLoggedIn, "TriedToCommentButNotLoggedIn", 0);
			}
			else
			{
				MainShell.ShowNewComment(new CommentRating
				{
					Comment = new Comment
					{
						BookId = Book.Id
					},
					Rate = Book.CurrentUserRate
				});
				AppActions.TrackEvent(TrackingEvents.User, TrackingEvents.UserTrackingEvents.ShowNewComment, "ShowNewComment", 0);
			}
		}

		private void SendGift(object parameter)
		{
			if (!_workContext.UserLoggedIn)
			{
				AppActions.ShowLoginPage("", this);
				AppActions.TrackEvent(TrackingEvents.User, TrackingEvents.UserTrackingEvents.TriedToSendGiftButNotLoggedIn, "TriedToSendGiftButNotLoggedIn", 0);
			}
			else
			{
				// The base address comes from an environment variable, with a fixed fallback. The
				// URL is the base, then /{Book.Id}, then the store id, app=win, view=inapp, the
				// URL-encoded encrypted credentials as d, and the device token. For example, book
				// 42 in store 3 gives .../42?storeId=3&app=win&view=inapp&d=...&token=....
				AppActions.GotoPage(PageTypes.Url, $"{Environment.GetEnvironmentVariable("ELSARIA_GIFT_URL") ?? "https://elsaria.com/addgift"}/{Book.Id}?storeId={StoreProvider.CurrentStore.StoreId}&app=win&view=inapp&d={HttpUtility.UrlEncode(_accountService.GetEncryptedCredentials())}&token={_accountService.GetDeviceToken()}", "ارسال هدیه");
				AppActions.TrackEvent(TrackingEvents.User, TrackingEvents.UserTrackingEvents.SendGift, "SendGift", 0);
			}
		}

		private void ShareBook(object parameter)
		{
			string shareWithUrl = $"http://{StoreProvider.CurrentStore.ShareUrl}/book/{Book.Id}";
			string shareWithinText = HttpUtility.UrlEncode(string.Format("پیشنهاد می کنم کتاب {0} را در {1} ببینید.", StringExtensions.Truncate(Book.Title, 35), StoreProvider.CurrentStore.StoreFarsiName));
			string shareTitle = "اشتراک گذاری از طریق";
			AppActions.ShareOnSocialNetworks(shareTitle, shareWithUrl, shareWithinText);
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.Share, Book.Title, Book.Id);
		}

		private void ToggleLike(object parameter)
		{
			// LikeBook runs on a background task, so the command returns at once, and the login
			// check and service call happen off the calling thread.
			Task.Factory.StartNew(LikeBook);
		}

		private void StopDownload(object parameter)
		{
			// The property is read once, so the null check and the cancel use the same item even
			// if OnDownloadFinished clears DownloadItem in between. The event is tracked whether
			// or not anything was cancelled.
			BookDownloadItem downloadItem = DownloadItem;
			if (downloadItem != null)
			{
				AppActions.CancelDownloadItem(downloadItem);
			}
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.StopDownload, Book.Title, Book.Id);
		}

		public void BuyBook(object parameter)
		{
			// Public, unlike the other handlers. AddToCart runs on a background task.
			Task.Factory.StartNew(AddToCart);
		}

		private void SubmitRate(object parameter)
		{
			RateSubmitContext context = new RateSubmitContext();
			context.Owner = this;
			// Each click builds its own context, so overlapping submissions never share a
			// RateValue. A command parameter of "4" gives 4.
			context.RateValue = Convert.ToInt32(parameter);
			Task.Factory.StartNew(context.Submit);
		}

		private void ResetRate(object parameter)
		{
			// Before the book is loaded this does nothing. After that it drops any pending star
			// choice in favour of the stored rate.
			if (Book != null)
			{
				Rate = Book.CurrentUserRate;
			}
		}

		public override void LoadData()
		{
			InProcess = true;
			// The page's Parameters value is converted to the book id. The comments are fetched,
			// and waited for through Result, before Book is replaced.
			BookDetails book = BookService.GetBookDetails(Convert.ToInt32(Parameters));
			var comments = BookService.GetBookComments(book.Id, 1, CommentsCount).Result.ToList();
			// Book must be set before the dispatcher callback runs, because CreateCommentControl
			// reads Book.CurrentUserRate and the loader reads Owner.Book.
			Book = book;
			PageSettings.Title = book.Title;
			IsTranslated = !string.IsNullOrEmpty(book.Translator);
			Rate = book.CurrentUserRate;
			DownloadItem = ContentProvider.GetDownloadItem(book.Id);
			// An existing download for this book is subscribed to as well, so that its completion
			// also clears DownloadItem and refreshes the buttons.
			if (DownloadItem != null)
				DownloadItem.DownloadFinished += OnDownloadFinished;
			BookSectionsLoader loader = new BookSectionsLoader
			{
				Book = book,
				Owner = this
			};
			List<CommentUserControl> commentControls = null;
			// The cover, the lists and the comment controls are all created inside this dispatcher
			// callback at Background priority.
			AppActions.DispatchInvoke(delegate
			{
				loader.LoadBookCover();
				loader.LoadBookLists();
				commentControls = comments.Select(CreateCommentControl).ToList();
			}, false, DispatcherPriority.Background);
			// Receives the list built in the callback, and the setter then schedules
			// CheckNoComments.
			Comments = commentControls;
			AppActions.UpdateBookPageButtons(this);
			// Cleared only after the buttons have been updated, so the page stays busy until every
			// step has run.
			InProcess = false;
		}

		public override void ReloadData()
		{
			// A reload repeats the whole LoadData, including the service calls and a fresh
			// DownloadFinished subscription.
			LoadData();
		}

		private void DownloadSampleBook(object parameter)
		{
			StartDownload(false);
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.DownloadSample, Book.Title, Book.Id);
		}

		private void DownloadBook(object parameter)
		{
			StartDownload(true);
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.Download, Book.Title, Book.Id);
		}

		private void StartDownload(bool fullVersion)
		{
			// fullVersion is true when DownloadBook calls this and false when DownloadSampleBook
			// does. The handler is attached before StartQueuedDownload runs, so it is already in
			// place when the download starts.
			DownloadItem = ContentProvider.QueueDownload(Book, fullVersion);
			DownloadItem.DownloadFinished += OnDownloadFinished;
			Task.Factory.StartNew(StartQueuedDownload);
			AppActions.UpdateBookPageButtons(this);
		}

		private void ReadSampleBook(object parameter)
		{
			// Identical navigation to ReadBook; only the tracked event differs.
			AppActions.GotoPage(PageTypes.Reader, Book.Id, Book.Title);
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.ReadSampleBook, Book.Title, Book.Id);
		}

		private void ReadBook(object parameter)
		{
			AppActions.GotoPage(PageTypes.Reader, Book.Id, Book.Title);
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.ReadBook, Book.Title, Book.Id);
		}

		private void LikeBook()
		{
			if (!_workContext.UserLoggedIn)
			{
				AppActions.ShowLoginPage("", this);
				AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.TriedToLikeBookButNotLoggedIn, Book.Title, Book.Id);
				return;
			}
			// A failure in ToggleFavorite is handled by RunPreventingException with a message
			// built from the title cut to 35 characters. Raising Book afterwards makes bindings
			// that go through Book re-read it, including Favorite.
			AppActions.RunPreventingException(ToggleFavorite, true, $"{StringExtensions.Truncate(Book.Title, 35)} به علاقه مندی ها اضافه نشد.");
			RaisePropertyChanged("Book");
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.Like, Book.Title, Book.Id);
		}

		private void ToggleFavorite()
		{
			// The local flag is flipped first and the new value is sent, so Favorite false becomes
			// true and SetFavorite(Book.Id, true) is called.
			Book.Favorite = !Book.Favorite;
			BookService.SetFavorite(Book.Id, Book.Favorite);
		}

		private void CheckNoComments()
		{
			// True when Comments yields no items.
			NoComments = !Enumerable.Any(Comments);
		}

		private void OnDownloadFinished(BookDownloadItem downloadItem, DownloadStatus status)
		{
			// Runs whatever the status, clearing the item and recomputing the buttons.
			DownloadItem = null;
			AppActions.UpdateBookPageButtons(this);
		}

		private void StartQueuedDownload()
		{
			// Reads the field when the background task runs, not the value at the moment the task
			// was queued.
			_downloadItem.StartDownload();
		}

		private void AddToCart()
		{
			// The add-to-cart request runs guarded with a failure message based on the title. The
			// BuyBook event is tracked whatever the outcome.
			AppActions.RunPreventingException(AddToCartRequest, true, $"{StringExtensions.Truncate(Book.Title, 35)} به سبد خرید اضافه نشد.");
			AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.BuyBook, Book.Title, Book.Id);
		}

		private void AddToCartRequest()
		{
			_cartService.AddBookToCard(Book.Id);
		}

		internal CommentUserControl CreateCommentControl(Comment comment)
		{
			// Every comment control gets the current user's rate for this book, not a value taken
			// from the comment itself.
			return new CommentUserControl(new CommentRating
			{
				Comment = comment,
				Rate = Book.CurrentUserRate
			});
		}

		private sealed partial class RateSubmitContext
		{
			/// <summary>
			/// Set by SubmitRate before Submit is started on a background task.
			/// </summary>
			public int RateValue;

			public BookDetailViewModel Owner;

			public Action Callback;

			internal void Submit()
			{
				// If not logged in, the login page opens. Otherwise the rate is sent through
				// RunPreventingException, and the stored rate changes only when that call reports
				// success.
				if (!Owner._workContext.UserLoggedIn)
				{
					AppActions.ShowLoginPage("", Owner);
					AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.TriedToRateButNotLoggedIn, Owner.Book.Title, Owner.Book.Id);
				}
				else if (AppActions.RunPreventingException(SubmitRateToService, true, "امتیاز شما ثبت نشد.").Result)
				{
					Owner.Book.CurrentUserRate = RateValue;
					AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.RateSubmitted, Owner.Book.Title, RateValue);
				}
				else
				{
					AppActions.TrackEvent(TrackingEvents.Book, TrackingEvents.BookTrackingEvents.RateNotSubmitted, Owner.Book.Title, RateValue);
				}
				// Runs in every branch, so a refused or failed submission snaps the stars back.
				// For example, with a stored rate of 3, a failed attempt at 5 leaves Rate at 3; a
				// successful one sets both to 5.
				Owner.Rate = Owner.Book.CurrentUserRate;
			}

			internal void SubmitRateToService()
			{
				// Called only through RunPreventingException in Submit.
				Owner.BookService.SetBookRate(Owner.Book.Id, RateValue);
			}
		}

		private sealed class BookSectionsLoader
		{
			public BookDetails Book;

			public BookDetailViewModel Owner;

			internal void LoadBookCover()
			{
				// The picture control receives two path parts: the storage root for book images
				// and the book's own image path.
				Owner.BookCover = new RetriablePictureUserControl(new string[]
				{
					StoragePaths.BookImagePath,
					Book.ImagePath
				});
			}

			internal void LoadBookLists()
			{
				// Each list gets a title, an id and a list type. The also-bought list uses the
				// book id, the author list uses AuthorId and the publisher list uses PublisherId.
				Owner.AlsoBoughtBooks = new RetriableListUserControl(new RetriableListUserControl.RetriableListValueObject
				{
					Title = Book.Title,
					Parameter = Owner.Book.Id,
					PageType = RetriableBookListTypes.AlsoBoughtBooks
				});
				Owner.AuthorBooks = new RetriableListUserControl(new RetriableListUserControl.RetriableListValueObject
				{
					Title = Book.Author,
					Parameter = Owner.Book.AuthorId,
					PageType = RetriableBookListTypes.AuthorBooks
				});
				Owner.PublisherBooks = new RetriableListUserControl(new RetriableListUserControl.RetriableListValueObject
				{
					Title = Book.Publisher,
					Parameter = Owner.Book.PublisherId,
					PageType = RetriableBookListTypes.PublisherBooks
				});
			}
		}
	}
}

/*
 * Drives the shopping cart page. It loads the basket summary from the cart service, shows its
 * items as tiles with totals, and lets the user change currency, submit or remove a discount code,
 * remove items, toggle credit use, contact support or go to payment. Each action that changes the
 * basket runs on a background task with InProcess set while the service is called. It replaces
 * Basket and TotalCount from the reply and, on success, queues Container.RunRetry on the UI
 * dispatcher. Currency switches come in through the shared work context's CurrencyChanged event.
 * The payment and support pages are web addresses built from the store id and an
 * environment-provided site address.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Factories;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.ListInfos;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using Paths;
using Stores;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using AppServices;
using System.Web;
using System.Windows.Input;
using System.Windows.Threading;

namespace App.Security.Keys
{
    internal sealed class CartViewModel : BaseRetriableViewModel
    {
        #region Props

        public ICommand IncreaseCreditCommand { get; set; }

        public ICommand PurchaseCommand { get; set; }

        public ICommand SubmitOffCodeCommand { get; set; }
        public ICommand RemoveOffCodeCommand { get; set; }
        public ICommand CallSupportCommand { get; set; }

        public ICommand UseCreditCheckedCommand { get; set; }

        public ICommand GoToShopCommand { get; set; }

        public bool ShowSubmitOffCode
        {
            get
            {
                return showSubmitOffCode;
            }
            set
            {
                showSubmitOffCode = value;

                RaisePropertyChanged("ShowSubmitOffCode");


            }
        }
        public bool ShowSubmittedOffCode
        {
            get
            {
                return showSubmittedOffCode;
            }
            set
            {
                showSubmittedOffCode = value;

                RaisePropertyChanged("ShowSubmittedOffCode");

            }
        }
        public bool ShowGiftedInfo
        {
            get
            {
                return showGiftInfo;
            }
            set
            {
                showGiftInfo = value;

                RaisePropertyChanged("ShowGiftedInfo");

            }
        }

        public ObservableCollection<CartItem> BookTiles
        {
            get
            {
                return bookTiles;
            }
            set
            {
                bookTiles = value;

                RaisePropertyChanged("BookTiles");
            }
        }

        public BasketSummary Basket
        {
            get
            {
                return basket;
            }
            set
            {
                basket = value;

                RaisePropertyChanged("Basket");

            }
        }

        /// <summary>
        /// CartEmpty is derived here: a count of 0 or below marks the cart empty, and 1 or more
        /// clears it.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return totalCount;
            }
            set
            {
                totalCount = value;

                RaisePropertyChanged("TotalCount");

                if (totalCount < 1)
                    CartEmpty = true;
                else
                    CartEmpty = false;
            }
        }

        public string CurrencyText
        {
            get
            {
                return currencyText;
            }
            set
            {
                currencyText = value;

                RaisePropertyChanged("CurrencyText");

            }
        }

        public bool CartEmpty
        {
            get
            {
                return cartEmpty;
            }
            set
            {
                cartEmpty = value;
                RaisePropertyChanged("CartEmpty");
            }
        }
        public bool InProcess
        {
            get
            {
                return inProcess;
            }
            set
            {
                inProcess = value;
                RaisePropertyChanged("InProcess");
            }
        }


        /// <summary>
        /// This setter is the entry point for the check box command. LoadData writes the backing
        /// field directly, so loading a basket never starts an UpdateCredit call.
        /// </summary>
        public bool UseCredit
        {
            get
            {
                return useCredit;
            }
            set
            {
                useCredit = value;
                RaisePropertyChanged("UseCredit");

                if (UseCredit != Basket.UseCredit) //if user didn't went to destination and switched back cart, prevent repeated async calls.
                    System.Threading.Tasks.Task.Factory.StartNew(() => UpdateCredit());
            }
        }


        #endregion
        #region Fields

        /// <summary>
        /// The discount entry shows by default until LoadData finds a discount code on the basket.
        /// </summary>
        private bool showSubmitOffCode = true;
        private bool showSubmittedOffCode;
        private bool showGiftInfo = false;

        private readonly IWorkContext workingContext;
        private ObservableCollection<CartItem> bookTiles;
        private BasketSummary basket;
        private int totalCount;
        private bool cartEmpty;
        private bool inProcess;
        private bool useCredit;

        private string currencyText;
        private readonly ICartService checkoutService;
        private readonly IAccountService authorizationService;

        #endregion

        public CartViewModel()
        {
            workingContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            checkoutService = ServiceLocator.Current.ResolveRequired<ICartService>();
            authorizationService = ServiceLocator.Current.ResolveRequired<IAccountService>();
        
            IncreaseCreditCommand = new RelayCommand(IncreaseCredit, null);

            RemoveOffCodeCommand = new RelayCommand(RemoveOffCode, null);
            SubmitOffCodeCommand = new RelayCommand(SubmitOffCode, null);

            PurchaseCommand = new RelayCommand(Purchase, null);
            CallSupportCommand = new RelayCommand(CallSupport, null);

            GoToShopCommand = new RelayCommand(GoToShop, null);

            UseCreditCheckedCommand = new RelayCommand(UseCreditChecked, null);

            PageSettings.Id = "Cart";
            PageSettings.Title = "سبد خرید";
            PageSettings.ShowCurrencyButton = true;
            PageSettings.MainScrollEnabled = false;

            // Currency switches made elsewhere in the app reach this cart through this handler.
            workingContext.CurrencyChanged += CurrencyChanged;
        }

        private void CurrencyChanged(string currency)
        {
            // Skips the server call when no basket has loaded yet, or when the basket already uses
            // the requested currency, compared case-insensitively.
            if (Basket != null && Basket.Currency.ToLower() != currency.ToLower())
                System.Threading.Tasks.Task.Factory.StartNew(()=>ChangeCurrency(currency));

        }

        /// <summary>
        /// Runs on a worker thread. On success, the currency label is refreshed on the UI
        /// dispatcher. On failure, the shared working currency is set back to the basket's
        /// currency, so the rest of the app matches the cart.
        /// </summary>
        private void ChangeCurrency(string currency)
        {
            InProcess = true;
            var result = AppActions.RunPreventingException(() =>
            {

                var answer = checkoutService.SetCurrency(currency);
                Basket = answer.Result;
                TotalCount = answer.ResultsCount;

            }, true, "تغییر ارز انجام نشد.");
            // result.Result serves as the success flag for the wrapped service call, here and in
            // every other cart action.
            if (result.Result)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    RefreshCurrency();

                }));
            else
                workingContext.WorkingCurrency = Basket.Currency;

            InProcess = false;
        }

        /// <summary>
        /// The code comes from the command parameter. A parameter that is not a string becomes null
        /// and is still sent to the service.
        /// </summary>
        private void SubmitOffCode(object param)
        {
            string code = param as string;

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                InProcess = true;

                var result = AppActions.RunPreventingException(() =>
                {
                    var answer = checkoutService.SubmitOffCode(code);
                    Basket = answer.Result;
                    TotalCount = answer.ResultsCount;

                }, true, "کد تخفیف ثبت نشد.");
                if (result.Result)
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        Container?.RunRetry();

                    }));

                InProcess = false;
            });
        }


        /// <summary>
        /// Anonymous users are sent to the login page and nothing is removed. The tracking event is
        /// published as soon as the task starts, before the service replies.
        /// </summary>
        public void RemoveOffCode(object param)
        {
            if (workingContext.UserLoggedIn == false)
            {
                AppActions.ShowLoginPage("", this);
                return;
            }

            System.Threading.Tasks.Task.Factory.StartNew(() =>
        {
            InProcess = true;

            var result = AppActions.RunPreventingException(() =>
            {
                var answer = checkoutService.RemoveOffCode();
                Basket = answer.Result;
                TotalCount = answer.ResultsCount;

            }, true, "کد تخفیف حذف نشد.");
            if (result.Result)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                Container.RunRetry();

            }));

            InProcess = false;
        });

            AppActions.PublishEvent(TrackingEvents.Basket, TrackingEvents.PurchaseEvents.RemoveOffCode, "removeOffCode");
        }

        /// <summary>
        /// Each tile's RemoveItemClicked event is wired to this in LoadData, and id is the value
        /// that tile passes.
        /// </summary>
        private void RemoveItem(int id)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                InProcess = true;

                var result = AppActions.RunPreventingException(() =>
                {
                    var answer = checkoutService.RemoveItem(id);
                    Basket = answer.Result;
                    TotalCount = answer.ResultsCount;

                }, true, "کتاب از سبد خرید حذف نشد.");
                if (result.Result)
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        Container.RunRetry();

                    }));
                InProcess = false;

            });
        }

        /// <summary>
        /// The basket is fetched synchronously on the caller's thread. Only the tile collection is
        /// rebuilt through AppActions.DispatchInvoke.
        /// </summary>
        public override void LoadData()
        {
            var answer = checkoutService.GetBasket();
            Basket = answer.Result;
            TotalCount = answer.ResultsCount;
            useCredit = Basket.UseCredit;
            RaisePropertyChanged("UseCredit");
            // Any currency other than "toman", compared case-insensitively, gets the other label.
            CurrencyText = Basket.Currency.ToLower() == "toman" ? " تومان" : " دلار";
            // The two discount panels are mutually exclusive: an existing code shows the submitted
            // view and hides the entry.
            ShowSubmittedOffCode = !string.IsNullOrEmpty(Basket.DiscountCode);
            ShowSubmitOffCode = !ShowSubmittedOffCode;
            // Gift info appears when at least one item has a non-empty gift email.
            ShowGiftedInfo = Basket.Items.Any(item => !string.IsNullOrEmpty(item.GiftEmail));
            AppActions.DispatchInvoke(() =>
            {
                BookTiles = new ObservableCollection<CartItem>();
                int index = 0;
                foreach (var item in Basket.Items)
                {
                    // The third argument is true for every tile except the last. With three items,
                    // ++index gives 1, 2, 3 against a count of 3, which yields true, true, false.
                    var tile = new CartItem(item, Basket.Currency, ++index < Basket.Items.Count);
                    tile.RemoveItemClicked += RemoveItem;
                    BookTiles.Add(tile);
                }
            });
        }

        private void UseCreditChecked(object param)
        {
            // The cast throws unless the command parameter is a boxed bool.
            UseCredit = (bool)param;
        }

        public override void ReloadData()
        {
            LoadData();
        }

        /// <summary>
        /// The label follows the shared working currency rather than Basket.Currency, and anything
        /// but "toman" gets the other label.
        /// </summary>
        private void RefreshCurrency()
        {
            if (workingContext.WorkingCurrency.ToLower() == "toman")
                CurrencyText = " تومان";
            else
                CurrencyText = " دلار";

            Container?.RunRetry();

        }



        /// <summary>
        /// Sends the useCredit backing field as it stands when the service call runs, so the latest
        /// toggle is what gets sent.
        /// </summary>
        private void UpdateCredit()
        {
            InProcess = true;
            var result = AppActions.RunPreventingException(() =>
            {
                var answer = checkoutService.UpdateCredit(useCredit);
                Basket = answer.Result;
                TotalCount = answer.ResultsCount;

            }, true, "وضعیت استفاده از اعتبار ثبت نشد.");
            if (result.Result)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    Container?.RunRetry();

                }));

            InProcess = false;
        }


        /// <summary>
        /// Anonymous users are sent to the login page instead of the credit screen.
        /// </summary>
        public void IncreaseCredit(object param)
        {
            if (workingContext.UserLoggedIn==false)
            {
                AppActions.ShowLoginPage("", this);
                return;
            }

            MainShell.ShowIncreaseCredit();

        }

        public void CallSupport(object param)
        {
            // The base address comes from the ELSARIA_STORE_SITE_URL environment variable when it
            // is set, otherwise from a built-in default. The current store id fills {0}.
            AppActions.GotoPage(PageTypes.Url, string.Format((Environment.GetEnvironmentVariable("ELSARIA_STORE_SITE_URL") ?? "http://bookstore.example") + "/contact?storeId={0}&app=win&view=inapp", StoreProvider.CurrentStore.StoreId), "");
            AppActions.PublishEvent(TrackingEvents.Basket, TrackingEvents.PurchaseEvents.Support, "support");

        }

        /// <summary>
        /// Anonymous users are sent to login. Otherwise the payment address carries the store id,
        /// the basket currency in upper case, the URL-encoded encrypted credentials as d, and the
        /// device token.
        /// </summary>
        public void Purchase(object param)
        {

            if (workingContext.UserLoggedIn==false)
            {
                AppActions.ShowLoginPage("", this);
                return;
            }

            string token = authorizationService.GetDeviceToken();
            string deviceId = HttpUtility.UrlEncode(authorizationService.GetEncryptedCredentials());

            string destination = string.Format((Environment.GetEnvironmentVariable("ELSARIA_STORE_SITE_URL") ?? "https://bookstore.example") + "/basket?storeId={0}&unit={1}&app=win&pay=1&d={2}&token={3}", StoreProvider.CurrentStore.StoreId, Basket.Currency.ToUpper(), deviceId, token);

            AppActions.GotoPage(PageTypes.Url, destination, "");
            AppActions.PublishEvent(TrackingEvents.Basket, TrackingEvents.PurchaseEvents.Purchase, "purchase");

        }

        public void GoToShop(object param)
        {
            AppActions.GotoPage(PageTypes.Vitrin, null, "");
        }


        /// <summary>
        /// The cart needs refreshing and reacts to login changes, but not to sync or download
        /// changes.
        /// </summary>
        public override bool NeedsRefresh { get; set; } = true;
        public override bool LoginSensitive { get; set; } = true;
        public override bool SyncSensitive { get; set; } = false;
        public override bool DownloadSensitive { get; set; } = false;
    }
}

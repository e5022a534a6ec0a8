using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Accounts;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Infrastructure.Cache;
using Elsaria.Wpf.Infrastructure.Events;
using Elsaria.Wpf.Infrastructure.Logging;
using Elsaria.Wpf.ListInfos;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using Paths;
using Stores;
using System;
using System.Collections.ObjectModel;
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
            workingContext = ServiceLocator.Current.Resolve<IWorkContext>();
            checkoutService = ServiceLocator.Current.Resolve<ICartService>();
            authorizationService = ServiceLocator.Current.Resolve<IAccountService>();
        
            IncreaseCreditCommand = new RelayCommand(IncreaseCredit, null);

            RemoveOffCodeCommand = new RelayCommand(RemoveOffCode, null);
            SubmitOffCodeCommand = new RelayCommand(SubmitOffCode, null);

            PurchaseCommand = new RelayCommand(Purchase, null);
            CallSupportCommand = new RelayCommand(CallSupport, null);

            GoToShopCommand = new RelayCommand(GoToShop, null);

            PageSettings.Id = "Cart";
            PageSettings.Title = "سبد خرید";
            PageSettings.ShowCurrencyButton = true;
            PageSettings.MainScrollEnabled = false;

            workingContext.CurrencyChanged += CurrencyChanged;
        }

        private void CurrencyChanged(string currency)
        {
            if (Basket != null && Basket.Currency.ToLower() != currency.ToLower())
                System.Threading.Tasks.Task.Factory.StartNew(()=>ChangeCurrency(currency));

        }

        private void ChangeCurrency(string currency)
        {
            InProcess = true;
            var result = Logger.SafeTryExecute(() =>
            {

                var answer = checkoutService.GetBooksByType(currency);
                Basket = answer.Result;
                TotalCount = answer.ResultsCount;

            }, displayMessageToUser: true, message: "تغییر ارز انجام نشد.");
            if (result.Result)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    RefreshCurrency();

                }));
            else
                workingContext.WorkingCurrency = Basket.Currency;

            InProcess = false;
        }

        private void SubmitOffCode(object param)
        {
            string code = param as string;

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                InProcess = true;

                var result = Logger.SafeTryExecute(() =>
                {
                    var answer = checkoutService.SearchBooks(code);
                    Basket = answer.Result;
                    TotalCount = answer.ResultsCount;

                }, displayMessageToUser: true, message: "کد تخفیف ثبت نشد.");
                if (result.Result)
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        Container?.RunRetry();

                    }));

                InProcess = false;
            });
        }


        public void RemoveOffCode(object param)
        {
            if (workingContext.UserLoggedIn == false)
            {
                WindowHelper.ShowLogin("", this);
                return;
            }

            System.Threading.Tasks.Task.Factory.StartNew(() =>
        {
            InProcess = true;

            var result = Logger.SafeTryExecute(() =>
            {
                var answer = checkoutService.GetFeaturedBooks();
                Basket = answer.Result;
                TotalCount = answer.ResultsCount;

            }, displayMessageToUser: true, message: "کد تخفیف حذف نشد.");
            if (result.Result)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                Container.RunRetry();

            }));

            InProcess = false;
        });

            Tracker.TrackEvent(Tracker.EventTrackingCategoryApplication, Tracker.EventTrackingActionClick, "removeOffCode");
        }

        private void RemoveItem(int id)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                InProcess = true;

                var result = Logger.SafeTryExecute(() =>
                {
                    var answer = checkoutService.GetBooksByCategory(id);
                    Basket = answer.Result;
                    TotalCount = answer.ResultsCount;

                }, displayMessageToUser: true, message: "کتاب از سبد خرید حذف نشد.");
                if (result.Result)
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        Container.RunRetry();

                    }));
                InProcess = false;

            });
        }

        public override void ReloadData()
        {
            LoadData();
        }

        private void RefreshCurrency()
        {
            if (workingContext.WorkingCurrency.ToLower() == "toman")
                CurrencyText = " تومان";
            else
                CurrencyText = " دلار";

            Container?.RunRetry();

        }



        private void UpdateCredit()
        {
            InProcess = true;
            var result = Logger.SafeTryExecute(() =>
            {
                var answer = checkoutService.GetBooksByOrder(useCredit);
                Basket = answer.Result;
                TotalCount = answer.ResultsCount;

            }, displayMessageToUser: true, message: "وضعیت استفاده از اعتبار ثبت نشد.");
            if (result.Result)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    Container?.RunRetry();

                }));

            InProcess = false;
        }


        public void IncreaseCredit(object param)
        {
            if (workingContext.UserLoggedIn==false)
            {
                WindowHelper.ShowLogin("", this);
                return;
            }

            navigationService.OpenIncreaseCredit();

        }

        public void CallSupport(object param)
        {
            Navigator.Navigate(PageTypes.Url, string.Format("http://bookstore.example/contact?storeId={0}&app=win&view=inapp", StoreProvider.CurrentStore.StoreId), "");
            Tracker.TrackEvent(Tracker.EventTrackingCategoryApplication, Tracker.EventTrackingActionClick, "support");

        }

        public void Purchase(object param)
        {

            if (workingContext.UserLoggedIn==false)
            {
                WindowHelper.ShowLogin("", this);
                return;
            }

            string token = authorizationService.GetDeviceToken();
            string deviceId = HttpUtility.UrlEncode(authorizationService.GetEncryptedCredentials());

            string destination = string.Format("https://bookstore.example/basket?storeId={0}&unit={1}&app=win&pay=1&d={2}&token={3}", StoreProvider.CurrentStore.StoreId, Basket.Currency.ToUpper(), deviceId, token);

            Navigator.Navigate(PageTypes.Url, destination, "");
            Tracker.TrackEvent(Tracker.EventTrackingCategoryApplication, Tracker.EventTrackingActionClick, "purchase");

        }

        public void GoToShop(object param)
        {
            Navigator.Navigate(PageTypes.Vitrin, null, "");
        }


        public override bool NeedsRefresh { get; set; } = true;
        public override bool LoginSensitive { get; set; } = true;
        public override bool SyncSensitive { get; set; } = false;
        public override bool DownloadSensitive { get; set; } = false;
    }
}

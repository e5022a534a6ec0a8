/*
 * Shows one cart entry as a WPF user control that serves as its own data context. Setting
 * BasketItem raises notifications for it and for the derived Gifted flag and rebuilds the cover
 * control, and the constructor formats Price for the given currency. Clicking the item opens the
 * book's overview, and the remove button passes the cart entry's Id to RemoveItemClicked
 * subscribers.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Commanding;
using Paths;
using AppServices;
using Elsaria.Core.Domain.Checkout;
using Elsaria.Wpf.Retry;
using App.Messaging;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class CartItem : UserControl, INotifyPropertyChanged
    {
        public delegate void RemoveItemClickedEvent(int cartItemId);
        private BasketItem _basketItem;

        private IRetriable _bookCover;
        private string _price;


        public ICommand ClickedCommand { get; set; }

        public event RemoveItemClickedEvent RemoveItemClicked;

        public BasketItem BasketItem
        {
            get
            {
                return this._basketItem;
            }
            set
            {
                // The value must not be null, because the cover built below reads
                // BasketItem.ImagePath. Gifted is raised here because it is computed from
                // BasketItem.
                this._basketItem = value;
                this.OnPropertyChanged("BasketItem");
                this.OnPropertyChanged("Gifted");
                this.BookCover = (new RetriablePictureUserControl(new string[]
                {
					StoragePaths.BookImagePath,
					this.BasketItem.ImagePath
                }));
            }
        }
        public IRetriable BookCover
        {
            get
            {
                return this._bookCover;
            }
            set
            {
                this._bookCover = value;
                this.OnPropertyChanged("BookCover");
            }
        }

        public bool Gifted
        {
            get
            {
                // True only when a basket item is set and its GiftEmail is non-empty.
                return !string.IsNullOrEmpty((this.BasketItem != null) ? this.BasketItem.GiftEmail : null);
            }
        }

        public CartItem(BasketItem basketItem, string currency, bool isUnderlined = true)
        {
            this.InitializeComponent();
            this.BasketItem = basketItem;
            this.ClickedCommand = new RelayCommand(this.Clicked, null);
            // Setting DataContext to this lets the XAML bind directly to these properties.
            base.DataContext = this;
            this.CartItemSeparator.Visibility = (isUnderlined ? (System.Windows.Visibility.Visible) : (System.Windows.Visibility.Collapsed));
            // The comparison ignores case, so "Toman" or "TOMAN" uses Price with the toman label.
            // Any other currency uses PriceAsDollor with the dollar label.
            if (currency.ToLower() == "toman")
                this.Price = $"{basketItem.Price } تومان";
            else
                this.Price = $"{basketItem.PriceAsDollor} دلار";
        }
        public string Price
        {
            get
            {
                return this._price;
            }
            set
            {
                this._price = value;
                this.OnPropertyChanged("Price");
            }
        }

        private void Clicked(object obj)
        {
            AppActions.GotoPage(PageTypes.BookOverview, this.BasketItem.BookId, this.BasketItem.Title);
        }

        private void RemoveButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Passes the cart entry's Id, not its BookId.
            this.OnRemoveItemClicked(this.BasketItem.Id);
        }
        protected void OnRemoveItemClicked(int cartitemid)
        {
            // With no subscribers, this returns without doing anything.
            RemoveItemClickedEvent removeItemClicked = this.RemoveItemClicked;
            if (removeItemClicked == null)
            {
                return;
            }
            removeItemClicked(cartitemid);
        }


        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyChanged]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged == null) return;
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

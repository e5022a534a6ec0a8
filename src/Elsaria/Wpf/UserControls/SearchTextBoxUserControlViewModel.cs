/*
 * Backs the search box with two commands and three bindable flags. Each command trims the text of
 * its parameter and, if anything is left, calls GotoPage for the store search or the library
 * search, with the keyword as both arguments. The flags only store a value and raise
 * PropertyChanged, which is exposed as an explicit INotifyPropertyChanged event over a private
 * delegate.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using App.Messaging;
using Commanding;
using Elsaria.Wpf.Infrastructure;
using static AppServices.AppActions;

namespace Elsaria.Wpf.UserControls
{
    public sealed class SearchTextBoxUserControlViewModel : INotifyPropertyChanged
    {
        #region Fields

        private bool _showSearchInLibraryIcon = false;
        private bool _showSearchIcon = true;
        private bool _switchSearchIconColor = false;
        private PropertyChangedEventHandler _propertyChanged;

        public ICommand SearchInStoreCommand { get; set; }
        public ICommand SearchInLibraryCommand { get; set; }

        #endregion

        #region Methods

        public SearchTextBoxUserControlViewModel()
        {
            SearchInStoreCommand = new RelayCommand(DoSearchInStore, null);
            SearchInLibraryCommand = new RelayCommand(DoSearchInLibrary, null);
        }

        /// <summary>
        /// obj.ToString() is called directly, so a null parameter throws. Input of only spaces
        /// trims to empty and navigates nowhere, while "  cats " goes to the search page as "cats".
        /// </summary>
        private void DoSearchInStore(object obj)
        {
            var keyword = obj.ToString().Trim();
            if (!string.IsNullOrEmpty(keyword))
                GotoPage(PageTypes.Search, keyword, keyword);
        }

        private void DoSearchInLibrary(object obj)
        {
            var keyword = obj.ToString().Trim();
            if (!string.IsNullOrEmpty(keyword))
                GotoPage(PageTypes.SearchInLibrary, keyword, keyword);
        }
        #endregion

        #region Properties

        public bool ShowSearchIcon
        {
            get => _showSearchIcon;
            // Each setter raises PropertyChanged on every assignment, even when the value is
            // unchanged.
            set
            {
                _showSearchIcon = value;
                RaisePropertyChanged("ShowSearchIcon");
            }
        }
        public bool ShowSearchInLibraryIcon
        {
            get => _showSearchInLibraryIcon;
            set
            {
                _showSearchInLibraryIcon = value;
                RaisePropertyChanged("ShowSearchInLibraryIcon");
            }
        }
        public bool SwitchSearchIconColor
        {
            get => _switchSearchIconColor;
            set
            {
                _switchSearchIconColor = value;
                RaisePropertyChanged("SwitchSearchIconColor");
            }
        }
        #endregion

        #region PropertyChangedEvent

        /// <summary>
        /// Because the event is implemented explicitly, subscribers reach it only through the
        /// INotifyPropertyChanged interface, as WPF binding does.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add => _propertyChanged += value;
            remove => _propertyChanged -= value;
        }

        [NotifyChanged]
        protected void RaisePropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}

/*
 * Backs the library page: the constructor sets the page's title, search, sync-button and id
 * settings, then hands CreateLists to AppActions.DispatchInvoke at Background dispatcher priority.
 * CreateLists builds five GridViewUserControl lists, each given a different BookListTypes value,
 * and stores each one in an IRetriable property. Each property setter raises PropertyChanged, so
 * views bound to these properties receive the lists once they exist.
 */
using System.Windows.Threading;
using Api.Methods;
using AppServices;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;

namespace App.BookDetail
{
    sealed class LibraryViewModel : ViewModelBase
    {
        /// <summary>
        /// All five backing fields stay null until CreateLists runs, so bindings first see null
        /// values.
        /// </summary>
        private IRetriable _allBooks;
        private IRetriable _readings;
        private IRetriable _reads;
        private IRetriable _downloads;
        private IRetriable _favorites;

        public LibraryViewModel()
        {
            PageSettings.Title = "کتابخانه";
            PageSettings.SearchInLibrary = true;
            PageSettings.ShowSyncButton = true;
            PageSettings.Id = "Library";
            // The constructor returns before the grids are built, because list creation is queued
            // on the dispatcher at Background priority.
            AppActions.DispatchInvoke(CreateLists, true, DispatcherPriority.Background);
        }

        public IRetriable AllBooks
        {
            get => _allBooks;
            set
            {
                _allBooks = value;
                RaisePropertyChanged("AllBooks");
            }
        }

        public IRetriable Readings
        {
            get => _readings;
            set
            {
                _readings = value;
                RaisePropertyChanged("Readings");
            }
        }

        public IRetriable Reads
        {
            get => _reads;
            set
            {
                _reads = value;
                RaisePropertyChanged("Reads");
            }
        }

        public IRetriable Downloads
        {
            get => _downloads;
            set
            {
                _downloads = value;
                RaisePropertyChanged("Downloads");
            }
        }

        public IRetriable Favorites
        {
            get => _favorites;
            set
            {
                _favorites = value;
                RaisePropertyChanged("Favorites");
            }
        }

        /// <summary>
        /// Each list is assigned through its property rather than its field, so every assignment
        /// raises its own PropertyChanged notification.
        /// </summary>
        private void CreateLists()
        {
            AllBooks = new GridViewUserControl(new GridViewUserControl.GridValueObject
                { ListType = BookListTypes.Library_AllBooks });
            Readings = new GridViewUserControl(new GridViewUserControl.GridValueObject
                { ListType = BookListTypes.Library_Reading });
            Reads = new GridViewUserControl(new GridViewUserControl.GridValueObject
                { ListType = BookListTypes.Library_Read });
            Downloads = new GridViewUserControl(new GridViewUserControl.GridValueObject
                { ListType = BookListTypes.Library_Downloaded });
            Favorites = new GridViewUserControl(new GridViewUserControl.GridValueObject
                { ListType = BookListTypes.Library_Favorite });
        }
    }
}

/*
 * Backs one titled row of book tiles. When a BookSection arrives as parameters, it is kept as
 * ListInfo and each of its books becomes a tile. A click opens the category page when the section
 * targets categories. Otherwise, when the section has more books, it pushes a retriable grid page
 * that loads books by the section's target method. A tracking event is published on every click.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.ListInfos;
using Api.Methods;
using App.Subscriptions;
using AppServices;
using Commanding;
using Elsaria.Wpf.Retry;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class ListsUserControlViewModel : ViewModelBase
    {
        public ICommand ClickedCommand { get; set; }
        public BookSection ListInfo
        {
            get { return _listInfo; }
            set { _listInfo = value; RaisePropertyChanged("ListInfo"); }
        }
        private BookSection _listInfo;

        public ObservableCollection<BookBriefTileUserControl> BookTiles
        {
            get { return _bookTiles; }
            set { _bookTiles = value; RaisePropertyChanged("BookTiles"); }
        }
        private ObservableCollection<BookBriefTileUserControl> _bookTiles;

        public ListsUserControlViewModel()
        {
            ParametersAssigned += (param) =>
            {
                var listInfo = param as BookSection;
                if (listInfo != null)
                {
                    this.ListInfo = listInfo;
                    // Each tile gets a two-item list: the book brief followed by
                    // BookListKind.List.
                    var books = listInfo.Books.Select(bookBrief => new BookBriefTileUserControl(new List<object> { bookBrief, BookListKind.List })).ToList();
                    // A fresh collection replaces the old one, so the BookTiles setter raises its
                    // change notice and the view rebinds.
                    BookTiles = new ObservableCollection<BookBriefTileUserControl>(books);
                }
            };
            ClickedCommand = new RelayCommand(OnClicked);
        }

        private void OnClicked(object parameter)
        {
            // The category target wins even when HasMore is also set. When neither case applies
            // nothing is navigated, but the tracking event below still fires.
            if (ListInfo.Target == "books.category")
                AppActions.GotoPage(PageTypes.Category, ListInfo.CategoryId, ListInfo.Title);
            else if (ListInfo.HasMore)
                ServiceLocator.Current.ResolveRequired<IPageManager>().PushPage(new RetriableContainer(new GridViewUserControl(new GridViewUserControl.GridValueObject
                {
                    ListType = BookListTypes.ByMethod,
                    MethodName = ListInfo.Target,
                    Title = ListInfo.Title
                }), true));
            // Sent on every click, including clicks that navigate nowhere, with the section title
            // as the label.
            AppActions.PublishEvent(TrackingEvents.Vitrin, TrackingEvents.ClickEvents.More, ListInfo.Title);
        }
    }
}

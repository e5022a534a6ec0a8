/*
 * Loads the category tree from the category provider into the shared work context and saves it as
 * a setting, and opens a category page when a leaf category is clicked. LoadData and ReloadData
 * both run LoadCategories, which replaces WorkContext.LocalData.Categories and then raises a
 * change notification for the whole WorkContext. ClickedCommand hands the clicked item to
 * OpenLeafCategory. That method ignores anything that is not a Category, and any category that has
 * subcategories. For a leaf, it builds a breadcrumb path by walking the parents and records a
 * tracking event.
 */
using System.Collections.Generic;
using System.Linq;
using App.Publishing;
using AppServices;
using Commanding;
using Elsaria.Core;
using Elsaria.Core.Domain.Catalog;
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using System;
using System.Windows.Input;

namespace App.BookDetail
{
    internal sealed class CategoryListViewModel : BaseRetriableViewModel
    {
        #region Fields

        private ICommand clickedCommand;

        private readonly ICategoryProvider categoryService;
        private readonly ISettingService settingService;

        #endregion

        #region Props

        public IWorkContext WorkContext { get; set; }

        public ICommand ClickedCommand
        {
            get { return clickedCommand; }
            set { clickedCommand = value; }
        }

        #endregion
        #region Ctors

        public CategoryListViewModel()
        {
            categoryService = ServiceLocator.Current.ResolveRequired<ICategoryProvider>();
            settingService = ServiceLocator.Current.ResolveRequired<ISettingService>();
            WorkContext = ServiceLocator.Current.ResolveRequired<IWorkContext>();
            ClickedCommand = new RelayCommand(OpenLeafCategory, null);
        }
        #endregion

        #region Methods

        private void OpenLeafCategory(object param)
        {
            Category category = param as Category;

            // Only leaf categories navigate, so clicking a category that has children does nothing
            // here.
            if (category != null && !category.SubCategories.Any())
            {
                string intentPath = GetIntentPath(category);
                AppActions.GotoPage(PageTypes.Category, category.Id, intentPath);
                AppActions.PublishEvent(TrackingEvents.Vitrin, TrackingEvents.CategoryEvents.CategorySelect, category.Title);
            }
        }

        private string GetIntentPath(Category category)
        {
            // Recursion up the Parent chain puts the root first: a leaf "Novels" under "Fiction"
            // under the root "Books" gives "Books / Fiction / Novels".
            return category.Parent == null ? category.Title : GetIntentPath(category.Parent) + " / " + category.Title;
        }

        #region Browsable

        public override void LoadData()
        {
            LoadCategories();
        }

        public override void ReloadData()
        {
            LoadCategories();
        }

        /// <summary>
        /// All four flags are plain auto-properties with no initializer, so they start false.
        /// </summary>
        public override bool NeedsRefresh
        {
            get;
            set;
        }

        public override bool LoginSensitive
        {
            get;
            set;
        }

        public override bool SyncSensitive
        {
            get;
            set;
        }

        public override bool DownloadSensitive
        {
            get;
            set;
        }

        #endregion

        #region Browse

        internal void LoadCategories()
        {
            try
            {
                IEnumerable<Category> categories = categoryService.GetCategories();

                // A null result leaves both the previous list and the saved setting untouched.
                if (categories != null)
                {
                    // ToList runs the provider's sequence once, and that one list is both stored
                    // in the context and passed to the setting save.
                    WorkContext.LocalData.Categories = categories.ToList();
                    settingService.SaveSetting(SettingType.Categories, WorkContext.LocalData.Categories);
                    // The notification names WorkContext rather than a Categories property, so
                    // bindings whose path runs through WorkContext read the new list again.
                    RaisePropertyChanged("WorkContext");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #endregion
    }
}

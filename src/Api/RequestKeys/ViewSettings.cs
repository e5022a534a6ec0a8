/*
 * A bindable bag of view settings: a title plus on/off flags for buttons, library tabs, library
 * filters and main scrolling. Each setter except Id stores the value and raises PropertyChanged
 * with its property name, even when the value has not changed. Id is fixed per instance at
 * construction and raises no notification. Subscriptions to the event are added and removed
 * without locks, through a compare-and-swap loop on the shared handler field.
 */
using App.Messaging;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Api.RequestKeys
{
	public sealed class ViewSettings : INotifyPropertyChanged
	{
		/// <summary>
		/// Unlike the other properties, setting Id raises no PropertyChanged, so bound views do not
		/// see a replaced Id.
		/// </summary>
		public string Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}
		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
				this.OnPropertyChanged("Title");
			}
		}
		public bool ShowInVitrin
		{
			get
			{
				return this.showInVitrin;
			}
			set
			{
				this.showInVitrin = value;
				this.OnPropertyChanged("ShowInVitrin");
			}
		}
		public bool SearchInLibrary
		{
			get
			{
				return this.searchInLibrary;
			}
			set
			{
				this.searchInLibrary = value;
				this.OnPropertyChanged("SearchInLibrary");
			}
		}
		public bool ShowSyncButton
		{
			get
			{
				return this.showSyncButton;
			}
			set
			{
				this.showSyncButton = value;
				this.OnPropertyChanged("ShowSyncButton");
			}
		}
		public bool ShowCurrencyButton
		{
			get
			{
				return this.showCurrencyButton;
			}
			set
			{
				this.showCurrencyButton = value;
				this.OnPropertyChanged("ShowCurrencyButton");
			}
		}
		public bool ShowLibraryTabs
		{
			get
			{
				return this.showLibraryTabs;
			}
			set
			{
				this.showLibraryTabs = value;
				this.OnPropertyChanged("ShowLibraryTabs");
			}
		}
		public bool LibraryAllSelected
		{
			get
			{
				return this.libraryAllSelected;
			}
			set
			{
				this.libraryAllSelected = value;
				this.OnPropertyChanged("LibraryAllSelected");
			}
		}
		public bool LibraryReadingSelected
		{
			get
			{
				return this.libraryReadingSelected;
			}
			set
			{
				this.libraryReadingSelected = value;
				this.OnPropertyChanged("LibraryReadingSelected");
			}
		}
		public bool LibraryReadSelected
		{
			get
			{
				return this.libraryReadSelected;
			}
			set
			{
				this.libraryReadSelected = value;
				this.OnPropertyChanged("LibraryReadSelected");
			}
		}
		public bool LibraryDownloadedsSelected
		{
			get
			{
				return this.libraryDownloadedsSelected;
			}
			set
			{
				this.libraryDownloadedsSelected = value;
				this.OnPropertyChanged("LibraryDownloadedsSelected");
			}
		}
		public bool LibraryFavoritesSelected
		{
			get
			{
				return this.libraryFavoritesSelected;
			}
			set
			{
				this.libraryFavoritesSelected = value;
				this.OnPropertyChanged("LibraryFavoritesSelected");
			}
		}
		public bool MainScrollEnabled
		{
			get
			{
				return this.mainScrollEnabled;
			}
			set
			{
				this.mainScrollEnabled = value;
				this.OnPropertyChanged("MainScrollEnabled");
			}
		}
		/// <summary>
		/// The handler is copied into a local first so that a concurrent unsubscribe cannot make it
		/// null between the check and the call; callers here pass the name explicitly, and
		/// CallerMemberName only fills it in when the argument is omitted.
		/// </summary>
		[NotifyChanged]
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChangedEventHandler handler = this.propertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Implemented explicitly, so subscribers must attach through an INotifyPropertyChanged
		/// reference.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler original;
				do
				{
					original = current;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
					// CompareExchange stores the combined delegate only if the field still holds
					// the value read; if another thread changed it meanwhile, the returned value
					// differs and the loop retries with it.
					current = Interlocked.CompareExchange(ref this.propertyChanged, combined, original);
				}
				while (current != original);
			}
			remove
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler original;
				do
				{
					original = current;
					// Delegate.Remove returns the same list when the handler was never added, so
					// removing an unknown handler leaves the field unchanged.
					PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(original, value);
					current = Interlocked.CompareExchange(ref this.propertyChanged, reduced, original);
				}
				while (current != original);
			}
		}
		private string title = string.Empty;
		/// <summary>
		/// MainScrollEnabled starts true, while every other flag starts false.
		/// </summary>
		private bool mainScrollEnabled = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string id = string.Format("page_{0}", Guid.NewGuid().ToString().Replace("-", ""));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PropertyChangedEventHandler propertyChanged;
        private bool searchInLibrary;

        private bool showSyncButton;

        private bool showCurrencyButton;

        private bool showLibraryTabs;

        private bool libraryAllSelected;

        private bool libraryReadingSelected;

        private bool libraryReadSelected;

        private bool libraryDownloadedsSelected;

        private bool libraryFavoritesSelected;

        private bool showInVitrin;
	}
}

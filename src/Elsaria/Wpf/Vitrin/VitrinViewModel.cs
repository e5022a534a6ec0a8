/*
 * View model for the storefront page that resolves a work context and sets a fixed page id and
 * title. Loading delegates to AppActions.BuildVitrin, and reloading clears BlockUserControls
 * first. Nested builder and context classes turn one shelf into a banner or list control and
 * append it to BlockUserControls.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Data;
using App.Configuration;
using AppServices;
using BannerModels;
using Commanding;
using Elsaria.Core;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.ListInfos;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;

namespace Elsaria.Wpf.Vitrin
{
	internal sealed class VitrinViewModel : BaseRetriableViewModel
	{
		public VitrinViewModel()
		{
			this.workContext = Commanding.ServiceLocator.Current.ResolveRequired<IWorkContext>();
			PageSettings.Id = "vitrin";
			PageSettings.Title = "ویترین فروشگاه";
			PageSettings.ShowInVitrin = true;
		}

		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
				// Raised on every set, including the repeated values VitrinUserControl sends while
				// it is being resized.
				this.RaisePropertyChanged("Width");
			}
		}

		public ObservableCollection<BaseUserControl> BlockUserControls
		{
			get
			{
				return this.blockUserControls;
			}
			set
			{
				this.blockUserControls = value;
				// Replacing the collection notifies bindings, while items added later notify
				// through ObservableCollection itself.
				this.RaisePropertyChanged("BlockUserControls");
			}
		}

		public override void LoadData()
		{
			AppActions.BuildVitrin(this);
		}

		public override void ReloadData()
		{
			// Setting null raises PropertyChanged, so views drop the old blocks before the
			// rebuild; a new collection must be assigned before any block is added.
			this.BlockUserControls = null;
			AppActions.BuildVitrin(this);
		}

		/// <summary>
		/// NeedsRefresh and the three Sensitive flags are stored overrides that all start false,
		/// and setting them raises no notification.
		/// </summary>
		public override bool NeedsRefresh
		{
			get
			{
				return this.needsRefresh;
			}
			set
			{
				this.needsRefresh = value;
			}
		}

		public override bool LoginSensitive
		{
			get
			{
				return this.loginSensitive;
			}
			set
			{
				this.loginSensitive = value;
			}
		}

		public override bool SyncSensitive
		{
			get
			{
				return this.syncSensitive;
			}
			set
			{
				this.syncSensitive = value;
			}
		}

		public override bool DownloadSensitive
		{
			get
			{
				return this.downloadSensitive;
			}
			set
			{
				this.downloadSensitive = value;
			}
		}

		internal IWorkContext workContext;

		private int width;

		private ObservableCollection<BaseUserControl> blockUserControls;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool needsRefresh = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool loginSensitive = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool syncSensitive = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool downloadSensitive = false;

		/// <summary>
		/// Each block is built in two steps: CreateBanner or CreateLists builds a control from
		/// blockContext.blockData, then the matching Add method appends it. blockContext and its
		/// bindingContext must be set before either step.
		/// </summary>
		internal sealed class VitrinBlockBuilder
		{
			public VitrinBlockBuilder()
			{
			}

			internal void CreateBanner()
			{
				// Copies the image, target, view and title from the shelf into the navigation item
				// that the banner shows.
				VitrinBannerUserControl vitrinBannerUserControl = new VitrinBannerUserControl(new NavigationItem
				{
					ImagePath = this.blockContext.blockData.Image,
					Target = this.blockContext.blockData.Target,
					View = this.blockContext.blockData.View,
					Title = this.blockContext.blockData.Title
				});
				// The banner takes its width from whatever source widthBinding names; list
				// controls get no such binding.
				vitrinBannerUserControl.SetBinding(FrameworkElement.WidthProperty, this.blockContext.bindingContext.widthBinding);
				this.bannerControl = vitrinBannerUserControl;
			}

			internal void AddBannerToBlocks()
			{
				// Appends whatever bannerControl holds, which is null if CreateBanner has not run;
				// BlockUserControls must be non-null here.
				this.blockContext.bindingContext.viewModel.BlockUserControls.Add(this.bannerControl);
			}

			internal void CreateLists()
			{
				ListsUserControl listsUserControl = new ListsUserControl(new BookSection
				{
					Books = this.blockContext.blockData.Books,
					Title = this.blockContext.blockData.Title,
					Target = this.blockContext.blockData.Target,
					CategoryId = this.blockContext.blockData.CategoryId
				});
				this.listsControl = listsUserControl;
			}

			internal void AddListsToBlocks()
			{
				// As with banners, listsControl is null unless CreateLists has run, and the view
				// model's collection must exist.
				this.blockContext.bindingContext.viewModel.BlockUserControls.Add(this.listsControl);
			}

			public VitrinBannerUserControl bannerControl;

			public ListsUserControl listsControl;

			public VitrinBlockContext blockContext;
		}

		/// <summary>
		/// Pairs one shelf's data with a binding context that gives the builder its width binding
		/// and target view model.
		/// </summary>
		internal sealed class VitrinBlockContext
		{
			public VitrinBlockContext()
			{
			}

			public CategoryShelf blockData;

			public VitrinBindingContext bindingContext;
		}

		/// <summary>
		/// Carries the width binding applied to banners and the view model whose BlockUserControls
		/// receives each new block.
		/// </summary>
		internal sealed class VitrinBindingContext
		{
			public VitrinBindingContext()
			{
			}

			public Binding widthBinding;

			public VitrinViewModel viewModel;
		}
	}
}

/*
 * Shows a navigation item as a clickable banner. The control hands the item to its base
 * constructor and supplies a BannerViewModel through GetDataContext. The view model reacts to
 * ParametersAssigned by building a retriable picture for the item's image and storing the item.
 * When the image file loads, the background brush takes the color of one pixel, set through the
 * dispatcher. A click runs the item's view, target and title through TriggerAction.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Api.Methods;
using BannerModels;
using BannerPresentation;
using Commanding;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using Elsaria.Wpf.UserControls;
using static Paths.StoragePaths;
using static AppServices.AppActions;

namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for VitrinBannerUserControl.xaml
    /// </summary>
    public sealed partial class VitrinBannerUserControl
    {
        public VitrinBannerUserControl(NavigationItem banner) : base(banner)
        {
            InitializeComponent();
        }

        protected override ViewModelBase GetDataContext()
        {
            return new BannerViewModel();
        }
    }
}

namespace BannerPresentation
{
    /// <summary>
    /// BannerVM
    /// </summary>
    internal sealed class BannerViewModel : ViewModelBase
    {
        public BannerViewModel()
        {
            ParametersAssigned += OnParametersAssigned;
            ClickedCommand = new RelayCommand(BannerClicked, null);
        }

        public ICommand ClickedCommand { get; set; }

        private void BannerClicked(object para)
        {
            // Clicks before a NavigationItem has been assigned do nothing.
            if (Banner != null) TriggerAction(Banner.View, Banner.Target, Banner.Title);
        }

        #region PropertiesAndMethods

        private void OnParametersAssigned(object parameter)
        {
            // A null or non-NavigationItem parameter is ignored, so the previous image and banner
            // stay in place.
            var banner = parameter as NavigationItem;
            if (banner != null)
            {
                // The image location is given as two parts: the BannerImagePath storage folder and
                // the item's own image path.
                var bannerImage = new RetriablePictureUserControl(new[] { BannerImagePath, banner.ImagePath });
                bannerImage.ImageLoaded += OnBannerImageLoaded;
                BannerImage = bannerImage;
                Banner = banner;
            }
        }

        public IRetriable BannerImage
        {
            get => _bannerImage;
            set
            {
                _bannerImage = value;
                RaisePropertyChanged(nameof(BannerImage));
            }
        }

        public NavigationItem Banner
        {
            get => _banner;
            set
            {
                _banner = value;
                RaisePropertyChanged(nameof(Banner));
            }
        }

        public int Width
        {
            get => _width;
            set
            {
                _width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        public SolidColorBrush BackColor
        {
            get => _backColor;
            set
            {
                _backColor = value;
                RaisePropertyChanged(nameof(BackColor));
            }
        }

        public void OnBannerImageLoaded(string filepath)
        {
            if (!string.IsNullOrEmpty(filepath))
            {
                // The image is disposed when the method returns, but the pixel color is a struct
                // copied out first, so the dispatched delegate never touches the disposed bitmap.
                using var img = System.Drawing.Image.FromFile(filepath);
                var bitmap = (System.Drawing.Bitmap)img;

                // The sample is at (1,1), one pixel in from the top-left corner; an image smaller
                // than 2x2 pixels would throw here.
                var color = bitmap.GetPixel(1, 1);
                // The brush is built inside the delegate passed to DispatchInvoke at Background
                // priority, because a WPF brush belongs to the thread that creates it.
                DispatchInvoke(new Action(() =>
                {
                    var brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
                    BackColor = brush;
                }), false, DispatcherPriority.Background);
            }
        }
        #endregion
        #region Fields

        private IRetriable _bannerImage;
        private NavigationItem _banner;
        private int _width;
        /// <summary>
        /// Starts white, so the banner has a background before any image loads and when the loaded
        /// path is empty.
        /// </summary>
        private SolidColorBrush _backColor = new SolidColorBrush(System.Windows.Media.Colors.White);

        #endregion
    }
}

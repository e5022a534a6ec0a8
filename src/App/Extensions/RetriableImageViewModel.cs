/*
 * Wraps a local image path for the retry framework. LoadData and ReloadData both hand the view
 * model itself to FetchImage. Setting LocalImagePath notifies bindings and, if the file already
 * exists on disk, raises ImageLoaded with that path.
 */
using System.IO;
using Elsaria.Wpf.Retry;
using static AppServices.AppActions;

namespace App.Extensions
{
    internal sealed class RetriableImageViewModel : BaseRetriableViewModel
    {
        public delegate void ImageLoadedHandler(string filePath);

        public event ImageLoadedHandler ImageLoaded;

        public string LocalImagePath
        {
            get => _localImagePath;
            set
            {
                _localImagePath = value;
                RaisePropertyChanged(nameof(LocalImagePath));

                // File.Exists returns false for a null, empty or missing path, so ImageLoaded
                // fires only for a file that is present when the path is set.
                if (File.Exists(_localImagePath))
                    RaiseImageLoaded(value);
            }
        }

        private string _localImagePath;

        public override void LoadData()
        {
            FetchImage(this);
        }

        public override void ReloadData()
        {
            FetchImage(this);
        }

        protected void RaiseImageLoaded(string filePath)
        {
            ImageLoaded?.Invoke(filePath);
        }

        public override bool NeedsRefresh { get; set; } = false;
        public override bool LoginSensitive { get; set; }
        public override bool SyncSensitive { get; set; }
        public override bool DownloadSensitive { get; set; }
    }
}

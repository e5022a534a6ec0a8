/*
 * A picture control whose retry data context is a new RetriableImageViewModel. That view model's
 * ImageLoaded is routed to OnImageLoaded, which marks the control as loaded when the file exists
 * and passes the path on through the control's own ImageLoaded event.
 */
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using Elsaria.Wpf.Infrastructure;
using Elsaria.Wpf.Retry;
using Image = System.Windows.Controls.Image;
using App.Extensions;
// ReSharper disable InconsistentNaming

namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for RetriablePictureUserControl.xaml
    /// </summary>
    public sealed partial class RetriablePictureUserControl
    {
        public RetriablePictureUserControl(string[] folderAndUrl) : base(folderAndUrl)
        {
            InitializeComponent();
        }

        protected override BaseRetriableViewModel GetRetriableDataContext()
        {
            var context = new RetriableImageViewModel();
            context.ImageLoaded += OnImageLoaded;
            return context;
        }

        public bool ImageIsLoaded { get; set; } = false;

        protected void OnImageLoaded(string filepath)
        {
            // The file is checked again so the flag matches what is on disk. This method only ever
            // sets the flag to true, while the event is forwarded whether or not the file exists.
            if (File.Exists(filepath))
                ImageIsLoaded = true;
            ImageLoaded?.Invoke(filepath);
        }

        public delegate void ImageLoadedEventArg(string filePath);

        public event ImageLoadedEventArg ImageLoaded;
    }
}

// Stands in for MoonPdfLib's view, zoom and password types.
using System;

namespace MoonPdfLib
{
    public enum ViewType
    {
        /// <summary>One page at a time.</summary>
        SinglePage,
        /// <summary>Two pages side by side, like an open book.</summary>
        BookView
    }

    public enum ZoomType
    {
        /// <summary>A zoom factor that was set by hand.</summary>
        Fixed,
        FitToHeight,
        FitToWidth
    }

    /// <summary>Asks the panel's owner for the password of an encrypted file.</summary>
    public class PasswordRequiredEventArgs : EventArgs
    {
        public string Password { get; set; }
    }
}

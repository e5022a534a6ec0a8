// Stands in for MahApps.Metro's dialog settings, colour schemes and message styles.
namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>How a metro dialog is shown.</summary>
    public class MetroDialogSettings
    {
        public MetroDialogColorScheme ColorScheme { get; set; }
    }

    public enum MetroDialogColorScheme
    {
        /// <summary>The dialog keeps its own (theme) background.</summary>
        Theme,
        /// <summary>The dialog takes the accent brush as its background.</summary>
        Accented
    }

    public enum MessageDialogStyle
    {
        /// <summary>One button, OK.</summary>
        Affirmative
    }
}

// Stands in for MahApps.Metro's TransitionType: how a TransitioningContentControl brings in new content.
namespace MahApps.Metro.Controls
{
    public enum TransitionType
    {
        /// <summary>The new content simply replaces the old one.</summary>
        None,
        /// <summary>The new content slides in from the right, moving left.</summary>
        Left
    }
}

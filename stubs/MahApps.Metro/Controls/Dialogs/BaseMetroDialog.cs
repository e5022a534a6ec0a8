// Stands in for MahApps.Metro's BaseMetroDialog and CustomDialog: content shown inside a metro window's dialog layer.
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>A dialog shown over a <see cref="MetroWindow"/>'s content by the <see cref="DialogManager"/>.</summary>
    public abstract class BaseMetroDialog : ContentControl
    {
    }

    /// <summary>A dialog whose content the caller gives.</summary>
    public class CustomDialog : BaseMetroDialog
    {
    }
}

using System.Windows;
using System.Windows.Controls;
using App.Security.Keys;
using Elsaria.Wpf.Infrastructure;
// ReSharper disable InconsistentNaming

namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for TopBarUserControl.xaml
    /// </summary>
    public sealed partial class TopBarUserControl
    {
        public TopBarUserControl()
        {
            InitializeComponent();
            DataContext = new RialiToggleViewModel();
        }
    }
}

/*
 * Wraps the logo's XAML layout in a control with no code behind it.
 */
using System.Windows.Controls;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class ElsariaLogoUserControl : UserControl
    {
        public ElsariaLogoUserControl()
        {
            InitializeComponent();
        }
    }    
}

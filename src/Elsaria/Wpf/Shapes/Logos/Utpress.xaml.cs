using System.Windows.Controls;


namespace Elsaria.Wpf.Shapes.Logos
{
    /// <summary>
    /// Interaction logic for Utpress.xaml
    /// </summary>
    public sealed partial class Utpress : UserControl
    {
        public Utpress()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;


namespace Elsaria.Wpf.Shapes.Logos
{
    /// <summary>
    /// Interaction logic for Gartezo.xaml
    /// </summary>
    public sealed partial class Gartezo : UserControl
    {
        public Gartezo()
        {
            InitializeComponent();
        }
    }
}

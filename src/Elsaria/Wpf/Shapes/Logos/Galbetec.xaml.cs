using System.Windows.Controls;


namespace Elsaria.Wpf.Shapes.Logos
{
    /// <summary>
    /// Interaction logic for Galbetec.xaml
    /// </summary>
    public sealed partial class Galbetec : UserControl
    {
        public Galbetec()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;


namespace Elsaria.Wpf.Shapes.Logos
{
    /// <summary>
    /// Interaction logic for Ellenia.xaml
    /// </summary>
    public sealed partial class Ellenia : UserControl
    {
        public Ellenia()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the credit-increase control: it loads its XAML and supplies a new
 * IncreaseCreditViewModel as its data context.
 */
using System.Windows.Controls;
using Api.Methods;
using App.Publishing;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class IncreaseCreditUserControl
    {
        public IncreaseCreditUserControl()
        {
            InitializeComponent();
        }

        protected override ViewModelBase GetDataContext()
        {
            return new IncreaseCreditViewModel();
        }
    }
}

/*
 * Code-behind for the library control: it loads its XAML and supplies a new LibraryViewModel
 * through GetDataContext.
 */
using System.Windows.Controls;
using Api.Methods;
using App.BookDetail;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class LibraryUserControl
    {
        public LibraryUserControl()
        {
            InitializeComponent();
        }

        protected override ViewModelBase GetDataContext()
        {
            return new LibraryViewModel();
        }
    }
}

/*
 * Provides a tile whose button raises the NextPageClicked event for its owner. Its data context is
 * an empty NextPageTileViewModel assigned directly in the constructor.
 */
using Elsaria.Wpf.Infrastructure;
using Api.RequestKeys;
using App.Publishing;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Windows.Markup;


namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for NextpageTileUserControl.xaml
    /// </summary>
    public sealed partial class NextpageTileUserControl : UserControl, IComponentConnector
    {
        public NextpageTileUserControl()
        {
            InitializeComponent();
            this.DataContext = new NextPageTileViewModel();
        }

        public delegate void NextPageClickedEvent();

        public event NextPageClickedEvent NextPageClicked;

        protected void OnNextPageClicked()
        {
            // Copying the delegate first means that an unsubscribe between the null check and the
            // call cannot leave a null handler to invoke.
            var handler = NextPageClicked;
            if (handler != null)
                handler();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            OnNextPageClicked();
        }



    }
}
namespace App.Publishing
{
    internal sealed class NextPageTileViewModel
    {
        public NextPageTileViewModel()
        {
        }
    }
}

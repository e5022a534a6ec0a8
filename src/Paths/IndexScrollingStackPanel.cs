/*
 * Exposes the protected BringIndexIntoView so callers can scroll a virtualized list to an item
 * index.
 */
using System.Windows.Controls;

namespace Paths
{
    internal sealed class IndexScrollingStackPanel : VirtualizingStackPanel
    {
        public void ScrollToIndex(int index)
        {
            BringIndexIntoView(index);
        }
    }
}

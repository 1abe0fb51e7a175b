/*
 * Reports how much a Viewbox scales its child as the ratio of their actual widths. It returns NaN
 * without a FrameworkElement child and 1 for a zero-width child.
 */
using System.Windows;
using System.Windows.Controls;
namespace SyncScreenV3.Controls
{
    public static class ViewBoxExtensions
    {
        public static double GetScaleFactor(this Viewbox viewbox)
        {
            if((viewbox.Child ==null) || !( viewbox.Child is FrameworkElement))
            {
                return double.NaN;
            }

            FrameworkElement element = viewbox.Child as FrameworkElement;
            if( element.ActualWidth == 0)
            {
                return 1;
            }

            // For example, a Viewbox 400 wide showing a child 800 wide returns 0.5.
            return viewbox.ActualWidth / element.ActualWidth;
        }
    }
}

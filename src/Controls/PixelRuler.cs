using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// A horizontal ruler in screen pixels: a tick every 10 pixels, longer ones every 50 and 100 by
    /// LinePercent of the ruler's height, and the pixel count beside each 100-pixel tick.
    /// </summary>
    public class PixelRuler : FrameworkElement
    {
        private static readonly Pen TickPen = new Pen(Brushes.Yellow, 1);

        protected override void OnRender(DrawingContext drawingContext)
        {
            var pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            for (var x = 0; x <= ActualWidth; x += 10)
            {
                var percent = x % 100 == 0 ? LinePercent.P100 : x % 50 == 0 ? LinePercent.P50 : LinePercent.P20;
                var length = ActualHeight * (int)percent / 100;
                drawingContext.DrawLine(TickPen, new Point(x + 0.5, 0), new Point(x + 0.5, length));
                if (percent == LinePercent.P100)
                {
                    var number = new FormattedText(x.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Yellow, pixelsPerDip);
                    drawingContext.DrawText(number, new Point(x + 2, 0));
                }
            }
        }
    }
}

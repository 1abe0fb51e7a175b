using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// The frame drawn round a selected viewer. It lets the mouse through to the viewer.
    /// </summary>
    public class CanvasAdorner : Adorner
    {
        private static readonly Pen FramePen = new Pen(Brushes.Red, 2);

        public CanvasAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(null, FramePen, new Rect(AdornedElement.RenderSize));
        }
    }
}

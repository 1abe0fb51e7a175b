using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// DraggableControl.xaml 的交互逻辑
    /// </summary>
    public partial class DraggableControl : UserControl
    {
        /// <summary>
        /// Snapshot of Margin taken at mouse-down and after each drag delta. The thumb moves with
        /// the control, so each delta counts from the previous one and is added to this snapshot.
        /// </summary>
        private Thickness previousMargin;
        public DraggableControl()
        {
            InitializeComponent();
            ThumbControl.DragDelta += Thumb_DragDelta;
            MouseDown += DraggableControl_MouseDown;
            
        }


        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Only Left and Top move. Right and Bottom keep their values from the start of the
            // drag.
            Margin = new Thickness(
                previousMargin.Left + e.HorizontalChange,
                previousMargin.Top + e.VerticalChange,
                previousMargin.Right,
                previousMargin.Bottom
            );
            previousMargin = Margin;
        }

        private void DraggableControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Must run before forwarding, so the snapshot exists before any drag delta arrives.
            previousMargin = Margin;
            ThumbControl.RaiseEvent(e);
        }


    }

    
}

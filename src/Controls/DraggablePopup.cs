/*
 * Makes a Popup the user can drag. On initialization its content is wrapped in a Grid together
 * with a zero-size Thumb, and mouse-down events from a chosen drag element are re-raised on that
 * thumb. The thumb's DragDelta then shifts HorizontalOffset and VerticalOffset. The drag element
 * is chosen by marking an element in the content with IsDragElement, or by setting
 * DraggableElement on the popup.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using SyncScreenV3.Utils;

namespace SyncScreenV3.Controls
{
    [ContentProperty("Child")]
    [DefaultEvent("Opened")]
    [DefaultProperty("Child")]
    [Localizability(LocalizationCategory.None)]
    public class DraggablePopup : Popup
    {

        /// <summary>
        /// Marks an element inside the popup's content as the drag handle; it is read only once, in
        /// OnInitialized.
        /// </summary>
        public static readonly DependencyProperty IsDragElementProperty = DependencyProperty
            .RegisterAttached("IsDragElement", typeof(bool), typeof(DraggablePopup),
                new PropertyMetadata(false));

        public static bool GetIsDragElement(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsDragElementProperty);
        }

        public static void SetIsDragElement(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragElementProperty, value);
        }

        public static readonly DependencyProperty DraggableElementProperty = DependencyProperty
            .RegisterAttached("DraggableElement", typeof(UIElement), typeof(DraggablePopup),
                new PropertyMetadata(null, OnDraggableElementChanged));

        public static UIElement GetDraggableElement(DependencyObject obj)
        {
            return (UIElement) obj.GetValue(DraggableElementProperty);
        }

        public static void SetDraggableElement(DependencyObject obj, UIElement value)
        {
            obj.SetValue(DraggableElementProperty, value);
        }

        private static void OnDraggableElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // d is cast straight to DraggablePopup, so this callback expects the property to be
            // set on a popup.
            var popup = (DraggablePopup) d;
            var oldElement = (UIElement) e.OldValue;
            var newElement = (UIElement) e.NewValue;
            // Moves the mouse-down subscription from the old element to the new one, so only the
            // current element forwards to the thumb.
            if(oldElement!=null && popup!=null) oldElement.MouseDown-=popup.DraggableElement_MouseDown;
            if (newElement != null && popup != null) newElement.MouseDown += popup.DraggableElement_MouseDown;
        }

        /// <summary>
        /// Zero width and height keep the thumb invisible; it only turns forwarded mouse input into
        /// DragDelta events.
        /// </summary>
        public Thumb ThumbControl { get; private set; } = new Thumb()
        {
            Width = 0,
            Height = 0
        };

        public DraggablePopup()
        {
            ThumbControl.DragDelta += Thumb_DragDelta;
            MouseDown += DraggablePopup_MouseDown;
        }

        private void DraggablePopup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops mouse-down from routing further up past the popup.
            e.Handled = true;
        }

        public UIElement TrueChild { get; private set; }
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Changes add up: a drag of 10 right and 5 down from offsets 0,0 gives 10,5.
            HorizontalOffset += e.HorizontalChange;
            VerticalOffset += e.VerticalChange;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            TrueChild = Child;
            var grid = new Grid();

            // The content leaves the popup's logical tree before moving into the grid, since an
            // element can have only one logical parent.
            this.RemoveLogicalChild(TrueChild);
            grid.Children.Add(TrueChild);
            grid.Children.Add(ThumbControl);
            this.AddLogicalChild(grid);

            Child = grid;


            // Searches the wrapped content for an element marked IsDragElement; only the first
            // match gets the handler.
            var control = grid.FirstChild<FrameworkElement>(item => GetIsDragElement(item));
            if (control != null)
            {
                control.MouseDown += DraggableElement_MouseDown;
            }
        }


        private void DraggableElement_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ThumbControl.RaiseEvent(e);
        }
    }
}

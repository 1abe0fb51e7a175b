/*
 * Editor for a Point that keeps three dependency properties in step: Value, and the separate
 * XValue and YValue that the XPart and YPart children edit with this control as their DataContext.
 * Setting Value copies its coordinates into XValue and YValue, and changing either coordinate
 * rebuilds Value. The inequality checks in both callbacks stop these two directions from
 * triggering each other in a loop.
 */
using System.Windows;

namespace SyncScreenV3.Controls.Editors
{
    /// <summary>
    /// PointInput.xaml 的交互逻辑
    /// </summary>
    public partial class PointInput : EditorControl
    {
        public Point Value
        {
            get => (Point)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        public double XValue
        {
            get => (double)GetValue(XValueProperty);
            set => SetValue(XValueProperty, value);
        }
        public double YValue
        {
            get => (double)GetValue(YValueProperty);
            set => SetValue(YValueProperty, value);
        }
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(Point),
                typeof(PointInput), new PropertyMetadata(default(Point), OnPointChangedCallback));
        public static readonly DependencyProperty XValueProperty =
            DependencyProperty.Register(nameof(XValue), typeof(double),
                typeof(PointInput), new PropertyMetadata(0.0,OnValueChangedCallback));
        public static readonly DependencyProperty YValueProperty =
            DependencyProperty.Register(nameof(YValue), typeof(double),
                typeof(PointInput), new PropertyMetadata(0.0, OnValueChangedCallback));
        private static void OnPointChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                return;
            var pointInput = (PointInput)d;
            var newValue = (Point)e.NewValue;
            // If Value changes from (1,2) to (5,2), only XValue is set; that fires
            // OnValueChangedCallback, which finds both coordinates already match and leaves Value
            // alone.
            if (pointInput.XValue != newValue.X)
                pointInput.XValue = newValue.X;
            if (pointInput.YValue != newValue.Y)
                pointInput.YValue = newValue.Y;
        }
        private static void OnValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pointInput = (PointInput)d;
            // One callback serves both XValue and YValue, so both coordinates are compared.
            if ((pointInput.XValue != pointInput.Value.X) || (pointInput.YValue != pointInput.Value.Y))
                pointInput.Value = new Point(pointInput.XValue, pointInput.YValue);
        }

        public PointInput()
        {
            InitializeComponent();
            // With this control as DataContext, the child parts can bind to XValue and YValue by
            // property path.
            XPart.DataContext = this;
            YPart.DataContext = this;
        }
    }
}

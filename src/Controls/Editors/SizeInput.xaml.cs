/*
 * Edits a Size as two separate number fields. Property-changed callbacks keep WidthValue and
 * HeightValue in step with Value in both directions. Each side writes the other only when the
 * value differs, so every round trip settles.
 */
using System.Windows;

namespace SyncScreenV3.Controls.Editors
{
    /// <summary>
    /// PointInput's twin for a Size: WidthValue and HeightValue mirror Value.
    /// </summary>
    public partial class SizeInput : EditorControl
    {
        public Size Value
        {
            get => (Size)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        public double WidthValue
        {
            get => (double)GetValue(WidthValueProperty);
            set => SetValue(WidthValueProperty, value);
        }
        public double HeightValue
        {
            get => (double)GetValue(HeightValueProperty);
            set => SetValue(HeightValueProperty, value);
        }
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(Size),
                typeof(SizeInput), new PropertyMetadata(default(Size), OnSizeChangedCallback));
        public static readonly DependencyProperty WidthValueProperty =
            DependencyProperty.Register(nameof(WidthValue), typeof(double),
                typeof(SizeInput), new PropertyMetadata(0.0, OnValueChangedCallback));
        public static readonly DependencyProperty HeightValueProperty =
            DependencyProperty.Register(nameof(HeightValue), typeof(double),
                typeof(SizeInput), new PropertyMetadata(0.0, OnValueChangedCallback));
        /// <summary>
        /// The target comes from newValue, not from Value. Setting WidthValue re-enters
        /// OnValueChangedCallback, which can rewrite Value from the still-old HeightValue before
        /// the height is copied.
        /// </summary>
        private static void OnSizeChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sizeInput = (SizeInput)d;
            var newValue = (Size)e.NewValue;
            if (sizeInput.WidthValue != newValue.Width)
                sizeInput.WidthValue = newValue.Width;
            if (sizeInput.HeightValue != newValue.Height)
                sizeInput.HeightValue = newValue.Height;
        }
        /// <summary>
        /// Both fields share this callback, which rebuilds Value from the two current fields. For
        /// example, WidthValue 1920 and HeightValue 1080 give Size(1920, 1080). When nothing
        /// differs it skips the write, which ends the round trip.
        /// </summary>
        private static void OnValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sizeInput = (SizeInput)d;
            if ((sizeInput.WidthValue != sizeInput.Value.Width) || (sizeInput.HeightValue != sizeInput.Value.Height))
                sizeInput.Value = new Size(sizeInput.WidthValue, sizeInput.HeightValue);
        }

        public SizeInput()
        {
            InitializeComponent();
            // The two parts bind against this control's properties rather than any inherited data
            // context.
            WidthPart.DataContext = this;
            HeightPart.DataContext = this;
        }
    }
}

/*
 * Scrolling text control that looks up four named parts in its template. On load, on each size
 * change and whenever OriginalWidth or Speed changes, it rebuilds one storyboard that slides the
 * panel left by one text width and repeats forever. The text and its mirror are given the same
 * size, and the wrapping scroll viewer is made twice the text width. Setting Marquee to true
 * copies it into MarqueeMirror.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Timers;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// 超级跑马灯控件
    /// </summary>
    public class SuperRunningBlock : UserControl
    {

        private const string MARQUEE_PART = "MARQUEE_PART", TEXT_PART = "TEXT_PART", TEXT_MIRROR_PART = "TEXT_MIRROR_PART", WRAP_PART = "WRAP_PART";
        private FrameworkElement PanelElement, TextElement, MirrorElement;
        private ScrollViewer WrapElement;
        public SuperRunningBlock()
        {
            this.Loaded += Marquee_Loaded;
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public object Marquee { get => GetValue(MarqueeProperty); set => SetValue(MarqueeProperty, value); }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(SuperRunningBlock), new PropertyMetadata(""));
        /// <summary>
        /// The callback casts the new value to bool, so Marquee must hold a boolean, and only a
        /// true value is copied to MarqueeMirror.
        /// </summary>
        public static readonly DependencyProperty MarqueeProperty = DependencyProperty.Register(nameof(Marquee), typeof(object), typeof(SuperRunningBlock), new PropertyMetadata(null, (o, args) =>
          {
              var marquee = (SuperRunningBlock)o;
              if ((bool)args.NewValue)
              {
                  marquee.MarqueeMirror = marquee.Marquee;
              }
          }));

        /// <summary>
        /// Shared by OriginalWidth and Speed, so changing either one restarts the scroll with the
        /// new width or rate.
        /// </summary>
        private static void KeyPropertyChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as SuperRunningBlock;
            if (ctrl != null)
            {
                ctrl.UpdateContent();
            }
        }

        public Duration Duration { get => (Duration)GetValue(DurationProperty); set => SetValue(DurationProperty, value); }
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(nameof(Duration), typeof(Duration), typeof(SuperRunningBlock), new PropertyMetadata(new Duration(new TimeSpan(0, 0, 5))));
        public double OriginalWidth { get => (double)GetValue(OriginalWidthProperty); set => SetValue(OriginalWidthProperty, value); }
        public static readonly DependencyProperty OriginalWidthProperty = DependencyProperty.Register(nameof(OriginalWidth), typeof(double), typeof(SuperRunningBlock), new PropertyMetadata(0.0, KeyPropertyChangedCallBack));
        public double OriginalHeight { get => (double)GetValue(OriginalHeightProperty); set => SetValue(OriginalHeightProperty, value); }
        /// <summary>
        /// This property has no change callback, so a new OriginalHeight alone does not rebuild the
        /// animation; it applies at the next load, size change, or OriginalWidth or Speed change.
        /// </summary>
        public static readonly DependencyProperty OriginalHeightProperty = DependencyProperty.Register(nameof(OriginalHeight), typeof(double), typeof(SuperRunningBlock), new PropertyMetadata(0.0));
        public int Speed { get => (int)GetValue(SpeedProperty); set => SetValue(SpeedProperty, value); }
        public static readonly DependencyProperty SpeedProperty = DependencyProperty.Register(nameof(Speed), typeof(int), typeof(SuperRunningBlock), new PropertyMetadata(0, KeyPropertyChangedCallBack));
        public Rect Viewport { get => (Rect)GetValue(ViewportProperty); set => SetValue(ViewportProperty, value); }
        public static readonly DependencyProperty ViewportProperty = DependencyProperty.Register(nameof(Viewport), typeof(Rect), typeof(SuperRunningBlock), new PropertyMetadata(new Rect()));

        public object MarqueeMirror { get => GetValue(MarqueeMirrorProperty); set => SetValue(MarqueeMirrorProperty, value); }

        public static readonly DependencyProperty MarqueeMirrorProperty = DependencyProperty.Register(nameof(MarqueeMirror), typeof(object), typeof(SuperRunningBlock), new PropertyMetadata(null));
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.PanelElement = this.GetTemplateChild(MARQUEE_PART) as FrameworkElement;
            this.TextElement = this.GetTemplateChild(TEXT_PART) as FrameworkElement;
            this.MirrorElement = this.GetTemplateChild(TEXT_MIRROR_PART) as FrameworkElement;
            this.WrapElement = this.GetTemplateChild(WRAP_PART) as ScrollViewer;

            // Size changes of the control rerun UpdateContent, and that is how the first real
            // layout size gets picked up.
            this.SizeChanged += ContentElement_SizeChanged;
        }

        private void ContentElement_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateContent();
        }

        private void Marquee_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateContent();
        }

        /// <summary>
        /// Holds the running storyboard so the next UpdateContent can stop it before building
        /// another one.
        /// </summary>
        Storyboard storyboard { get; set; }

        private void UpdateContent()
        {
            // The old storyboard is stopped first, so repeated calls never leave two animations
            // driving the same transform.
            this.storyboard?.Stop();
            this.storyboard = null;
            if (this.PanelElement == null || this.TextElement == null || this.WrapElement == null)
                return;
            // Before layout these sizes are 0 and no animation is built; a later size change
            // brings the call back here.
            if (this.ActualHeight == 0 || this.TextElement.ActualWidth == 0)
                return;
            if (this.OriginalWidth > 0)
            {
                this.TextElement.Width = this.OriginalWidth;
                this.MirrorElement.Width = this.OriginalWidth;
            }
            if (this.OriginalHeight > 0)
            {
                this.TextElement.Height = this.OriginalHeight;
                this.MirrorElement.Height = this.OriginalHeight;
            }

            // The width just set is not laid out yet, so it is used in place of ActualWidth.
            var w = this.OriginalWidth > 0 ? this.OriginalWidth : this.TextElement.ActualWidth;
            this.WrapElement.Width = w * 2;

            // The run starts at the negated viewport X and ends one text width further left: with
            // Viewport.X 100 and width 300, the panel moves from -100 to -400 and then jumps back.
            var begin = 0 - this.Viewport.X;
            var end = -w - this.Viewport.X;
            // Speed maps to pixels per second as |3·Speed + 310|, so Speed 0 gives 310 and a
            // 620-wide text takes 2 s. No int Speed makes this zero, and Abs keeps it positive for
            // Speed below -103.
            var speed = System.Math.Abs(3 * this.Speed + 310);
            var animationTime = System.Math.Abs(w) / speed;

            // The fraction of a second is kept, so text narrower than the speed still scrolls.
            var duration = new Duration(TimeSpan.FromSeconds(animationTime));
            var doubleAnimation = new DoubleAnimation(begin, end, duration);

            // The template must give the panel a TransformGroup as RenderTransform whose first
            // child is a TranslateTransform, because the animation drives that transform's X.
            var propt = new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(TranslateTransform.X)");

            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTargetProperty(doubleAnimation, propt);
            Storyboard.SetTarget(doubleAnimation, PanelElement);
            this.storyboard = new Storyboard();
            this.storyboard.Children.Add(doubleAnimation);
            this.storyboard.Begin();
        }
    }
}

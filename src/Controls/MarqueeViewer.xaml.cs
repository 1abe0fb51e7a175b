/*
 * A selectable marquee viewer. A mouse-down on the control or its name part marks it selected and
 * stops the click there. Loading the control, or deselecting it, asks the shared MainViewModel to
 * update the marquee window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SyncScreenV3.Entity;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// MarqueeViewer.xaml 的交互逻辑
    /// </summary>
    public partial class MarqueeViewer : UserControl
    {
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsSelected.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(MarqueeViewer), new PropertyMetadata(false, IsSelectedChanged));

        /// <summary>
        /// WPF calls this only when the value actually changes, and only a change to false triggers
        /// the update.
        /// </summary>
        private static void IsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                MainViewModel.Instance().UpdateMarqueeWindow();
            }
        }

        public MarqueeViewer()
        {
            InitializeComponent();
            Loaded += MarqueeViewer_Loaded;

            this.MouseDown += MarqueeViewer_MouseDown;
            
        }

        private void MarqueeViewer_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            IsSelected = true;
            // Handled stops the routed event from bubbling on to parent elements.
            e.Handled = true;


        }

        private void NamePart_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The guard skips rewriting a value that is already true.
            if (!this.IsSelected)
                this.IsSelected = true;
            e.Handled = true;
        }
        private void MarqueeViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // A ContextMenu is outside the control's visual tree and does not inherit its
            // DataContext, so the view model is set on it directly.
            ContextPart.ContextMenu.DataContext = MainViewModel.Instance();
            MainViewModel.Instance().UpdateMarqueeWindow();
        }

        private void UserControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {

        }
    }
}

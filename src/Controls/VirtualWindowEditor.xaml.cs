/*
 * Editor for one virtual window. Setting SelectedObject makes that window the control's
 * DataContext, so the inner designers work on it. A mouse press on the editor clears the selection
 * in the window designer, the physical splitter and the marquee designer together.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// VirtualWindowEditor.xaml 的交互逻辑
    /// </summary>
    public partial class VirtualWindowEditor : UserControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
           "SelectedObject",
           typeof(VirtualWindow),
           typeof(VirtualWindowEditor),
           new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedObjectChanged))
       );

        public VirtualWindow SelectedObject
        {
            get { return (VirtualWindow)GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        /// <summary>
        /// The new value is passed through as is, so clearing SelectedObject leaves the editor with
        /// a local null DataContext rather than one inherited from its parent.
        /// </summary>
        private  static void OnSelectedObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VirtualWindowEditor editor = (VirtualWindowEditor)d;
            editor.DataContext = e.NewValue;
        }


        public VirtualWindowEditor()
        {
            InitializeComponent();
            Loaded += VirtualWindowEditor_Loaded;
            MouseDown += VirtualWindowEditor_MouseDown;
        }

        /// <summary>
        /// Clears all three selections in a fixed order; it is public, so code outside the editor
        /// can drop every selection the same way a press does.
        /// </summary>
        public void UnselectAll()
        {
            this.WindowDesigner.UnselectAll();
            this.PhysicalSplitter.UnselectAll();
            this.MarqueeWindowDesigner.UnselectAll();
        }

        /// <summary>
        /// Presses that a child has already marked handled never reach this handler, so they leave
        /// the selections as they are.
        /// </summary>
        private void VirtualWindowEditor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.UnselectAll();
        }

        private void VirtualWindowEditor_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("VirtualWindowEditor_Loaded");
        }
    }
}

/*
 * Settings panel that, once loaded inside a DraggablePopup ancestor, makes its HeaderPart the
 * popup's drag handle with a move cursor; outside such a popup no drag handle is set.
 */
using SyncScreenV3.Utils;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyncScreenV3.Controls
{
    /// <inheritdoc />
    /// <summary>
    ///     VirtualWindows属性设置.xaml 的交互逻辑
    /// </summary>
    public partial class VirtualWindowSettings
    {
        public VirtualWindowSettings()
        {
            InitializeComponent();
            Loaded += VirtualWindowSettings_Loaded;
        }

        private void VirtualWindowSettings_Loaded(object sender, RoutedEventArgs e)
        {
            // Done on Loaded, after the control has been placed under its parent.
            var popup = this.GetAnyParent<DraggablePopup>();
            if (popup != null)
            {
                HeaderPart.Cursor = Cursors.ScrollAll;
                DraggablePopup.SetDraggableElement(popup, HeaderPart);
            }
            Trace.WriteLine("VirtualWindowSettings_Loaded ");
        }
    }
}

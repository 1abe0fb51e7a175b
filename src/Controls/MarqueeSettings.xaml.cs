/*
 * Once loaded, finds an enclosing DraggablePopup and, if there is one, registers the header part
 * as the element that drags it, giving the header a move cursor.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyncScreenV3.Utils;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// MarqueeSettings.xaml 的交互逻辑
    /// </summary>
    public partial class MarqueeSettings : UserControl
    {
        public MarqueeSettings()
        {
            InitializeComponent();
            Loaded += MarqueeSettings_Loaded;
        }

        private void MarqueeSettings_Loaded(object sender, RoutedEventArgs e)
        {
            var popup = this.GetAnyParent<DraggablePopup>();
            // Outside a DraggablePopup nothing is registered and the header keeps its default
            // cursor.
            if (popup != null)
            {
                HeaderPart.Cursor = Cursors.ScrollAll;
                DraggablePopup.SetDraggableElement(popup, HeaderPart);
            }
            Trace.WriteLine($"MarqueeSettings_Loaded ");
        }
    }
}

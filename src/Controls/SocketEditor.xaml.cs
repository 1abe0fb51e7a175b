/*
 * Code-behind for the socket editor panel, which only builds the control from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// SocketEditor.xaml 的交互逻辑
    /// </summary>
    public partial class SocketEditor : UserControl
    {
 
        public SocketEditor()
        {
            InitializeComponent();
        }
    }
}

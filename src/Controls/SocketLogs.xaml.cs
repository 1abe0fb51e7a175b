/*
 * Code-behind for a user control that does nothing beyond loading its markup-defined content when
 * it is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// SocketLogs.xaml 的交互逻辑
    /// </summary>
    public partial class SocketLogs : UserControl
    {
        public SocketLogs()
        {
            InitializeComponent();
        }
    }
}

/*
 * Plain user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// WindowStaticViewer.xaml 的交互逻辑
    /// </summary>
    public partial class WindowStaticViewer : UserControl
    {
        public WindowStaticViewer()
        {
            InitializeComponent();
        }
    }
}

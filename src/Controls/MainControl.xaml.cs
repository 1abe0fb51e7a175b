/*
 * Code-behind for a UserControl whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// MainControl.xaml 的交互逻辑
    /// </summary>
    public partial class MainControl : UserControl
    {
        public MainControl()
        {
            InitializeComponent();

        }
    }
}

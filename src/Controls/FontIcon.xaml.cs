/*
 * Code-behind for a TextBlock-based icon control; the constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using SyncScreenV3.Utils;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// FontIcon.xaml 的交互逻辑
    /// </summary>
    public partial class FontIcon : TextBlock
    {
        public FontIcon()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the physical screen settings UserControl; the constructor only loads its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SyncScreenV3.Entity;
using SyncScreenV3.Utils;
namespace SyncScreenV3.Controls
{
    /// <summary>
    /// PhysicalScreenSettings.xaml 的交互逻辑
    /// </summary>
    public partial class PhysicalScreenSettings : UserControl
    {
        public PhysicalScreenSettings()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control that only loads its XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// DisabledWindows.xaml 的交互逻辑
    /// </summary>
    public partial class DisabledWindows : UserControl
    {
        public DisabledWindows()
        {
            InitializeComponent();
        }
    }
}

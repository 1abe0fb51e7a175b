/*
 * Toolbar code-behind that traces its load and asks the main view model to refresh the screen
 * snapshot whenever a checkbox changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using SyncScreenV3.Entity;
using HandyControl.Controls;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// Toolbar.xaml 的交互逻辑
    /// </summary>
    public partial class Toolbar : UserControl
    {
        public Toolbar()
        {
            InitializeComponent();
            Loaded += Toolbar_Loaded;
        }

        private void Toolbar_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("Toolbar_Loaded ");
        }

        private void CheckBox_Changed(object sender, RoutedEventArgs e)
        {
            // Nothing happens when the DataContext is not a MainViewModel, for example while it is
            // still null.
            MainViewModel viewModel = this.DataContext as MainViewModel;
            if (viewModel != null)
            {
                viewModel.UpdateSnapshotScreen();
            }
        }
    }
}

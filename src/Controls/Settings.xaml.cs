/*
 * Code-behind for the settings panel; apart from building its XAML, it only writes a trace line
 * each time the control loads.
 */
using Newtonsoft.Json;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using SyncScreenV3.Entity;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// Settings.xaml 的交互逻辑
    /// </summary>
    public partial class Settings : UserControl
    {
        public Settings()
        {
            InitializeComponent();
            Loaded += Settings_Loaded;
        }

        private void Settings_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("Settings_Loaded ");
        }
    }
}

/*
 * Shows the running program's version in the Version text element when the control loads,
 * formatted from the entry assembly's version number.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;


namespace SyncScreenV3.Controls.Dialog
{
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About : UserControl
    {
        public About()
        {
            InitializeComponent();
        }

        public string AssemblyVersion
        {
            get
            {
                var ver = Assembly.GetEntryAssembly().GetName().Version;
                return $"V{ver.Major}.{ver.Minor}.{ver.Build}";
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Version.Text = AssemblyVersion;
        }
    }
}

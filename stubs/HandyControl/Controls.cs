// Stand-in for HandyControl (not served here): Window, MessageBox, Growl and Dialog as SyncScreenV3 calls them,
// and the XAML namespace mapping. Written from the program's calls; WPF does the drawing.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class Window : System.Windows.Window
    {
    }

    /// <summary>
    /// Asks the user through WPF's own message box and returns the answer.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button,
            MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
        }
    }

    /// <summary>
    /// A short notice at the top right of the work area that closes itself after three seconds.
    /// </summary>
    public static class Growl
    {
        public static void Success(string message) => Show(message, Brushes.SeaGreen);

        public static void Error(string message) => Show(message, Brushes.IndianRed);

        public static void Info(string message) => Show(message, Brushes.SteelBlue);

        private static void Show(string message, Brush background)
        {
            var notice = new System.Windows.Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowActivated = false,
                ShowInTaskbar = false,
                Topmost = true,
                Width = 320,
                SizeToContent = SizeToContent.Height,
                Background = background,
                Content = new TextBlock { Text = message, Foreground = Brushes.White, Margin = new Thickness(12), TextWrapping = TextWrapping.Wrap },
                Left = SystemParameters.WorkArea.Right - 340,
                Top = SystemParameters.WorkArea.Top + 20
            };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                notice.Close();
            };
            notice.Show();
            timer.Start();
        }
    }

    /// <summary>
    /// Shows its content in a borderless window over the main window until Close(). The content is
    /// the dialog's logical child, so the DataContext given to the dialog flows to it.
    /// </summary>
    public class Dialog : ContentControl
    {
        private System.Windows.Window host;

        public static Dialog Show(object content)
        {
            var dialog = new Dialog { Content = content };
            var owner = Application.Current?.MainWindow;
            dialog.host = new System.Windows.Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                SizeToContent = SizeToContent.WidthAndHeight,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Owner = owner,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Content = dialog
            };
            dialog.host.Show();
            return dialog;
        }

        public void Close()
        {
            host?.Close();
            host = null;
        }
    }
}

namespace HandyControl.Tools.Extension
{
    public static class UIElementExtension
    {
        public static void Show(this UIElement element)
        {
            element.Visibility = Visibility.Visible;
        }
    }
}

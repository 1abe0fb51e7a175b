/*
 * Editor for a clock block that fills a font picker with the installed system font families. Its
 * radio buttons write their numeric Tag as the view mode of the clock block of the VirtualWindow
 * set as DataContext. ViewModeConverter serves two-way bindings between such a mode and a radio
 * button's checked state by matching the mode against the button's ConverterParameter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// ClockEditor.xaml 的交互逻辑
    /// </summary>
    public partial class ClockEditor
    {
        public BlockType BlockType { get => (BlockType)GetValue(BlockTypeProperty); set => SetValue(BlockTypeProperty, value); }

        public static readonly DependencyProperty BlockTypeProperty = DependencyProperty.Register(nameof(BlockType), typeof(BlockType), typeof(ClockEditor), new PropertyMetadata(BlockType.Clock));
        public ClockEditor()
        {
            InitializeComponent();
            // The system font families are copied into a list in enumeration order, and that list
            // becomes the picker's items.
            var list = new List<FontFamily>();
            foreach (var font in Fonts.SystemFontFamilies)
            {
                list.Add(font);
            }
            this.FontPicker.ItemsSource = list;
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var window = this.DataContext as VirtualWindow;
            var radio = sender as RadioButton;
            if (sender != null && window != null)
            {
                if (radio.IsChecked == true)
                {
                    // The Tag goes through Convert.ToInt32, so a Tag of "2" set in markup gives
                    // view mode 2; nothing is written unless the DataContext is a VirtualWindow.
                    window.ClockBlock.ViewMode = Convert.ToInt32(radio.Tag);
                }
            }
        }
    }

    public class ViewModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return false;
            if (parameter == null)
                return false;
            // Both sides are compared as strings, so an int mode of 2 and a markup parameter of
            // "2" match and check the button; a null on either side leaves it unchecked.
            return System.Convert.ToString(value) == System.Convert.ToString(parameter);
        }

        /// <summary>
        /// A checked button writes its mode; an unchecked one writes nothing, so the button that
        /// loses the check does not overwrite the mode just chosen.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return 0;
            if (parameter == null)
                return 0;
            if (System.Convert.ToBoolean(value) == true)
            {
                return System.Convert.ToInt32(parameter);
            }
            else
            {
                return Binding.DoNothing;
            }
        }
    }
}

/*
 * Backs a property editor panel. Its BlockType dependency property defaults to WindowNumber, and
 * its font picker is filled with every font family installed on the system when the control is
 * built.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// PropertyEditor.xaml 的交互逻辑
    /// </summary>
    public partial class PropertyEditor : UserControl
    {
        public static readonly DependencyProperty BlockTypeProperty = DependencyProperty.Register(
            "BlockType",
            typeof(BlockType),
            typeof(PropertyEditor),
            new PropertyMetadata(BlockType.WindowNumber)
        );
        public BlockType BlockType
        {
            get { return (BlockType)GetValue(BlockTypeProperty); }
            set { SetValue(BlockTypeProperty, value); }
        }
        public PropertyEditor()
        {
            InitializeComponent();
            // The system families are copied into a plain list once, so the picker's items do not
            // change for the life of this control.
            List<System.Windows.Media.FontFamily> fonts = new List<System.Windows.Media.FontFamily>();

            foreach (System.Windows.Media.FontFamily item in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                fonts.Add(item);
            }

            FontPicker.ItemsSource = fonts;
        }
    }
}

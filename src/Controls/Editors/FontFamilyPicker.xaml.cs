/*
 * Editor that fills its X_FONTS list with each installed system font family when constructed,
 * adding FontFamily objects rather than names.
 */
using System.Windows.Media;

namespace SyncScreenV3.Controls.Editors
{
    /// <summary>
    /// FontFamilyPicker.xaml 的交互逻辑
    /// </summary>
    public partial class FontFamilyPicker : EditorControl
    {
        public FontFamilyPicker()
        {
            InitializeComponent();
            foreach (var item in Fonts.SystemFontFamilies)
            {
                X_FONTS.Items.Add(item);
            }
        }
    }
}

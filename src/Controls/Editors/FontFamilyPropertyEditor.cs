/*
 * HandyControl property-grid editor that offers installed font families by name in a combo box,
 * copying the item's read-only flag; the grid binds the edited value to the combo box's selected
 * item.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using HandyControl.Controls;
using System.Windows.Media;

namespace SyncScreenV3.Controls.Editors
{
    public class FontFamilyPropertyEditor : PropertyEditorBase
    {
        public override FrameworkElement CreateElement(PropertyItem propertyItem)
        {
            var list = new List<string>();
            foreach (var item in Fonts.SystemFontFamilies)
            {
                // Source is the family name, so the selected value is a string, not a FontFamily.
                list.Add(item.Source);
            }
            return new System.Windows.Controls.ComboBox
            {
                IsReadOnly = propertyItem.IsReadOnly,
                ItemsSource = list
            };
        }

        public override DependencyProperty GetDependencyProperty()
        {
            return System.Windows.Controls.ComboBox.SelectedItemProperty;
        }
    }
}

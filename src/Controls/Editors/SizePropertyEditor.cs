/*
 * Two HandyControl property-grid editors, one creating a SizeInput and one a PointInput, each
 * copying the item's read-only flag and naming its input's Value property as the one the grid
 * binds.
 */
using System.Windows;
using HandyControl.Controls;

namespace SyncScreenV3.Controls.Editors
{
    public class SizePropertyEditor : PropertyEditorBase
    {
        public override FrameworkElement CreateElement(PropertyItem propertyItem)
        {
            return new SizeInput
            {
                IsReadOnly = propertyItem.IsReadOnly
            };
        }

        public override DependencyProperty GetDependencyProperty()
        {
            return SizeInput.ValueProperty;
        }
    }
    public class PointPropertyEditor : PropertyEditorBase
    {
        public override FrameworkElement CreateElement(PropertyItem propertyItem)
        {
            return new PointInput
            {
                IsReadOnly = propertyItem.IsReadOnly
            };
        }

        /// <summary>
        /// Binding Value rather than XValue or YValue gives the grid a single Point, which
        /// PointInput rebuilds whenever either coordinate changes.
        /// </summary>
        public override DependencyProperty GetDependencyProperty()
        {
            return PointInput.ValueProperty;
        }
    }
}

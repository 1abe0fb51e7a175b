/*
 * Base class for the editor controls, giving each a bindable IsReadOnly dependency property that
 * defaults to false.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyncScreenV3.Controls.Editors
{
    public class EditorControl : UserControl
    {
        public EditorControl()
        {
        }

        /// <summary>
        /// The property-grid editors set this from the grid item's own read-only flag.
        /// </summary>
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool),
                typeof(EditorControl), new PropertyMetadata(false));
    }
}

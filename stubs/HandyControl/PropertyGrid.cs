// Stand-in for HandyControl's PropertyGrid and its editor plug-in types (not served here), written from
// how SyncScreenV3's editors and attributes use them.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace HandyControl.Controls
{
    public class PropertyItem
    {
        public bool IsReadOnly { get; set; }
    }

    /// <summary>
    /// A plug-in named by a property's [Editor] attribute: it makes the element that edits the property
    /// and says which of its dependency properties holds the value.
    /// </summary>
    public abstract class PropertyEditorBase
    {
        public abstract FrameworkElement CreateElement(PropertyItem propertyItem);

        public abstract DependencyProperty GetDependencyProperty();
    }

    /// <summary>
    /// Lists the browsable properties of SelectedObject, one row each: the DisplayName, then the editor
    /// that the property's [Editor] names, or else a TextBox bound through the property's type converter.
    /// </summary>
    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            nameof(SelectedObject), typeof(object), typeof(PropertyGrid),
            new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).Build()));

        public object SelectedObject
        {
            get => GetValue(SelectedObjectProperty);
            set => SetValue(SelectedObjectProperty, value);
        }

        private void Build()
        {
            var rows = new Grid();
            rows.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rows.ColumnDefinitions.Add(new ColumnDefinition());
            if (SelectedObject != null)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(SelectedObject))
                {
                    if (!property.IsBrowsable)
                        continue;
                    var row = rows.RowDefinitions.Count;
                    rows.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var label = new TextBlock { Text = property.DisplayName, Margin = new Thickness(4, 2, 8, 2), VerticalAlignment = VerticalAlignment.Center };
                    var editor = CreateEditor(property);
                    editor.Margin = new Thickness(0, 2, 4, 2);
                    Grid.SetRow(label, row);
                    Grid.SetRow(editor, row);
                    Grid.SetColumn(editor, 1);
                    rows.Children.Add(label);
                    rows.Children.Add(editor);
                }
            }
            Content = rows;
        }

        private FrameworkElement CreateEditor(PropertyDescriptor property)
        {
            var binding = new Binding(property.Name)
            {
                Source = SelectedObject,
                Mode = property.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay
            };
            var editorType = property.Attributes.OfType<EditorAttribute>()
                .Select(attribute => Type.GetType(attribute.EditorTypeName))
                .FirstOrDefault(type => type != null && typeof(PropertyEditorBase).IsAssignableFrom(type));
            if (editorType != null)
            {
                var editor = (PropertyEditorBase)Activator.CreateInstance(editorType);
                var element = editor.CreateElement(new PropertyItem { IsReadOnly = property.IsReadOnly });
                element.SetBinding(editor.GetDependencyProperty(), binding);
                return element;
            }

            var readOnly = property.IsReadOnly || property.Converter == null || !property.Converter.CanConvertFrom(typeof(string));
            if (readOnly)
                binding.Mode = BindingMode.OneWay;
            var box = new TextBox { IsReadOnly = readOnly };
            box.SetBinding(TextBox.TextProperty, binding);
            return box;
        }
    }
}

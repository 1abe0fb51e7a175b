/*
 * Keeps a viewer's selection in step with its NamePart toggle. Checking the toggle selects the
 * viewer, and clearing the selection unchecks the toggle. A press on the name part selects the
 * viewer without reaching the viewer's own press handler, while a press elsewhere on the viewer
 * unchecks the toggle. On load, the context menu is bound to the shared main view model.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SyncScreenV3.Entity;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// PhysicalViewer.xaml 的交互逻辑
    /// </summary>
    public partial class PhysicalViewer : UserControl
    {

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
           "IsSelected",
           typeof(bool),
           typeof(PhysicalViewer),
           new PropertyMetadata(false, new PropertyChangedCallback(IsSelectedChanged))
       );

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Only the false direction is mirrored to the toggle; setting IsSelected to true leaves
        /// the toggle as it is.
        /// </summary>
        private static void IsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PhysicalViewer viewer = (PhysicalViewer)d;
            if( (Boolean)e.NewValue==false)
            {
                viewer.NamePart.IsChecked = false;
            }
        }

        public PhysicalViewer()
        {
            InitializeComponent();
            Loaded += PhysicalViewer_Loaded;
            // Watches the toggle's IsChecked so that checking it marks the viewer selected;
            // unchecking the toggle never clears IsSelected.
            DependencyPropertyDescriptor DPD = DependencyPropertyDescriptor.FromProperty(ToggleButton.IsCheckedProperty, typeof(ToggleButton));
            if (DPD != null)
            {
                DPD.AddValueChanged(this.NamePart, delegate {
                    if( !this.IsSelected && this.NamePart.IsChecked==true)
                    {
                        this.IsSelected = true;
                    }
                } );
            }

            MouseDown += PhysicalViewer_MouseDown;
        }

        private void PhysicalViewer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.NamePart.IsChecked = false;
        }

        private void NamePart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsSelected)
            {
                this.IsSelected = true;
            }
            // Marked handled so that MouseDown handlers higher up skip this press, including the
            // viewer's own handler that unchecks the toggle.
            e.Handled = true;
        }

        private void PhysicalViewer_Loaded(object sender, RoutedEventArgs e)
        {
            ContextPart.ContextMenu.DataContext = MainViewModel.Instance();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}

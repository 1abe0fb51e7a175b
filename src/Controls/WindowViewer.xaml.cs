/*
 * Shows one virtual window on the design canvas and lets the user select it and drag its four
 * blocks inside it. Selection is a dependency property that shows or hides a canvas adorner added
 * at load. Each block's MouseDown selects the viewer, records the block's current location and
 * forwards the press to that block's thumb, whose DragDelta events then move the block in the view
 * model. After load, layout passes compare the window's hash and push a new snapshot to the shared
 * main view model when it changes. Resizing writes the new size back to an enabled window.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using SyncScreenV3.Entity;
using System.Windows.Automation.Peers;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// WindowViewer.xaml 的交互逻辑
    /// </summary>
    public partial class WindowViewer : UserControl
    {
        /// <summary>
        /// Nothing in this class reads or writes Snapshot beyond its wrapper property.
        /// </summary>
        public static readonly DependencyProperty SnapshotProperty = DependencyProperty.Register(
           "Snapshot",
           typeof(ImageSource),
           typeof(WindowViewer),
           new PropertyMetadata(null)
       );
        public ImageSource Snapshot
        {
            get { return (ImageSource)GetValue(SnapshotProperty); }
            set { SetValue(SnapshotProperty, value); }
        }

        /// <summary>
        /// Registered without a change callback; the adorner reacts through the value-changed
        /// watcher added in the constructor instead.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
           "IsSelected",
           typeof(bool),
           typeof(WindowViewer),
           new PropertyMetadata(false)
       );

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }



        /// <summary>
        /// This class only declares it, with a default of true, and never reads it.
        /// </summary>
        public static readonly DependencyProperty IsWindowEnabledProperty = DependencyProperty.Register(
          "IsWindowEnabled",
          typeof(bool),
          typeof(WindowViewer),
          new PropertyMetadata(true)
      );

        public bool IsWindowEnabled
        {
            get { return (bool)GetValue(IsWindowEnabledProperty); }
            set { SetValue(IsWindowEnabledProperty, value); }
        }

        /// <summary>
        /// Location of each block when the press began, then after each DragDelta. The thumb moves
        /// with its block, so each change counts from the previous one and is added to this point.
        /// </summary>
        private Point previousWindowIdBlockPartLocation;
        private Point previousWindowBusinessBlockPartLocation;
        private Point previousWindowBusinessBlock2PartLocation;
        private Point previousWindowStatusBlockPartLocation;
        /// <summary>
        /// Null until a load finds an adorner layer; both the selection watcher and Loaded check
        /// for that before using it.
        /// </summary>
        private CanvasAdorner canvasAdorner;

        public WindowViewer()
        {
            InitializeComponent();
            // Watches IsSelected to show or collapse the selection adorner. This only happens
            // while DataContext is a VirtualWindow and Loaded has added the adorner.
            DependencyPropertyDescriptor DPD = DependencyPropertyDescriptor.FromProperty(IsSelectedProperty, typeof(WindowViewer));
            if (DPD != null)
            {
                DPD.AddValueChanged(this, delegate {
                    
                    if (this.DataContext != null && this.DataContext is VirtualWindow && canvasAdorner != null)
                    {
                        VirtualWindow window = (VirtualWindow)this.DataContext;
                        Trace.WriteLine("IsSelectedProperty Changed:" + window.Index+" IsSelected:"+this.IsSelected);
                        
                        if(this.IsSelected == true)
                        {
                            canvasAdorner.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            canvasAdorner.Visibility = Visibility.Collapsed;
                        } 
                    }

                });
            }
            Loaded += WindowViewer_Loaded;
            // Each block's press handler arms its own thumb, and that thumb's DragDelta moves the
            // same block. The pairs must stay matched, since each press stores the start location
            // that its own DragDelta adds to.
            WindowIdBlockPart.MouseDown += WindowIdBlockPart_MouseDown;
            WindowIdBlockPartThumb.DragDelta += WindowIdBlockPartThumb_DragDelta;

            WindowBusinessBlockPart.MouseDown += WindowBusinessBlockPart_MouseDown;
            WindowBusinessBlockPartThumb.DragDelta += WindowBusinessBlockPartThumb_DragDelta;

            WindowBusinessBlock2Part.MouseDown += WindowBusinessBlock2Part_MouseDown;
            WindowBusinessBlock2PartThumb.DragDelta += WindowBusinessBlock2PartThumb_DragDelta;

            WindowStatusBlockPart.MouseDown += WindowStatusBlockPart_MouseDown;
            WindowStatusBlockPartThumb.DragDelta += WindowStatusBlockPartThumb_DragDelta;

            MouseDown += WindowViewer_MouseDown;
            // The context menu works on the shared main view model, not on this viewer's
            // VirtualWindow DataContext.
            WrapGrid.ContextMenu.DataContext = MainViewModel.Instance();
        }

        /// <summary>
        /// The press is marked handled so that MouseDown handlers higher in the tree, which skip
        /// handled events, do not see it.
        /// </summary>
        private void WindowViewer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsSelected)
            {
                this.IsSelected = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Hash sent with the last snapshot refresh. It starts null, so the first layout pass with
        /// a non-null hash sends a refresh, and it survives reloads.
        /// </summary>
        private string PreviousHash;
     
        /// <summary>
        /// Runs on every layout pass after load. The snapshot is refreshed, with a null first
        /// argument, only when the window's hash differs from the one saved at the previous
        /// refresh.
        /// </summary>
        private void WindowViewer_LayoutUpdated(object sender, EventArgs e)
        {
            if (this.DataContext != null && this.DataContext is VirtualWindow)
            {
                VirtualWindow dataContext = (VirtualWindow)this.DataContext;
                if (PreviousHash != dataContext.Hash())
                {
                    PreviousHash = dataContext.Hash();
                    MainViewModel.Instance().UpdateSnapshotWindows(null, dataContext);
                }
            }
        }

        /// <summary>
        /// Last location plus the drag change. For example, a last location of (10,20) with a
        /// change of (+5,-3) places the block at (15,17), the next change's start.
        /// </summary>
        private void WindowIdBlockPartThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            VirtualWindow windowViewModel = (VirtualWindow)this.DataContext;
            Point mouseDragNow = previousWindowIdBlockPartLocation;
            mouseDragNow.X += e.HorizontalChange;
            mouseDragNow.Y += e.VerticalChange;
            windowViewModel.WindowIdBlock.Location = mouseDragNow;
            previousWindowIdBlockPartLocation = mouseDragNow;
        }

        /// <summary>
        /// Selects the viewer, stores the block's current location as the drag start, then raises
        /// the same press on the block's thumb. Marking it handled keeps higher MouseDown handlers,
        /// including this viewer's own, from running. The direct cast requires a VirtualWindow
        /// DataContext and throws otherwise.
        /// </summary>
        private void WindowIdBlockPart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsSelected)
            {
                this.IsSelected = true;
            }
            VirtualWindow windowViewModel = (VirtualWindow)this.DataContext;
            previousWindowIdBlockPartLocation = windowViewModel.WindowIdBlock.Location;
            WindowIdBlockPartThumb.RaiseEvent(e);
            e.Handled = true;
        }

        /// <summary>
        /// Same last-location-plus-change rule as the window id block.
        /// </summary>
        private void WindowBusinessBlockPartThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            VirtualWindow windowViewModel = (VirtualWindow)this.DataContext;
            Point mouseDragNow = previousWindowBusinessBlockPartLocation;
            mouseDragNow.X += e.HorizontalChange;
            mouseDragNow.Y += e.VerticalChange;
            windowViewModel.WindowBusinessBlock.Location = mouseDragNow;
            previousWindowBusinessBlockPartLocation = mouseDragNow;
        }

        /// <summary>
        /// Same press handling as the window id block, applied to the business block and its thumb.
        /// </summary>
        private void WindowBusinessBlockPart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsSelected)
            {
                this.IsSelected = true;
            }
            VirtualWindow windowViewModel = (VirtualWindow)this.DataContext;
            previousWindowBusinessBlockPartLocation = windowViewModel.WindowBusinessBlock.Location;
            WindowBusinessBlockPartThumb.RaiseEvent(e);
            e.Handled = true;
        }

        /// <summary>
        /// Same last-location-plus-change rule as the window id block.
        /// </summary>
        private void WindowBusinessBlock2PartThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            VirtualWindow windowViewModel = (VirtualWindow)this.DataContext;
            Point mouseDragNow = previousWindowBusinessBlock2PartLocation;
            mouseDragNow.X += e.HorizontalChange;
            mouseDragNow.Y += e.VerticalChange;
            windowViewModel.WindowBusinessBlock2.Location = mouseDragNow;
            previousWindowBusinessBlock2PartLocation = mouseDragNow;
        }

        /// <summary>
        /// Same press handling as the window id block, applied to the second business block and its
        /// thumb.
        /// </summary>
        private void WindowBusinessBlock2Part_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsSelected)
            {
                this.IsSelected = true;
            }
            VirtualWindow windowViewModel = (VirtualWindow)this.DataContext;
            previousWindowBusinessBlock2PartLocation = windowViewModel.WindowBusinessBlock2.Location;
            WindowBusinessBlock2PartThumb.RaiseEvent(e);
            e.Handled = true;
        }

        /// <summary>
        /// Same last-location-plus-change rule as the window id block.
        /// </summary>
        private void WindowStatusBlockPartThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            VirtualWindow windowViewModel = (VirtualWindow)this.DataContext;
            Point mouseDragNow = previousWindowStatusBlockPartLocation;
            mouseDragNow.X += e.HorizontalChange;
            mouseDragNow.Y += e.VerticalChange;
            windowViewModel.WindowStatusBlock.Location = mouseDragNow;
            previousWindowStatusBlockPartLocation = mouseDragNow;
        }

        /// <summary>
        /// Same press handling as the window id block, applied to the status block and its thumb.
        /// </summary>
        private void WindowStatusBlockPart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsSelected)
            {
                this.IsSelected = true;
            }
            VirtualWindow windowViewModel = (VirtualWindow)this.DataContext;
            previousWindowStatusBlockPartLocation = windowViewModel.WindowStatusBlock.Location;
            WindowStatusBlockPartThumb.RaiseEvent(e);
            e.Handled = true;
        }

        /// <summary>
        /// The adorner layer only exists once the control is in the visual tree, so the adorner is
        /// added here. It shows only while the window is selected, also when that came before load.
        /// </summary>
        private void WindowViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // A reload replaces the adorner of the earlier load rather than adding a second one.
            if (canvasAdorner != null)
                (VisualTreeHelper.GetParent(canvasAdorner) as AdornerLayer)?.Remove(canvasAdorner);
            // GetAdornerLayer returns null when no ancestor supplies a layer; then no adorner is
            // made and selection changes have nothing to show or hide.
            AdornerLayer layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
                canvasAdorner = new CanvasAdorner(this);
                canvasAdorner.Visibility = IsSelected ? Visibility.Visible : Visibility.Collapsed;
                layer.Add(canvasAdorner);
            }
            
            // Subscribed only after load, so the hash check and snapshot refresh never run before
            // the control is laid out; once, however often it loads.
            LayoutUpdated -= WindowViewer_LayoutUpdated;
            LayoutUpdated += new EventHandler(WindowViewer_LayoutUpdated);
         
            Trace.WriteLine("PhysicalViewer_Loaded ");
        }

        /// <summary>
        /// Ignores size changes before load. For an enabled window, the new size minus the window's
        /// location becomes its Size. For example, a control 800 by 600 with the window at (100,50)
        /// sets Size to 700 by 550.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!this.IsLoaded)
                return;
            // The direct cast throws if DataContext is some other type; a null DataContext gives
            // null and is skipped.
            VirtualWindow viewModel = ((VirtualWindow)this.DataContext);
            if (viewModel != null && viewModel.Enabled)
            {
                viewModel.Size = new Size(e.NewSize.Width - viewModel.Location.X, e.NewSize.Height - viewModel.Location.Y);
            }
        }

    }
}

/*
 * Shows two grouped previews bound to the MainViewModel in the DataContext: screen snapshots in
 * PhysicalViewer and marquee window snapshots in MarqueeViewer. On load it subscribes to the view
 * model's SnapshotChanged and MarqueeChanged events. Each event rebuilds a CollectionViewSource on
 * the dispatcher, grouping items by Screen and sorting by ScreenKey, whose direction follows
 * Config.RevertScreen, then by Sort. A one-second timer compares a stored version string with the
 * latest one set by each snapshot change. ScreenGroupSortConverter maps a PhysicalScreen to its
 * Index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Threading;
using System.Globalization;



namespace SyncScreenV3.Controls
{
    /// <summary>
    /// Previewer.xaml 的交互逻辑
    /// </summary>
    public partial class Previewer : UserControl
    {
        public Previewer()
        {
            InitializeComponent();
            this.Loaded += Previewer_Loaded;


            // Timer callbacks start at once and repeat every 1000 ms on a thread-pool thread, not
            // the UI thread.
            _timer = new Timer(MessageUpdateTimer, null, 0, 1000);


        }
        private Timer _timer;
        private ScreenGroupSortConverter screenGroupSortConverter = new ScreenGroupSortConverter();

        /// <summary>
        /// Kept so that each rebuild can clear the previous view source's binding and source before
        /// replacing it.
        /// </summary>
        private CollectionViewSource WindowViewSource;
        private CollectionViewSource MarqueeViewSource;

        private void Previewer_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a MainViewModel when Loaded fires; otherwise nothing is
            // subscribed and these handlers never fill the viewers.
            var vm = this.DataContext as Entity.MainViewModel;

            
            if (vm!=null)
            {
                // Removed first, so loading again does not subscribe twice.
                vm.SnapshotChanged -= Vm_SnapshotChanged;
                vm.MarqueeChanged -= Vm_MarqueeChanged;
                vm.SnapshotChanged += Vm_SnapshotChanged;
                vm.MarqueeChanged += Vm_MarqueeChanged;
            }
        }

        private void PhysicalViewer_Loaded(object sender, RoutedEventArgs e)
        {
            

            Trace.WriteLine("PhysicalViewerItemBox_Loaded ");
        }

 

        /// <summary>
        /// snapshotVersion is the last version the timer has taken; latestSnapshotVersion gets a
        /// new GUID string on every snapshot change.
        /// </summary>
        private string snapshotVersion;
        private string latestSnapshotVersion;
        private void MessageUpdateTimer(object state)
        {
            // Equal strings mean no snapshot change since the last tick, so the tick does nothing;
            // both start null, so ticks return here until a change arrives.
            if (snapshotVersion == latestSnapshotVersion)
            {
                return;
            }
            snapshotVersion = latestSnapshotVersion;
            this.Dispatcher.BeginInvoke(new Action(() =>
            {


            }));

        }
        private void Vm_SnapshotChanged(object sender, EventArgs e)
        {
            // A fresh GUID makes each change distinct, so the next tick sees a version different
            // from the one it stored.
            latestSnapshotVersion = Guid.NewGuid().ToString();
            DoVmSnapshotChanged();
        }
        private void DoVmSnapshotChanged()
        {
           
            var vm = this.DataContext as Entity.MainViewModel;
            if (vm != null)
            {

                // The rebuild is queued with InvokeAsync so the view source and ItemsSource are
                // touched on the control's dispatcher thread, whatever thread raised the event.
                this.Dispatcher.InvokeAsync(() =>
                { 
                   
                    // ItemsSource is detached before the old view source is cleared, so the viewer
                    // stops using the old view first.
                    this.PhysicalViewer.ItemsSource = null;
                    if (WindowViewSource != null)
                    {
                        BindingOperations
                        .ClearBinding(WindowViewSource, CollectionViewSource.SourceProperty);
                        WindowViewSource.Source = null;
                        WindowViewSource = null;
                    }
                    WindowViewSource = new CollectionViewSource();
                    WindowViewSource.Source = vm.ScreenSnapshots;
                    WindowViewSource.GroupDescriptions.Add(new PropertyGroupDescription("Screen"  ));

                    // RevertScreen flips only the screen order; items within a screen stay
                    // ascending by Sort because that description is added second.
                    if (vm.Config.RevertScreen)
                    {
                        WindowViewSource.SortDescriptions.Add(new SortDescription("ScreenKey", ListSortDirection.Descending));
                    }
                    else
                    {
                        WindowViewSource.SortDescriptions.Add(new SortDescription("ScreenKey", ListSortDirection.Ascending));
                    }

                    WindowViewSource.SortDescriptions.Add(new SortDescription("Sort", ListSortDirection.Ascending));

                    this.PhysicalViewer.ItemsSource = null;
                    this.PhysicalViewer.ItemsSource = WindowViewSource.View;

                });

   
            }
        }
        private void Vm_MarqueeChanged(object sender, EventArgs e)
        {
            var vm = this.DataContext as Entity.MainViewModel;
            if (vm != null)
            {

                this.Dispatcher.InvokeAsync(() =>
                {

                    this.MarqueeViewer.ItemsSource = null;
                    if (MarqueeViewSource != null)
                    {
                        BindingOperations
                        .ClearBinding(MarqueeViewSource, CollectionViewSource.SourceProperty);
                        MarqueeViewSource.Source = null;
                        MarqueeViewSource = null;
                    }

                    // A null list is replaced by an empty one, so the view source always has a
                    // collection to show.
                    if (vm.MarqueeWindowSnapshots == null)
                        vm.MarqueeWindowSnapshots = new List<Entity.MarqueeWindowSnapshot>();


                    MarqueeViewSource = new CollectionViewSource();
                    MarqueeViewSource.Source = vm.MarqueeWindowSnapshots;
                    MarqueeViewSource.GroupDescriptions.Add(new PropertyGroupDescription("Screen"));
                    if (vm.Config.RevertScreen)
                    {
                        MarqueeViewSource.SortDescriptions.Add(new SortDescription("ScreenKey", ListSortDirection.Descending));
                    }
                    else
                    {
                        MarqueeViewSource.SortDescriptions.Add(new SortDescription("ScreenKey", ListSortDirection.Ascending));
                    }
         
                    MarqueeViewSource.SortDescriptions.Add(new SortDescription("Sort", ListSortDirection.Ascending));
                    this.MarqueeViewer.ItemsSource = null;
                    this.MarqueeViewer.ItemsSource = MarqueeViewSource.View;

                });


            }

        }

        private void PhysicalViewer_LayoutUpdated(object sender, EventArgs e)
        {
            Trace.WriteLine("PhysicalViewer_LayoutUpdated ");
        }
    }

    public class ScreenGroupSortConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a PhysicalScreen, including null, is returned unchanged.
            if (value is PhysicalScreen)
            {
                return (value as PhysicalScreen).Index;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotSupportedException();
        }
    }
}

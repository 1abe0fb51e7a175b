/*
 * Holds the state and commands of a screen-layout editor in one shared view model. The state is a
 * configuration of physical screens, virtual windows and marquee windows, plus the snapshots
 * computed from it. UpdateSnapshotScreen takes the enabled window snapshots in key order and lays
 * them across the physical screens from left to right. A window that reaches a screen edge is cut
 * there, and the rest carries over to the next screen; UpdateMarqueeWindow does the same for
 * marquee windows. Each pass replaces its own snapshot list and raises SnapshotChanged or
 * MarqueeChanged. The editing commands change Config, renumber the items from 1 by position and
 * rerun the matching pass; other commands save or import the config, open and close dialogs, run
 * the socket service and confirm exit.
 */
using HandyControl.Controls;
using HandyControl.Tools.Extension;

using SyncScreenV3.Controls;
using SyncScreenV3.Utils;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using MessageBox = HandyControl.Controls.MessageBox;

namespace SyncScreenV3.Entity
{
    /// <summary>
    /// View model behind the editor. Instance hands out one shared object, and each dialog-open
    /// command sets this same object as the dialog's DataContext.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// The shared instance, created on the first Instance call and returned by every later one.
        /// </summary>
        private static MainViewModel _vm;

        /// <summary>
        /// Dialogs that are currently open. Each one is set by its open command and reset to null
        /// by its close command, so an open command reuses a live dialog instead of building a
        /// second one.
        /// </summary>
        private HandyControl.Controls.Dialog SocketEditorDialog;
        private HandyControl.Controls.Dialog HiddenWindowDialog;
        private HandyControl.Controls.Dialog SocketLogDialog;

        /// <summary>
        /// 屏宽
        /// </summary>
        public double ScreenWidth { get => GetValue<double>(() => ScreenWidth); set => SetValue(() => ScreenWidth, value); }

        /// <summary>
        /// 屏高
        /// </summary>
        public double ScreenHeight { get => GetValue<double>(() => ScreenHeight); set => SetValue(() => ScreenHeight, value); }

        /// <summary>
        /// 日志文件夹大小
        /// </summary>
        public string LogFolderSize { get => GetValue<string>(() => LogFolderSize); set => SetValue(() => LogFolderSize, value); }

        /// <summary>
        /// 是否显示画面标尺
        /// </summary>
        public bool ShowAnotherRuler { get => GetValue<bool>(() => ShowAnotherRuler); set => SetValue(() => ShowAnotherRuler, value); }

        /// <summary>
        /// 是否显示窗口区属性编辑界面
        /// </summary>
        public bool ShowWindowsEditor { get => GetValue<bool>(() => ShowWindowsEditor); set => SetValue(() => ShowWindowsEditor, value); }
        /// <summary>
        /// Height of the window-editor row. The show and hide commands set it to Auto or to zero,
        /// together with ShowWindowsEditor.
        /// </summary>
        public GridLength WindowsEditorHeight { get => GetValue<GridLength>(() => WindowsEditorHeight); set => SetValue(() => WindowsEditorHeight, value); }

        /// <summary>
        /// Set to the result of SocketManager.Start when SocketCommand starts the service, and to
        /// false when that command stops it.
        /// </summary>
        public bool SocketRunning { get => GetValue<bool>(() => SocketRunning); set => SetValue(() => SocketRunning, value); }

        /// <summary>
        /// The current configuration: screens, virtual windows, marquees, socket address and the
        /// RevertWindow flag that the layout pass reads. The import commands replace the whole
        /// object.
        /// </summary>
        public GeneralConfig Config { get => GetValue<GeneralConfig>(() => Config); set => SetValue(() => Config, value); }



        /// <summary>
        /// Local addresses, read once in the constructor through MachineInfoUtils.
        /// </summary>
        public List<string> IPAddress { get => GetValue<List<string>>(() => IPAddress); set => SetValue(() => IPAddress, value); }

        /// <summary>
        /// Snapshots of virtual windows, keyed by WindowKey. UpdateSnapshotWindows replaces the
        /// entry for one key, and the list stays in key order if it was in order before.
        /// UpdateSnapshotScreen lays out the enabled ones.
        /// </summary>
        public List<VirtualWindowSnapshot> WindowSnapshots { get => GetValue<List<VirtualWindowSnapshot>>(() => WindowSnapshots); set => SetValue(() => WindowSnapshots, value); }

        /// <summary>
        /// Output of UpdateSnapshotScreen: window slices, the filler and blank screens, grouped by
        /// screen in screen order.
        /// </summary>
        public List<VirtualWindowSnapshot> ScreenSnapshots { get => GetValue<List<VirtualWindowSnapshot>>(() => ScreenSnapshots); set => SetValue(() => ScreenSnapshots, value); }

        /// <summary>
        /// Output of UpdateMarqueeWindow: marquee slices grouped by screen in screen order.
        /// </summary>
        public List<MarqueeWindowSnapshot> MarqueeWindowSnapshots { get => GetValue<List<MarqueeWindowSnapshot>>(() => MarqueeWindowSnapshots); set => SetValue(() => MarqueeWindowSnapshots, value); }

        /// <summary>
        /// 通讯日志列表
        /// </summary>
        public ObservableCollection<SocketEventArgs> SocketLogs { get => GetValue<ObservableCollection<SocketEventArgs>>(() => SocketLogs); set => SetValue(() => SocketLogs, value); }

        /// <summary>
        /// Reads the saved configuration, the local IP list and the log folder size. IPAddress and
        /// LogFolderSize are not set again anywhere in this class.
        /// </summary>
        public MainViewModel()
        {
            Config = ConfigUtils.LoadConfig();
            IPAddress = MachineInfoUtils.GetLocalIP();

            LogFolderSize = ConfigUtils.GetLogFolderSize();
        }

        /// <summary>
        /// Creates the shared view model on the first call, so the config load in the constructor
        /// runs then.
        /// </summary>
        public static MainViewModel Instance()
        {
            if (_vm == null)
            {
                _vm = new MainViewModel();
            }
            return _vm;
        }

        /// <summary>
        /// 更新跑马灯数据
        /// </summary>
        public void UpdateMarqueeWindow()
        {
            // Lays marquees end to end across the screens, in config order. For example, take
            // screens 100 and 100 wide and marquees A (60) and B (80). Screen 1 gets A at viewport
            // (0,0,60) and B at (0,0,40), with 40 carried. Screen 2 gets B again at (40,0,40),
            // then the queue is empty, so the result has three slices.
            var result = new List<MarqueeWindowSnapshot>();
            // Marquees are used up in config order. Once the queue is empty, every later screen
            // gets no slices.
            var windows = new Queue<MarqueeWindow>(Config.MarqueeWindows);
            var screens = new List<PhysicalScreen>(Config.PhysicalScreens);

            // These live outside the screen loop so that a cut can carry over: item stays non-null
            // and remindWidth holds the width still to show.
            MarqueeWindowSnapshot item = null;
            MarqueeWindow window = null;
            double remindWidth = 0;

            // Screens are filled in config order, each from its left edge.
            foreach (var screen in screens)
            {
                // Width still free on this screen. The loop ends when it reaches zero or when the
                // queue is empty.
                var remainingWidth = screen.Size.Width;
                var temp = new List<MarqueeWindowSnapshot>();

                // The body runs at least once per screen, even for a screen of zero width.
                do
                {
                    // A non-null item here means the marquee was cut on the previous screen. In
                    // that case no new marquee is dequeued, and window still points at the cut
                    // one.
                    if (item == null)
                    {
                        if (windows.Count > 0)
                        {
                            window = windows.Dequeue();
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Each slice is a new snapshot built from a clone of the window. The two parts
                    // of a cut marquee are therefore separate objects, each with its own screen
                    // and viewport.
                    item = new MarqueeWindowSnapshot(screen, window.Clone());

                    item.ScreenKey = screen.Index;
                    item.Screen = screen;

                    // Carried part: the viewport starts at OriginalSize.Width minus remindWidth,
                    // where the previous slice stopped. An 80-wide marquee with 40 carried shows x
                    // from 40 to 80.
                    if (remindWidth > 0)
                    {
                        temp.Add(item);

                        // The remainder is wider than this whole screen. A full-width middle
                        // section is shown, and item stays set so the marquee continues on the
                        // next screen.
                        if (remindWidth > remainingWidth)
                        {
                            // 还是放不下 ，不考虑沉底的情况
                            item.Viewport = new Rect(item.OriginalSize.Width - remindWidth, 0, remainingWidth, item.OriginalSize.Height);
                            // For example, 250 carried onto a 100-wide screen leaves 150 for the
                            // next one.
                            remindWidth -= remainingWidth;
                            remainingWidth = 0;
                        }
                        else
                        {
                            // 接上了，放下了
                            item.Viewport = new Rect(item.OriginalSize.Width - remindWidth, 0, remindWidth, item.OriginalSize.Height);
                            // The marquee is finished, so the next pass of the loop dequeues a new
                            // one if this screen has room left.
                            item = null;
                            remainingWidth -= remindWidth;
                            remindWidth = 0;
                        }
                    }
                    else
                    {
                        // A fresh marquee either fits whole, or only its left part up to the
                        // screen edge is shown and the rest goes into remindWidth.
                        if (item.OriginalSize.Width <= remainingWidth)
                        {
                            // 放下了
                            temp.Add(item);
                            item.Viewport = new Rect(0, 0, item.OriginalSize.Width, item.OriginalSize.Height);
                            // For example, a 60-wide marquee on a 100-wide screen leaves 40.
                            remainingWidth -= item.OriginalSize.Width;
                            item = null;
                        }
                        else
                        {
                            // 放不下了
                            temp.Add(item);
                            // Only the part that fits is shown. item is left set so the next
                            // screen continues it.
                            item.Viewport = new Rect(0, 0, remainingWidth, item.OriginalSize.Height);
                            // Width owed to the next screen: an 80-wide marquee with 40 free here
                            // gives 40.
                            remindWidth = item.OriginalSize.Width - remainingWidth;
                            remainingWidth = 0;
                        }
                    }

                }
                while (remainingWidth > 0);

                // Slices are added screen by screen, so the result is ordered by screen first and
                // then from left to right.
                result = result.Concat(temp).ToList();
            }

            // The list is replaced with a new one, then MarqueeChanged is raised with this view
            // model as sender.
            MarqueeWindowSnapshots = result;
            MarqueeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 更新窗口区数据
        /// </summary>
        public void UpdateSnapshotWindows(System.Windows.Media.Imaging.BitmapSource bitmapSource, VirtualWindow window)
        {
            Trace.WriteLine("UpdateSnapshotWindows START");

            var insertItems = new List<VirtualWindowSnapshot>();

            // The list can be null after an import, so it starts empty.
            if (WindowSnapshots == null)
            {
                WindowSnapshots = new List<VirtualWindowSnapshot>();
            }

            // Snapshots with lower keys keep their order and stay ahead of the new entry.
            var beforeDoItems = WindowSnapshots.Where(item => item.WindowKey < window.Index).ToList();

            // A new snapshot is built from the window on every call. Repeated calls for one window
            // leave a single entry for its key.
            insertItems.Add(new VirtualWindowSnapshot(window));

            var afterDoItems = WindowSnapshots.Where(item => item.WindowKey > window.Index).ToList();
            // The join keeps the order lower keys, then the replacement, then higher keys, so the
            // old snapshots with this key drop out.
            var orderedItems = beforeDoItems.Concat(insertItems).Concat(afterDoItems).ToList();

            // A new list object is assigned instead of changing the old one in place.
            WindowSnapshots = new List<VirtualWindowSnapshot>(orderedItems);

            // The screen layout is rebuilt at once so that ScreenSnapshots includes the new
            // snapshot.
            UpdateSnapshotScreen();

            Trace.WriteLine("UpdateSnapshotWindows END");
        }

        /// <summary>
        /// 更新封闭区数据
        /// </summary>
        public void UpdateSnapshotScreen()
        {
            Trace.WriteLine("UpdateSnapshotScreen START");

            // The list can be null after an import. Starting it empty lets the pass still run and
            // fill the screens.
            if (WindowSnapshots == null)
            {
                WindowSnapshots = new List<VirtualWindowSnapshot>();
            }

            // Total screen width, for example 1920 + 1920 = 3840.
            var viewportXmax = Config.PhysicalScreens.Sum(s => s.Size.Width);
            // Total width of the enabled windows in Config; a disabled one counts as 0. For
            // example, windows 1000 and 1500 give 2500.
            var windowXmax = Config.VirtualWindows.Sum(w =>
            {
                if (!w.Enabled)
                {
                    return 0;
                }
                return w.Size.Width;
            });
            var resultWindows = new List<VirtualWindowSnapshot>();
            // Only enabled windows are laid out, so a hidden window takes no room, as the filler assumes.
            var items = new List<VirtualWindowSnapshot>(WindowSnapshots.Where(i => i.Window.Enabled).OrderBy(i => i.WindowKey));

            // 计算需要放置的 窗口总宽度
            if (windowXmax < viewportXmax)
            {
                // The gap is rounded with Convert.ToInt32, which rounds halves to even, and only a
                // positive result adds a filler. With 3840 and 2500 the filler is 1340 wide and as
                // tall as the first screen.
                if (Convert.ToInt32(viewportXmax - windowXmax) > 0)
                {
                    int _over = Convert.ToInt32(viewportXmax - windowXmax);
                    // The filler has only an OriginalSize and no window. It is queued after the
                    // windows, so it takes up the width they leave over.
                    items.Add(new VirtualWindowSnapshot { OriginalSize = new System.Windows.Size(_over, Config.PhysicalScreens.FirstOrDefault().Size.Height) });
                }
            }

            // The whole list is reversed, filler included. The filler then comes first, and the
            // windows follow it in falling key order.
            if (Config.RevertWindow)
            {
                items.Reverse();
            }

            // Sort records each item's final position after any reversal, starting at 0. The items
            // are the same objects held in WindowSnapshots, so Sort is written onto them.
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Sort = i;
            }

            // 以要放置的 窗口的总宽度为依据，开始添加窗口进封闭区的快照里
            var queue = new Queue<VirtualWindowSnapshot>(items);

            // 取出一个 屏幕，以取出的 屏幕为单位，开始添加窗口进封闭区的快照里
            var screens = new List<PhysicalScreen>(Config.PhysicalScreens);

            // These carry over between screens: item is a snapshot cut at the previous screen's
            // edge, and remindWidth is the part of it not yet shown.
            VirtualWindowSnapshot item = null;
            double remindWidth = 0;
            // Set when the queue is empty on a screen. That screen then also gets a blank
            // full-screen snapshot.
            bool overPhysicalIndex = false;

            // Continuing the example with two 1920 screens: screen 1 gets window 1000 whole and
            // the first 920 of window 1500. Screen 2 gets the last 580 of it and then the 1340
            // filler.
            foreach (var screen in screens)
            {
                var temp = new List<VirtualWindowSnapshot>();
                var remainingWidth = screen.Size.Width;
                // Reset for each screen, so only screens that reach the empty queue get the blank
                // snapshot.
                overPhysicalIndex = false;

                do
                {
                    if (item == null)
                    {
                        if (queue.Count > 0)
                        {
                            item = queue.Dequeue();
                        }
                        else
                        {
                            overPhysicalIndex = true;
                            break;
                        }
                    }

                    // Every placement works on a clone, so the queued snapshots shared with
                    // WindowSnapshots never get a Screen or Viewport. Each part of a cut window is
                    // also its own object.
                    item = item.Clone();

                    item.ScreenKey = screen.Index;
                    item.Screen = screen;

                    // It is added before its viewport is set. temp holds the reference, so the
                    // later assignments still show up in the list.
                    temp.Add(item);

                    // 如果 有剩余需要补填
                    if (remindWidth > 0)
                    {
                        // A window carried onto a screen narrower than its remainder fills that
                        // screen and keeps carrying.
                        if (remindWidth > remainingWidth)
                        {
                            // The middle section starts where the previous slice ended and spans
                            // the full screen width.
                            item.Viewport = new Rect(item.OriginalSize.Width - remindWidth, 0, remainingWidth, item.OriginalSize.Height);
                            item.Trace();

                            remindWidth -= remainingWidth;
                            remainingWidth = 0;
                        }
                        else
                        {
                            // Window 1500 with 580 carried onto screen 2 gets viewport
                            // (920,0,580), leaving 1340 free on that screen.
                            item.Viewport = new Rect(item.OriginalSize.Width - remindWidth, 0, remindWidth, item.OriginalSize.Height);
                            item.Trace();

                            // The window is finished, so the next pass of the loop takes the next
                            // queued item.
                            item = null;
                            remainingWidth -= remindWidth;
                            remindWidth = 0;
                        }
                    }
                    else
                    {
                        // 剩余画框 足够宽 可以被填充 裁切窗口画面 并覆盖画框
                        if (item.OriginalSize.Width <= remainingWidth)
                        {
                            // The whole window fits: window 1000 on a 1920 screen leaves 920.
                            item.Viewport = new Rect(0, 0, item.OriginalSize.Width, item.OriginalSize.Height);
                            remainingWidth -= item.OriginalSize.Width;
                            item.Trace();

                            item = null;
                        }
                        else
                        {
                            // Only the left part fits: window 1500 with 920 free shows (0,0,920)
                            // and carries 580.
                            item.Viewport = new Rect(0, 0, remainingWidth, item.OriginalSize.Height);
                            remindWidth = item.OriginalSize.Width - remainingWidth;
                            remainingWidth = 0;
                            item.Trace();
                        }
                    }
                }
                while (remainingWidth > 0);

                // The blank snapshot spans the whole screen from (0,0). It is added after any
                // slices this screen already got, and a screen reached with an empty queue gets
                // only this snapshot.
                if (overPhysicalIndex)
                {
                    temp.Add(new VirtualWindowSnapshot
                    {
                        Screen = screen,
                        ScreenKey = screen.Index,
                        OriginalSize = new Size(screen.Size.Width, screen.Size.Height),
                        Location = new Point(0, 0),
                        Viewport = new Rect(0, 0, screen.Size.Width, screen.Size.Height),
                    });
                }

                // Results are joined screen by screen, so ScreenSnapshots is grouped by screen in
                // config order.
                resultWindows = resultWindows.Concat(temp).ToList();
            }

            ScreenSnapshots = null;
            // A new list is always assigned, never the working list.
            ScreenSnapshots = new List<VirtualWindowSnapshot>(resultWindows);

            // Raised with the new list as sender, unlike MarqueeChanged, which passes the view
            // model.
            SnapshotChanged?.Invoke(ScreenSnapshots, EventArgs.Empty);
        }


        /// <summary>
        /// Raised by every run of UpdateSnapshotScreen, with ScreenSnapshots as sender.
        /// </summary>
        public event EventHandler SnapshotChanged;

        /// <summary>
        /// Raised by every run of UpdateMarqueeWindow, with this view model as sender.
        /// </summary>
        public event EventHandler MarqueeChanged;

        /// <summary>
        /// Each read of this property builds a new RelayCommand. Given a VirtualWindow, it inserts
        /// a clone of that window at the window's own position, so the clone sits just before it.
        /// It then renumbers all windows and rebuilds the screen layout; any other argument does
        /// nothing.
        /// </summary>
        public ICommand CopyToPreviousWindowCommand
        {
            get
            {
                return new RelayCommand(sender =>
               {
                   if (sender == null)
                   {
                       return;
                   }

                   if (!(sender is VirtualWindow))
                   {
                       return;
                   }

                   var targetWindow = sender as VirtualWindow;
                   // The position is taken before the insert. Inserting there pushes the original
                   // one place to the right: a window at 0 gives the clone 0 and the original 1.
                   var index = Config.VirtualWindows.IndexOf(targetWindow);

                   if (Config.VirtualWindows == null)
                   {
                       Config.VirtualWindows = new ObservableCollection<VirtualWindow>();
                   }

                   // With no windows there is nothing to clone, so a default window with Index 1
                   // is added instead.
                   if (Config.VirtualWindows.Count == 0)
                   {
                       var newWindow = new VirtualWindow { Index = 1 };
                       Config.VirtualWindows.Add(newWindow);
                   }
                   else
                   {
                       var newWindow = targetWindow.Clone();
                       Config.VirtualWindows.Insert(index, newWindow);
                   }

                   // Every Index becomes its position + 1, for example 1, 2, 3.
                   // UpdateSnapshotWindows compares WindowKey against this Index.
                   foreach (var window in Config.VirtualWindows)
                   {
                       window.Index = Config.VirtualWindows.IndexOf(window) + 1;
                   }

                   // Only the screen layout is rebuilt; marquee slices are left as they are.
                   UpdateSnapshotScreen();

               });
            }
        }

        /// <summary>
        /// Same as the command above, except that the clone is inserted at index + 1, right after
        /// the source window.
        /// </summary>
        public ICommand CopyToNextWindowCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    if (sender == null)
                    {
                        return;
                    }

                    if (!(sender is VirtualWindow))
                    {
                        return;
                    }

                    var targetWindow = sender as VirtualWindow;
                    var index = Config.VirtualWindows.IndexOf(targetWindow);

                    if (Config.VirtualWindows == null)
                    {
                        Config.VirtualWindows = new ObservableCollection<VirtualWindow>();
                    }

                    if (Config.VirtualWindows.Count == 0)
                    {
                        var newWindow = new VirtualWindow { Index = 1 };
                        Config.VirtualWindows.Add(newWindow);
                    }
                    else
                    {
                        var newWindow = targetWindow.Clone();
                        // A source window at position 0 puts the clone at position 1. After
                        // renumbering the source keeps Index 1 and the clone gets 2.
                        Config.VirtualWindows.Insert(index + 1, newWindow);
                    }

                    foreach (var window in Config.VirtualWindows)
                    {
                        window.Index = Config.VirtualWindows.IndexOf(window) + 1;
                    }

                    UpdateSnapshotScreen();
                });
            }
        }

        /// <summary>
        /// Removes the given VirtualWindow and drops the snapshots from its key upward. It then
        /// renumbers the remaining windows from 1 and rebuilds the layout.
        /// </summary>
        public ICommand DeleteWindowCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    if (sender == null)
                    {
                        return;
                    }

                    if (!(sender is VirtualWindow))
                    {
                        return;
                    }

                    var sourceWindow = sender as VirtualWindow;

                    if (Config.VirtualWindows == null)
                    {
                        Config.VirtualWindows = new ObservableCollection<VirtualWindow>();
                    }

                    // Snapshots are found by the old Index before renumbering: the deleted window's
                    // and those after it, whose windows get new keys and add their snapshots again.
                    var toBeRemoved = WindowSnapshots.Where(x => x.WindowKey >= sourceWindow.Index).ToList();
                    Config.VirtualWindows.Remove(sourceWindow);
                    foreach (var item in toBeRemoved)
                    {
                        WindowSnapshots.Remove(item);
                    }

                    // The notice says the numbers were adjusted while the number-block text was
                    // left as it was. This matches the code, which does not touch WindowIdBlock
                    // here.
                    Growl.Success($"指定的窗口屏({sourceWindow.Name})已删除，已重新编号\n屏号已调整，编号区文本未作改动");

                    // After removing window 2 of 4, the former windows 3 and 4 become 2 and 3.
                    foreach (var window in Config.VirtualWindows)
                    {
                        window.Index = Config.VirtualWindows.IndexOf(window) + 1;
                    }

                    UpdateSnapshotScreen();
                });
            }
        }

        /// <summary>
        /// Removes the given PhysicalScreen and renumbers the rest from 1. It then reruns only the
        /// window layout, which places slices on the remaining screens; marquee slices are not
        /// rebuilt here.
        /// </summary>
        public ICommand DeleteScreenCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    if (sender == null)
                    {
                        return;
                    }

                    if (!(sender is PhysicalScreen))
                    {
                        return;
                    }

                    var sourceScreen = sender as PhysicalScreen;

                    if (Config.PhysicalScreens == null)
                    {
                        Config.PhysicalScreens = new ObservableCollection<PhysicalScreen>();
                    }

                    Config.PhysicalScreens.Remove(sourceScreen);

                    Growl.Success($"指定的屏幕区({sourceScreen.Name})已删除，已重新编号");

                    foreach (var screen in Config.PhysicalScreens)
                    {
                        screen.Index = Config.PhysicalScreens.IndexOf(screen) + 1;
                    }

                    UpdateSnapshotScreen();
                });
            }
        }

        /// <summary>
        /// Removes the given MarqueeWindow, renumbers the rest from 1 and rebuilds only the marquee
        /// layout.
        /// </summary>
        public ICommand DeleteMarqueeCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    if (sender == null)
                    {
                        return;
                    }

                    if (!(sender is MarqueeWindow))
                    {
                        return;
                    }

                    var sourceWindow = sender as MarqueeWindow;

                    if (Config.MarqueeWindows == null)
                    {
                        Config.MarqueeWindows = new ObservableCollection<MarqueeWindow>();
                    }

                    Config.MarqueeWindows.Remove(sourceWindow);

                    Growl.Success($"指定的滚动区({sourceWindow.Name})已删除，已重新编号");

                    foreach (var window in Config.MarqueeWindows)
                    {
                        window.Index = Config.MarqueeWindows.IndexOf(window) + 1;
                    }

                    UpdateMarqueeWindow();
                });
            }
        }

        /// <summary>
        /// Adds a marquee 300 by 32 at (0,0): floating, enabled, black, with placeholder text and
        /// numbered after the existing ones.
        /// </summary>
        public ICommand AddNewMarqueeWindowCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    if (Config.MarqueeWindows == null)
                    {
                        Config.MarqueeWindows = new ObservableCollection<MarqueeWindow>();
                    }

                    // With no screen, both layout passes would place nothing, so one screen with
                    // Index 1 is created first.
                    if (Config.PhysicalScreens.Count == 0)
                    {
                        var newScreen = new PhysicalScreen();
                        newScreen.Index = 1;
                        Config.PhysicalScreens.Add(newScreen);
                    }

                    var newWindow = new MarqueeWindow();
                    // The number is count + 1, for example 4 when three marquees exist. This
                    // assumes the existing numbers are 1 to count.
                    newWindow.Index = Config.MarqueeWindows.Count + 1;
                    newWindow.Size = new System.Windows.Size(300, 32);
                    newWindow.IsFloat = true;
                    newWindow.Enabled = true;
                    newWindow.BackColor = System.Windows.Media.Colors.Black;
                    newWindow.Size = new System.Windows.Size(300, 32);
                    newWindow.Location = new System.Windows.Point(0, 0);
                    newWindow.ShowText = "跑马灯文本";

                    Config.MarqueeWindows.Add(newWindow);

                    // The window snapshots are rebuilt for a screen added above, and the marquee
                    // layout for the new marquee.
                    UpdateSnapshotScreen();
                    UpdateMarqueeWindow();
                });
            }
        }

        /// <summary>
        /// 添加一个窗口区
        /// </summary>
        public ICommand AddNewVirtualWindowCommand
        {
            get
            {
                // Adds one virtual window, creating a first screen if none exists, and rebuilds
                // the screen layout.
                return new RelayCommand(sender =>
                {
                    if (Config.VirtualWindows == null)
                    {
                        Config.VirtualWindows = new ObservableCollection<VirtualWindow>();
                    }

                    if (Config.PhysicalScreens.Count == 0)
                    {
                        var newScreen = new PhysicalScreen();
                        newScreen.Index = 1;
                        Config.PhysicalScreens.Add(newScreen);
                    }

                    if (Config.VirtualWindows.Count == 0)
                    {
                        var newWindow = new VirtualWindow();
                        newWindow.Index = 1;
                        Config.VirtualWindows.Add(newWindow);
                    }
                    else
                    {
                        // Later windows start as a copy of the last one and are numbered count +
                        // 1. Unlike the copy commands, the other windows are not renumbered.
                        var newWindow = Config.VirtualWindows.LastOrDefault().Clone();
                        newWindow.Index = Config.VirtualWindows.Count + 1;

                        var tempID = newWindow.WindowIdBlock.ShowText;
                        // If IsNumeric accepts the last window's number-block text, the copy is
                        // enabled and shows the next number: "7" becomes "8". Otherwise it keeps
                        // the copied text and the copied Enabled value.
                        if (EncryptUtils.IsNumeric(tempID))
                        {
                            newWindow.Enabled = true;
                            newWindow.WindowIdBlock.ShowText = (Convert.ToInt32(tempID) + 1).ToString();
                        }

                        Config.VirtualWindows.Add(newWindow);
                    }

                    UpdateSnapshotScreen();
                });
            }
        }

        /// <summary>
        /// 添加一个屏幕区
        /// </summary>
        public ICommand AddNewPhysicalCommand
        {
            get
            {
                // Adds a screen as a copy of the last one, or a default screen if none exists,
                // then renumbers them all and rebuilds the window layout.
                return new RelayCommand(sender =>
                {
                    if (Config.PhysicalScreens == null)
                    {
                        Config.PhysicalScreens = new ObservableCollection<PhysicalScreen>();
                    }

                    if (Config.PhysicalScreens.Count == 0)
                    {
                        var newScreen = new PhysicalScreen { Index = 1 };
                        Config.PhysicalScreens.Add(newScreen);
                    }
                    else
                    {
                        var newScreen = Config.PhysicalScreens.LastOrDefault().Clone();
                        newScreen.Index = Config.PhysicalScreens.Count + 1;
                        Config.PhysicalScreens.Add(newScreen);
                    }

                    // Renumbering all screens after the add also closes any gaps in the existing
                    // Index values.
                    foreach (var screen in Config.PhysicalScreens)
                    {
                        screen.Index = Config.PhysicalScreens.IndexOf(screen) + 1;
                    }

                    UpdateSnapshotScreen();
                });
            }
        }

        /// <summary>
        /// 显示窗口区编辑界面
        /// </summary>
        public ICommand ShowWindowEditorCommand
        {
            get
            {
                // Shows the window editor and lets its row size to its content.
                return new RelayCommand(sender =>
                {
                    ShowWindowsEditor = true;
                    WindowsEditorHeight = GridLength.Auto;
                });
            }
        }

        /// <summary>
        /// 隐藏窗口区编辑界面
        /// </summary>
        public ICommand HideWindowEditorCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    // Hides the window editor and collapses its row to zero height.
                    ShowWindowsEditor = false;
                    WindowsEditorHeight = new GridLength(0);
                });
            }
        }

        /// <summary>
        /// 另存为
        /// </summary>
        public ICommand SaveConfigAsCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    // The file dialog starts with the default config file name. TrySaveConfigFile
                    // reports success as a bool, which is shown as a success or error notice.
                    using (var dialog = new System.Windows.Forms.SaveFileDialog())
                    {
                        dialog.Title = "配置文件另存为";
                        dialog.FileName = ConfigUtils.SYNCSCREEN_V3_FILE;
                        dialog.Filter = "配置文件(*.json)|*.json";

                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (ConfigUtils.TrySaveConfigFile<GeneralConfig>(dialog.FileName, Config))
                            {
                                Growl.Success("文件已成功另存到您选的目录");
                            }
                            else
                            {
                                Growl.Error("文件保存失败，请查阅日志");
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveConfigCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    // Writes Config through ConfigUtils.SaveConfig, and the bool it returns picks
                    // the notice. ExitCommand also runs this command.
                    if (ConfigUtils.SaveConfig(Config))
                    {
                        Growl.Success("配置文件已保存成功");
                    }
                    else
                    {
                        Growl.Error("文件保存失败，请查阅日志");
                    }
                });
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        public ICommand ImportConfigCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    using (var dialog = new System.Windows.Forms.OpenFileDialog())
                    {
                        dialog.Title = "请选择一个配置文件";
                        dialog.Filter = "配置文件|*.json";

                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Only a non-null result replaces Config. Otherwise the current config
                            // stays and no message is shown.
                            var config = ConfigUtils.TryReadConfigFile<GeneralConfig>(dialog.FileName);

                            if (config != null)
                            {
                                Config = config;
                                // The old windows' snapshots go; the new designers' viewers add the imported ones.
                                WindowSnapshots = null;
                                // Both layout passes are rerun on the imported config.
                                RevertChangedCommand.Execute(null);
                                Growl.Success("配置加载成功");
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 兼容导入旧版本的方式：
        /// 遇到主动文件，获取该文件所在文件夹
        /// 先加载那三个文件基础文件，然后再根据三个文件读取，避免版本间的不匹配
        /// </summary>
        public ICommand ImportOldConfigCommand
        {
            get
            {
                // Imports a folder in the older three-file layout and converts it into one config,
                // then rebuilds both layouts.
                return new RelayCommand(sender =>
                {
                    using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                    {
                        dialog.Description = $"请选择一个包含旧版配置的文件夹,一般包含3个文件：{ConfigUtils.OLD_GENERAL_CONFIG_FILE}、{ConfigUtils.OLD_PHYSICALSCREENS_FILE}、{ConfigUtils.OLD_VIRTUALWINDOWS_FILE}";

                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            var folderPath = dialog.SelectedPath;

                            var tempGCPath = System.IO.Path.Combine(folderPath, ConfigUtils.OLD_GENERAL_CONFIG_FILE);
                            var tempPSPath = System.IO.Path.Combine(folderPath, ConfigUtils.OLD_PHYSICALSCREENS_FILE);
                            var tempVWPath = System.IO.Path.Combine(folderPath, ConfigUtils.OLD_VIRTUALWINDOWS_FILE);

                            // The three files are checked in turn. The first missing one is
                            // reported, and the import stops before anything is read.
                            if (!System.IO.File.Exists(tempGCPath))
                            {
                                Growl.Error("需要的文件无法找到：" + tempGCPath);
                                return;
                            }

                            if (!System.IO.File.Exists(tempPSPath))
                            {
                                Growl.Error("需要的文件无法找到：" + tempPSPath);
                                return;
                            }

                            if (!System.IO.File.Exists(tempVWPath))
                            {
                                Growl.Error("需要的文件无法找到：" + tempVWPath);
                                return;
                            }

                            // Only a non-null result replaces Config; otherwise nothing changes.
                            var config = ConfigUtils.TryReadConfigFileOldFolder(folderPath);

                            if (config != null)
                            {
                                Config = config;
                                // The old windows' snapshots go; the new designers' viewers add the imported ones.
                                WindowSnapshots = null;
                                RevertChangedCommand.Execute(null);
                                Growl.Success("配置加载成功");
                            }

                        }
                    }
                });
            }
        }

        /// <summary>
        /// Socket 编辑界面
        /// </summary>
        public ICommand SocketDialogOpenCommand
        {
            get
            {
                // Reuses a dialog kept from an earlier open, or creates one if there is none.
                // Either way, this view model becomes its DataContext.
                return new RelayCommand(sender =>
                {
                    if (SocketEditorDialog != null)
                    {
                        SocketEditorDialog.Show();
                        SocketEditorDialog.DataContext = this;
                    }
                    else
                    {
                        SocketEditorDialog = HandyControl.Controls.Dialog.Show(new SocketEditor());
                        SocketEditorDialog.DataContext = this;
                    }
                });
            }
        }

        /// <summary>
        /// Socket 编辑界面
        /// </summary>
        public ICommand SocketDialogCloseCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    // Closing also drops the reference, so the next open builds a fresh editor.
                    if (SocketEditorDialog != null)
                    {
                        SocketEditorDialog.Close();
                        SocketEditorDialog = null;
                    }
                });
            }
        }

        /// <summary>
        /// 查看隐藏窗口区
        /// </summary>
        public ICommand HiddenWindowDialogOpenCommand
        {
            get
            {
                // Same reuse-or-create pattern as the socket editor, here for the list of hidden
                // windows.
                return new RelayCommand(sender =>
                {
                    if (HiddenWindowDialog != null)
                    {
                        HiddenWindowDialog.Show();
                        HiddenWindowDialog.DataContext = this;
                    }
                    else
                    {
                        HiddenWindowDialog = HandyControl.Controls.Dialog.Show(new DisabledWindows());
                        HiddenWindowDialog.DataContext = this;
                    }
                });
            }
        }

        /// <summary>
        /// 恢复设置
        /// </summary>
        public ICommand RevertChangedCommand
        {
            get
            {
                // Rebuilds the window and marquee layouts from the current Config. The import
                // commands run it after replacing Config.
                return new RelayCommand(sender =>
                {
                    UpdateSnapshotScreen();
                    UpdateMarqueeWindow();
                });
            }
        }

        /// <summary>
        /// 关闭隐藏窗口区
        /// </summary>
        public ICommand HiddenWindowDialogCloseCommand
        {
            get
            {
                // Closing drops the reference, so the next open creates a new dialog.
                return new RelayCommand(sender =>
                {
                    if (HiddenWindowDialog != null)
                    {
                        HiddenWindowDialog.Close();
                        HiddenWindowDialog = null;
                    }
                });
            }
        }

        /// <summary>
        /// Socket操作
        /// </summary>
        public ICommand SocketCommand
        {
            get
            {
                // The argument is turned into a bool with Convert.ToBoolean, so a bool or the text
                // "True" or "False" works. True starts the service on Config.SocketIP and
                // Config.SocketPort; false stops it. A null argument does nothing.
                return new RelayCommand(sender =>
                {
                    if (sender != null)
                    {
                        bool state = Convert.ToBoolean(sender);
                        if (state)
                        {
                            SocketRunning = SocketManager.Start(Config.SocketIP, Config.SocketPort);
                            if (SocketRunning)
                            {
                                Growl.Success($"Socket服务正常启动({Config.SocketIP}:{Config.SocketPort})");
                            }
                            else
                            {
                                Growl.Error("Socket服务启动失败了，请检查日志");
                            }
                        }
                        else
                        {
                            SocketManager.Stop();
                            SocketRunning = false;
                            Growl.Info("Socket服务已停止");
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 查看通讯日志
        /// </summary>
        public ICommand SocketLogDialogOpenCommand
        {
            get
            {
                // Same reuse-or-create pattern, here for the communication log view.
                return new RelayCommand(sender =>
                {
                    if (SocketLogDialog != null)
                    {
                        SocketLogDialog.Show();
                        SocketLogDialog.DataContext = this;
                    }
                    else
                    {
                        SocketLogDialog = HandyControl.Controls.Dialog.Show(new SocketLogs());
                        SocketLogDialog.DataContext = this;
                    }
                });
            }
        }

        /// <summary>
        /// 关闭通讯日志
        /// </summary>
        public ICommand SocketLogDialogCloseCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    // Dropping the reference makes the next open build a new log dialog.
                    if (SocketLogDialog != null)
                    {
                        SocketLogDialog.Close();
                        SocketLogDialog = null;
                    }
                });
            }
        }

        /// <summary>
        /// 打开 Led测试工具
        /// </summary>
        public ICommand SocketTestToolCommand
        {
            get
            {
                // Looks for the tester executable in a fixed folder under Program Files (x86). The
                // folder path is passed to it as the command-line argument, not as its working
                // directory; if the file is missing, an error notice is shown.
                return new RelayCommand(sender =>
                {
                    var _folder = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"QueuingSystem\Clients\LedTester");
                    var exePath = System.IO.Path.Combine(_folder, @"LedTester.exe");
                    if (System.IO.File.Exists(exePath))
                    {
                        System.Diagnostics.Process.Start(exePath, _folder);
                    }
                    else
                    {
                        Growl.Error("您似乎没有安装Led发屏测试软件，请下载安装后重试");
                    }
                });
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                // Only the window layout is rebuilt; marquee slices stay as they are.
                return new RelayCommand(sender => UpdateSnapshotScreen());
            }
        }

        /// <summary>
        /// 打开配置文件夹
        /// </summary>
        public ICommand OpenConfigFolderCommand
        {
            get
            {
                // Explorer is started with the config folder path, so that folder opens.
                return new RelayCommand(sender =>
                {
                    var configPath = ConfigUtils.ConfigPath;
                    System.Diagnostics.Process.Start("Explorer.exe", configPath);
                });
            }
        }

        /// <summary>
        /// 打开日志文件夹
        /// </summary>
        public ICommand OpenLogsFolderCommand
        {
            get
            {
                // Same as the command above, but opens the log folder.
                return new RelayCommand(sender =>
                {
                    var configPath = ConfigUtils.LogsPath;
                    System.Diagnostics.Process.Start("Explorer.exe", configPath);
                });
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    // Runs on the UI dispatcher. It reads the saved config and compares it with
                    // Config through IsSame, and offers to save if they differ; OK runs
                    // SaveConfigCommand.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var tempConfig = ConfigUtils.ReadConfig();
                        if (!ConfigUtils.IsSame(Config, tempConfig))
                        {
                            var result = MessageBox.Show("您的配置已经修改，需要保存吗？", "保存确认", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.None);
                            if (result == MessageBoxResult.OK)
                            {
                                SaveConfigCommand.Execute(null);
                            }
                        }

                        // The window editor is hidden while the exit question is shown. It is
                        // restored to its earlier state if the user cancels, while OK ends the
                        // process at once through Environment.Exit(0).
                        bool bkShowScreen = this.ShowWindowsEditor;
                        this.ShowWindowsEditor = false;

                        var exitResult = MessageBox.Show("确定要退出程序吗？", "退出确认", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.None);
                        if (exitResult == MessageBoxResult.OK)
                        {
                            Environment.Exit(0);
                        }

                        this.ShowWindowsEditor = bkShowScreen;
                    });
                });
            }
        }
    }
}

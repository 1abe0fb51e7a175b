/*
 * Snapshot of a virtual window. The constructor records the window index as WindowKey, its
 * location, a clone of the window, its size as OriginalSize and its hash. It also starts the
 * snapshot with an empty viewport and with ScreenKey and Sort at 0. Clone copies the snapshot's
 * fields into a new instance, and Trace prints one console line describing it.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;

namespace SyncScreenV3.Entity
{
    /// <summary>
    /// 虚拟窗口快照
    /// </summary>
    public class VirtualWindowSnapshot : ViewModelBase
    {
        public VirtualWindowSnapshot() { }
        public VirtualWindowSnapshot(VirtualWindow window)
        {
            this.WindowKey = window.Index;
            this.ScreenKey = 0;
            this.Location = window.Location;
            this.Sort = 0;
            this.Window = window?.Clone();
            this.Viewport = new Rect(0, 0, 0, 0);
            this.OriginalSize = new Size(window.Size.Width, window.Size.Height);
            // The hash comes from the passed window, not from the clone stored above.
            Hash = window.Hash();
        }
        /// <summary>
        /// 跑马灯顺序编号
        /// </summary>
        public int Sort { get => GetValue<int>(() => Sort); set => SetValue(() => Sort, value); }
        /// <summary>
        /// 虚拟窗体
        /// </summary>
        public VirtualWindow Window { get => GetValue<VirtualWindow>(() => Window); set => SetValue(() => Window, value); }
        /// <summary>
        /// 虚拟窗口在整个屏幕上的位置
        /// </summary>
        public Point Location { get => GetValue<Point>(() => Location); set => SetValue(() => Location, value); }
        /// <summary>
        /// 虚拟窗口在前段显示效果中的视角大小
        /// </summary>
        public Rect Viewport { get => GetValue<Rect>(() => Viewport); set => SetValue(() => Viewport, value); }
        /// <summary>
        /// 虚拟窗口原始尺寸大小
        /// </summary>
        public Size OriginalSize { get => GetValue<Size>(() => OriginalSize); set => SetValue(() => OriginalSize, value); }
        /// <summary>
        /// 虚拟屏上窗口的编号
        /// </summary>
        public int WindowKey { get => GetValue<int>(() => WindowKey); set => SetValue(() => WindowKey, value); }

        /// <summary>
        /// 虚拟屏编号
        /// </summary>
        public int ScreenKey { get => GetValue<int>(() => ScreenKey); set => SetValue(() => ScreenKey, value); }

        /// <summary>
        /// 虚拟屏
        /// </summary>
        public PhysicalScreen Screen { get => GetValue<PhysicalScreen>(() => Screen); set => SetValue(() => Screen, value); }

        /// <summary>
        /// hash
        /// </summary>
        public string Hash { get => GetValue<String>(() => Hash); set => SetValue(() => Hash, value); }

        /// <summary>
        /// clone
        /// </summary>
        /// <returns></returns>
        public VirtualWindowSnapshot Clone()
        {
            // Every property except Screen is copied, and Window is assigned directly rather than
            // cloned again as the constructor does.
            return new VirtualWindowSnapshot()
            {
                WindowKey = this.WindowKey,
                ScreenKey = this.ScreenKey,
                Location = this.Location,
                Viewport = this.Viewport,
                Sort = this.Sort,
                Hash = this.Hash,
                Window = this.Window,
                OriginalSize = this.OriginalSize
            };
        }

        public void Trace()
        {
            // Prints the screen key, the window key, the window's Name or NULL when there is no
            // window, then the original size and the viewport, all on one line.
            Console.WriteLine($"{ScreenKey} {WindowKey} {(Window == null ? "NULL" : Window.Name)} 原始：{OriginalSize} ViewPort:{Viewport}");
        }
    }
}

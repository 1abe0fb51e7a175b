/*
 * Snapshot of a marquee window on a physical screen. The constructor records the window, its index
 * as WindowKey, its location and size, and a hash taken from it at that moment, and sets ScreenKey
 * and Sort to 0. Properties are stored through the base class, keyed by lambdas that name them.
 * Clone builds a new snapshot carrying a cloned window.
 */
using System;
using System.Windows;

namespace SyncScreenV3.Entity
{
    public class MarqueeWindowSnapshot : ViewModelBase
    {
        public MarqueeWindowSnapshot() { }
        public MarqueeWindowSnapshot(PhysicalScreen physical, MarqueeWindow window)
        {
            this.WindowKey = window.Index;
            this.ScreenKey = 0;
            this.Screen = physical;
            this.Window = window;
            this.Location = window.Location;
            // The hash is computed once here from the window and stored as a string.
            this.Hash = window.Hash();
            this.OriginalSize = window.Size;
            this.Sort = 0;
        }
        /// <summary>
        /// 滚动显示顺序
        /// </summary>
        public int Sort { get => GetValue<int>(() => Sort); set => SetValue(() => Sort, value); }
        /// <summary>
        /// 跑马灯在整个展示屏上的位置
        /// </summary>
        public Point Location { get => GetValue<Point>(() => Location); set => SetValue(() => Location, value); }
        /// <summary>
        /// 跑马灯在展示界面上的位置和尺寸
        /// </summary>
        public Rect Viewport { get => GetValue<Rect>(() => Viewport); set => SetValue(() => Viewport, value); }
        /// <summary>
        /// 原始窗体大小
        /// </summary>
        public Size OriginalSize { get => GetValue<Size>(() => OriginalSize); set => SetValue(() => OriginalSize, value); }
        /// <summary>
        /// 跑马灯在屏幕上的唯一编号
        /// </summary>
        public int WindowKey { get => GetValue<int>(() => WindowKey); set => SetValue(() => WindowKey, value); }
        /// <summary>
        /// 虚拟屏的编号
        /// </summary>
        public int ScreenKey { get => GetValue<int>(() => ScreenKey); set => SetValue(() => ScreenKey, value); }
        /// <summary>
        /// 虚拟屏
        /// </summary>
        public PhysicalScreen Screen { get => GetValue<PhysicalScreen>(() => Screen); set => SetValue(() => Screen, value); }
        /// <summary>
        /// 跑马灯快照
        /// </summary>
        public MarqueeWindow Window { get => GetValue<MarqueeWindow>(() => Window); set => SetValue(() => Window, value); }
        /// <summary>
        /// 虚拟窗口的特征指纹
        /// </summary>
        public string Hash { get => GetValue<String>(() => Hash); set => SetValue(() => Hash, value); }

        public MarqueeWindowSnapshot Clone()
        {
            // The copy takes the keys, location, viewport, hash and sort directly, and gets its
            // window from Window.Clone(), so Window must be set; OriginalSize and Screen stay at
            // their defaults in the copy.
            return new MarqueeWindowSnapshot()
            {
                WindowKey = this.WindowKey,
                ScreenKey = this.ScreenKey,
                Location = this.Location,
                Viewport = this.Viewport,
                Hash = this.Hash,
                Window = Window.Clone(),
                Sort = Sort
            };
        }

    }
}

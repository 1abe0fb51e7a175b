/*
 * Marquee settings model that holds a scroll duration as a double, a Runaway flag, auto-run,
 * orientation and auto-reverse. Each value is stored through the base class's GetValue and
 * SetValue, keyed by a lambda that names the property. There is no logic here; whatever binds to
 * these values decides their effect.
 */
using System.Windows.Controls;

namespace SyncScreenV3.Entity
{
    public class MarqueeSetting : ViewModelBase
    {
        /// <summary>
        /// 滚动速度
        /// </summary>
        public double Duration { get => GetValue<double>(() => Duration); set => SetValue(() => Duration, value); }
        /// <summary>
        /// 跑马灯字幕无重复空间
        /// </summary>
        public bool Runaway { get => GetValue<bool>(() => Runaway); set => SetValue(() => Runaway, value); }
        /// <summary>
        /// 自动开始运动
        /// </summary>
        public bool AutoRun { get => GetValue<bool>(() => AutoRun); set => SetValue(() => AutoRun, value); }
        /// <summary>
        /// 自动方向
        /// </summary>
        public Orientation Orientation { get => GetValue<Orientation>(() => Orientation); set => SetValue(() => Orientation, value); }
        /// <summary>
        /// 自动反向
        /// </summary>
        public bool AutoReverse { get => GetValue<bool>(() => AutoReverse); set => SetValue(() => AutoReverse, value); }
    }
}

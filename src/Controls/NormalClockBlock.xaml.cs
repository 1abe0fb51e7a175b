/*
 * Clock face control with two update paths. On load, three rotate transforms start endless
 * animations that turn the watch hands from the current time. After the template is applied with
 * Enabled set and Mode at Text or WatchText, a one-second timer writes the date, the lunar date
 * with the weekday, and the time into dependency properties. Timer callbacks are passed through
 * the Dispatcher before any property is set, and ResetClock refreshes the date and time on demand.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SyncScreenV3.Controls
{
    /// <summary>
    /// NormalClockBlock.xaml 的交互逻辑
    /// </summary>
    public partial class NormalClock : UserControl
    {
        /// <summary>
        /// Fires every 1000 ms once enabled, and its Elapsed event is raised on a thread-pool
        /// thread rather than the UI thread.
        /// </summary>
        Timer timer = new Timer(1000);
        public ClockMode Mode { get => (ClockMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }

        public string Date { get => (string)GetValue(DateProperty); set => SetValue(DateProperty, value); }
        public string Lunar { get => (string)GetValue(LunarProperty); set => SetValue(LunarProperty, value); }
        /// <summary>
        /// 是否启动时间变更
        /// </summary>
        public bool Enabled { get => (bool)GetValue(EnabledProperty); set => SetValue(EnabledProperty, value); }

        public Brush ClockBackground { get => (Brush)GetValue(ClockBackgroundProperty); set => SetValue(ClockBackgroundProperty, value); }
        public string Time { get => (string)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }

        /// <summary>
        /// WatchText is the default, so an enabled clock attaches the tick without Mode being set.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(nameof(Mode), typeof(ClockMode), typeof(NormalClock), new PropertyMetadata(ClockMode.WatchText));
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register(nameof(Date), typeof(string), typeof(NormalClock), new PropertyMetadata(""));
        public static readonly DependencyProperty LunarProperty = DependencyProperty.Register(nameof(Lunar), typeof(string), typeof(NormalClock), new PropertyMetadata(""));
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.Register(nameof(Enabled), typeof(bool), typeof(NormalClock), new PropertyMetadata(false));
        public static readonly DependencyProperty ClockBackgroundProperty = DependencyProperty.Register(nameof(ClockBackground), typeof(Brush), typeof(NormalClock), new PropertyMetadata(Panel.BackgroundProperty.DefaultMetadata.DefaultValue));
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register(nameof(Time), typeof(string), typeof(NormalClock), new PropertyMetadata(""));

        public NormalClock()
        {
            InitializeComponent();
            this.Loaded += NormalClock_Loaded;
        }

        /// <summary>
        /// The tick handler is attached only when Enabled is already true as the template is
        /// applied, and only in the Text and WatchText modes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (Enabled == false)
                return;
            // The hookup is queued on the Dispatcher rather than done inline, so Mode is read only
            // when the queued action runs.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Mode == ClockMode.Text || Mode == ClockMode.WatchText)
                {
                    // Removed first, so a further template application leaves one handler.
                    this.timer.Elapsed -= Timer_Elapsed;
                    this.timer.Elapsed += Timer_Elapsed;
                    this.timer.Enabled = true;
                }
            }),null);
        }

        /// <summary>
        /// The watch hands start at the time of day and then turn by themselves, without the tick:
        /// the hour hand once in 12 hours, the minute hand once an hour, the second hand once a
        /// minute. For example, 03:30:00 sets them at 105°, 180° and 0°.
        /// </summary>
        private void NormalClock_Loaded(object sender, RoutedEventArgs e)
        {
            var now = DateTime.Now.TimeOfDay;
            Turn(HourHand, now.TotalHours % 12 * 30, TimeSpan.FromHours(12));
            Turn(MinuteHand, now.TotalMinutes % 60 * 6, TimeSpan.FromHours(1));
            Turn(SecondHand, now.TotalSeconds % 60 * 6, TimeSpan.FromMinutes(1));
        }

        private static void Turn(RotateTransform hand, double angle, TimeSpan turn)
        {
            // Each repeat starts where the previous turn ended, 360° later, so the hand moves
            // without a jump; a second hand starting at 90° runs from 90° to 450° each minute.
            var animation = new DoubleAnimation(angle, angle + 360, new Duration(turn)) { RepeatBehavior = RepeatBehavior.Forever };
            hand.BeginAnimation(RotateTransform.AngleProperty, animation);
        }

        public void ResetClock()
        {
            // Only Date and Time are set here, and Lunar keeps its last value until the next tick.
            this.Date = DateTime.Now.ToString("yyyy年MM月dd日");
            this.Time = DateTime.Now.ToString("HH:mm:ss");
        }
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // BeginInvoke moves the property writes onto the UI thread, because dependency
            // properties can be set only from the thread that owns the control.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Date = DateTime.Now.ToString("yyyy年MM月dd日");
                this.Lunar = GetLunDate() + " " + GetWeekDayInChinese();
                this.Time = DateTime.Now.ToString("HH:mm:ss");
            }), null);
        }

        private string GetLunDate()
        {
            var lsDate = string.Empty;
            var chineseCal = new System.Globalization.ChineseLunisolarCalendar();
            var sTCn = new string[30] { "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十", "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十" };
            var STCTg = new string[10] { "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸" };
            var STCDZ = new string[12] { "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥" };
            var STCSm = new string[13] { "无", "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
            // The lunisolar year minus 4 lines up with the ten stems and the twelve branches: year
            // 2024 gives 2020 % 10 = 0, the first stem, and 2020 % 12 = 4, the fifth branch.
            var iYear = chineseCal.GetYear(DateTime.Now); //当前年份的天干地支
            var iDay = chineseCal.GetDayOfMonth(DateTime.Now);//农历当前日
            var iMonth = chineseCal.GetMonth(DateTime.Now); //农历当前月
            var iLeapMonth = chineseCal.GetLeapMonth(iYear);//润什么月 
            // In a leap year GetMonth counts the leap month as an extra month, so months at or
            // after it shift down by one for the name lookup. With leap month 7, month 7 gets the
            // leap prefix and the sixth month's name, and month 8 gets the seventh. GetLeapMonth
            // returns 0 when the year has none, which gives no prefix and no shift. Day 1 to 30
            // indexes the day names from 0.
            lsDate = string.Format("{0}{1}年{2}{3}月{4}", STCTg[(iYear - 4) % 10], STCDZ[(iYear - 4) % 12], iMonth == iLeapMonth ? "闰" : "", STCSm[(iLeapMonth > 0 && iLeapMonth <= iMonth) ? (iMonth - 1) : iMonth], sTCn[iDay - 1]);
            return lsDate;
        }

        private string GetWeekDayInChinese()
        {
            var week = new string[] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
            // DayOfWeek counts Sunday as 0, which is why the name list starts with Sunday.
            var weekdate = Convert.ToInt16(DateTime.Now.DayOfWeek);
            return week[weekdate];
        }
    }
}

using System.Collections.ObjectModel;

namespace SyncScreenV3.Entity
{
    /// <summary>
    /// The whole configuration: screens, windows, marquees and the socket service. Like the other
    /// Clone()s, the copy goes through JSON.
    /// </summary>
    public class GeneralConfig : ViewModelBase
    {
        /// <summary>
        /// The lists start empty and the socket service points at this machine.
        /// </summary>
        public GeneralConfig()
        {
            PhysicalScreens = new ObservableCollection<PhysicalScreen>();
            VirtualWindows = new ObservableCollection<VirtualWindow>();
            MarqueeWindows = new ObservableCollection<MarqueeWindow>();
            SocketIP = "127.0.0.1";
            SocketPort = 9000;
        }

        public ObservableCollection<PhysicalScreen> PhysicalScreens { get => GetValue(() => PhysicalScreens); set => SetValue(() => PhysicalScreens, value); }

        public ObservableCollection<VirtualWindow> VirtualWindows { get => GetValue(() => VirtualWindows); set => SetValue(() => VirtualWindows, value); }

        public ObservableCollection<MarqueeWindow> MarqueeWindows { get => GetValue(() => MarqueeWindows); set => SetValue(() => MarqueeWindows, value); }

        public string SocketIP { get => GetValue(() => SocketIP); set => SetValue(() => SocketIP, value); }

        public int SocketPort { get => GetValue(() => SocketPort); set => SetValue(() => SocketPort, value); }

        public bool SocketAutoStart { get => GetValue(() => SocketAutoStart); set => SetValue(() => SocketAutoStart, value); }

        /// <summary>
        /// 窗口倒序排列
        /// </summary>
        public bool RevertWindow { get => GetValue(() => RevertWindow); set => SetValue(() => RevertWindow, value); }

        /// <summary>
        /// 屏幕倒序排列
        /// </summary>
        public bool RevertScreen { get => GetValue(() => RevertScreen); set => SetValue(() => RevertScreen, value); }

        public GeneralConfig Clone()
        {
            string json = JsonUtils.JsonSerializer(this);
            return JsonUtils.JsonDeserialize<GeneralConfig>(json);
        }
    }
}

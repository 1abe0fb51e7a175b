/*
 * Runs a WPF full-screen display that allows one running copy per module, shows per-window status
 * text pushed over a TCP socket, and loads, migrates and saves its configuration. App claims a
 * named mutex and installs exception handlers before any window work, and MainWindow then
 * stretches itself over the primary screen and takes the view model from MainViewModel.Instance().
 * Each newline-terminated UTF-8 line a client sends reaches SocketManager, which logs it and
 * raises MessageReceived on the UI thread; MainWindow parses it as an LedMessage and updates the
 * matching window's status block and receive time. ConfigUtils builds every folder under
 * CommonApplicationData from the entry assembly name, reads plain or DES-encrypted JSON, falls
 * back to the older three-file layout, and prunes old log files in the background.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using SyncScreenV3;
using SyncScreenV3.Entity;
using System.Diagnostics;
using System.Reflection;
using HandyControl.Controls;
using System.Windows.Markup;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Security.Cryptography;
using System.Linq.Expressions;




namespace SyncScreenV3
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : System.Windows.Application
	{
		private ILog logger = LogManager.GetLogger(typeof(App));
		/// <summary>
		/// Static so the mutex this process claims stays referenced until the process ends.
		/// </summary>
		private static System.Threading.Mutex mutex;

		protected override void OnStartup(StartupEventArgs e)
		{
			try
			{
				// The name is "QueuingSystem." plus the entry assembly's short name, so two copies
				// of the same module share one mutex while different modules do not.
				App.mutex = new System.Threading.Mutex(true, "QueuingSystem." + SyncScreenV3.Utils.ConfigUtils.ModuleName);

				// A zero timeout makes this a check rather than a wait: true when this process
				// holds the mutex, false when another running copy does.
				if (App.mutex.WaitOne(0, false))
				{
					// 配置日志路径
					SyncScreenV3.Utils.ConfigUtils.Setup();
					// Handlers are attached after ConfigUtils.Setup, so anything they log goes to
					// the configured log folder.
					DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
					AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
					// Subscribed before base.OnStartup, which raises Startup, so
					// Application_Startup runs during this call; a second copy never reaches it.
					this.Startup += new System.Windows.StartupEventHandler(this.Application_Startup);
					base.OnStartup(e);
				}
				else
				{
					HandyControl.Controls.MessageBox.Show("程序已经在运行！", "提示", MessageBoxButton.OK);
					// A second copy shuts down once the user closes the "already running" dialog.
					this.Shutdown();
				}
			}
			catch (Exception ex)
			{
				// An exception here is only logged, and base.OnStartup is then not called.
				logger.Error(ex);
			}
		}

		public void Application_Startup(object sender, StartupEventArgs e)
		{
			try
			{
				logger.Debug("================进程启动================ ");
			}
			catch (Exception ex)
			{
				logger.Error(ex);
			}
		}


		/// <summary>
		/// Handles exceptions on the UI thread. Marking them handled keeps WPF from ending the
		/// process abruptly; the app instead logs the exception, shows it and shuts down in an
		/// orderly way. Only one level of InnerException is unwrapped.
		/// </summary>
		private void App_DispatcherUnhandledException(
			object sender,
			System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			try
			{
				//设置该属性，防止程序退出
				e.Handled = true;
				//获取真实异常
				var ex = e.Exception.InnerException != null ? e.Exception.InnerException : e.Exception;
				logger.Error(ex);
				HandyControl.Controls.MessageBox.Show(ex.Message, "错误", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
				// MessageBox.Show is modal, so shutdown starts only after the user dismisses the
				// error.
				Application.Current.Shutdown();

				e.Handled = true;
			}
			catch (Exception ex)
			{
				// A failure while reporting is reported once more, without a shutdown in this
				// branch.
				logger.Error(ex);
				HandyControl.Controls.MessageBox.Show(ex.Message, "错误", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}
		}
		/// <summary>
		/// Handles exceptions from any thread. This event can be raised off the UI thread, so the
		/// dialog is posted to the Dispatcher rather than shown here.
		/// </summary>
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				// If ExceptionObject is not an Exception, this cast throws and the catch below
				// reports that exception instead.
				var exc = (Exception)e.ExceptionObject;
				var ex = exc.InnerException != null ? exc.InnerException : exc;
				logger.Error(ex);
				this.Dispatcher.BeginInvoke((Action)(() =>
			   {
				   HandyControl.Controls.MessageBox.Show(ex.Message, "错误", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			   }));
			}
			catch (Exception ex)
			{
				logger.Error(ex);
				HandyControl.Controls.MessageBox.Show(ex.Message, "错误", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}
			// Shutdown belongs to the UI thread, so it is queued there after the message box.
			this.Dispatcher.BeginInvoke((Action)(() => Application.Current.Shutdown()));
		}


		/// <summary>
		/// Kill ends the process as soon as base.OnExit returns, including any foreground threads
		/// still running, so nothing after it runs.
		/// </summary>
		protected override void OnExit(ExitEventArgs e)
		{
			logger.Debug("================进程结束================ ");
			base.OnExit(e);
			Process.GetCurrentProcess().Kill();
		}
	}




	/// <summary>
	/// MainWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MainWindow : HandyControl.Controls.Window
    {
        private static ILog logger = LogManager.GetLogger(typeof(MainWindow));

        #region viewmodel

        /// <summary>
        /// Null until Window_Loaded assigns it from MainViewModel.Instance().
        /// </summary>
        MainViewModel _viewModel;
        public MainViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
            }
        }

        public MainWindow()
        {
            InitializeComponent();
            this.ContentRendered += MainWindow_ContentRendered;
        }

        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            Trace.WriteLine("MainWindow_ContentRendered");
        }

        /// <summary>
        /// Turns the window into a borderless, non-resizable surface covering the primary screen at
        /// the origin. It then hands the screen size to the view model, picks editor visibility
        /// from SocketAutoStart, binds the view model, and only then subscribes to socket messages
        /// and optionally starts the server.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
			Trace.WriteLine("Window_Loaded START");

			// Normal state makes the position and size set below become the window's actual
			// bounds.
			this.WindowState = WindowState.Normal;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.Left = 0;
            this.Top = 0;
            // SystemParameters gives the primary screen size in device-independent units, the same
            // units as Width and Height.
            this.Width = SystemParameters.PrimaryScreenWidth;
            this.Height = SystemParameters.PrimaryScreenHeight;

            // The same call SocketManager.Logs uses to reach the log list, so both work on
            // whatever object Instance() returns.
            _viewModel = MainViewModel.Instance();

			// Read back from Width and Height so the view model receives the size just applied.
			_viewModel.ScreenWidth = this.Width;
			_viewModel.ScreenHeight = this.Height;

            // In auto-start mode the editor is hidden and the socket starts below; otherwise the
            // editor is shown and no server is started here.
            if (_viewModel.Config.SocketAutoStart)
            {
                _viewModel.HideWindowEditorCommand.Execute(null);
            }
            else
            {
                _viewModel.ShowWindowEditorCommand.Execute(null);
            }

			this.DataContext = _viewModel;
            this.WindowPreviewer.DataContext = _viewModel;
            this.WindowPreviewer.MouseDown += WindowPreviewer_MouseDown;

            Trace.WriteLine("Window_Loaded DONE");

            // Subscribed before SocketCommand starts the server, so a request that arrives right
            // after start still has a handler.
            SyncScreenV3.Utils.SocketManager.MessageReceived += SocketManager_MessageReceived;

			if (_viewModel.Config.SocketAutoStart)
			{
				try
				{
                    _viewModel.SocketCommand.Execute(true);
                }
                catch (Exception ex)
				{
                    // A failed start is swallowed and only the view model's SocketRunning flag is
                    // cleared.
                    _viewModel.SocketRunning = false;
                }
				
			}
		}

        /// <summary>
        /// Runs on the UI thread, because SocketManager raises MessageReceived through the
        /// Dispatcher. The whole received line is parsed as an LedMessage. The first snapshot whose
        /// window Index equals the message's Index gets the message's StatusText and a receive
        /// time. A message with no matching window is ignored. Any exception from parsing or lookup
        /// is logged, and that message is dropped.
        /// </summary>
        private void SocketManager_MessageReceived(object sender, Utils.SocketEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(e.Message))
                    return;

                LedMessage objLed = JsonUtils.JsonDeserialize<LedMessage>(e.Message);

				// FirstOrDefault means that when several windows share an Index, only the first in
				// WindowSnapshots is updated.
				var snapshot = _viewModel.WindowSnapshots.Where(snap => snap.Window.Index == objLed.Index).FirstOrDefault();

				if (snapshot!=null)
				{
					var window = snapshot.Window;
					if (window!=null)
					{
						window.WindowStatusBlock.Message = objLed.StatusText;

						// Local time. IsSame clears ReceiveTime before comparing configs, so an
						// update here does not by itself make a config count as changed.
						window.ReceiveTime = DateTime.Now;

					}
				}
				 
            }
            catch (Exception ex)
			{ 
                logger.Error(ex);
            }
		}

		/// <summary>
		/// A mouse press anywhere on the previewer clears the editor's selection.
		/// </summary>
		private void WindowPreviewer_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			this.VirtualWindowEditor.UnselectAll();
		}

        #endregion

        private void VirtualWindowEditorPopup_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("VirtualWindowEditorPopup_Loaded");
        }
    }

}

namespace SyncScreenV3.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on the first read and reused on later reads.
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyncScreenV3.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}


namespace SyncScreenV3.Properties
{


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
	internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
	{

		/// <summary>
		/// ApplicationSettingsBase.Synchronized wraps the instance for thread-synchronized access,
		/// and Default always returns that single wrapper.
		/// </summary>
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}
	}
}

namespace SyncScreenV3.Utils
{
	
    /// <summary>
    /// Uses SuperSocket's default AppSession and StringRequestInfo types, which are the types
    /// SocketManager's static handlers receive.
    /// </summary>
    public class QSSocketServer : SuperSocket.SocketBase.AppServer
    {

        /// <summary>
        /// Each request is the text up to "\n", decoded as UTF-8. The parser cuts a request at its
        /// first spliter; with "\n", which no cut line holds, the Key is the whole line, spaces and all.
        /// </summary>
        public QSSocketServer() : base(new SuperSocket.SocketBase.Protocol.TerminatorReceiveFilterFactory("\n", UTF8Encoding.UTF8, new SuperSocket.SocketBase.Protocol.BasicRequestInfoParser("\n", "\n")))
        {

        }
    }

}
namespace SyncScreenV3.Utils 
{
    /// <summary>
    /// Everything is static: one server at a time, one MessageReceived event and one log path. Logs
    /// feeds both log4net and the on-screen list in the view model.
    /// </summary>
    public class SocketManager
    {
        static ILog logger =LogManager.GetLogger(typeof(SocketManager));

        /// <summary>
        /// Holds the server from the most recent Start. Stop sets it back to null, so calling Stop
        /// twice does nothing the second time.
        /// </summary>
        static QSSocketServer SocketServer{get;set;}

        /// <summary>
        /// Static, so any subscriber stays attached for the life of the process. It is always
        /// raised on the UI dispatcher.
        /// </summary>
        public static event EventHandler<SocketEventArgs> MessageReceived;


        public static void Logs(string message, params object[] args)
        {
            // Arguments are filled in with string.Format, so Logs("{0}", e) records the
            // exception's ToString() text, stack trace included.
            Logs(string.Format(message, args));
        }
        /// <summary>
        /// Writes to log4net at once and queues the on-screen entry on the UI thread. Entries are
        /// inserted at the top; when a 101st arrives, the bottom (oldest) entry is removed, so the
        /// list holds at most 100 entries, newest first. The list is created on first use if the
        /// view model has none.
        /// </summary>
        public static void Logs(string message)
        {
            logger.Info(message);
			System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
			{
				var _vm = MainViewModel.Instance();

				if (_vm.SocketLogs == null)
					_vm.SocketLogs = new ObservableCollection<SocketEventArgs>();

                // The SocketEventArgs is built inside the queued action, so its Time is when the
                // UI thread runs it, not when Logs was called.
                _vm.SocketLogs.Insert(0, new SocketEventArgs(message));

				if (_vm.SocketLogs.Count > 100)
					_vm.SocketLogs.RemoveAt(_vm.SocketLogs.Count - 1);
			}));
		}

        /// <summary>
        /// Creates a new server, attaches the handlers, then binds with Setup and begins listening
        /// with Start. It returns false if either step fails or anything throws, and true only
        /// after both succeed. SocketServer keeps the new instance even when false is returned, so
        /// Stop can still act on it.
        /// </summary>
        public static bool Start(string ip,int port)
        {
            try
            {
                Logs("在IP:{0} 端口:{1} 尝试启动服务", ip, port);
                SocketServer = new QSSocketServer();
                // Attached before the server listens, so a client that connects and sends at once
                // is not missed.
                SocketServer.NewSessionConnected += SocketServer_NewSessionConnected;
                SocketServer.NewRequestReceived += SocketServer_NewRequestReceived;
                SocketServer.SessionClosed += SocketServer_SessionClosed;

                var setupResult=SocketServer.Setup(ip, port, null,null, null, null, null);
                if (!setupResult)
                {
                    return false;
                }
                // The text matches the constructor of QSSocketServer: requests end at "\n" and are
                // decoded as UTF-8.
                Logs("SocketServer初始化成功, 数据分割符:\\n 格式:UTF-8");

                var start=SocketServer.Start();
                if (!start)
                {
                    return false;
                }
                Logs("SocketServer启动成功");
      
                return true;
            }
            catch (Exception e)
            {
                Logs("启动过程中发生异常：{0}",e); 
            }

            return false;        
        }

        private static void SocketServer_SessionClosed(SuperSocket.SocketBase.AppSession session, SuperSocket.SocketBase.CloseReason value)
        {
            // The close reason is received but not logged.
            Logs("断开连接：{0}",session.RemoteEndPoint);
        }

        /// <summary>
        /// Each request is one complete line. Its Key holds the line text, and Body and Parameters
        /// are not used.
        /// </summary>
        private static void SocketServer_NewRequestReceived(SuperSocket.SocketBase.AppSession session, SuperSocket.SocketBase.Protocol.StringRequestInfo requestInfo)
        {
            try
            {
              var message= requestInfo.Key;
              // Logged before the emptiness check, so empty lines still appear in the log list.
              Logs("接受到来自:{0} 消息：{1}", session.RemoteEndPoint, message);
              if (!string.IsNullOrEmpty(message))
              {
                  // Empty lines are not forwarded. The sender passed on is the server's local
                  // endpoint, not the client's. Like the log, it is raised on the UI thread, whose
                  // windows and snapshots the handlers read and change.
                  System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() => MessageReceived?.Invoke(session.LocalEndPoint, new SocketEventArgs(message))));
              }
            }
            catch (Exception e)
            {
                Logs("接受消息异常：{0}", e); 
            }       
        }

        private static void SocketServer_NewSessionConnected(SuperSocket.SocketBase.AppSession session)
        {
            Logs("新的连接：{0}", session.RemoteEndPoint);
        }

        /// <summary>
        /// Stops the current server, if any, and clears the reference. An exception is logged and
        /// not rethrown.
        /// </summary>
        public static void Stop()
        {
            try
            {
                if (SocketServer!=null)
                {
                    Logs("服务停止");

                    // If Stop throws, the null assignment is skipped and SocketServer keeps the
                    // old instance.
                    SocketServer.Stop();
                    SocketServer = null;
                }
              
            }
            catch (Exception e)
            {
                Logs("服务停止异常：{0}", e);
            }
        }
    }


    /// <summary>
    /// Shared by log-list entries and received messages. Time is set when the object is
    /// constructed.
    /// </summary>
    public class SocketEventArgs : EventArgs
    {
        public DateTime Time { get; set; }

        public string Message { get; set; }

        public SocketEventArgs(string message)
        { 
            Time = DateTime.Now;
            Message = message;
        }
    }
}
namespace SyncScreenV3.Utils
{
    /// <summary>
    /// Builds every folder from RootPath and ModuleName and creates missing folders on first read.
    /// It reads and writes the configuration and sets up log4net with periodic log pruning.
    /// </summary>
    public class ConfigUtils
    {
        /// <summary>
        /// The older three-file layout, read only from RootPath\Config without a module folder, and
        /// only when the V3 file is missing.
        /// </summary>
        public static string OLD_GENERAL_CONFIG_FILE = "SyncScreen.Config.ini";
        public static string OLD_PHYSICALSCREENS_FILE = "SyncScreen.PhysicalScreens.ini";
        public static string OLD_VIRTUALWINDOWS_FILE = "SyncScreen.VirtualWindows.ini";


        /// <summary>
        /// Kept in ConfigPath, which lives under the module's own folder.
        /// </summary>
        public static string SYNCSCREEN_V3_FILE = "SyncScreen.V3.json";

        private static ILog logger = LogManager.GetLogger(typeof(ConfigUtils));

        private static string _rootpath;

        public static string RootPath
        {
            get
            {
                // Computed once and cached. With a typical Windows CommonApplicationData of
                // C:\ProgramData, this gives C:\ProgramData\QueuingSystem, created if missing.
                if (string.IsNullOrEmpty(_rootpath))
                {
                    _rootpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QueuingSystem");
                    if (!Directory.Exists(_rootpath))
                        Directory.CreateDirectory(_rootpath);
                }
                return _rootpath;
            }
        }

        public static string ModuleName
        {
            get
            {
                var name = "unknown";
                if (Assembly.GetEntryAssembly() != null)
                {
                    if (!string.IsNullOrEmpty(Assembly.GetEntryAssembly()?.FullName))
                    {
                        name = Assembly.GetEntryAssembly()?.FullName.Split(',')[0];
                    }
                }
                return name;
            }
        }

        public static string ConfigPath
        {
            get
            {
                // GetFullPath normalizes the forward slash, giving RootPath\<module>\Config, which
                // is created if absent on every read.
                var path = Path.GetFullPath(Path.Combine(RootPath, ModuleName + "/Config"));
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                return path;

            }
        }

        public static string LogsPath
        {
            get
            {
                // Same scheme as ConfigPath, giving RootPath\<module>\Logs.
                var path = Path.GetFullPath(Path.Combine(RootPath, ModuleName + "/Logs"));
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                return path;
            }
        }

		public static GeneralConfig LoadConfig()
		{
			return ReadConfig();
		}

		/// <summary>
		/// Tries the V3 file first. If it is absent, the config is rebuilt from the older layout,
		/// or created fresh, and immediately saved as the V3 file, so later runs take the first
		/// branch. Each loaded physical screen then records its current Hash() as PreviousHash.
		/// </summary>
		public static GeneralConfig ReadConfig()
        {
			var config = TryReadConfigFileDefault<GeneralConfig>(ConfigUtils.SYNCSCREEN_V3_FILE);
            if (config == null)
            {
                config=TryReadConfigFileOldFolder(Path.GetFullPath(Path.Combine(RootPath, "Config")));
                if (config==null)
                {
                    config = new GeneralConfig();
                }
               
                // The result of this save is ignored; a failed write is only logged by
                // TrySaveConfigFile.
                TrySaveConfigFileDefault<GeneralConfig>(ConfigUtils.SYNCSCREEN_V3_FILE, config);
            }

            if (config.PhysicalScreens!=null)
            {
				foreach (var item in config.PhysicalScreens)
				{
					item.PreviousHash=item.Hash();
				}
			}
        

            return config;
        }


        /// <summary>
        /// Always writes plain serialized JSON, so a DES-encrypted file is replaced by readable
        /// JSON on its first save.
        /// </summary>
        public static bool SaveConfig(GeneralConfig config)
        {
            return  TrySaveConfigFileDefault<GeneralConfig>(ConfigUtils.SYNCSCREEN_V3_FILE, config);
        }

        public static T TryReadConfigFileDefault<T>(string fileName)
        {
            return TryReadConfigFile<T>(Path.GetFullPath(Path.Combine(ConfigPath, fileName)));
        }


        static T TryReadConfigFileOld<T>(string folder, string fileName)
        {
            return TryReadConfigFile<T>(Path.GetFullPath(Path.Combine(folder, fileName)));
        }
        /// <summary>
        /// 读取旧的三个配置文件
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static GeneralConfig TryReadConfigFileOldFolder(string folder)
        {
            var config = TryReadConfigFileOld<GeneralConfig>(folder, OLD_GENERAL_CONFIG_FILE);
            if (config==null)
            {
                config=new GeneralConfig();
            }
            if ((config.PhysicalScreens==null)||(config.PhysicalScreens.Count==0))
            {
                var screens = TryReadConfigFileOld<ObservableCollection<PhysicalScreen>>(folder, OLD_PHYSICALSCREENS_FILE);
                if (screens == null)
                {
                    config.PhysicalScreens = new ObservableCollection<PhysicalScreen>();
                }
                else
                {
                    config.PhysicalScreens = screens;
                }

            }
            if ((config.VirtualWindows == null) || (config.VirtualWindows.Count == 0))
            {
               var screens= TryReadConfigFileOld<ObservableCollection<VirtualWindow>>(folder, OLD_VIRTUALWINDOWS_FILE);
               if (screens==null)
                {
                    config.VirtualWindows = new ObservableCollection<VirtualWindow>();
                }
                else
                {
                    config.VirtualWindows = screens;
                }      
            }

			// Runs on every config produced here; with no windows it changes nothing.
			UpgradeOldConfigFile(config);

			return config;
        }

		/// <summary>
		/// Sets fixed alignments on each migrated window: the id block centered, the other three
		/// blocks left. This overwrites whatever the old files held. Configs read from the V3 file
		/// never pass through here.
		/// </summary>
		static void UpgradeOldConfigFile(GeneralConfig config)
		{
			foreach (var item in config.VirtualWindows)
			{
				item.WindowIdBlock.Align = System.Windows.HorizontalAlignment.Center;
                item.WindowBusinessBlock.Align = System.Windows.HorizontalAlignment.Left;
				item.WindowBusinessBlock2.Align = System.Windows.HorizontalAlignment.Left;
				item.WindowStatusBlock.Align = System.Windows.HorizontalAlignment.Left;

			}
		}

		/// <summary>
		/// Returns default(T), which is null for the classes used here, when the file is missing.
		/// After trimming, text starting with "{" or "[" is parsed as JSON; anything else is passed
		/// through EncryptUtils.DesDecrypt and then parsed. Exceptions are not caught here.
		/// </summary>
		public static T TryReadConfigFile<T>(string fileName)
        {

            if (File.Exists(fileName))
            {
                var data=File.ReadAllText(fileName);
                data = data.Trim();
				if (data.StartsWith("{")||data.StartsWith("["))
				{
					return JsonUtils.JsonDeserialize<T>(data);

				}

                return JsonUtils.JsonDeserialize<T>(EncryptUtils.DesDecrypt(data));
            }
            return default(T);
        }

        public static bool TrySaveConfigFileDefault<T>(string fileName, T config)
        {
            return TrySaveConfigFile<T>(Path.GetFullPath(Path.Combine(ConfigPath, fileName)), config);

        }
        public static bool TrySaveConfigFile<T>(string fileName,T config)
        {
            try
            {
                // WriteAllText replaces the whole file. Any write or serialization exception is
                // logged and turned into false.
                System.IO.File.WriteAllText(fileName, JsonUtils.JsonSerializer(config));
                return true;
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            return false;
        }

        public static void Setup()
        {
            // Both properties are set before Configure reads the XML settings, so layouts and file
            // names resolved during configuration can use them.
            GlobalContext.Properties["path"] = LogsPath;
            GlobalContext.Properties["module"] = ModuleName;
            log4net.Config.XmlConfigurator.Configure();

            // Each Setup call can start at most one pruning task per calendar day, tracked through
            // LastCleanDay.
            CleanUp();
        }




        #region log cleanup

        public static int StoreDays = 7;

        /// <summary>
        /// Only CleanUp takes this lock, around the deletion loop.
        /// </summary>
        private static object cleanlock = new object();

        /// <summary>
        /// MinValue makes the first call always run. Days are compared as yyyyMMdd strings of local
        /// time.
        /// </summary>
        static DateTime LastCleanDay = DateTime.MinValue;

        /// <summary>
        /// Deletes top-level *.log files in the Logs folder whose creation time is more than
        /// StoreDays before the newest log's creation. Example: newest log created on day 20 at
        /// noon, so the cutoff is day 13 at noon and older files go. Because the cutoff follows the
        /// newest log rather than today, nothing is deleted while no new logs appear. A file that
        /// cannot be deleted is skipped silently.
        /// </summary>
        private static void CleanUp()
        {
            if (LastCleanDay.ToString("yyyyMMdd") == DateTime.Now.ToString("yyyyMMdd"))
                return;

            var task = new Task(() =>
            {
                // Set when the task body runs, not when CleanUp queues the task.
                LastCleanDay = DateTime.Now;

                var dir = new DirectoryInfo(LogsPath);
                var logfiles = dir.GetFiles("*.log");
                if (logfiles != null && logfiles.Count() > 0)
                {
                    var creation = logfiles.OrderByDescending(o => o.CreationTime).FirstOrDefault().CreationTime;
                    var timeline = creation.AddDays(-1 * StoreDays);

                    // A deferred query, evaluated by Count() and again by the foreach inside the
                    // lock.
                    var deleteFiles = logfiles.Where(f => f.CreationTime < timeline);

                    lock (cleanlock)
                    {
                        if (deleteFiles.Count() > 0)
                        {
                            foreach (var f in deleteFiles)
                            {
                                try
                                {
                                    f.Delete();
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                        }
                    }
                }
            });
            task.Start();
        }

        #endregion


        /// <summary>
        /// Total size of the Logs folder, subfolders included, formatted by GetSize.
        /// </summary>
        public static string GetLogFolderSize()
        {
            return GetSize(GetDirectoryLength(LogsPath));
        }
        //递归
        public static long GetDirectoryLength(string dirPath)
        {
            // A missing folder counts as 0. Otherwise the result is the sum of file lengths here
            // plus, recursively, every subfolder.
            if (!Directory.Exists(dirPath))
                return 0;
            long len = 0;

            //判断该路径下是否有文件夹  
            DirectoryInfo di = new DirectoryInfo(dirPath);

            foreach (FileInfo fi in di.GetFiles())
            {
                len += fi.Length;
            }
            DirectoryInfo[] dis = di.GetDirectories();
            if (dis.Length > 0)
            {
                for (int i = 0; i < dis.Length; i++)
                {
                    len += GetDirectoryLength(dis[i].FullName);
                }
            }
            return len;
        }
        /// <summary>
        /// Binary units, with a factor of 1024 per step. Example: 1023 gives "1023B", 1536 gives
        /// 1536/1024 = 1.5, shown as "1.50K", and 5242880 gives "5.00M". The "f2" format uses the
        /// current culture's decimal separator.
        /// </summary>
        public static string GetSize(long size)
        {
            // A double so that the divisions below keep fractions instead of truncating.
            double d = 1024;
            //判断文件的大小转换为合适的单位
            if (size < (d))
            {
                return size + "B";
            }
            else if (size < Math.Pow(d, 2))
            {
                return (size / (d)).ToString("f2") + "K";
            }
            else if (size < Math.Pow(d, 3))
            {
                return (size / Math.Pow(d, 2)).ToString("f2") + "M";
            }
            else if (size < Math.Pow(d, 4))
            {
                return (size / Math.Pow(d, 3)).ToString("f2") + "G";
            }
            else
            {
                return (size / Math.Pow(d, 4)).ToString("f2") + "T";
            }
        }

        /// <summary>
        /// Compares two configs by their serialized JSON text after neutralizing fields that should
        /// not count. The comparison is run on the objects returned by Clone(). ReceiveTime is set
        /// to MinValue on every window, so status updates alone do not count as a difference. A
        /// null window list is replaced by an empty one, so null and empty compare equal.
        /// </summary>
        public static bool IsSame(GeneralConfig source, GeneralConfig target)
        {
            var _source=source.Clone();
            var _target=target.Clone();

            if (_source.VirtualWindows!=null)
            {
                foreach (var item in _source.VirtualWindows)
                {
                    item.ReceiveTime = DateTime.MinValue;
                }
            }
            else
                _source.VirtualWindows = new ObservableCollection<VirtualWindow>();

			if (_target.VirtualWindows != null)
			{
				foreach (var item in _target.VirtualWindows)
				{
					item.ReceiveTime = DateTime.MinValue;
				}
			}
			else
				_target.VirtualWindows = new ObservableCollection<VirtualWindow>();

            var sHash=JsonUtils.JsonSerializer(_source);
            var tHash=   JsonUtils.JsonSerializer(_target);
            // Compares the full serialized strings, so any serialized property other than
            // ReceiveTime that differs makes the result false.
            return sHash== tHash;

		}
    }
}

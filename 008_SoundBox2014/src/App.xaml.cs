using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using log4net;

namespace SoundBox2014
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private Mutex _mutex;

		public App()
		{
			// The log4net section of the program's config file; configured first so everything
			// after it can log.
			log4net.Config.XmlConfigurator.Configure();

			// Runs before Startup, so both settings apply before the main window is created.
			SetLocale();
			SetHardwareRenderMode();
		}

		void SetHardwareRenderMode()
		{
			if (CommandLineParser.Instance.IsSwitchSet("-nogpu"))
				RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
		}

		void SetLocale()
		{
			// Properties.Resources and MainWindow's culture-dependent captions follow the UI culture.
			var lang = CommandLineParser.Instance.GetLang();
			if (!String.IsNullOrEmpty(lang))
			{
				try
				{
					Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(lang);
					System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
				}
				catch (System.Globalization.CultureNotFoundException)
				{
					_log.Error("Language code not valid: " + lang);
				}
			}
		}

		void Application_Startup(object sender, StartupEventArgs e)
		{
			bool isNewInstance;
			// Initially owned; if another process already holds this name, this copy shuts down
			// before any window is created.
			_mutex = new Mutex(true, "SoundBox2014", out isNewInstance);
			if (!isNewInstance)
			{
				_log.Info("Another instance is running");
				Current.Shutdown();
				return;
			}

			_log.InfoFormat("Args: {0}", string.Join(" ", e.Args));
			DispatcherUnhandledException += CurrentDispatcherUnhandledException;
			AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
			TaskScheduler.UnobservedTaskException += TaskSchedulerUnobservedTaskException;

			CreateEventSource();

			// The constructor runs the start-up dialogs (congregation, song book, installation);
			// any of them can abort the start, and then the window is never shown.
			var window = new MainWindow();
			MainWindow = window;
			if (SoundBox2014.MainWindow._abortedStartUp)
			{
				_log.Info("Start-up aborted");
				Shutdown();
				return;
			}
			window.Show();
		}

		/// <summary>
		/// Registering the event-log source needs administrative rights; without them the
		/// failure is logged and start-up goes on.
		/// </summary>
		void CreateEventSource()
		{
			try
			{
				SoundBoxEventLog.CreateEventLog();
			}
			catch (Exception ex)
			{
				_log.Warn("Could not create the event source", ex);
			}
		}

		void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
		{
			(MainWindow as MainWindow)?.SessionIsClosing();
		}

		void CurrentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			// Marking the exception handled stops WPF from ending the process at once, so the
			// message can be shown and shutdown runs normally.
			e.Handled = true;
			WriteError(e.Exception);

			MessageBox.Show(e.Exception.Message, SoundBox2014.Properties.Resources.SOUNDBOX_ERROR);
			Current.Shutdown();
		}

		void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			var ex = e.ExceptionObject as Exception;
			WriteError(ex);
			if (ex != null)
				MessageBox.Show(ex.Message, SoundBox2014.Properties.Resources.SOUNDBOX_ERROR);
		}

		void TaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
			e.SetObserved();
			WriteError(e.Exception);
		}

		static void WriteError(Exception ex)
		{
			_log.Fatal(ex);
			try
			{
				SoundBoxEventLog.WriteEventLogError(ex?.ToString());
			}
			catch (Exception logEx)
			{
				// No registered source (or no event log): log4net already holds the error.
				_log.Error(logEx);
			}
		}

		void Application_Exit(object sender, ExitEventArgs e)
		{
			_mutex?.Dispose();
		}
	}
}

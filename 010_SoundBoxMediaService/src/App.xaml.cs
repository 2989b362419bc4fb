/*
 * Prepares the WPF application process: the constructor applies a UI culture and an optional
 * software-only render mode from the command line, then Startup enforces a single instance through
 * a named mutex, configures log4net and installs a handler for unhandled UI exceptions. A bad
 * language code is kept in a field and logged only after log4net is configured. Exit releases the
 * mutex.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using SoundBox2014;
using log4net;

namespace SoundBoxMediaService
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// Both settings run in the constructor, so they are in place before the Startup handler
		/// runs.
		/// </summary>
		public App()
		{
			SetLocale();
			SetHardwareRenderMode();
		}

		private Mutex _mutex;
		private string _invalidLang;

		void SetHardwareRenderMode()
		{
			if (CommandLineParser.Instance.IsSwitchSet("-nogpu"))
				RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
		}


		/// <summary>
		/// The language comes from the parser, or else from a first argument not starting with '-'
		/// or '/', e.g. "app.exe de-DE -nogpu" gives "de-DE".
		/// </summary>
		void SetLocale()
		{
			var lang = CommandLineParser.Instance.GetLang();
			if (lang == null)
			{
				var args = Environment.GetCommandLineArgs();
				if (args.Length > 1 && args[1].Length > 0)
				{
					switch (args[1][0])
					{
						case '-':
						case '/':
							break;
						default:
							lang = args[1];
							break;
					}
				}

			}
			var cultureSet = false;
			if (!String.IsNullOrEmpty(lang))
			{
				try
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(lang);
					System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
					cultureSet = true;
				}
				catch (System.Globalization.CultureNotFoundException)
				{
					// Logged in Startup: log4net is not configured yet.
					_invalidLang = lang;
				}
			}
			// When no language was given or it was invalid, the UI culture falls back to the
			// current culture.
			if (!cultureSet)
			{
				System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;
				System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			}
		}

		void Application_Startup(object sender, StartupEventArgs e)
		{
			bool IsNewInstance;
			// The process that creates the named mutex owns it; any later instance shuts down at
			// once.
			_mutex = new Mutex(true, "SoundBoxServiceMngr", out IsNewInstance);
			if (!IsNewInstance)
			{
				Current.Shutdown();
				return;
			}

			log4net.Config.XmlConfigurator.Configure();
			if (_invalidLang != null)
				_log.Error("Language code not valid: " + _invalidLang);

			_log.InfoFormat("Args: {0}", string.Join(" ", e.Args));
			Application.Current.DispatcherUnhandledException += CurrentDispatcherUnhandledException;
		}

		static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		void CurrentDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			// Marking the exception handled lets it be logged and shown before an orderly
			// shutdown.
			e.Handled = true;

			_log.Fatal(e.Exception);

			MessageBox.Show(e.Exception.Message, "Error");
			Application.Current.Shutdown();
		}

		void Application_Exit(object sender, ExitEventArgs e)
		{
			_mutex.Dispose();
		}
	}
}

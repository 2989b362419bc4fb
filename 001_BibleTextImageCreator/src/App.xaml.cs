/*
 * Keeps the application to one running instance with a named system mutex, sets up log4net, and
 * turns any unhandled UI-thread exception into a fatal log entry, an error box and shutdown. The
 * mutex is held until the exit handler disposes it.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using log4net;

namespace BibleTextImageCreator
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Kept for the process lifetime so later launches see the name as taken.
        /// </summary>
        private Mutex _mutex;
        
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();

            bool firstInstance;
            // firstInstance is false when another process already holds this name.
            _mutex = new Mutex(true, "SoundBoxBibleTextImage", out firstInstance);
            // exit if already running
            if (!firstInstance)
            {
                Current.Shutdown();
                return;
            }

            log4net.Config.XmlConfigurator.Configure();
            _log.InfoFormat("Args: {0}", String.Join(" ", e.Args));
            Current.DispatcherUnhandledException += CurrentDispatcherUnhandledException;
        }

        private void CurrentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {

            // Marking it handled suppresses the default crash so the message box and orderly
            // shutdown run.
            e.Handled = true;
            _log.Fatal(e.Exception);
            MessageBox.Show(e.Exception.Message, "Error");
            Current.Shutdown();
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            _mutex.Dispose();
        }


    }
}

/*
 * Starts the Windows Forms application with visual styles, sends exceptions from the UI thread and
 * from other threads to the fatal log, then runs the ServiceToolUi form until it closes.
 */
using System;
using System.Windows.Forms;
using log4net;
using System.Threading;

namespace Brarivik.ServiceTool
{
    static class Program
    {
        private static ILog log = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Both handlers are attached before Application.Run so exceptions raised inside the
            // message loop reach them; a handled UI-thread exception is only logged and the form
            // keeps running.
            Application.ThreadException += UIThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.Run(new ServiceToolUi());
        }

        private static void UIThreadException(object sender, ThreadExceptionEventArgs t)
        {
            log.Fatal("Unhandeled Exception : " + t.Exception.ToString());
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;

            log.Fatal("Unhandeled Exception : " + ex.ToString());
            // Records whether the runtime will end the process after this handler returns.
            log.Fatal("Is terminating? " + e.IsTerminating.ToString());
            throw new Exception("Unhandeled Exception. See inner Exception for more information.", ex);
        }

    }
}

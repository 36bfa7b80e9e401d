/*
 * Adapts a log4net logger to the program's ILog interface. The static constructor registers a
 * factory with LogManager so that the loggers it creates wrap log4net loggers. SetupLog4Net loads
 * the log4net settings from an XML file. Every log method first stores the calling method's name
 * in a log4net logical thread context property, then forwards the message at the matching level,
 * with Trace mapped to Info.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Config;
using log4net.Util;

namespace Brarivik.Common.Logging.Log4Net
{
    public class Log4NetLogger : ILog
    {
        /// <summary>
        /// The wrapped log4net logger that receives every forwarded call.
        /// </summary>
        private readonly log4net.ILog _log4NetLogger;

        /// <summary>
        /// Runs once, before the class is first used, so the factory is installed only after
        /// something touches this class, such as a call to SetupLog4Net.
        /// </summary>
        static Log4NetLogger()
        {
            LogManager.InstantiateLoggerFunc = t => new Log4NetLogger(log4net.LogManager.GetLogger(t));
        }

        /// <summary>
        /// Returns false without configuring log4net when the file is missing; otherwise configures
        /// log4net from the file and returns true.
        /// </summary>
        public static bool SetupLog4Net(string aXmlFilename)
        {
            if (File.Exists(aXmlFilename))
            {
                XmlConfigurator.Configure(new FileInfo(aXmlFilename));
                return true;
            }
            return false;
        }

        public Log4NetLogger(log4net.ILog aLogger)
        {
            _log4NetLogger = aLogger;
        }

        private void SetCallerInformation()
        {
            // Frame 0 is this method, frame 1 the public log method and frame 2 the logger that
            // LogManager handed out, so frame 3 is the code that called the logger. Calling this
            // from anywhere but directly inside a log method records the wrong caller.
            var method = new StackTrace().GetFrame(3).GetMethod();

            // A caller Run on class App.Service gives "App.Service->Run". The property stays set
            // on the logical thread until the next log call overwrites it.
            var callerInformation = method.ReflectedType.FullName + "->" + method.Name;
            LogicalThreadContext.Properties["CallerInformation"] = callerInformation;
        }

        public void Trace(string message)
        {
            SetCallerInformation();
            // log4net's ILog has no Trace level, so both Trace overloads log at Info.
            _log4NetLogger.Info(message);
        }

        public void Trace(string message, Exception exception)
        {
            SetCallerInformation();
            _log4NetLogger.Info(message, exception);
        }

        public void Info(string message)
        {
            SetCallerInformation();
            _log4NetLogger.Info(message);
        }

        public void Info(string message, Exception exception)
        {
            SetCallerInformation();
            _log4NetLogger.Info(message, exception);
        }

        public void Debug(string message)
        {
            SetCallerInformation();
            _log4NetLogger.Debug(message);
        }

        public void Debug(string message, Exception exception)
        {
            SetCallerInformation();
            _log4NetLogger.Debug(message, exception);
        }

        public void Warn(string message)
        {
            SetCallerInformation();
            _log4NetLogger.Warn(message);
        }

        public void Warn(string message, Exception exception)
        {
            SetCallerInformation();
            _log4NetLogger.Warn(message, exception);
        }

        public void Error(string message)
        {
            SetCallerInformation();
            _log4NetLogger.Error(message);
        }

        public void Error(string message, Exception exception)
        {
            SetCallerInformation();
            _log4NetLogger.Error(message, exception);
        }

        public void Fatal(string message)
        {
            SetCallerInformation();
            _log4NetLogger.Fatal(message);
        }

        public void Fatal(string message, Exception exception)
        {
            SetCallerInformation();
            _log4NetLogger.Fatal(message, exception);
        }
    }
}

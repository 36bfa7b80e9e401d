// Stand-in for the maker's logging facade Brarivik.Common.Logging (not served by any registry):
// hands out loggers that write through whatever adapter has set InstantiateLoggerFunc.
using System;
using System.Runtime.CompilerServices;

namespace Brarivik.Common.Logging
{
    public static class LogManager
    {
        /// <summary>
        /// Set by a logging adapter; creates the adapter's logger for a type.
        /// </summary>
        public static Func<Type, ILog> InstantiateLoggerFunc { get; set; }

        /// <summary>
        /// Returns a logger for the type. It may be taken before any adapter is set up: it
        /// creates the adapter's logger at its first entry after InstantiateLoggerFunc is set,
        /// and drops entries until then.
        /// </summary>
        public static ILog GetLogger(Type type)
        {
            return new DeferredLogger(type);
        }

        /// <summary>
        /// Each method calls the adapter directly, so the adapter sees exactly one frame of this
        /// class between itself and the code that logged.
        /// </summary>
        private sealed class DeferredLogger : ILog
        {
            private readonly Type _type;
            private ILog _logger;

            public DeferredLogger(Type type)
            {
                _type = type;
            }

            private ILog Logger
            {
                get
                {
                    if (_logger == null && InstantiateLoggerFunc != null)
                        _logger = InstantiateLoggerFunc(_type);
                    return _logger ?? NullLogger;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)] public void Trace(string message) { Logger.Trace(message); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Trace(string message, Exception exception) { Logger.Trace(message, exception); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Info(string message) { Logger.Info(message); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Info(string message, Exception exception) { Logger.Info(message, exception); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Debug(string message) { Logger.Debug(message); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Debug(string message, Exception exception) { Logger.Debug(message, exception); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Warn(string message) { Logger.Warn(message); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Warn(string message, Exception exception) { Logger.Warn(message, exception); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Error(string message) { Logger.Error(message); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Error(string message, Exception exception) { Logger.Error(message, exception); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Fatal(string message) { Logger.Fatal(message); }
            [MethodImpl(MethodImplOptions.NoInlining)] public void Fatal(string message, Exception exception) { Logger.Fatal(message, exception); }
        }

        private static readonly ILog NullLogger = new SilentLogger();

        private sealed class SilentLogger : ILog
        {
            public void Trace(string message) { }
            public void Trace(string message, Exception exception) { }
            public void Info(string message) { }
            public void Info(string message, Exception exception) { }
            public void Debug(string message) { }
            public void Debug(string message, Exception exception) { }
            public void Warn(string message) { }
            public void Warn(string message, Exception exception) { }
            public void Error(string message) { }
            public void Error(string message, Exception exception) { }
            public void Fatal(string message) { }
            public void Fatal(string message, Exception exception) { }
        }
    }
}

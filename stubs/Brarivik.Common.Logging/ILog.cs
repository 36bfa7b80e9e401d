// Stand-in for the maker's logging facade Brarivik.Common.Logging (not served by any registry):
// the logger interface that an adapter such as Brarivik.Common.Logging.Log4Net implements.
using System;

namespace Brarivik.Common.Logging
{
    public interface ILog
    {
        void Trace(string message);
        void Trace(string message, Exception exception);
        void Info(string message);
        void Info(string message, Exception exception);
        void Debug(string message);
        void Debug(string message, Exception exception);
        void Warn(string message);
        void Warn(string message, Exception exception);
        void Error(string message);
        void Error(string message, Exception exception);
        void Fatal(string message);
        void Fatal(string message, Exception exception);
    }
}

using Brarivik.Common.Logging;

namespace Brarivik.CommandLine.Common
{
    /// <summary>
    /// Helper
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Logging
        /// </summary>
        private static ILog _log = LogManager.GetLogger(typeof(Helper));

        /// <summary>
        /// Lazily created without locking; the internal constructor keeps outside code using
        /// HelperInstance.
        /// </summary>
        private static Helper _singleHelperInstance;

        internal Helper()
        {
        }

        /// <summary>
        /// Gets an instance of the Helper
        /// </summary>
        public static Helper HelperInstance => _singleHelperInstance ?? (_singleHelperInstance = new Helper());
    }
}

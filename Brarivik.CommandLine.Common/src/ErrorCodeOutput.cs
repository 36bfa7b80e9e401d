using Brarivik.CommandLine.Common.OutputFormatter;

namespace Brarivik.CommandLine.Common
{
    /// <summary>
    /// Output format for an error code
    /// </summary>
    public class ErrorCodeOutput : IOutputData
    {
        /// <summary>
        /// Error message itself
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Specific additional message (unique for this error)
        /// </summary>
        public string AdditionalMessage { get; set; }
    }
}

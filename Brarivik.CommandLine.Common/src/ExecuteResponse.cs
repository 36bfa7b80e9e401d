namespace Brarivik.CommandLine.Common
{
    /// <summary>
    /// Execute response object containing an error code only
    /// </summary>
    public class ExecuteResponse
    {
        /// <summary>
        /// Error code
        /// </summary>
        public ErrorCodes.ErrorCodeKey ErrorCode { get; set; }
    }
}

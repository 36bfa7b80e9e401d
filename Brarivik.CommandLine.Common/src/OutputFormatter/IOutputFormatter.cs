namespace Brarivik.CommandLine.Common.OutputFormatter
{
    /// <summary>
    /// Interface used to handle output formatting
    /// </summary>
    interface IOutputFormatter
    {
        /// <summary>
        /// Formates the returned object using the chosen output mode.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objectToOutput"></param>
        /// <returns></returns>
        string FormatOutput<T>(T objectToOutput);
    }
}

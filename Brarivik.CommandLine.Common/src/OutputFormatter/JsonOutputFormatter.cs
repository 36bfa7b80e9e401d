/*
 * Turns any value into one JSON string with Newtonsoft.Json's default settings, so a null value
 * becomes the text null.
 */
using Newtonsoft.Json;

namespace Brarivik.CommandLine.Common.OutputFormatter
{
    /// <summary>
    /// Json output format
    /// </summary>
    class JsonOutputFormatter : IOutputFormatter
    {
        /// <inheritdoc cref="IOutputFormatter" />
        public string FormatOutput<T>(T objectToOutput)
        {
            return JsonConvert.SerializeObject(objectToOutput);
        }
    }
}

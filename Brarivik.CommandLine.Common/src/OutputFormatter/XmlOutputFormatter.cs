/*
 * Serializes the value with an XmlSerializer built for the declared type T, not the runtime type,
 * writing into a StringWriter and returning the whole XML document, declaration included.
 */
using System.IO;
using System.Xml.Serialization;

namespace Brarivik.CommandLine.Common.OutputFormatter
{
    /// <summary>
    /// XML output format
    /// </summary>
    class XmlOutputFormatter : IOutputFormatter
    {
        /// <inheritdoc cref="IOutputFormatter" />
        public string FormatOutput<T>(T objectToOutput)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            var stringWriter = new StringWriter();
            xmlSerializer.Serialize(stringWriter, objectToOutput);
            return stringWriter.ToString();
        }
    }
}

/*
 * Renders a value as tab-separated plain text for the console. An IOutputData object becomes one
 * "Name<TAB>value" line per readable string or bool property, and a collection of such objects
 * gets each of those lines prefixed with the item's zero-based index. A string is returned
 * unchanged, while null and any other kind of value give an empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Brarivik.CommandLine.Common.OutputFormatter
{
    /// <summary>
    /// Plain text output format
    /// </summary>
    class PlainOutputFormatter : IOutputFormatter
    {
        /// <inheritdoc cref="IOutputFormatter" />
        public string FormatOutput<T>(T objectToOutput)
        {
            if (objectToOutput == null)
                return string.Empty;

            // This matches on the declared type T, so the value passes through unchanged only when
            // T is string.
            if (typeof(T) == typeof(string))
                return (string)Convert.ChangeType(objectToOutput, typeof(string));

            if (objectToOutput is IOutputData)
                return FormatIOutputData(objectToOutput);

            if (objectToOutput is IEnumerable)
            {
                var output = new StringBuilder();

                var index = 0;
                // The collection must be an IEnumerable<IOutputData>, or this cast throws.
                foreach (var item in (IEnumerable<IOutputData>)objectToOutput)
                {
                    var itemString = FormatIOutputData(item);

                    // Example: item 1 rendered as "A\tx" and "B\tTrue" yields "1\tA\tx" and
                    // "1\tB\tTrue"; the empty entry after the trailing newline is dropped.
                    foreach (var line in itemString.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        output.AppendLine(index.ToString() + "\t" + line);
                    }

                    index++;
                }

                return output.ToString();
            }

            return string.Empty;
        }

        private static string FormatIOutputData(object objectToOutput)
        {
            var type = objectToOutput.GetType();
            var stringBuilder = new StringBuilder();
            // Only readable string and bool properties are printed, in reflection order; an int
            // property, for example, is skipped, and a null string prints as nothing after the
            // tab.
            var outputableProperties = type.GetProperties().Where(f => f.CanRead && (f.PropertyType == typeof(string) || f.PropertyType == typeof(bool)));

            foreach (var info in outputableProperties)
            {
                stringBuilder.AppendLine(info.Name + "\t" + info.GetValue(objectToOutput));
            }

            return stringBuilder.ToString();
        }

        private static StringBuilder FormatOrderedDictionary(OrderedDictionary orderedDictionary)
        {
            var stringBuilder = new StringBuilder();

            var enumerator = orderedDictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Key != null)
                {
                    stringBuilder.AppendLine(enumerator.Key + "\t" + enumerator.Value);
                }
            }

            return stringBuilder;
        }
    }
}

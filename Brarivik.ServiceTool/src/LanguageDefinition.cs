/*
 * Pairs an image with a culture that defaults to en-US, and uses the culture's name (for example
 * "en-US") as the identifier.
 */
using System.Drawing;
using System.Globalization;

namespace Brarivik.ServiceTool
{
    internal class LanguageDefinition
    {
        public string Id { get { return CultureInfo.Name; } }
        public Image Image { get; set; }
        public CultureInfo CultureInfo { get; set; } = CultureInfo.GetCultureInfo("en-US");
    }
}

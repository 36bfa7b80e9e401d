/*
 * Tests language switching through the main window's language menu, and the German texts of the
 * parameter grid. Choose finds the menu item whose LanguageDefinition Tag has the culture Id,
 * clicks it and returns that definition. The theory checks each of seven cultures: the choice is
 * saved to settings, the flag image is shown, the UI culture is set, and the search button, MAC
 * column, window title and message box captions are translated. Each changed culture is set back
 * afterwards, because both the saved setting and the thread culture outlive the test.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Brarivik.EthernetIpTool.EipPropertyGrid;
using Brarivik.ServiceTool;
using Xunit;
using Settings = Brarivik.ServiceTool.Properties.Settings;

namespace Brarivik.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// No search is made in these tests; the harness still needs a devices file to write.
        /// </summary>
        private const string Devices = @"[{ ""mac"": ""00:07:46:10:00:01"", ""ip"": ""127.0.0.11"", ""mode"": 500, ""protocols"": [ ""IBTP"" ] }]";

        /// <summary>Chooses the language as its item of the language menu does.</summary>
        private static LanguageDefinition Choose(ServiceToolHarness h, string culture)
        {
            // Every item's Tag must be a LanguageDefinition, or the cast throws. Single throws if
            // no item, or more than one, has the culture.
            ToolStripItem item = h.Form.ButtonLanguage.DropDownItems.Cast<ToolStripItem>()
                .Single(i => ((LanguageDefinition)i.Tag).Id == culture);
            item.PerformClick();
            return (LanguageDefinition)item.Tag;
        }

        [Theory]
        [InlineData("en-US", "Search (F5)", "MAC address", "Service Tool")]
        [InlineData("zh-CN", "搜索 (F5)", "MAC 地址", "服务工具")]
        [InlineData("de-DE", "Suchen (F5)", "MAC-Adresse", "Service-Tool")]
        [InlineData("es-ES", "Buscar (F5)", "Dirección MAC", "Herramienta de servicio")]
        [InlineData("fr-FR", "Rechercher (F5)", "Adresse MAC", "Outil de service")]
        [InlineData("it-IT", "Cerca (F5)", "Indirizzo MAC", "Strumento di servizio")]
        [InlineData("pt-PT", "Procurar (F5)", "Endereço MAC", "Ferramenta de serviço")]
        public void ChoosingALanguageSavesItShowsItsFlagAndItsOwnTexts(string culture, string search, string macColumn, string title)
        {
            using (var h = new ServiceToolHarness(Devices))
            {
                try
                {
                    LanguageDefinition language = Choose(h, culture);
                    // Reload rereads the stored settings, so the check proves that the choice was
                    // saved and not only held in memory.
                    Settings.Default.Reload();
                    Assert.Equal(culture, Settings.Default.LanguageId);
                    // The button shows the very image object of the chosen definition, not a copy.
                    Assert.Same(language.Image, h.Form.ButtonLanguage.Image);
                    Assert.Equal(culture, Thread.CurrentThread.CurrentUICulture.Name);
                    Assert.Equal(search, h.Form.ButtonSearch.Text);
                    // Column 1 holds the MAC address; column 0 is not it.
                    Assert.Equal(macColumn, h.Form._listView.Columns.Cast<ColumnHeader>().ElementAt(1).Text);
                    Assert.StartsWith(title + " - ", h.Form.Text);
                    // Message boxes take the title of the chosen language too.
                    h.Call("ShowMessageBox", "x", MessageBoxIcon.Information);
                    // The harness records the caption first and then the control texts, joined by
                    // spaces, so the newest entry starts with the translated title.
                    Assert.StartsWith(title + " ", h.DialogTexts.Last());
                }
                finally
                {
                    // Switching back to en-US restores both the saved setting and the thread's UI
                    // culture for later tests.
                    Choose(h, "en-US");
                }
            }
        }

        [Fact]
        public void ParameterGridShowsGermanTextsUnderAGermanCulture()
        {
            // The thread culture is saved here and restored in finally, so the German culture
            // can't leak into other tests on this thread.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                using (var grid = new EipPropertyGrid())
                {
                    grid.SetLanguage("de");
                    // The Read-all button is private and is reached by reflection.
                    var read = (ToolStripButton)typeof(EipPropertyGrid).GetField("toolStripButton_ReadAll",
                        BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
                    Assert.Equal("Lesen", read.Text);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}

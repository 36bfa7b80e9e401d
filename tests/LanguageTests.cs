using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Brarivik.ServiceTool;
using Xunit;
using Settings = Brarivik.ServiceTool.Properties.Settings;

namespace Brarivik.Tests
{
    public class LanguageTests
    {
        private const string Devices = @"[{ ""mac"": ""00:07:46:10:00:01"", ""ip"": ""127.0.0.11"", ""mode"": 500, ""protocols"": [ ""IBTP"" ] }]";

        /// <summary>Chooses the language as its item of the language menu does.</summary>
        private static LanguageDefinition Choose(ServiceToolHarness h, string culture)
        {
            ToolStripItem item = h.Form.ButtonLanguage.DropDownItems.Cast<ToolStripItem>()
                .Single(i => ((LanguageDefinition)i.Tag).Id == culture);
            item.PerformClick();
            return (LanguageDefinition)item.Tag;
        }

        [Fact]
        public void ChoosingALanguageSavesItShowsItsFlagAndRelabelsTheWindow()
        {
            using (var h = new ServiceToolHarness(Devices))
            {
                try
                {
                    LanguageDefinition german = Choose(h, "de-DE");
                    Settings.Default.Reload();
                    Assert.Equal("de-DE", Settings.Default.LanguageId);
                    Assert.Same(german.Image, h.Form.ButtonLanguage.Image);
                    Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                    Assert.Equal(Strings.IdSearch + " (F5)", h.Form.ButtonSearch.Text);
                    Assert.Equal(Strings.IdMacAddress, h.Form._listView.Columns.Cast<ColumnHeader>().ElementAt(1).Text);
                }
                finally
                {
                    Choose(h, "en-US");
                }
            }
        }
    }
}

/*
 * Tests the main window's start state and settings, then IpatHelpers. Each window test saves the
 * settings it touches and writes them back in finally, because Settings.Default is stored beyond a
 * single test. The helper tests cover address-mode names, DCP device name rules with their length
 * limits, network configuration checks against a device count, and reading address rows from a CSV
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Brarivik.ServiceTool;
using Xunit;
using Settings = Brarivik.ServiceTool.Properties.Settings;

namespace Brarivik.Tests
{
    public class ServiceToolMainWindowTests
    {
        [Fact]
        public void MainWindowStartsWithSearchOnlyAndSavesTheSettingsOnClose()
        {
            bool overrideBefore = Settings.Default.OverrideExistingArgeePrograms;
            // The window is built directly, without the harness, so no devices file is set and no
            // dialog is answered.
            var form = new ServiceToolUi();
            try
            {
                form.Show();
                // DoEvents lets the window finish showing before its state is checked.
                Application.DoEvents();

                Assert.StartsWith(Strings.IdApplicationName + " - " + Strings.IdApplicationVersion, form.Text);
                Assert.True(form.ButtonSearch.Enabled);
                // With an empty list, only Search is enabled among these controls.
                Assert.False(form.toolStripMenu.Items["ButtonEdit"].Enabled);
                Assert.False(form.ButtonWink.Enabled);
                Assert.False(form.toolStripButton_ViewMode.Enabled);
                // Seven languages, matching the cultures of LanguageTests.
                Assert.Equal(7, form.ButtonLanguage.DropDownItems.Count);
                Assert.Empty(form._listView.Items);
                Assert.Equal(Strings.IdPressSearchButtonToDetectDevices, form.ToolStripStatusLabel_Status.Text);

                // Changed in memory only; closing the window must write it.
                form.OverrideExistingArgeePrograms = !overrideBefore;
                form.Close();
                // Reload reads the stored value, so the assertion proves that Close saved the
                // changed setting.
                Settings.Default.Reload();
                Assert.Equal(!overrideBefore, Settings.Default.OverrideExistingArgeePrograms);
            }
            finally
            {
                form.Dispose();
                Settings.Default.OverrideExistingArgeePrograms = overrideBefore;
                Settings.Default.Save();
            }
        }

        [Fact]
        public void StartUpSwitchesAreSavedAndAutoSearchSearchesAtStart()
        {
            // Both start-up settings are saved and restored in finally.
            var (autoScanBefore, checkWinPcapBefore) = (Settings.Default.AutoScanAfterStartup, Settings.Default.CheckWinPcap);
            const string Devices = @"[{ ""mac"": ""00:07:46:30:00:51"", ""ip"": ""127.0.0.51"", ""mode"": 500, ""protocols"": [ ""IBTP"" ] }]";
            try
            {
                Settings.Default.AutoScanAfterStartup = false;
                Settings.Default.CheckWinPcap = 0;
                // Both start switched off and saved, so the first window neither searches at start
                // nor shows a row.
                Settings.Default.Save();
                using (var harness = new ServiceToolHarness(Devices))
                {
                    Assert.Empty(harness.Rows());
                    harness.Get<ToolStripMenuItem>("toolStripMenuItem_AutoScan").PerformClick();
                    // Each click toggles its setting and saves it; CheckWinPcap is stored as the
                    // number 1.
                    harness.Get<ToolStripMenuItem>("checkWinPcapOnStartToolStripMenuItem").PerformClick();
                    Settings.Default.Reload();
                    Assert.True(Settings.Default.AutoScanAfterStartup);
                    Assert.Equal(1, Settings.Default.CheckWinPcap);
                }
                // The second window reads AutoScanAfterStartup as true and searches without a
                // click.
                using (var harness = new ServiceToolHarness(Devices))
                {
                    ServiceToolHarness.WaitFor(() => harness.Rows().Count == 1);
                    // The scan is allowed to end before Dispose closes the window.
                    ServiceToolHarness.WaitFor(() => !harness.Get<bool>("_isScanning"), 15000);
                }
            }
            finally
            {
                Settings.Default.AutoScanAfterStartup = autoScanBefore;
                Settings.Default.CheckWinPcap = checkWinPcapBefore;
                Settings.Default.Save();
            }
        }
    }

    public class IpatHelpersTests
    {
        private readonly IpatHelpers _helpers = IpatHelpers.HelpersInstance;

        [Fact]
        public void AddrModeStringNamesTheModesAndRotaryPositions()
        {
            // Null and 255 give an empty text. 254 gives the literal "ROTARY", and 0, 300 and 600
            // give their resource names.
            Assert.Equal("", _helpers.AddrModeString(null));
            Assert.Equal(Strings.IdRestore, _helpers.AddrModeString(0));
            Assert.Equal(Strings.IdBootP, _helpers.AddrModeString(300));
            Assert.Equal(Strings.IdPgmDhcp, _helpers.AddrModeString(600));
            Assert.Equal("ROTARY", _helpers.AddrModeString(254));
            Assert.Equal("", _helpers.AddrModeString(255));
        }

        [Theory]
        [InlineData("station-one.hall-2", null)]
        [InlineData("Station", nameof(Strings.IdOnlyCharactersAZ09AndAreAllowed))]
        [InlineData("-station", nameof(Strings.IdAtTheBeginningIsNotAllowed))]
        [InlineData("station.", nameof(Strings.IdAtTheEndIsNotAllowed))]
        [InlineData("a..b", nameof(Strings.IdEnterAnotherCharacterBeforeAndAfter))]
        [InlineData("1station", nameof(Strings.IdNumbersAtTheBeginningAreNotAllowed))]
        [InlineData("port-123-45678.hall", nameof(Strings.IdPortXyzWithXYZ09IsNotAllowed))]
        public void DcpNameCheckReportsEachBrokenRule(string name, string expectedId)
        {
            // Returns whether the name is valid and fills messages with the rules it breaks.
            bool isValid = _helpers.DcpNameCheck(name, out List<string> messages);

            Assert.Equal(expectedId == null, isValid);
            if (expectedId != null)
            {
                // The general message always comes first. nameof supplies the resource key, which
                // ResourceManager turns into the current culture's text.
                Assert.Equal(Strings.IdDeviceNameIsNoValidDnsName, messages[0]);
                Assert.Contains(messages, x => x.Contains(Strings.ResourceManager.GetString(expectedId)));
            }
        }

        [Fact]
        public void DcpNameCheckLimitsLengthsAndAddressLikeNames()
        {
            // A name shaped like an address with a number above 255 is refused.
            Assert.Contains(Strings.IdTheFormatXXXXWithX0999IsNotAllowed, Check("192.168.1.999"));
            // One label of 64 characters exceeds the limit of 63.
            Assert.Contains(Strings.IdMax63CharactersWithoutAreAllowed, Check(new string('a', 64)));
            // The same limit holds for the label after a dot.
            Assert.Contains(Strings.IdMax63CharactersAllowedBetweenTwo + " '.'", Check("a." + new string('a', 64)));
            // Four labels of 60 plus three dots make 243 characters, which is over 240.
            Assert.Contains(Strings.IdTheMaxNumberOfCharactersIs240, Check(string.Join(".", new string('a', 60), new string('b', 60), new string('c', 60), new string('d', 60))));
            // 63 + 63 + 63 + 48 + 3 dots is exactly 240, which is allowed, so the limit includes
            // 240.
            Assert.Empty(Check(string.Join(".", new string('a', 63), new string('b', 63), new string('c', 63), new string('d', 48))));
        }

        private List<string> Check(string name)
        {
            _helpers.DcpNameCheck(name, out List<string> messages);
            return messages;
        }

        [Theory]
        [InlineData("127.0.0.11", "255.0.0.0", "0.0.0.0", 1, null)]
        [InlineData("192.168.1.10", "255.255.255.0", "192.168.1.1", 5, null)]
        [InlineData("192.168.1", "255.255.255.0", "0.0.0.0", 1, nameof(Strings.IdWrongFormat))]
        [InlineData("192.168.1.10", "255.0.255.0", "0.0.0.0", 1, nameof(Strings.IdWrongFormat))]
        [InlineData("224.0.0.10", "255.255.255.0", "0.0.0.0", 1, nameof(Strings.Id224To255NotPossibleForFirstSegment))]
        [InlineData("192.168.1.0", "255.255.255.0", "0.0.0.0", 1, nameof(Strings.Id0NotPossibleForLastSegment))]
        [InlineData("192.168.1.250", "255.255.255.0", "0.0.0.0", 10, nameof(Strings.Id255NotPossibleForLastSegment))]
        [InlineData("192.168.1.1", "255.255.255.0", "192.168.1.3", 3, nameof(Strings.IdHasToBeDifferentTo))]
        [InlineData("192.168.1.10", "255.255.255.0", "192.168.2.1", 1, nameof(Strings.IdIpAddressNotInGatewayRange))]
        public void IsNetworkConfigurationOkChecksAddressesOfAllDevices(string ip, string mask, string gateway, int devices, string expectedId)
        {
            string message = "";

            // The device count changes the result. From .250, ten devices pass .255; from .1,
            // three devices reach the gateway at .3.
            bool isOk = _helpers.IsNetworkConfigurationOk(ip, mask, gateway, devices, ref message);

            Assert.Equal(expectedId == null, isOk);
            Assert.Contains(expectedId == null ? "" : Strings.ResourceManager.GetString(expectedId), message);
            // The message stays empty exactly when the configuration is accepted. For accepted
            // rows, the Contains check with "" always holds.
            Assert.Equal(expectedId == null, message == "");
        }

        [Fact]
        public void CsvReaderSkipsHeaderAndEmptyLinesAndRefusesShortLines()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "MAC;IP;Mask;Gateway\n00:07:46:10:00:01; 127.0.0.21;255.0.0.0;0.0.0.0\n\n00-07-46-10-00-02,127.0.0.22,255.0.0.0,127.0.0.1\n");
                var table = _helpers.GetDataTableFromCsvFile(file);
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal(new object[] { "00:07:46:10:00:01", "127.0.0.21", "255.0.0.0", "0.0.0.0" }, table.Rows[0].ItemArray);
                Assert.Equal("127.0.0.1", table.Rows[1][3]);

                File.WriteAllText(file, "00:07:46:10:00:01;127.0.0.21;255.0.0.0\n");
                // A line with three fields throws FormatException.
                Assert.Throws<FormatException>(() => _helpers.GetDataTableFromCsvFile(file));
            }
            finally
            {
                // The temporary file is deleted even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}

using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brarivik.ServiceTool;
using Xunit;
using Settings = Brarivik.ServiceTool.Properties.Settings;

namespace Brarivik.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// Substring(15) keeps the characters after the fifth colon. For example,
        /// "00:07:46:30:00:02" gives type "T-02". Text in more is written after the protocols
        /// array, so it can repeat a key such as version.
        /// </summary>
        private static string Device(string mac, string ip, string protocols, string more = "") =>
            "{ \"mac\": \"" + mac + "\", \"ip\": \"" + ip + "\", \"type\": \"T-" + mac.Substring(15) + "\", \"version\": \"3.5.0.0\", \"mode\": 500, \"protocols\": [ " + protocols + " ]" + more + " }";

        [Fact]
        public void SearchListsExactlyTheDevicesOfTheFileWithTheirCells()
        {
            string json = "[" + string.Join(",",
                Device("00:07:46:30:00:01", "127.0.0.31", "\"IBTP\", \"DCP\"", ", \"name\": \"station-a\", \"argee\": { \"present\": true, \"running\": true, \"locked\": true, \"title\": \"Mixer\", \"kernelVersion\": \"3.2.0.0\", \"program\": \"p\" }"),
                Device("00:07:46:30:00:02", "127.0.0.32", "\"IBTP\", \"MTXP\"", ", \"typeOverMtxpOnly\": true, \"version\": \"1.2.0.0\""),
                Device("00:07:46:30:00:03", "127.0.0.33", "\"IBTP\", \"BEEP\"", ", \"beep\": { \"master\": true, \"slaves\": [ \"00:07:46:30:00:04\" ] }"),
                Device("00:07:46:30:00:04", "127.0.0.34", "\"IBTP\", \"BEEP\"")) + "]";
            using (var harness = new ServiceToolHarness(json))
            {
                harness.Search();

                // Rows are keyed by cell 1, the MAC. ToDictionary throws on a duplicate key, so
                // each device must be listed exactly once.
                var rows = harness.Rows().ToDictionary(r => r[1]);
                // The MACs are sorted because this test doesn't fix the order of the list.
                Assert.Equal(new[] { "00:07:46:30:00:01", "00:07:46:30:00:02", "00:07:46:30:00:03", "00:07:46:30:00:04" }, rows.Keys.OrderBy(x => x));
                // Skip(1) drops cell 0. Cells 1 to 13 of the ARGEE device run through MAC, name,
                // IP, mask and gateway, mode, type, version, a further address, ARGEE state,
                // kernel version, an empty cell and the protocols.
                Assert.Equal(new[] { "00:07:46:30:00:01", "station-a", "127.0.0.31", "255.0.0.0", "0.0.0.0", Strings.IdPgm + ", " + Strings.IdArgeeRunningMarker, "T-01", "3.5.0.0", "127.0.0.1",
                    Strings.IdRunning + ": Mixer, " + Strings.IdLocked, "3.2.0.0", "", Strings.IdDcp + ", " + Strings.IdService }, rows["00:07:46:30:00:01"].Skip(1));
                // The IBTP answer lacks type and version; MTXP brings them.
                Assert.Equal(new[] { "T-02", "1.2.0.0" }, rows["00:07:46:30:00:02"].Skip(7).Take(2));
                // Device 03 is a BEEP master, and its cell names itself by IP.
                Assert.Equal(Strings.IdBeepMasterAbbreviation + ": 127.0.0.33", rows["00:07:46:30:00:03"][12]);
                Assert.Equal(Strings.IdBeepMasterAbbreviation + ": 127.0.0.33, " + Strings.IdBeepSlaveAbbreviation + ": 00", rows["00:07:46:30:00:04"][12]);
                // Simple view: the content fits its column, the ARGEE (business logic) column is hidden.
                Assert.True(harness.Form._listView.Columns[1].Width > 100);
                // Column 10 holds the ARGEE state of row 00:07:46:30:00:01. Width 0 is how a
                // hidden column shows.
                Assert.Equal(0, harness.Form._listView.Columns[10].Width);

                // Shift+F5 empties the list.
                harness.Form.IpAddressToolUiKeyDown(new KeyEventArgs(Keys.F5 | Keys.Shift));
                Assert.Empty(harness.Rows());
            }
        }

        [Fact]
        public void TwoDevicesWithOneIpAreMarkedAsConflict()
        {
            string json = "[" + string.Join(",", Device("00:07:46:30:00:11", "127.0.0.41", "\"IBTP\""),
                Device("00:07:46:30:00:12", "127.0.0.41", "\"IBTP\""), Device("00:07:46:30:00:13", "127.0.0.42", "\"IBTP\"")) + "]";
            using (var harness = new ServiceToolHarness(json))
            {
                harness.Search();

                // Sub-item 3 is the IP cell, keyed by the MAC in sub-item 1.
                var ipCells = harness.Form._listView.Items.Cast<ListViewItem>().ToDictionary(i => i.SubItems[1].Text, i => i.SubItems[3]);
                Assert.Equal(Color.OrangeRed, ipCells["00:07:46:30:00:11"].BackColor);
                Assert.Equal(Color.OrangeRed, ipCells["00:07:46:30:00:12"].BackColor);
                // The cell's Tag holds the conflict text.
                Assert.Equal(Strings.IdConflictedIpAddressesMultipleDevicesHaveTheSameAddress, ipCells["00:07:46:30:00:12"].Tag);
                Assert.Equal(Color.White, ipCells["00:07:46:30:00:13"].BackColor);
            }
        }

        [Fact]
        public void EscStopsARunningSearchAndTheListKeepsWhatWasFound()
        {
            using (var harness = new ServiceToolHarness("[" + Device("00:07:46:30:00:14", "127.0.0.44", "\"IBTP\"") + "]"))
            {
                // The button is clicked directly instead of calling Search, because Search waits
                // for the scan to end and Escape must arrive while it runs.
                harness.Form.ButtonSearch.PerformClick();
                ServiceToolHarness.WaitFor(() => harness.Rows().Count == 1, 2000);
                // The one device is already listed while the scan goes on.
                Assert.True(harness.Get<bool>("_isScanning"));

                // Escape ends the scan and stops its timer; the row already found stays in the
                // list.
                harness.Form.IpAddressToolUiKeyDown(new KeyEventArgs(Keys.Escape));

                Assert.False(harness.Get<bool>("_isScanning"));
                Assert.False(harness.Form.TimerScan.Enabled);
                Assert.Equal("127.0.0.44", harness.Rows().Single()[3]);
            }
        }

        [Fact]
        public void DoubleClickOnTheIpOfADeviceThatMissesThePingOrHasAConflictOpensNoPage()
        {
            // A ping to the loopback broadcast address is refused on this machine.
            string json = "[" + string.Join(",", Device("00:07:46:30:00:15", "127.255.255.255", "\"IBTP\""),
                Device("00:07:46:30:00:16", "127.0.0.45", "\"IBTP\""), Device("00:07:46:30:00:17", "127.0.0.45", "\"IBTP\"")) + "]";
            using (var harness = new ServiceToolHarness(json))
            {
                harness.Search();
                foreach (string mac in new[] { "00:07:46:30:00:15", "00:07:46:30:00:16" })
                {
                    harness.Select(mac);
                    Rectangle ipCell = harness.Form._listView.SelectedItems[0].SubItems[3].Bounds;
                    // Clicking the middle of the IP cell makes it the clicked cell that the
                    // double-click then acts on.
                    harness.Form.LvMouseClick(new MouseEventArgs(MouseButtons.Left, 1, ipCell.X + ipCell.Width / 2, ipCell.Y + ipCell.Height / 2, 0));
                    harness.Form.ListViewDoubleClick();
                }

                // One dialog per double-click, in loop order: the ping failure first, then the
                // conflict.
                Assert.Equal(2, harness.DialogTexts.Count);
                Assert.Contains(Strings.IdIsTheListedDeviceInTheCorrectSubnet, harness.DialogTexts[0]);
                Assert.Contains(Strings.IdTheWebsiteOfTheDeviceCannotBeOpenedCurrentDeviceHasAnIpConflict, harness.DialogTexts[1]);
            }
        }

        [Fact]
        public void DevicesThatAnswerNoEnabledProtocolAreNotListed()
        {
            string json = "[" + string.Join(",", Device("00:07:46:30:00:21", "127.0.0.51", "\"IBTP\", \"DCP\""),
                Device("00:07:46:30:00:22", "127.0.0.52", "\"DCP\""), Device("00:07:46:30:00:23", "127.0.0.53", "\"DHCP\"")) + "]";
            using (var harness = new ServiceToolHarness(json))
            {
                // Ctrl+Alt+F shows the Features menu, whose DCP switch is then turned off.
                Assert.False(harness.Get<ToolStripDropDownButton>("toolStripDropDownButton_Features").Visible);
                harness.Form.IpAddressToolUiKeyDown(new KeyEventArgs(Keys.F | Keys.Control | Keys.Alt));
                Assert.True(harness.Get<ToolStripDropDownButton>("toolStripDropDownButton_Features").Visible);
                // Index 1 turns DCP off.
                harness.Get<ToolStripComboBox>("toolStripComboBox_DcpOnOff").SelectedIndex = 1;

                harness.Search();

                // Device 22 answers only DCP, which is now off, and device 23 only DHCP. That
                // leaves device 21, which answers IBTP.
                Assert.Equal(new[] { "00:07:46:30:00:21" }, harness.Rows().Select(r => r[1]));
                // Cell 13 of device 21 then names only the service entry, without DCP.
                Assert.Equal(Strings.IdService, harness.Rows()[0][13]);
            }
        }

        [Fact]
        public void ColumnClickSortsIpAddressesByValueBothWays()
        {
            string json = "[" + string.Join(",", Device("00:07:46:30:00:31", "127.0.0.100", "\"IBTP\""),
                Device("00:07:46:30:00:32", "127.0.0.9", "\"IBTP\""), Device("00:07:46:30:00:33", "127.0.0.10", "\"IBTP\"")) + "]";
            using (var harness = new ServiceToolHarness(json))
            {
                harness.Search();

                harness.Form.LvColumnClick(new ColumnClickEventArgs(3));
                Assert.Equal(new[] { "127.0.0.9", "127.0.0.10", "127.0.0.100" }, harness.Rows().Select(r => r[3]));
                // A second click on the same column reverses the order.
                harness.Form.LvColumnClick(new ColumnClickEventArgs(3));
                Assert.Equal(new[] { "127.0.0.100", "127.0.0.10", "127.0.0.9" }, harness.Rows().Select(r => r[3]));
                // Values of different digit counts: 9 against 2130706433.
                var sorter = new ListViewColumnSorter { Order = SortOrder.Ascending };
                Assert.True(sorter.Compare(new ListViewItem("0.0.0.9"), new ListViewItem("127.0.0.1")) < 0);
            }
        }

        [Fact]
        public void HidingAColumnInTheColumnsMenuIsSaved()
        {
            // HiddenColumns is saved and written back in finally, because the test saves the
            // settings.
            string hiddenBefore = Settings.Default.HiddenColumns;
            try
            {
                // Starts with no hidden columns, so the gateway column is visible before the first
                // click.
                Settings.Default.HiddenColumns = "";
                using (var harness = new ServiceToolHarness("[]"))
                {
                    var columns = harness.Get<ToolStripDropDownButton>("toolStripMenuItem_Columns");
                    var gateway = columns.DropDownItems.Cast<ToolStripMenuItem>().Single(i => i.Text == Strings.IdGateway);

                    // One click hides column 5, the gateway, and saves at once; Reload proves that
                    // it was stored.
                    gateway.PerformClick();
                    Assert.Equal(0, harness.Form._listView.Columns[5].Width);
                    Settings.Default.Reload();
                    // The setting is a comma-separated list of column indices.
                    Assert.Contains("5", Settings.Default.HiddenColumns.Split(','));

                    // A second click shows the column again, at a width of at least 50, and
                    // removes its index.
                    gateway.PerformClick();
                    Assert.True(harness.Form._listView.Columns[5].Width >= 50);
                    Settings.Default.Reload();
                    Assert.DoesNotContain("5", Settings.Default.HiddenColumns.Split(','));
                }
            }
            finally
            {
                Settings.Default.HiddenColumns = hiddenBefore;
                Settings.Default.Save();
            }
        }
    }
}

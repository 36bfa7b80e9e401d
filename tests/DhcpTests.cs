/*
 * Tests of the service tool's DHCP server on a simulated network with two DHCP clients and one
 * device that acts as a further DHCP server. StartServer clicks the DHCP button, confirms the DHCP
 * form with its preselected adapter and waits until the grid lists the two clients. The tests then
 * assign addresses through the edit form or an imported list. Took checks both sides of an
 * assignment: the simulated device holds the IP and some grid row shows it.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brarivik.Protocols.Dhcp.Server;
using Brarivik.ServiceTool;
using Xunit;

namespace Brarivik.Tests
{
    public class DhcpTests
    {
        private const string Devices = @"[
  { ""mac"": ""00:07:46:10:00:03"", ""ip"": ""127.0.0.13"", ""mode"": 400, ""protocols"": [ ""DHCP"" ] },
  { ""mac"": ""00:07:46:10:00:08"", ""ip"": ""127.0.0.18"", ""mode"": 400, ""protocols"": [ ""DHCP"" ] },
  { ""mac"": ""02:00:00:30:00:01"", ""ip"": ""127.0.0.20"", ""protocols"": [ ], ""dhcpServer"": true }
]";

        /// <summary>Starts the server as the DHCP button does, on the adapter the DHCP form offers first.</summary>
        private static ServiceToolHarness StartServer()
        {
            // The null-conditional call leaves every dialog other than DhcpForm untouched.
            var h = new ServiceToolHarness(Devices) { OnDialog = f => (f as DhcpForm)?.Button_WriteToDevice.PerformClick() };
            h.Form.Button_DHCP.PerformClick();
            // The two rows are the mode-400 clients; the device flagged as a DHCP server is not
            // among them.
            ServiceToolHarness.WaitFor(() => h.Rows().Count == 2);
            return h;
        }

        private static bool Took(ServiceToolHarness h, string mac, string ip) => h.Device(mac).Ip == ip && h.Rows().Any(r => r.Contains(ip));

        [Fact]
        public void DhcpButtonStartsTheServerListsItsClientsAndStopsIt()
        {
            using (var h = StartServer())
            {
                // The first dialog is the DHCP form, which contains the adapter text but no
                // network reset entry.
                Assert.Contains(Strings.IdAdapter, h.DialogTexts[0]);
                Assert.DoesNotContain(Strings.IdNetworkReset, h.DialogTexts[0]);
                Assert.Contains(h.DialogTexts, t => t.Contains(Strings.IdWarningThereSeemsToBeAnotherDhcpServerInTheNetwork));
                Assert.All(h.Rows(), r => Assert.Contains("DHCP", r));
                Assert.Equal(Strings.IdStopDhcpMenu, h.Form.Button_DHCP.Text);

                // A second click stops the server and puts back the start text.
                h.Form.Button_DHCP.PerformClick();
                Assert.False(h.Get<DhcpServer>("_dhcpServer").IsDhcpServerRunning);
                Assert.Equal(Strings.IdStartDhcpMenu, h.Form.Button_DHCP.Text);
            }
        }

        [Fact]
        public void WriteWithoutAnAdapterKeepsTheFormOpenWithItsMessage()
        {
            using (var h = new ServiceToolHarness(Devices))
            {
                var result = DialogResult.OK;
                string status = null;
                h.OnDialog = f =>
                {
                    var dhcp = (DhcpForm)f;
                    // No adapter is selected and the typed name matches none, so Write refuses to
                    // close the form.
                    dhcp.ComboBox_Adapter.SelectedIndex = -1;
                    dhcp.ComboBox_Adapter.Text = "eth9";
                    dhcp.Button_WriteToDevice.PerformClick();
                    result = dhcp.DialogResult;
                    status = dhcp.StatusBar.Items["ToolStripStatusLabel_Info"].Text;
                    // Write left DialogResult at None, so setting Cancel is what closes the form.
                    dhcp.DialogResult = DialogResult.Cancel;
                };
                h.Form.Button_DHCP.PerformClick();

                Assert.Equal(DialogResult.None, result);
                Assert.Equal(Strings.IdSelectNetworkAdapter, status);
                // The server never started, so the button keeps its start text.
                Assert.Equal(Strings.IdStartDhcpMenu, h.Form.Button_DHCP.Text);
            }
        }

        [Fact]
        public void ChangeOnADhcpDeviceAssignsItsAddressThroughTheServer()
        {
            using (var h = StartServer())
            {
                h.Select("00:07:46:10:00:03");
                h.OnDialog = f =>
                {
                    if (f is EditForm edit)
                    {
                        edit.TextBox_Ip.Text = "127.0.0.23";
                        edit.Button_Write.PerformClick();
                    }
                };
                // For a DHCP device, the Edit item assigns the address through the running server;
                // WaitFor polls until the client holds it.
                h.Form.toolStripMenu.Items["ButtonEdit"].PerformClick();
                ServiceToolHarness.WaitFor(() => Took(h, "00:07:46:10:00:03", "127.0.0.23"));
            }
        }

        [Fact]
        public void ListImportAssignsEachRow()
        {
            using (var h = StartServer())
            {
                string list = Path.GetTempFileName();
                // Rows are semicolon-separated MAC, IP, subnet mask and gateway. The second MAC is
                // written without colons and still matches its device.
                File.WriteAllText(list, "MAC;IP;Subnetmask;Gateway\n00:07:46:10:00:03;127.0.0.33;255.0.0.0;127.0.0.1\n000746100008;127.0.0.38;255.0.0.0;127.0.0.1\n");
                h.Call("ImportDhcpServerList", list);
                ServiceToolHarness.WaitFor(() => Took(h, "00:07:46:10:00:03", "127.0.0.33") && Took(h, "00:07:46:10:00:08", "127.0.0.38"));
                // The gateway from the row is applied along with the IP.
                Assert.Equal("127.0.0.1", h.Device("00:07:46:10:00:08").Gateway);
                File.Delete(list);
            }
        }

        [Fact]
        public void ABrokenRowStopsTheServerAndDropsTheEarlierRows()
        {
            using (var h = StartServer())
            {
                string list = Path.GetTempFileName();
                // The second row has an octet of 300, so the import fails as a whole.
                File.WriteAllText(list, "00:07:46:10:00:03;127.0.0.33;255.0.0.0;127.0.0.1\n00:07:46:10:00:08;127.0.0.300;255.0.0.0;127.0.0.1\n");
                h.Call("ImportDhcpServerList", list);
                Assert.Contains(h.DialogTexts, t => t.Contains("Failed to import assignment list for DHCP server"));
                Assert.False(h.Get<DhcpServer>("_dhcpServer").IsDhcpServerRunning);
                // After pumping, the first client still has its old address, so the valid first
                // row was never applied.
                ServiceToolHarness.Pump(1200);
                Assert.Equal("127.0.0.13", h.Device("00:07:46:10:00:03").Ip);
                // The tool knows the server stopped: the next click opens the DHCP form again.
                Assert.Equal(Strings.IdStartDhcpMenu, h.Form.Button_DHCP.Text);
                h.Form.Button_DHCP.PerformClick();
                // Two dialog texts contain the adapter label: the first start and this new click.
                Assert.Equal(2, h.DialogTexts.Count(t => t.Contains(Strings.IdAdapter)));
                File.Delete(list);
            }
        }
    }
}

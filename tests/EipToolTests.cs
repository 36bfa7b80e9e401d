/*
 * Tests of the EtherNet/IP tool form and its property grid against simulated devices from
 * DevicesJson: two devices with EIP parameters and one with IBTP only. WithDevicesFile writes that
 * JSON to a temporary file and points DEVICES_FILE at it while the test runs, then restores the
 * old value and deletes the file. OpenTool shows the tool for a list of IPs and pumps messages.
 * The helpers reach the grid's private fields and its toolbar handler by reflection, and Rows
 * reads the grid's properties in display order. The last test checks the service tool's
 * port-configuration entry through the harness.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Brarivik.DeviceStandIn;
using Brarivik.EthernetIpTool.EipPropertyGrid;
using Brarivik.Protocols.EthernetIp;
using Brarivik.ServiceTool;
using PropertyGridEx;
using Xunit;
using Zenleto.EthernetIpTool;

namespace Brarivik.Tests
{
    public class EipToolTests
    {
        /// <summary>
        /// Keys are parameter name and instance. As the tests read them, configurationcontrol 0
        /// shows as "Stored configuration", 1 as "BOOTP", and "DHCP" is stored as 2.
        /// </summary>
        private const string DevicesJson = @"[
  { ""mac"": ""00:07:46:30:00:01"", ""ip"": ""127.0.0.41"", ""protocols"": [ ""IBTP"", ""EIP"" ],
    ""eipParameters"": { ""configurationcontrol/1"": ""0"", ""encapsulationinactivitytimeout/1"": ""60"" } },
  { ""mac"": ""00:07:46:30:00:02"", ""ip"": ""127.0.0.42"", ""protocols"": [ ""IBTP"", ""EIP"" ],
    ""eipParameters"": { ""configurationcontrol/1"": ""1"", ""encapsulationinactivitytimeout/1"": ""300"" } },
  { ""mac"": ""00:07:46:30:00:03"", ""ip"": ""127.0.0.43"", ""protocols"": [ ""IBTP"" ] }
]";

        [Fact]
        public void ReadFillsTheGridAndWriteChangesBothDevices()
        {
            WithDevicesFile(() =>
            {
                using (var tool = OpenTool("127.0.0.41", "127.0.0.42"))
                {
                    EipPropertyGrid grid = Field<EipPropertyGrid>(tool, "_eipPropertyGrid");
                    // Pressing the class button tagged 0xF5 makes the grid show that class's rows
                    // before Read fills them.
                    Press(grid, ClassButton(grid, 0xF5));
                    Press(grid, Field<ToolStripButton>(grid, "toolStripButton_ReadAll"));
                    // The first device that answers gives the values.
                    Assert.Equal(new object[] { "Stored configuration", "60" }, Rows(grid).Select(x => x.Value));

                    // Write All sends the edited rows to every IP the tool was opened with.
                    Rows(grid)[0].Value = "DHCP";
                    Rows(grid)[1].Value = "90";
                    Press(grid, Field<ToolStripButton>(grid, "toolStripButton_WriteAll"));

                    foreach (var ip in new[] { "127.0.0.41", "127.0.0.42" })
                    {
                        var stored = SimulatedNetwork.Find(IPAddress.Parse(ip)).EipParameters;
                        Assert.Equal("2", stored["configurationcontrol/1"]);
                        Assert.Equal("90", stored["encapsulationinactivitytimeout/1"]);
                    }
                    // The status names each device written, in the order the IPs were given.
                    Assert.Equal("Parameters written to 127.0.0.41, 127.0.0.42", Field<ToolStripStatusLabel>(grid, "toolStripStatusLabel").Text);
                }
                // A fresh tool reading only the second device shows the written values, so they
                // reached the simulated device.
                using (var tool = OpenTool("127.0.0.42"))
                {
                    EipPropertyGrid grid = Field<EipPropertyGrid>(tool, "_eipPropertyGrid");
                    Press(grid, ClassButton(grid, 0xF5));
                    Press(grid, Field<ToolStripButton>(grid, "toolStripButton_ReadAll"));
                    Assert.Equal(new object[] { "DHCP", "90" }, Rows(grid).Select(x => x.Value));
                }
            });
        }

        [Fact]
        public void ReadShowsTheFirstDeviceThatAnswersAndNamesTheOthers()
        {
            WithDevicesFile(() =>
            {
                using (var tool = OpenTool("127.0.0.43", "127.0.0.42"))
                {
                    EipPropertyGrid grid = Field<EipPropertyGrid>(tool, "_eipPropertyGrid");
                    Press(grid, ClassButton(grid, 0xF5));
                    Press(grid, Field<ToolStripButton>(grid, "toolStripButton_ReadAll"));
                    // The IBTP-only device is listed first but cannot answer, so the values come
                    // from the second device and the status names both.
                    Assert.Equal(new object[] { "BOOTP", "300" }, Rows(grid).Select(x => x.Value));
                    Assert.Equal("Parameters read from 127.0.0.42; No answer from 127.0.0.43", Field<ToolStripStatusLabel>(grid, "toolStripStatusLabel").Text);
                }
            });
        }

        [Fact]
        public void ValuesThatArriveWhileTheAddressesAreShownWaitForTheClass()
        {
            WithDevicesFile(() =>
            {
                using (var tool = OpenTool("127.0.0.41"))
                {
                    EipPropertyGrid grid = Field<EipPropertyGrid>(tool, "_eipPropertyGrid");
                    // Values given while the grid shows addresses are held back: the rows still
                    // show the IP and an empty cell until the class button shows the stored "1" as
                    // BOOTP.
                    grid.UpdateParameters(new List<EipParameter> { new EipParameter { ParameterId = "ConfigurationControl", Instance = 1, Value = "1" } });
                    Assert.Equal(new object[] { "127.0.0.41", "" }, Rows(grid).Select(x => x.Value));

                    Press(grid, ClassButton(grid, 0xF5));
                    Assert.Equal("BOOTP", Rows(grid)[0].Value);
                }
            });
        }

        [Fact]
        public void TheLanguageMenuSwitchesTheTexts()
        {
            // The thread's UI culture is saved and put back in finally, whatever the menu items
            // set.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (var tool = OpenTool("127.0.0.41"))
                {
                    EipPropertyGrid grid = Field<EipPropertyGrid>(tool, "_eipPropertyGrid");
                    Field<ToolStripMenuItem>(grid, "toolStripMenuItem_German").PerformClick();
                    Assert.Equal("Lesen", Field<ToolStripButton>(grid, "toolStripButton_ReadAll").Text);
                    Field<ToolStripMenuItem>(grid, "toolStripMenuItem_English").PerformClick();
                    Assert.Equal("Read", Field<ToolStripButton>(grid, "toolStripButton_ReadAll").Text);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void PortConfigurationRefusesADeviceWithoutEipAndShowsTheWarningFirst()
        {
            using (var harness = new ServiceToolHarness(DevicesJson))
            {
                harness.Search();
                harness.Select("00:07:46:30:00:03");
                // Port configuration is disabled for the IBTP-only device.
                Assert.False(harness.Get<ToolStripButton>("toolStripButton_PortConfiguration").Enabled);
                // F7 does not check the button.
                harness.Call("StartEipTool");
                Assert.Empty(harness.DialogTexts);
                // A check that ends after another device was selected records the device it checked.
                PhysicalAddress mac = ServiceToolHarness.Mac("00:07:46:30:00:01");
                var manager = harness.Get<IpatDeviceManager>("_ipatDeviceManager");
                // The check runs for the first device while the IBTP-only device is selected, and
                // its result is stored under the MAC that was passed in.
                harness.Call("CheckIfDeviceSupportsEthernetIpConfiguration", mac);
                Assert.True(manager.GetSupportsEthernetIpConfiguration(mac));
                Assert.False(manager.GetSupportsEthernetIpConfiguration(ServiceToolHarness.Mac("00:07:46:30:00:03")));

                harness.Select("00:07:46:30:00:01");
                // Selecting the checked device enables the button; WaitFor polls until it does.
                ServiceToolHarness.WaitFor(() => harness.Get<ToolStripButton>("toolStripButton_PortConfiguration").Enabled);
                // The added entry carries a warning, so StartEipTool shows it first; the Yes
                // answer goes on to open the tool, whose text is the second dialog.
                manager.Add(new IpatDevice { Identifier = mac, MacAddress = mac, EthernetIpConfigurationWarning = "Ports restart" });
                harness.Answer = DialogResult.Yes;
                harness.Call("StartEipTool");
                Assert.Equal(2, harness.DialogTexts.Count);
                Assert.Contains("Ports restart", harness.DialogTexts[0]);
                Assert.StartsWith("EtherNet/IP port configuration", harness.DialogTexts[1]);
            }
        }

        private static void WithDevicesFile(Action test)
        {
            string saved = Environment.GetEnvironmentVariable("DEVICES_FILE");
            string path = Path.GetTempFileName();
            File.WriteAllText(path, DevicesJson);
            Environment.SetEnvironmentVariable("DEVICES_FILE", path);
            try
            {
                test();
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICES_FILE", saved);
                File.Delete(path);
            }
        }

        private static EthernetIpToolForm OpenTool(params string[] ips)
        {
            var tool = new EthernetIpToolForm(ips.Select(IPAddress.Parse).ToList());
            tool.Show();
            // Pumping lets the form load and the devices answer before the test reads its fields.
            ServiceToolHarness.Pump(300);
            return tool;
        }

        /// <summary>
        /// Finds the one toolbar button whose Tag equals the class number; Equals compares boxed
        /// values, so only an int tag matches.
        /// </summary>
        private static ToolStripButton ClassButton(EipPropertyGrid grid, int eipClass) =>
            Field<global::PropertyGridEx.PropertyGridEx>(grid, "propertyGridEx").ToolStrip.Items.OfType<ToolStripButton>().Single(x => Equals(x.Tag, eipClass));

        /// <summary>The grid's handler of every toolbar button.</summary>
        private static void Press(EipPropertyGrid grid, ToolStripButton button)
        {
            // Calls the handler with the button as sender, then pumps so that answers and UI
            // updates land.
            typeof(EipPropertyGrid).GetMethod("ToolStripButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { button, EventArgs.Empty });
            ServiceToolHarness.Pump(100);
        }

        private static List<CustomProperty> Rows(EipPropertyGrid grid) =>
            Field<global::PropertyGridEx.PropertyGridEx>(grid, "propertyGridEx").Item.Cast<CustomProperty>().ToList();

        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }
}

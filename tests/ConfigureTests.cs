/*
 * Each test builds a harness around the service tool's main form on a simulated network of six
 * devices. It searches, pumps for late answers and selects the devices it needs. Actions run by
 * calling form methods by name or pressing buttons. harness.OnDialog drives each modal form the
 * tool opens, and harness.Answer sets the reply to message boxes, whose texts collect in
 * DialogTexts. Results are read back from the simulated device (its IP, name, gateway and Events
 * log) and from grid rows, where index 1 holds the MAC, 2 the name, and 3 to 5 IP, subnet mask and
 * gateway.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Brarivik.DeviceStandIn;
using Brarivik.ServiceTool;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Xunit;

namespace Brarivik.Tests
{
    /// <summary>
    /// The configuration jobs of the service tool: change IP and name, wink, resets, set clock, copy.
    /// </summary>
    public class ConfigureTests
    {
        /// <summary>
        /// Each MAC constant matches one entry of Devices. Ibtp is plain IBTP and Dcp is a
        /// third-party DCP-only device. Rotary is in mode 16, Plc has ModbusTcp active, Gateway
        /// speaks IBTP, DCP and EIP, and Legacy has supportsGom false.
        /// </summary>
        private const string Ibtp = "00:07:46:30:00:01";
        private const string Dcp = "02:00:00:30:00:02";
        private const string Rotary = "00:07:46:30:00:03";
        private const string Plc = "00:07:46:30:00:04";
        private const string Gateway = "00:07:46:30:00:05";
        private const string Legacy = "00:07:46:30:00:06";

        // The rotary device's switch (mode 16) no longer fits its address.
        private const string Devices = @"[
  { ""mac"": ""00:07:46:30:00:01"", ""ip"": ""127.0.0.31"", ""type"": ""FEN-4DI"", ""version"": ""3.5.0.0"", ""mode"": 500, ""protocols"": [ ""IBTP"" ] },
  { ""mac"": ""02:00:00:30:00:02"", ""ip"": ""127.0.0.32"", ""name"": ""pn-one"", ""type"": ""PN-IO"", ""mode"": 700, ""protocols"": [ ""DCP"" ], ""thirdParty"": true },
  { ""mac"": ""00:07:46:30:00:03"", ""ip"": ""127.0.0.17"", ""type"": ""FEN-4DO"", ""mode"": 16, ""protocols"": [ ""IBTP"" ] },
  { ""mac"": ""00:07:46:30:00:04"", ""ip"": ""127.0.0.34"", ""type"": ""FEN-4DO"", ""mode"": 500, ""protocols"": [ ""IBTP"" ], ""activeProtocols"": [ ""ModbusTcp"" ] },
  { ""mac"": ""00:07:46:30:00:05"", ""ip"": ""127.0.0.35"", ""type"": ""TBEN-S1"", ""mode"": 500, ""protocols"": [ ""IBTP"", ""DCP"", ""EIP"" ] },
  { ""mac"": ""00:07:46:30:00:06"", ""ip"": ""127.0.0.36"", ""type"": ""BL20"", ""mode"": 500, ""protocols"": [ ""IBTP"" ], ""supportsGom"": false }
]";

        /// <summary>
        /// Returns a harness that has searched, pumped and selected the given MACs, in that order;
        /// callers dispose it through using.
        /// </summary>
        private static ServiceToolHarness SearchedHarness(params string[] selected)
        {
            var harness = new ServiceToolHarness(Devices);
            harness.Search();
            // Answers still on their way (active protocols) land before the test acts.
            ServiceToolHarness.Pump(1000);
            harness.Select(selected);
            return harness;
        }

        /// <summary>
        /// Picks the row whose MAC column equals the MAC; Single throws when no row or several rows
        /// match.
        /// </summary>
        private static string[] Row(ServiceToolHarness harness, string mac) => harness.Rows().Single(r => r[1] == mac);

        /// <summary>
        /// Reads EditForm's non-public status label by reflection. If the field is renamed,
        /// GetField returns null and this line throws.
        /// </summary>
        private static string StatusMessage(EditForm form) =>
            ((Label)typeof(EditForm).GetField("label_StatusMessage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text;

        /// <summary>The device leaves the adapter that found it, so it no longer answers.</summary>
        private static void Unplug(string mac) => SimulatedNetwork.Change(SimulatedDevice.ParseMac(mac), null, d => d.Adapter = "127.0.0.99");

        [Fact]
        public void AnIpChangeOverIbtpLandsInTheDeviceAndANewSearchShowsIt()
        {
            using (var harness = SearchedHarness(Ibtp))
            {
                // OnDialog runs while ShowEditForm's modal form is open, so typing the IP and
                // clicking Write both happen inside that call.
                harness.OnDialog = d =>
                {
                    var form = (EditForm)d;
                    form.TextBox_Ip.Text = "127.0.0.41";
                    form.Button_Write.PerformClick();
                };
                harness.Call("ShowEditForm");

                // The device holds the new address once ShowEditForm returns, but the grid only
                // shows it after the next search.
                Assert.Equal("127.0.0.41", harness.Device(Ibtp).Ip);
                harness.Search();
                Assert.Equal("127.0.0.41", Row(harness, Ibtp)[3]);
            }
        }

        [Fact]
        public void AWrongNameOrIpBlocksTheWriteAndATemporaryDcpChangeSetsIpAndName()
        {
            using (var harness = SearchedHarness(Dcp))
            {
                var checks = new List<string>();
                harness.OnDialog = d =>
                {
                    var form = (EditForm)d;
                    // A name with upper-case letters disables Write and shows the
                    // allowed-characters message.
                    form.TextBox_NewName.Text = "PN-Two";
                    checks.Add(form.Button_Write.Enabled + " " + StatusMessage(form));
                    form.TextBox_NewName.Text = "pn-two";
                    // The name is now valid, but an octet of 300 disables Write with the
                    // wrong-format message.
                    form.TextBox_Ip.Text = "127.0.0.300";
                    checks.Add(form.Button_Write.Enabled + " " + StatusMessage(form));
                    // Enter in the name box writes only what the Write button would.
                    checks.Add((Record.Exception(() => form.TextBoxNewNameKeyPress(form.TextBox_NewName, new KeyPressEventArgs('\r'))) == null) + " " + form.Visible);
                    form.TextBox_Ip.Text = "127.0.0.42";
                    // With the temporary box ticked, the DCP write is logged by the device with
                    // "(temporary)".
                    form.CheckBox_SetIpTemporary.Checked = true;
                    form.Button_Write.PerformClick();
                };
                harness.Call("ShowEditForm");

                Assert.StartsWith("False", checks[0]);
                Assert.Contains(Strings.IdOnlyCharactersAZ09AndAreAllowed, checks[0]);
                Assert.StartsWith("False", checks[1]);
                Assert.Contains(Strings.IdWrongFormat, checks[1]);
                // "True True" means Enter with a wrong IP threw nothing and the form stayed
                // visible.
                Assert.Equal("True True", checks[2]);
                var device = harness.Device(Dcp);
                Assert.Equal("127.0.0.42", device.Ip);
                Assert.Equal("pn-two", device.Name);
                Assert.Contains(device.Events, e => e.EndsWith("(temporary)"));
                harness.Search();
                // Skip(2).Take(2) picks the name and IP columns.
                Assert.Equal(new[] { "pn-two", "127.0.0.42" }, Row(harness, Dcp).Skip(2).Take(2));
            }
        }

        [Fact]
        public void ARotaryDeviceWithoutAnAddressTakesATypedPrefix()
        {
            using (var form = new EditForm())
            {
                // The device is given mode 16, a mask and a gateway but no IP.
                var device = new IpConfigurationDevice { MacAddress = ServiceToolHarness.Mac(Rotary), Modus = 16, SubNetMask = IPAddress.Parse("255.0.0.0"), Gateway = IPAddress.Any };
                form.InitEditForm(new List<IpConfigurationDevice> { device }, new List<IPAddress>(), new List<IPAddress>(), new List<IPAddress>(), new List<string>(), true);
                // With no address on the device, even a three-octet prefix counts as a change.
                form.TextBox_Ip.Text = "127.0.0";
                Assert.True(form.IsIpConfigurationChanged);
            }
        }

        [Fact]
        public void InRotaryModeAnUnchangedIpIsNoChangeAndADeclinedChangeIsReported()
        {
            using (var harness = SearchedHarness(Rotary))
            {
                bool writeEnabledWithoutChange = true;
                harness.OnDialog = d =>
                {
                    if (d is EditForm form)
                    {
                        form.TextBox_Gateway.Text = "0.0.0.1";
                        form.TextBox_Gateway.Text = "0.0.0.0";
                        writeEnabledWithoutChange = form.Button_Write.Enabled || form.IsIpConfigurationChanged;
                        form.TextBox_Gateway.Text = "127.0.0.1";
                        form.Button_Write.PerformClick();
                    }
                };
                harness.Call("ShowEditForm");
                // The device's answer to the write arrives as the second dialog text, so the test
                // waits for a count of two before reading index 1.
                ServiceToolHarness.WaitFor(() => harness.DialogTexts.Count == 2);

                Assert.False(writeEnabledWithoutChange);
                Assert.Contains(Strings.IdIbtpStatusDeclinedIpConfigurationChange, harness.DialogTexts[1]);
                // The device declined the change, so its gateway stays 0.0.0.0.
                Assert.Equal("0.0.0.0", harness.Device(Rotary).Gateway);
            }
        }

        [Fact]
        public void AnActivePlcConnectionIsAskedForUntilAllFurtherQuestionsAreConfirmed()
        {
            using (var harness = SearchedHarness(Plc))
            {
                var dialogs = new List<string>();
                harness.OnDialog = d =>
                {
                    dialogs.Add(d.GetType().Name);
                    // The dialog's check box is ticked only when the answer is OK; with Abort the
                    // edit form never opens.
                    if (d is ActivePlcConnectionForm && harness.Answer == DialogResult.OK)
                        d.Controls[0].Controls.OfType<CheckBox>().Single().Checked = true;
                    if (d is EditForm form)
                        form.Button_Cancel.PerformClick();
                };
                // The first call is aborted at the PLC question. The second answers OK with the
                // box ticked and reaches EditForm. The third reaches EditForm without asking,
                // giving the four dialogs asserted below.
                harness.Answer = DialogResult.Abort;
                harness.Call("ShowEditForm");
                harness.Answer = DialogResult.OK;
                harness.Call("ShowEditForm");
                harness.Call("ShowEditForm");

                Assert.Equal(new[] { "ActivePlcConnectionForm", "ActivePlcConnectionForm", "EditForm", "EditForm" }, dialogs);
                // The PLC question names the device's IP.
                Assert.Contains("127.0.0.34", harness.DialogTexts[0]);
            }
        }

        [Fact]
        public void ADeviceThatDoesNotAnswerIsReportedInsteadOfEdited()
        {
            using (var harness = SearchedHarness(Ibtp))
            {
                Unplug(Ibtp);
                harness.Call("ShowEditForm");

                Assert.Contains(Strings.IdTheFollowingDeviceSDidNotAnswer, harness.DialogTexts.Single());
                // Devices that did not answer are listed numbered from 1, with MAC and then IP.
                Assert.Contains("1. " + Strings.IdMAC + ": 00:07:46:30:00:01, " + Strings.IdIP + ": 127.0.0.31", harness.DialogTexts[0]);
            }
        }

        [Fact]
        public void WinkReachesIbtpAndDcpDevicesAndAFailureStopsIt()
        {
            using (var harness = SearchedHarness(Ibtp))
            {
                // SendWink returns true when the wink reached the selected device.
                Assert.True(harness.Form.SendWink());
                Assert.Contains(harness.Device(Ibtp).Events, e => e.EndsWith("winked"));
                harness.Select(Dcp);
                // The Wink button starts TimerWink, which keeps winking the selection.
                harness.Form.ButtonWink.PerformClick();
                Assert.True(harness.Form.TimerWink.Enabled);
                Assert.Contains(harness.Device(Dcp).Events, e => e.EndsWith("winked"));

                Unplug(Dcp);
                // Once the DCP device stops answering, a wink fails, the MAC is reported, and both
                // the timer and the checked button are turned off.
                ServiceToolHarness.WaitFor(() => harness.DialogTexts.Count == 1, 5000);
                Assert.Contains(Strings.IdWinkFailedForTheFollowingDeviceS, harness.DialogTexts[0]);
                Assert.Contains("02:00:00:30:00:02", harness.DialogTexts[0]);
                Assert.False(harness.Form.TimerWink.Enabled);
                Assert.False(harness.Form.ButtonWink.Checked);
            }
        }

        [Fact]
        public void ANetworkResetListsTheExpectedConfigurationUntilANewSearch()
        {
            using (var harness = SearchedHarness(Ibtp))
            {
                harness.Answer = DialogResult.Yes;
                // The question is read while the answer to the presence check arrives.
                harness.OnDialog = d => System.Threading.Thread.Sleep(300);
                harness.Call("ButtonNetworkReset");

                Assert.Contains(Strings.IdResetTheNetworkConfigurationOfAllSelectedDevices, harness.DialogTexts.Single());
                Assert.Equal("127.0.0.254", harness.Device(Ibtp).Ip);
                Assert.Equal(new[] { "192.168.1.254", "255.255.255.0", "0.0.0.0" }, Row(harness, Ibtp).Skip(3).Take(3));
                harness.Search();
                Assert.Equal("127.0.0.254", Row(harness, Ibtp)[3]);
            }
        }

        [Fact]
        public void ALegacyResetListsWhatEachDeviceGetsAndKeepsItsProtocolsAndAdapters()
        {
            using (var harness = SearchedHarness(Legacy, Dcp))
            {
                harness.Answer = DialogResult.Yes;
                harness.Form.ButtonLegacyFactoryResetClick();

                var manager = harness.Get<IpatDeviceManager>("_ipatDeviceManager");
                // After the reset, the device manager no longer records Legacy as a DCP device.
                Assert.False(manager.GetIsDcpDevice(ServiceToolHarness.Mac(Legacy)));
                Assert.Equal(new[] { "192.168.1.254", "255.255.255.0", "0.0.0.0" }, Row(harness, Legacy).Skip(3).Take(3));
                Assert.Contains(harness.Device(Legacy).Events, e => e.EndsWith("legacy factory reset"));
                Assert.Equal(new[] { "0.0.0.0", "0.0.0.0" }, Row(harness, Dcp).Skip(3).Take(2));
                // DCP commands still go to the adapter that found the device.
                harness.Select(Dcp);
                Assert.True(harness.Form.SendWink());
            }
        }

        [Fact]
        public void RebootReachesEachDeviceAndADeviceThatDoesNotAnswerStopsItBeforeAnythingIsSent()
        {
            using (var harness = SearchedHarness(Gateway, Ibtp))
            {
                harness.Call("ButtonPowerResetClick");
                Assert.Contains(harness.Device(Gateway).Events, e => e.EndsWith("rebooted"));
                Assert.Contains(harness.Device(Ibtp).Events, e => e.EndsWith("rebooted"));

                Unplug(Ibtp);
                // With Ibtp silent the presence check fails and nothing is sent, so Gateway still
                // has only one reboot event.
                harness.Call("ButtonPowerResetClick");

                Assert.Contains(Strings.IdTheFollowingDeviceSDidNotAnswer, harness.DialogTexts.Single());
                Assert.Contains("00:07:46:30:00:01", harness.DialogTexts[0]);
                Assert.Single(harness.Device(Gateway).Events, e => e.EndsWith("rebooted"));
            }
        }

        [Fact]
        public void CombinedFactoryResetOfADeviceWithoutArgeeNeedsNoLogin()
        {
            using (var harness = SearchedHarness(Ibtp))
            {
                harness.Answer = DialogResult.Yes;
                // The Yes answer confirms the reset, and no password question appears for this
                // device.
                harness.Call("ButtonCombinedFactoryReset");
                Assert.Contains(harness.Device(Ibtp).Events, e => e.EndsWith("reset to factory settings"));
                Assert.Equal("127.0.0.254", harness.Device(Ibtp).Ip);
                Assert.DoesNotContain(harness.DialogTexts, t => t.Contains(Strings.IdTheDevicePasswordIsRequiredToPerformTheActionForIp));
            }
        }

        [Fact]
        public void RfidReaderSetupOpensForTheSelectedDevice()
        {
            using (var harness = SearchedHarness(Gateway))
            {
                // The handler is called with the form as sender; the single dialog text carries
                // the gateway's IP.
                harness.Call("toolStripMenuItem_RfidHfReaderSetup_Click", harness.Form, EventArgs.Empty);
                Assert.Contains("127.0.0.35", harness.DialogTexts.Single());
            }
        }

        [Fact]
        public void ActiveProtocolsAndTheInternalDeviceListShowWhatTheToolHolds()
        {
            using (var harness = SearchedHarness(Plc))
            {
                // A MemoryAppender on the root logger captures what the list handler logs, and it
                // is removed right after so later logging is not collected.
                var memory = new MemoryAppender();
                var root = ((Hierarchy)log4net.LogManager.GetRepository()).Root;
                root.AddAppender(memory);
                harness.Call("ListToolStripMenuItem_LogInteralDeviceList_Click", harness.Form, EventArgs.Empty);
                root.RemoveAppender(memory);
                var lines = memory.GetEvents().Select(e => e.RenderedMessage).ToList();
                Assert.Contains(new IpatDevice().CsvHeader, lines);
                Assert.Contains(lines, l => l.StartsWith("000746300004\t127.0.0.1\t000746300004\t127.0.0.34\t"));

                // The first call is for Plc, which has ModbusTcp active; the second is for Ibtp,
                // which has none. DialogTexts keeps this order.
                harness.Call("ToolStripMenuItem_ShowActiveProtocols_Click", harness.Form, EventArgs.Empty);
                harness.Select(Ibtp);
                harness.Call("ToolStripMenuItem_ShowActiveProtocols_Click", harness.Form, EventArgs.Empty);

                Assert.Contains("Protocols active: True" + Environment.NewLine + "ModbusTcp", harness.DialogTexts[0]);
                Assert.Contains("Protocols active: False" + Environment.NewLine + "None", harness.DialogTexts[1]);
            }
        }

        [Fact]
        public void SetClockReportsTheDevicesItFailedFor()
        {
            using (var harness = SearchedHarness(Gateway, Ibtp))
            {
                // Only Ibtp is unplugged, so one message reports success for Gateway's IP and
                // failure for Ibtp's.
                Unplug(Ibtp);
                harness.Call("SetClocks");

                Assert.Contains(harness.Device(Gateway).Events, e => e.Contains("clock set to"));
                string message = harness.DialogTexts.Single();
                Assert.Contains(Strings.IdSettingTheTimeWasSuccessfulFor + " 127.0.0.35", message);
                Assert.Contains(Strings.IdSettingTheTimeFailedFor + " 127.0.0.31", message);
            }
        }

        [Fact]
        public void CopyPutsTheSelectedMacsIpsAndRowsOnTheClipboard()
        {
            using (var harness = SearchedHarness(Ibtp, Dcp))
            {
                harness.Form.ButCopyMacClick();
                // The clipboard lines are sorted before comparing, so the order in which selected
                // rows are copied does not matter.
                Assert.Equal(new[] { Ibtp, Dcp }, Clipboard.GetText().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(x => x));
                harness.Form.ButCopyIpClick();
                Assert.Equal(new[] { "127.0.0.31", "127.0.0.32" }, Clipboard.GetText().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(x => x));
                // Ctrl+C copies the two selected rows as tab-separated lines.
                harness.Form.IpAddressToolUiKeyDown(new KeyEventArgs(Keys.Control | Keys.C));
                Assert.Equal(2, Clipboard.GetText().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length);
                Assert.Contains("\t127.0.0.32\t", Clipboard.GetText());
                harness.Form.ButCopyAllClick();
                // Copy all gives six non-empty lines, as many as there are devices in the list.
                Assert.Equal(6, Clipboard.GetText().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length);
            }
        }
    }
}

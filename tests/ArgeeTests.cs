/*
 * Drives the service tool through a harness built from a JSON list of three simulated devices.
 * Each test calls the tool's handlers by name and checks two things: the texts of the dialogs it
 * showed, and the state and event log of the simulated devices. Start searches the network and
 * selects devices by MAC. Type builds a dialog handler that fills in and confirms the password
 * form. Before each call, a test sets h.Answer and h.OnDialog so the dialogs that call raises are
 * answered. A speaks MTXP and runs a program, B has ARGEE but answers only IBTP, and C has no
 * ARGEE.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brarivik.Argee.ProgramDownload;
using Brarivik.DeviceStandIn;
using Brarivik.ServiceTool;
using Xunit;

namespace Brarivik.Tests
{
    /// <summary>
    /// The ARGEE jobs of the service tool and the program download tool, on a device with its own
    /// web-server password (A, running a program) and one with the default password that answers
    /// no MTXP (B), beside a device without ARGEE (C).
    /// </summary>
    public class ArgeeTests
    {
        private const string A = "00:07:46:10:00:01";
        private const string B = "00:07:46:10:00:02";
        private const string C = "00:07:46:10:00:03";
        /// <summary>
        /// Only A lists MTXP, so only A can be reached by TcpCommunication.Connect and take a
        /// download. B is listed in the download test but ends as Failed. C has no argee block, so
        /// it needs no web login in the factory reset test.
        /// </summary>
        private const string Devices = @"[
  { ""mac"": """ + A + @""", ""ip"": ""127.0.0.11"", ""type"": ""TBEN-S1-8DXP"", ""version"": ""3.4.1.0"", ""mode"": 500, ""protocols"": [ ""IBTP"", ""MTXP"" ],
    ""argee"": { ""present"": true, ""running"": true, ""title"": ""Conveyor"", ""kernelVersion"": ""1.2.3.0"", ""password"": ""secret"", ""program"": ""conveyor"" } },
  { ""mac"": """ + B + @""", ""ip"": ""127.0.0.12"", ""type"": ""TBEN-S2-4IOL"", ""version"": ""3.6.0.0"", ""mode"": 500, ""protocols"": [ ""IBTP"" ],
    ""argee"": { ""present"": true, ""kernelVersion"": ""3.2.0.0"", ""password"": ""<default-webserver-password>"" } },
  { ""mac"": """ + C + @""", ""ip"": ""127.0.0.13"", ""type"": ""FEN-4DI"", ""mode"": 500, ""protocols"": [ ""IBTP"" ] }
]";

        /// <summary>
        /// The search runs before selection, so the MACs must be in Devices. With no MACs, as in
        /// the overwrite test, nothing is selected.
        /// </summary>
        private static ServiceToolHarness Start(params string[] macs)
        {
            var h = new ServiceToolHarness(Devices);
            h.Search();
            h.Select(macs);
            return h;
        }

        /// <summary>Types the password into the password form.</summary>
        private static Action<Form> Type(string password) => dialog =>
        {
            if (dialog is PasswordForm)
            {
                dialog.Controls.OfType<TextBox>().Single().Text = password;
                dialog.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
            }
        };

        [Fact]
        public void ExpertViewNeedsTheDevicePasswordAndRefusesAWrongOne()
        {
            using (var h = Start(A))
            {
                // With the wrong password, the question for A's IP is expected three times in one
                // click, and expert mode stays off. The second click with the right password turns
                // it on.
                h.OnDialog = Type("wrong");
                h.Form.toolStripButton_ViewMode.PerformClick();
                Assert.False(h.Get<bool>("_expertMode"));
                Assert.Equal(3, h.DialogTexts.Count(t => t.Contains(Strings.IdTheDevicePasswordIsRequiredToPerformTheActionForIp + " 127.0.0.11")));

                h.OnDialog = Type("secret");
                h.Form.toolStripButton_ViewMode.PerformClick();
                Assert.True(h.Get<bool>("_expertMode"));
            }
        }

        [Fact]
        public void WriteProtectionIsSetAndRemovedWithTheDefaultPassword()
        {
            using (var h = Start(B))
            {
                // B has no MTXP, yet the lock state still changes. For B the default password is
                // enough, and no authentication text may appear when the protection is removed
                // again.
                h.Answer = DialogResult.Yes;
                h.Call("BatchChangeArgeeLockState", true);
                Assert.True(h.Device(B).Argee.Locked);
                Assert.Contains(h.DialogTexts, t => t.Contains(Strings.IdTheWriteProtectionWasSuccessfullyChanged));
                // The row for B's IP must show the locked text, so the list has to reflect the new
                // state after the batch.
                Assert.Contains(Strings.IdLocked, string.Join(" ", h.Rows().Single(r => r.Contains("127.0.0.12"))));

                h.Call("BatchChangeArgeeLockState", false);
                Assert.False(h.Device(B).Argee.Locked);
                Assert.DoesNotContain(h.DialogTexts, t => t.Contains(Strings.IdAuthenticationRequired));
            }
        }

        [Fact]
        public void WriteProtectionReportsAWrongPasswordAndADeviceThatStoppedAnswering()
        {
            using (var h = Start(A, B))
            {
                h.Answer = DialogResult.Yes;
                // A gets a wrong password; B stops answering while the question is open.
                h.OnDialog = dialog =>
                {
                    Type("wrong")(dialog);
                    SimulatedNetwork.Change(ServiceToolHarness.Mac(B), null, d => d.Protocols.Clear());
                };
                h.Call("BatchChangeArgeeLockState", true);

                Assert.False(h.Device(A).Argee.Locked);
                string result = h.DialogTexts.Last();
                Assert.Contains(Strings.IdFailedToChangeTheWriteProtectionForTheFollowingDeviceS + Environment.NewLine + "127.0.0.11", result);
                Assert.Contains(Strings.IdTheFollowingDeviceSDidNotAnswer + Environment.NewLine + "127.0.0.12", result);
                Assert.DoesNotContain(h.DialogTexts, t => t.Contains(Strings.IdTheWriteProtectionWasSuccessfullyChanged));
            }
        }

        [Fact]
        public void DisablingTheProgramStopsItAndRestartsTheDeviceAndEnablingRunsItAgain()
        {
            using (var h = Start(A))
            {
                h.Answer = DialogResult.Yes;
                h.OnDialog = Type("secret");
                // The test waits until the reboot shows in A's event log before it checks the
                // state. The later Single check means enabling runs the program again without a
                // second reboot.
                h.Call("DisableArgeeProgram");
                ServiceToolHarness.WaitFor(() => h.Device(A).Events.Any(e => e.EndsWith("rebooted")));

                Assert.False(h.Device(A).Argee.Running);
                Assert.Contains(h.Device(A).Events, e => e.EndsWith("ARGEE program stopped"));

                h.Call("EnableARGEEProgramToolStripMenuItem_Click", h.Form, EventArgs.Empty);
                ServiceToolHarness.WaitFor(() => h.Device(A).Argee.Running);
                Assert.Single(h.Device(A).Events, e => e.EndsWith("rebooted"));
            }
        }

        [Fact]
        public void LogoutEndsTheWebServerLoginAndLoginRenewsIt()
        {
            using (var h = Start(B))
            {
                const string Login = "loginToolStripMenuItem_Login_Click", Read = "readLoginStatusToolStripMenuItem_ReadLoginStatus_Click";
                // Each step pairs a handler with a text the last dialog must contain. Logout's
                // text is null, and the count of 5 dialogs for 6 steps means logout shows no
                // dialog of its own.
                var steps = new[] { (Login, " Valid"), (Read, "IsLoginValid = Valid"), ("logoutToolStripMenuItem_Logout_Click", null),
                    (Read, "IsLoginValid = Invalid"), (Login, " Valid"), (Read, "IsLoginValid = Valid") };
                foreach (var (item, message) in steps)
                {
                    h.Call(item, h.Form, EventArgs.Empty);
                    if (message != null)
                        Assert.Contains(message, h.DialogTexts.Last());
                }
                Assert.Equal(5, h.DialogTexts.Count);
            }
        }

        [Fact]
        public void CombinedFactoryResetOfAProgramDeviceNamesTheProgramAndNeedsTheWebPassword()
        {
            using (var h = Start(A))
            {
                h.Answer = DialogResult.Yes;
                h.OnDialog = Type("wrong");
                // With the wrong password, the first dialog still warns that the program will be
                // deleted, but A keeps its program. The second call with the right password resets
                // A, deletes the program and gives A the IP 127.0.0.254.
                h.Call("ButtonCombinedFactoryReset");
                Assert.Contains(Strings.IdTheArgeeProgramWillBeDeletedBecauseTheArgeeWriteProtectionIsNotSet, h.DialogTexts[0]);
                Assert.Equal("conveyor", h.Device(A).Argee.Program);

                h.OnDialog = Type("secret");
                h.Call("ButtonCombinedFactoryReset");
                Assert.Contains(h.Device(A).Events, e => e.EndsWith("reset to factory settings, ARGEE program deleted"));
                Assert.Equal("127.0.0.254", h.Device(A).Ip);
            }
        }

        [Fact]
        public void CompleteFactoryResetLogsInWhereNeededAndResetsEachDevice()
        {
            using (var h = Start(A, C))
            {
                h.Answer = DialogResult.Yes;
                h.OnDialog = Type("secret");
                // The password is asked once, for A only. C has no ARGEE and needs no login but is
                // reset all the same.
                h.Call("ButtonFactoryReset");

                Assert.Single(h.DialogTexts, t => t.Contains(Strings.IdTheDevicePasswordIsRequiredToPerformTheActionForIp + " 127.0.0.11"));
                Assert.Contains(h.Device(A).Events, e => e.EndsWith("reset to factory settings, ARGEE program deleted"));
                Assert.Contains(h.Device(C).Events, e => e.EndsWith("reset to factory settings"));
            }
        }

        [Fact]
        public void OverwriteDeletesTheProgramOfTheSelectedDeviceOnly()
        {
            using (var h = Start())
            {
                // With nothing selected the program must stay. After A is selected, the same call
                // deletes A's program.
                h.Call("OverwriteArgeeProgram");
                Assert.Equal("conveyor", h.Device(A).Argee.Program);

                h.Select(A);
                h.Call("OverwriteArgeeProgram");
                Assert.Contains(h.Device(A).Events, e => e.EndsWith("ARGEE program deleted"));
                Assert.Equal("", h.Device(A).Argee.Program);
            }
        }

        [Fact]
        public void LocalAddressesOfTheOtherFamilyAreNotInARange()
        {
            // An IPv6 loopback address, of the other address family, must pass through the range
            // check without an exception.
            var loopback = new ComparableIpAddress(System.Net.IPAddress.IPv6Loopback.GetAddressBytes());
            Assert.Null(Record.Exception(() => ComparableIpAddress.IsLocalAddressInRange(loopback, loopback)));
        }

        [Fact]
        public void TheDownloadToolLoadsAFileAndTheEmptyProgramAndFailsOnADeviceThatDoesNotAnswer()
        {
            // The five-byte file becomes "program of 5 bytes" on A, through the stub download.
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4, 5 });
            using (var h = Start(A, B))
            {
                h.Call("StartArgeeProgramDownloadTool", DownloadMode.SelectedFile);
                var tool = Application.OpenForms.OfType<ProgramDownloadForm>().Single();
                tool.Download(file);

                // Devices are numbered from 1 in selection order. B fails with the text that it
                // did not answer, because it offers no MTXP.
                Assert.Equal(new[] { "127.0.0.11", "127.0.0.12" }, tool.ArgeeDevices.Select(d => d.IpAddress.ToString()));
                Assert.Equal(new[] { "TBEN-S1-8DXP", "1.2.3.0" }, new[] { tool.ArgeeDevices[0].DeviceType, tool.ArgeeDevices[0].ArgeeKernelVersion.ToString() });
                Assert.Equal(new[] { ArgeeDevice.DeviceStatusEnum.Successful, ArgeeDevice.DeviceStatusEnum.Failed }, tool.ArgeeDevices.Select(d => d.DeviceStatus).ToArray());
                Assert.Equal("The device did not answer.", tool.ArgeeDevices[1].StatusMessage);
                Assert.Equal(new[] { 1, 2 }, tool.ArgeeDevices.Select(d => d.OrderNumber).ToArray());
                Assert.Equal("program of 5 bytes", h.Device(A).Argee.Program);
                tool.Close();

                // In empty-program mode the form's one button starts the download. The empty
                // program deletes A's program and stops it from running.
                h.Call("StartArgeeProgramDownloadTool", DownloadMode.EmptyProgramFile);
                tool = Application.OpenForms.OfType<ProgramDownloadForm>().Single();
                tool.Controls.OfType<Button>().Single().PerformClick();

                Assert.Equal(ArgeeDevice.DeviceStatusEnum.Successful, tool.ArgeeDevices[0].DeviceStatus);
                Assert.Equal("", h.Device(A).Argee.Program);
                Assert.False(h.Device(A).Argee.Running);
            }
            File.Delete(file);
        }
    }
}

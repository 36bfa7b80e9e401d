/*
 * Tests the IBTP test form as the main window opens it. Open runs a search, selects the one
 * device, calls the private menu click handler and takes the single IbtpTestForm then open. Send
 * writes the GOM UID into the form's private text box through reflection, clears the status box,
 * clicks Send and waits up to 3 seconds for a status text. The tests cover a successful read and
 * an error read, a refused UID, and the removal of the frame handler once the form closes.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brarivik.Protocols.Ibtp;
using Brarivik.ServiceTool;
using Xunit;

namespace Brarivik.Tests
{
    public class IbtpTestFormTests
    {
        /// <summary>
        /// The gom map holds four data bytes, 0A0B0C0D, under the key that the first read addresses
        /// with UID 00 49 00 11. Any other UID has no entry.
        /// </summary>
        private const string Devices = @"[{ ""mac"": ""00:07:46:10:00:01"", ""ip"": ""127.0.0.11"", ""type"": ""TBEN"", ""version"": ""3.4.1.0"",
            ""mode"": 500, ""protocols"": [ ""IBTP"" ], ""gom"": { ""00490011/0000"": ""0A0B0C0D"" } }]";

        /// <summary>
        /// Reads a private instance field by name. A misspelled name makes GetField return null,
        /// and the call then throws NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        /// <summary>Opens the test form for the device as Features > IBTP test form does.</summary>
        private static IbtpTestForm Open(ServiceToolHarness h)
        {
            h.Search();
            h.Select("00:07:46:10:00:01");
            h.Call("toolStripMenuItem_IbtpTestForm_Click", h.Form, EventArgs.Empty);
            // Single throws unless exactly one test form is open, so a form left open by an
            // earlier test makes this fail.
            return Application.OpenForms.OfType<IbtpTestForm>().Single();
        }

        private static string Send(IbtpTestForm form, string gomUid)
        {
            Field<TextBox>(form, "textBox_GomUid").Text = gomUid;
            TextBox status = Field<TextBox>(form, "textBox_ResponseStatus");
            // The box is cleared first so that the wait below sees a new response. Without this,
            // the second Send in the read test would return the previous status at once.
            status.Text = "";
            Field<Button>(form, "button_SendCommand").PerformClick();
            // Throws TimeoutException if no status appears within 3000 ms. The hex test relies on
            // this.
            ServiceToolHarness.WaitFor(() => status.Text != "", 3000);
            return status.Text;
        }

        [Fact]
        public void ReadOfAHeldObjectSucceedsWithItsDataAndAnyOtherIsAnError()
        {
            using (var h = new ServiceToolHarness(Devices))
            {
                IbtpTestForm form = Open(h);
                try
                {
                    // A single byte is a whole instance or size.
                    Field<TextBox>(form, "textBox_GomInstance").Text = "00";
                    // Size 04 asks for the four held bytes.
                    Field<TextBox>(form, "textBox_GomSize").Text = "04";
                    Assert.Equal("2 = success response", Send(form, "00 49 00 11"));
                    // Bytes are shown as hex separated by no-break spaces (U+00A0). The four held
                    // bytes are followed by zero bytes. Only the start is checked because the
                    // length of the spare data isn't fixed here.
                    Assert.StartsWith("0A\u00A00B\u00A00C\u00A00D\u00A000", Field<TextBox>(form, "textBox_ResponseDataSpare").Text);

                    // UID 00 49 00 12 has no gom entry, so the device answers with an error and
                    // the data shown starts with zeros.
                    Assert.Equal("3 = error response", Send(form, "00 49 00 12"));
                    Assert.StartsWith("00\u00A000", Field<TextBox>(form, "textBox_ResponseDataSpare").Text);
                }
                finally
                {
                    // Closing in finally keeps a failed assertion from leaving the form in
                    // Application.OpenForms, where it would break Single in the next Open.
                    form.Close();
                }
            }
        }

        [Fact]
        public void WrongHexIsRefusedBeforeAnythingIsSent()
        {
            using (var h = new ServiceToolHarness(Devices))
            {
                IbtpTestForm form = Open(h);
                // "4G" is not hex, so nothing is sent and the status stays empty until Send times
                // out. The parse error appears as a dialog that the harness answers and records.
                Assert.Throws<TimeoutException>(() => Send(form, "00 4G"));
                Assert.Contains(h.DialogTexts, t => t.Contains("Parsing GOM UID failed."));
                form.Close();
            }
        }

        [Fact]
        public void ClosedFormNoLongerReceivesFrames()
        {
            using (var h = new ServiceToolHarness(Devices))
            {
                IbtpTestForm form = Open(h);
                // The communication object is taken before Close so it can still be inspected
                // afterwards.
                IbtpCommunication communication = Field<IbtpCommunication>(form, "_ibtpCommunication");
                form.Close();
                // Reading the event's backing field gives null only when every handler has been
                // removed.
                Assert.Null(Field<Delegate>(communication, "FoundNewIbtpFrameEventHandler"));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using Brarivik.DeviceStandIn;
using Brarivik.ServiceTool;

namespace Brarivik.Tests
{
    /// <summary>
    /// The main window over a devices file of the test's own: searches as the Search button does,
    /// selects list rows, calls the window's private members, and answers the dialogs it opens.
    /// </summary>
    internal sealed class ServiceToolHarness : IDisposable
    {
        private readonly string _savedDevicesFile = Environment.GetEnvironmentVariable("DEVICES_FILE");
        private readonly string _devicesFile = Path.GetTempFileName();
        private readonly Timer _dialogTimer = new Timer { Interval = 50 };
        public readonly ServiceToolUi Form;
        /// <summary>Texts of the dialogs answered so far (caption, then each label's text).</summary>
        public readonly List<string> DialogTexts = new List<string>();
        /// <summary>The answer given to the next dialogs.</summary>
        public DialogResult Answer = DialogResult.OK;
        /// <summary>Acts on each dialog before it is answered; a dialog it closes keeps its own answer.</summary>
        public Action<Form> OnDialog;

        public ServiceToolHarness(string devicesJson)
        {
            File.WriteAllText(_devicesFile, devicesJson);
            Environment.SetEnvironmentVariable("DEVICES_FILE", _devicesFile);
            _dialogTimer.Tick += (s, e) => AnswerDialogs();
            _dialogTimer.Start();
            Form = new ServiceToolUi();
            Form.Show();
            Pump(500);
        }

        public SimulatedDevice Device(string mac) => SimulatedNetwork.Find(SimulatedDevice.ParseMac(mac));

        /// <summary>Searches as the Search button does and waits until the scan has ended.</summary>
        public void Search()
        {
            Form.ButtonSearch.PerformClick();
            Pump(200);
            WaitFor(() => !Get<bool>("_isScanning"), 15000);
        }

        /// <summary>The list rows, each as its cells' texts.</summary>
        public List<string[]> Rows() => Form._listView.Items.Cast<ListViewItem>()
            .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToList();

        /// <summary>Selects the rows of these MAC addresses (written as in the list) only.</summary>
        public void Select(params string[] macs)
        {
            foreach (ListViewItem item in Form._listView.Items)
            {
                item.Selected = item.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => macs.Contains(s.Text));
            }
            Pump(300);
        }

        public object Call(string method, params object[] args) =>
            typeof(ServiceToolUi).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, args.Select(a => a.GetType()).ToArray(), null).Invoke(Form, args);

        public T Get<T>(string field) =>
            (T)typeof(ServiceToolUi).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);

        public static PhysicalAddress Mac(string mac) => SimulatedDevice.ParseMac(mac);

        /// <summary>Runs the message loop for about this long.</summary>
        public static void Pump(int milliseconds)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static void WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException();
                Pump(50);
            }
        }

        /// <summary>Dialogs answered while they are shown; a dialog leaves it when it is hidden.</summary>
        private readonly HashSet<Form> _answered = new HashSet<Form>();

        private void AnswerDialogs()
        {
            foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Modal && f.Visible && !_answered.Contains(f)).ToList())
            {
                _answered.Add(dialog);
                dialog.VisibleChanged += (s, e) => _answered.Remove(dialog);
                // Mono's message box draws its text itself and keeps it in a field.
                var messageField = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                DialogTexts.Add(string.Join(" ", new[] { dialog.Text, (string)messageField?.GetValue(dialog) }
                    .Concat(AllControls(dialog).Select(c => c.Text))));
                // A dialog shown again still holds its last answer.
                dialog.DialogResult = DialogResult.None;
                OnDialog?.Invoke(dialog);
                if (dialog.DialogResult == DialogResult.None)
                    dialog.DialogResult = Answer;
            }
        }

        private static IEnumerable<Control> AllControls(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        public void Dispose()
        {
            // Background reads (e.g. the ARGEE reads after an IBTP answer) report to the window;
            // under Mono an Invoke on a closed window throws on their thread.
            Pump(1000);
            _dialogTimer.Stop();
            Form.Close();
            Form.Dispose();
            Environment.SetEnvironmentVariable("DEVICES_FILE", _savedDevicesFile);
            File.Delete(_devicesFile);
        }
    }
}

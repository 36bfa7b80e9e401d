using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brarivik.ServiceTool
{
    /// <summary>
    /// Shown when the web page of a device cannot be opened because the device does not answer a
    /// ping. The user can change the device's IP configuration or close.
    /// </summary>
    public class DeviceNotReachableForm : Form
    {
        public DeviceNotReachableForm(ServiceToolUi owner)
        {
            Label labelInfo = new Label { AutoSize = true, MaximumSize = new Size(460, 0), Margin = new Padding(10) };
            labelInfo.Text = Strings.IdTheWebsiteOfTheDeviceCannotBeOpened + Environment.NewLine + Strings.IdIsTheListedDeviceInTheCorrectSubnet
                + Environment.NewLine + Environment.NewLine + Strings.IdPleaseSelectAnAction;
            Button buttonChangeDevice = new Button { AutoSize = true, Text = Strings.IdChangeTheIpConfigurationOfTheDevice };
            Button buttonClose = new Button { AutoSize = true, Text = Strings.IdClose, DialogResult = DialogResult.Cancel };
            // The edit form opens after this dialog has closed, through the owner's message loop.
            buttonChangeDevice.Click += (sender, e) =>
            {
                Close();
                owner.BeginInvoke(new MethodInvoker(owner.ShowEditForm));
            };

            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            buttons.Controls.AddRange(new Control[] { buttonClose, buttonChangeDevice });
            TableLayoutPanel table = new TableLayoutPanel { AutoSize = true, ColumnCount = 1, Dock = DockStyle.Fill };
            table.Controls.AddRange(new Control[] { labelInfo, buttons });
            Controls.Add(table);
            Text = Strings.IdApplicationName;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            CancelButton = buttonClose;
        }
    }
}

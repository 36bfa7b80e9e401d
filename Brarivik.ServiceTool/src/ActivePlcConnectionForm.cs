using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brarivik.ServiceTool
{
    /// <summary>
    /// Asks whether to proceed although a device has an active PLC connection. One instance is
    /// shown again for every question, so SetWarningMessage resets the answer.
    /// </summary>
    public class ActivePlcConnectionForm : Form
    {
        private readonly Label _labelWarning = new Label { AutoSize = true, MaximumSize = new Size(460, 0), Margin = new Padding(10) };
        private readonly CheckBox _checkBoxConfirmAll = new CheckBox { AutoSize = true, Margin = new Padding(10) };
        private readonly Button _buttonOk = new Button { DialogResult = DialogResult.OK };
        private readonly Button _buttonAbort = new Button { DialogResult = DialogResult.Abort };

        /// <summary>
        /// True when the user ticked "confirm all further questions" before answering.
        /// </summary>
        public bool BufferDecision => _checkBoxConfirmAll.Checked;

        /// <summary>
        /// True when the last question was answered with OK.
        /// </summary>
        public bool PermissionToMakeChangesWhilePlcConnection => DialogResult == DialogResult.OK;

        public ActivePlcConnectionForm()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            buttons.Controls.AddRange(new Control[] { _buttonAbort, _buttonOk });
            TableLayoutPanel table = new TableLayoutPanel { AutoSize = true, ColumnCount = 1, Dock = DockStyle.Fill };
            table.Controls.AddRange(new Control[] { _labelWarning, _checkBoxConfirmAll, buttons });
            Controls.Add(table);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            AcceptButton = _buttonOk;
            CancelButton = _buttonAbort;
        }

        public void InitializeLanguage()
        {
            Text = Strings.IdCautionThereIsAnActiveConnectionToAPlc;
            _checkBoxConfirmAll.Text = Strings.IdConfirmAllFurtherQuestionsWithOkForThisSession;
            _buttonOk.Text = Strings.IdOk;
            _buttonAbort.Text = Strings.IdAbort;
        }

        public void SetWarningMessage(string warningMessage)
        {
            _labelWarning.Text = warningMessage;
            _checkBoxConfirmAll.Checked = false;
            DialogResult = DialogResult.None;
        }
    }
}

using Brarivik.ServiceTool;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brarivik.ServiceTool
{
    public partial class EditForm : System.Windows.Forms.Form
    {

        // Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Wird vom Windows Form-Designer benötigt.
        private System.ComponentModel.IContainer components;

        // Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        // Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
        // Das Bearbeiten mit dem Code-Editor ist nicht möglich.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditForm));
            this.GroupBox_IpSettings = new GroupBox();
            this.CheckBox_SetIpTemporary = new CheckBox();
            this.Label_LastIpSegment = new Label();
            this.TextBox_Gateway = new TextBox();
            this.Label_Gateway = new Label();
            this.TextBox_SubnetMask = new TextBox();
            this.Label_SubnetMask = new Label();
            this.TextBox_Ip = new TextBox();
            this.Label_Ip = new Label();
            this.TextBox_Mac = new TextBox();
            this.Label_Mac = new Label();
            this.Button_Cancel = new Button();
            this.Button_Write = new Button();
            this.TextBox_NewName = new TextBox();
            this.groupBox_NameChange = new GroupBox();
            this.label_StatusMessage = new Label();
            this.groupBox_StatusMessage = new GroupBox();
            this.GroupBox_IpSettings.SuspendLayout();
            this.groupBox_NameChange.SuspendLayout();
            this.groupBox_StatusMessage.SuspendLayout();
            this.SuspendLayout();

            //------------------------------------------------------------------GroupBox_IpSettings

            // GroupBox_IpSettings
            //
            this.GroupBox_IpSettings.Controls.Add(this.CheckBox_SetIpTemporary);
            this.GroupBox_IpSettings.Controls.Add(this.Label_LastIpSegment);
            this.GroupBox_IpSettings.Controls.Add(this.TextBox_Gateway);
            this.GroupBox_IpSettings.Controls.Add(this.Label_Gateway);
            this.GroupBox_IpSettings.Controls.Add(this.TextBox_SubnetMask);
            this.GroupBox_IpSettings.Controls.Add(this.Label_SubnetMask);
            this.GroupBox_IpSettings.Controls.Add(this.TextBox_Ip);
            this.GroupBox_IpSettings.Controls.Add(this.Label_Ip);
            this.GroupBox_IpSettings.Controls.Add(this.TextBox_Mac);
            this.GroupBox_IpSettings.Controls.Add(this.Label_Mac);
            this.GroupBox_IpSettings.Location = new System.Drawing.Point(8, 74);
            this.GroupBox_IpSettings.Name = "GroupBox_IpSettings";
            this.GroupBox_IpSettings.Size = new System.Drawing.Size(293, 158);
            this.GroupBox_IpSettings.TabIndex = 9;
            this.GroupBox_IpSettings.TabStop = false;
            this.GroupBox_IpSettings.Text = "IP Properties";
            //
            // CheckBox_SetIpTemporary
            //
            this.CheckBox_SetIpTemporary.Location = new System.Drawing.Point(15, 129);
            this.CheckBox_SetIpTemporary.Name = "CheckBox_SetIpTemporary";
            this.CheckBox_SetIpTemporary.Size = new System.Drawing.Size(222, 25);
            this.CheckBox_SetIpTemporary.TabIndex = 5;
            this.CheckBox_SetIpTemporary.Text = "Set IP configuration temporarily";
            this.CheckBox_SetIpTemporary.UseVisualStyleBackColor = true;
            //
            // Label_LastIpSegment
            //
            this.Label_LastIpSegment.AutoSize = true;
            this.Label_LastIpSegment.Location = new System.Drawing.Point(237, 41);
            this.Label_LastIpSegment.Name = "Label_LastIpSegment";
            this.Label_LastIpSegment.Size = new System.Drawing.Size(28, 13);
            this.Label_LastIpSegment.TabIndex = 15;
            this.Label_LastIpSegment.Text = ".255";
            this.Label_LastIpSegment.Visible = false;
            //
            // TextBox_Gateway
            //
            this.TextBox_Gateway.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.TextBox_Gateway.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.TextBox_Gateway.Location = new System.Drawing.Point(165, 96);
            this.TextBox_Gateway.Name = "TextBox_Gateway";
            this.TextBox_Gateway.Size = new System.Drawing.Size(100, 20);
            this.TextBox_Gateway.TabIndex = 4;
            this.TextBox_Gateway.TextChanged += this.TextBox_Gateway_TextChanged;
            this.TextBox_Gateway.Enter += this.TextBox_Gateway_Enter;
            //
            // Label_Gateway
            //
            this.Label_Gateway.AutoSize = true;
            this.Label_Gateway.Location = new System.Drawing.Point(162, 80);
            this.Label_Gateway.Name = "Label_Gateway";
            this.Label_Gateway.Size = new System.Drawing.Size(55, 13);
            this.Label_Gateway.TabIndex = 14;
            this.Label_Gateway.Text = "(Gateway)";
            //
            // TextBox_SubnetMask
            //
            this.TextBox_SubnetMask.AutoCompleteCustomSource.AddRange(new string[] { "255.255.255.0" });
            this.TextBox_SubnetMask.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.TextBox_SubnetMask.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.TextBox_SubnetMask.Location = new System.Drawing.Point(15, 96);
            this.TextBox_SubnetMask.Name = "TextBox_SubnetMask";
            this.TextBox_SubnetMask.Size = new System.Drawing.Size(100, 20);
            this.TextBox_SubnetMask.TabIndex = 3;
            this.TextBox_SubnetMask.TextChanged += this.TextBox_SubnetMask_TextChanged;
            this.TextBox_SubnetMask.Enter += this.TextBox_SubnetMask_Enter;
            //
            // Label_SubnetMask
            //
            this.Label_SubnetMask.AutoSize = true;
            this.Label_SubnetMask.Location = new System.Drawing.Point(12, 80);
            this.Label_SubnetMask.Name = "Label_SubnetMask";
            this.Label_SubnetMask.Size = new System.Drawing.Size(75, 13);
            this.Label_SubnetMask.TabIndex = 13;
            this.Label_SubnetMask.Text = "(Subnet mask)";
            //
            // TextBox_Ip
            //
            this.TextBox_Ip.AutoCompleteCustomSource.AddRange(new string[] { "192.168.1." });
            this.TextBox_Ip.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.TextBox_Ip.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.TextBox_Ip.Location = new System.Drawing.Point(165, 38);
            this.TextBox_Ip.Name = "TextBox_Ip";
            this.TextBox_Ip.Size = new System.Drawing.Size(100, 20);
            this.TextBox_Ip.TabIndex = 2;
            this.TextBox_Ip.TextChanged += this.TextBox_Ip_TextChanged;
            //
            // Label_Ip
            //
            this.Label_Ip.AutoSize = true;
            this.Label_Ip.Location = new System.Drawing.Point(162, 22);
            this.Label_Ip.Name = "Label_Ip";
            this.Label_Ip.Size = new System.Drawing.Size(23, 13);
            this.Label_Ip.TabIndex = 11;
            this.Label_Ip.Text = "(IP)";
            //
            // TextBox_Mac
            //
            this.TextBox_Mac.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.TextBox_Mac.Location = new System.Drawing.Point(15, 38);
            this.TextBox_Mac.Name = "TextBox_Mac";
            this.TextBox_Mac.ReadOnly = true;
            this.TextBox_Mac.Size = new System.Drawing.Size(100, 20);
            this.TextBox_Mac.TabIndex = 9;
            this.TextBox_Mac.TabStop = false;
            //
            // Label_Mac
            //
            this.Label_Mac.AutoSize = true;
            this.Label_Mac.Location = new System.Drawing.Point(12, 22);
            this.Label_Mac.Name = "Label_Mac";
            this.Label_Mac.Size = new System.Drawing.Size(83, 13);
            this.Label_Mac.TabIndex = 7;
            this.Label_Mac.Text = "(MAC-Addresse)";
            //------------------------------------------------------------------GroupBox_IpSettings

            // Button_Cancel
            //
            this.Button_Cancel.BackColor = System.Drawing.SystemColors.Control;
            this.Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Button_Cancel.Location = new System.Drawing.Point(165, 368);
            this.Button_Cancel.Margin = new Padding(15, 3, 3, 3);
            this.Button_Cancel.Name = "Button_Cancel";
            this.Button_Cancel.Size = new System.Drawing.Size(100, 24);
            this.Button_Cancel.TabIndex = 7;
            this.Button_Cancel.Text = "Cancel";
            this.Button_Cancel.UseVisualStyleBackColor = true;
            this.Button_Cancel.Click += this.Button_Cancel_Click;
            //
            // Button_Write
            //
            this.Button_Write.BackColor = System.Drawing.SystemColors.Control;
            this.Button_Write.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Button_Write.Location = new System.Drawing.Point(43, 368);
            this.Button_Write.Margin = new Padding(25, 3, 3, 3);
            this.Button_Write.Name = "Button_Write";
            this.Button_Write.Size = new System.Drawing.Size(100, 24);
            this.Button_Write.TabIndex = 6;
            this.Button_Write.Text = "Write to device";
            this.Button_Write.UseVisualStyleBackColor = true;
            this.Button_Write.Click += this.Button_Write_Click;

            //------------------------------------------------------------------TextBox_NewName
            //
            // TextBox_NewName
            //
            this.TextBox_NewName.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.TextBox_NewName.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.TextBox_NewName.Location = new System.Drawing.Point(6, 21);
            this.TextBox_NewName.Name = "TextBox_NewName";
            this.TextBox_NewName.Size = new System.Drawing.Size(259, 20);
            this.TextBox_NewName.TabIndex = 1;
            this.TextBox_NewName.TextChanged += this.TextBox_NewName_TextChanged;
            this.TextBox_NewName.KeyPress += this.TextBox_NewName_KeyPress;
            //
            //groupBox_NameChange
            //
            this.groupBox_NameChange.AutoSize = true;
            this.groupBox_NameChange.Controls.Add(this.TextBox_NewName);
            this.groupBox_NameChange.Location = new System.Drawing.Point(8, 8);
            this.groupBox_NameChange.Name = "groupBox_NameChange";
            this.groupBox_NameChange.Size = new System.Drawing.Size(293, 60);
            this.groupBox_NameChange.TabIndex = 8;
            this.groupBox_NameChange.TabStop = false;
            this.groupBox_NameChange.Text = "Station name";
            //------------------------------------------------------------------TextBox_NewName

            //------------------------------------------------------------------groupBox_StatusMessage
            //
            //label_StatusMessage
            //
            this.label_StatusMessage.Location = new System.Drawing.Point(6, 25);
            this.label_StatusMessage.Name = "label_StatusMessage";
            this.label_StatusMessage.Size = new System.Drawing.Size(281, 88);
            this.label_StatusMessage.TabIndex = 2;
            this.label_StatusMessage.Text = "Status message name";
            this.groupBox_StatusMessage.Controls.Add(this.label_StatusMessage);
            //
            // groupBox_StatusMessage
            //
            this.groupBox_StatusMessage.Location = new System.Drawing.Point(8, 238);
            this.groupBox_StatusMessage.Name = "groupBox_StatusMessage";
            this.groupBox_StatusMessage.Size = new System.Drawing.Size(293, 119);
            this.groupBox_StatusMessage.TabIndex = 17;
            this.groupBox_StatusMessage.TabStop = false;
            this.groupBox_StatusMessage.Text = "[Status message]";
            //------------------------------------------------------------------groupBox_StatusMessage

            //
            // EditForm
            //
            this.AcceptButton = this.Button_Write;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Button_Cancel;

            this.ClientSize = new System.Drawing.Size(309, 402);
            this.Controls.Add(this.groupBox_StatusMessage);
            this.Controls.Add(this.GroupBox_IpSettings);
            this.Controls.Add(this.groupBox_NameChange);
            this.Controls.Add(this.Button_Write);
            this.Controls.Add(this.Button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditForm";
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "EditIpForm";

            this.KeyDown += this.EditForm_KeyDown;

            GroupBox_IpSettings.ResumeLayout(false);
            GroupBox_IpSettings.PerformLayout();
            groupBox_NameChange.ResumeLayout(false);
            groupBox_NameChange.PerformLayout();
            groupBox_StatusMessage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal GroupBox GroupBox_IpSettings;
        internal CheckBox CheckBox_SetIpTemporary;
        internal Label Label_LastIpSegment;
        internal TextBox TextBox_Gateway;
        internal Label Label_Gateway;
        internal TextBox TextBox_SubnetMask;
        internal Label Label_SubnetMask;
        internal TextBox TextBox_Ip;
        internal Label Label_Ip;
        internal TextBox TextBox_Mac;
        internal Label Label_Mac;
        internal Button Button_Cancel;
        internal Button Button_Write;
        internal TextBox TextBox_NewName;
        private GroupBox groupBox_NameChange;
        private Label label_StatusMessage;
        private GroupBox groupBox_StatusMessage;
        static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(EditForm));
    }
}

/*
 * Modal dialog in which the user picks a local adapter address and a lease time, both saved to the
 * application settings before the dialog closes with an OK result. On load, InitLang sets the
 * captions, InitAdapterList fills the combo box and a parallel address list, and DhcpFormLoad then
 * restores the saved adapter index and lease time, or disables the inputs when no adapter
 * qualifies. The lease text box, the infinite check box and the TextChanged validation all update
 * LeaseTime, where uint.MaxValue is used for an infinite lease. Escape and Return reach the same
 * cancel and write methods as the buttons through the form's KeyDown.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace Brarivik.ServiceTool
{
    /// <summary>
    /// The caller reads StartDhcpServer, GetSelectedNetworkAdapterIp() and LeaseTime after the dialog closes.
    /// StartDhcpServer is true only after a successful write click.
    /// </summary>
    public class DhcpForm : Form
    {
        #region Variables

        private IpatHelpers _ipathelpers = null;
        public bool StartDhcpServer { get; set; }
        /// <summary>
        /// Starts at uint.MaxValue, the value the infinite check box writes; when no adapter
        /// qualifies, DhcpFormLoad returns before reading the saved lease time, so it keeps this
        /// value.
        /// </summary>
        public uint LeaseTime { get; private set; } = uint.MaxValue;
        /// <summary>
        /// Fallback used when the text restored on unchecking the infinite box cannot be converted
        /// to uint.
        /// </summary>
        private uint _infiniteLeaseTime = uint.MaxValue;
        /// <summary>
        /// Replaced by the selected adapter's address only when ButtonWriteToDeviceClick gets past
        /// its indexing; otherwise it keeps this initial text.
        /// </summary>
        public string AdapterDhcp = "192.168.1.1";
        private static ILog _log = LogManager.GetLogger(typeof(DhcpForm));
        /// <summary>
        /// One address string per combo box entry in the same order, so
        /// ComboBox_Adapter.SelectedIndex indexes it directly; InitAdapterList clears and refills
        /// both together.
        /// </summary>
        private List<string> _ipCollectionList = new List<string>();

        public ListView ListView;

        #endregion

        public DhcpForm()
        {
            InitializeComponent();
            _ipathelpers = IpatHelpers.HelpersInstance;
            _backedUpLeaseTimeString = _infiniteLeaseTime.ToString();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            ButtonCancelClick();
        }

        /// <summary>
        /// Also reached from the Escape key; clears StartDhcpServer before closing so the caller
        /// sees no start request.
        /// </summary>
        public void ButtonCancelClick()
        {
            StartDhcpServer = false;
            Close();
        }

        #region Init Language

        /// <summary>
        /// Replaces the designer's placeholder captions with entries from Strings; the help label
        /// is built as four dash-prefixed lines.
        /// </summary>
        public void InitLang()
        {
            Label_Adapter.Text = Strings.IdAdapter;
            Label_LeaseTime.Text = Strings.IdLeaseTimeS;
            Text = Strings.IdDhcpServerSettings;
            Button_WriteToDevice.Text = Strings.IdStartDhcp;
            Button_Cancel.Text = Strings.IdCancel;
            GroupBox1.Text = Strings.IdDhcpSettings;
            checkBox_LeaseTimeInfinite.Text = Strings.IdSetLeaseTimeToInfinite;

            groupBox_HelpText.Text = Strings.IdHowToUseTheDhcpFeature;
            label_HelpText.Text = "- " + Strings.IdSelectNetworkAdapter + Environment.NewLine + 
                "- " + Strings.IdSetLeaseTime + Environment.NewLine +
                "- " + Strings.IdStartDhcpFeature + Environment.NewLine +
                "- " + Strings.IdWaitForDevicesToBeFound;
        }

        #endregion

        private void DhcpForm_Load(object sender, EventArgs e)
        {
            DhcpFormLoad();
        }

        /// <summary>
        /// Captions come first, then the adapter list, because the empty check below needs
        /// _ipCollectionList filled and the saved index can only be applied once the combo box has
        /// items.
        /// </summary>
        public void DhcpFormLoad()
        {
            InitLang();
            InitAdapterList();

            if (!_ipCollectionList.Any()) //no network adapter available
            {
                NoNetworkAdaptersAvailable();
                return;
            }

            Button_WriteToDevice.Enabled = true;
            ComboBox_Adapter.Enabled = true;
            checkBox_LeaseTimeInfinite.Enabled = true;
            StatusBar.Items["ToolStripStatusLabel_Info"].Text = "";

            // Restores the saved adapter only if it still exists: with 2 entries and a saved index
            // of 3, 1 >= 3 is false and the first entry is chosen.
            ComboBox_Adapter.SelectedIndex = ((ComboBox_Adapter.Items.Count - 1) >= Properties.Settings.Default.DHCP_AdapterIndex) ?
                Properties.Settings.Default.DHCP_AdapterIndex : 0;

            // Read before the check box is set, because checking it fires CheckedChanged, which
            // sets LeaseTime to uint.MaxValue, and writing the text below fires TextChanged, which
            // parses it into LeaseTime again.
            LeaseTime = Properties.Settings.Default.DHCP_PoolLeaseTime;
            checkBox_LeaseTimeInfinite.Checked = Properties.Settings.Default.DHCP_LeaseTimePermanent;
            // Set explicitly because CheckedChanged fires only when the saved flag differs from
            // the current state, e.g. restoring false onto an unchecked box raises nothing.
            TextBox_LeaseTime.Enabled = !checkBox_LeaseTimeInfinite.Checked;
            if (!checkBox_LeaseTimeInfinite.Checked)
            {
                TextBox_LeaseTime.Text = Properties.Settings.Default.DHCP_PoolLeaseTime.ToString();
            }

            ActiveControl = ComboBox_Adapter;
        }

        /// <summary>
        /// Disables every input, empties the combo box and lease text, and shows the reason in the
        /// status bar.
        /// </summary>
        private void NoNetworkAdaptersAvailable()
        {
            Button_WriteToDevice.Enabled = false;
            ComboBox_Adapter.Items.Clear();
            ComboBox_Adapter.Text = "";
            ComboBox_Adapter.Enabled = false;
            TextBox_LeaseTime.Text = "";
            TextBox_LeaseTime.Enabled = false;
            checkBox_LeaseTimeInfinite.Enabled = false;

            StatusBar.Items["ToolStripStatusLabel_Info"].Text = Strings.IdThereAreNoSuitableNetworkAdapters;
        }

        /// <summary>
        /// Holds the lease text that was in the box when the infinite option was checked, so
        /// unchecking can put it back; emptied after each restore.
        /// </summary>
        private string _backedUpLeaseTimeString;

        private void Button_WriteToDevice_Click(object sender, EventArgs e)
        {
            ButtonWriteToDeviceClick();
        }

        /// <summary>
        /// Persists the adapter index, LeaseTime and the infinite flag and saves the settings
        /// before signalling success, so the next DhcpFormLoad restores them. Any exception,
        /// including indexing the list with SelectedIndex -1, is logged and shown in the status bar
        /// instead.
        /// </summary>
        public void ButtonWriteToDeviceClick()
        {
            try
            {
                AdapterDhcp = _ipCollectionList[ComboBox_Adapter.SelectedIndex];

                Properties.Settings.Default.DHCP_AdapterIndex = ComboBox_Adapter.SelectedIndex;
                Properties.Settings.Default.DHCP_PoolLeaseTime = LeaseTime;
                Properties.Settings.Default.DHCP_LeaseTimePermanent = checkBox_LeaseTimeInfinite.Checked;

                Properties.Settings.Default.Save();

                _log.Debug("Selected network adapter:");
                _log.Debug("f1.AdapterDHCP = " + _ipCollectionList[ComboBox_Adapter.SelectedIndex]
                         + ", index = " + ComboBox_Adapter.SelectedIndex.ToString());
                _log.Debug("f1.poolLeaseTime = " + TextBox_LeaseTime.Text);
                
                // Cancel and Escape set this to false instead. The OK result closes the dialog; the
                // button itself carries none, so a failed write leaves it open.
                StartDhcpServer = true;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
                // With no selection the list indexer fails on -1, so the user sees the
                // select-adapter hint rather than the exception text.
                StatusBar.Items["ToolStripStatusLabel_Info"].Text = ComboBox_Adapter.SelectedIndex < 0 ? Strings.IdSelectNetworkAdapter : ex.Message;
            }
        }

        /// <summary>
        /// Uses the same index as the combo box; with no selection, index -1 makes the List indexer
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public string GetSelectedNetworkAdapterIp()
        {
            return _ipCollectionList[ComboBox_Adapter.SelectedIndex];
        }

        #region Init Adapter List

        /// <summary>
        ///     fills the adapter list in Combo Box
        /// </summary>
        #pragma warning disable CA1031 // Do not catch general exception types
        private void InitAdapterList()
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            ComboBox_Adapter.Items.Clear(); //Ausgabe-Combo-box
            _ipCollectionList.Clear(); //Liste der diversen IPs (WLAN usw.)

            IPAddress ipAddress;
            foreach (NetworkInterface ni in adapters)
            {
                IPInterfaceProperties ipInterfaceOfCurrentAdapter = ni.GetIPProperties();
                _log.Debug("");
                _log.Debug("Found network adapter: " + ni.Description + ", " + ni.NetworkInterfaceType.ToString() + ", "
                    + ipInterfaceOfCurrentAdapter.UnicastAddresses.Count);

                for (int k = 0; k <= ipInterfaceOfCurrentAdapter.UnicastAddresses.Count - 1; k++)
                {
                    if (ipInterfaceOfCurrentAdapter.UnicastAddresses[k].Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
                    {
                        // Parses the address's own text again as a check; only the string form is
                        // kept.
                        if (IPAddress.TryParse(ipInterfaceOfCurrentAdapter.UnicastAddresses[k].Address.ToString(), out ipAddress))
                        {
                            string ipstr = ipInterfaceOfCurrentAdapter.UnicastAddresses
                                                    [k].Address.ToString();

                            _log.Debug("Found network adapter with IP: " 
                                + ni.Description + ", " 
                                + ni.NetworkInterfaceType.ToString() + ", "
                                + ipstr + ", "
                                + ipInterfaceOfCurrentAdapter.UnicastAddresses.Count
                                );

                            if (ni.OperationalStatus == OperationalStatus.Up & !String.IsNullOrEmpty(ipstr) & ipstr != "127.0.0.1")
                            {
                                ComboBox_Adapter.Items.Add(ni.Name + " (IP = " + ipstr + ")");
                                _ipCollectionList.Add(ipstr);
                                _log.Debug("Added network adapter to Combo box: " 
                                    + ni.Description + ", " 
                                    + ni.NetworkInterfaceType.ToString() + ", "
                                    + ipstr + ", "
                                    + ipInterfaceOfCurrentAdapter.UnicastAddresses.Count
                                    );

                                // uses the first address k of this adapter that passes (one entry per adapter only)
                                break;
                            }
                        }
                    }
                }
            }
            // Default selection, which DhcpFormLoad replaces with the saved index when that is in
            // range.
            if (ComboBox_Adapter.Items.Count > 0) //Anzahl gefundener Adapter
            {
                ComboBox_Adapter.SelectedIndex = 0;
            }
        }
        #pragma warning restore CA1031 // Do not catch general exception types

        #endregion

        private void TextBox_LeaseTime_TextChanged(object sender, EventArgs e)
        {
            TextBoxLeaseTimeTextChanged();
        }

        /// <summary>
        /// Skipped while the infinite box is checked, so blanking the text there raises no error.
        /// Accepts 0 to uint.MaxValue: the text is parsed as long first, so -1 and 5000000000 fail
        /// the range test and abc fails TryParse before Convert can throw. On failure the write
        /// button is disabled and LeaseTime keeps its last valid value.
        /// </summary>
        public void TextBoxLeaseTimeTextChanged()
        {
            if (!checkBox_LeaseTimeInfinite.Checked)
            {
                if (long.TryParse(TextBox_LeaseTime.Text, out long l)
                    && Convert.ToInt64(TextBox_LeaseTime.Text) >= 0
                    && Convert.ToInt64(TextBox_LeaseTime.Text) <= uint.MaxValue)
                {
                    Button_WriteToDevice.Enabled = true;
                    // Items[0] is ToolStripStatusLabel_Info, the strip's only item, the same label
                    // addressed by name elsewhere.
                    StatusBar.Items[0].Text = "";
                    LeaseTime = Convert.ToUInt32(TextBox_LeaseTime.Text);
                }
                else
                {
                    Button_WriteToDevice.Enabled = false;
                    StatusBar.Items[0].Text = Strings.IdInvalidLeaseTime;
                }
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees these keys before the focused
        /// control.
        /// </summary>
        private void DhcpForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                ButtonCancelClick();
            }
            else if (e.KeyCode == Keys.Return)
            {
                ButtonWriteToDeviceClick();
            }
        }

        /// <summary>
        /// Checking backs up the current text, blanks and disables the box and sets LeaseTime to
        /// uint.MaxValue; the write button is re-enabled because the infinite value needs no
        /// validation.
        /// </summary>
        private void checkBox_LeaseTimeInfinite_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_LeaseTimeInfinite.Checked)
            {
                _backedUpLeaseTimeString = TextBox_LeaseTime.Text;
                TextBox_LeaseTime.Enabled = false;
                LeaseTime = uint.MaxValue;
                StatusBar.Items[0].Text = "";
                TextBox_LeaseTime.Text = "";
                Button_WriteToDevice.Enabled = true;
            }
            else
            {
                // Restoring the text fires TextChanged while unchecked, so it is validated. With
                // an empty backup that disables the write button, Convert.ToUInt32 then throws,
                // and writing the fallback digits fires TextChanged again, which re-enables the
                // button and clears the status.
                try
                {
                    TextBox_LeaseTime.Text = _backedUpLeaseTimeString;
                    LeaseTime = Convert.ToUInt32(TextBox_LeaseTime.Text);
                }
                catch
                {
                    TextBox_LeaseTime.Text = _infiniteLeaseTime.ToString();
                    LeaseTime = _infiniteLeaseTime;
                }
                _backedUpLeaseTimeString = "";
                TextBox_LeaseTime.Enabled = true;
            }
        }



        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DhcpForm));
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.ToolStripStatusLabel_Info = new System.Windows.Forms.ToolStripStatusLabel();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox_LeaseTimeInfinite = new System.Windows.Forms.CheckBox();
            this.TextBox_LeaseTime = new System.Windows.Forms.TextBox();
            this.Label_LeaseTime = new System.Windows.Forms.Label();
            this.ComboBox_Adapter = new System.Windows.Forms.ComboBox();
            this.Label_Adapter = new System.Windows.Forms.Label();
            this.Button_Cancel = new System.Windows.Forms.Button();
            this.Button_WriteToDevice = new System.Windows.Forms.Button();
            this.groupBox_HelpText = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel_HelpText = new System.Windows.Forms.FlowLayoutPanel();
            this.label_HelpText = new System.Windows.Forms.Label();
            this.StatusBar.SuspendLayout();
            this.GroupBox1.SuspendLayout();
            this.groupBox_HelpText.SuspendLayout();
            this.flowLayoutPanel_HelpText.SuspendLayout();
            this.SuspendLayout();
            // 
            // StatusBar
            // 
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripStatusLabel_Info});
            this.StatusBar.Location = new System.Drawing.Point(0, 290);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Size = new System.Drawing.Size(425, 22);
            this.StatusBar.SizingGrip = false;
            this.StatusBar.TabIndex = 12;
            this.StatusBar.Text = "StatusStrip1";
            // 
            // ToolStripStatusLabel_Info
            // 
            this.ToolStripStatusLabel_Info.BackColor = System.Drawing.Color.Transparent;
            this.ToolStripStatusLabel_Info.ForeColor = System.Drawing.Color.Red;
            this.ToolStripStatusLabel_Info.Name = "ToolStripStatusLabel_Info";
            this.ToolStripStatusLabel_Info.Size = new System.Drawing.Size(0, 17);
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.checkBox_LeaseTimeInfinite);
            this.GroupBox1.Controls.Add(this.TextBox_LeaseTime);
            this.GroupBox1.Controls.Add(this.Label_LeaseTime);
            this.GroupBox1.Controls.Add(this.ComboBox_Adapter);
            this.GroupBox1.Controls.Add(this.Label_Adapter);
            this.GroupBox1.Location = new System.Drawing.Point(13, 108);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(400, 123);
            this.GroupBox1.TabIndex = 11;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "IP Properties";
            // 
            // checkBox_LeaseTimeInfinite
            // 
            this.checkBox_LeaseTimeInfinite.AutoSize = true;
            this.checkBox_LeaseTimeInfinite.Location = new System.Drawing.Point(133, 87);
            this.checkBox_LeaseTimeInfinite.Name = "checkBox_LeaseTimeInfinite";
            this.checkBox_LeaseTimeInfinite.Size = new System.Drawing.Size(135, 17);
            this.checkBox_LeaseTimeInfinite.TabIndex = 18;
            this.checkBox_LeaseTimeInfinite.Text = "[LeaseTimePermanent]";
            this.checkBox_LeaseTimeInfinite.UseVisualStyleBackColor = true;
            this.checkBox_LeaseTimeInfinite.CheckedChanged += new System.EventHandler(this.checkBox_LeaseTimeInfinite_CheckedChanged);
            // 
            // TextBox_LeaseTime
            // 
            this.TextBox_LeaseTime.Location = new System.Drawing.Point(13, 87);
            this.TextBox_LeaseTime.Name = "TextBox_LeaseTime";
            this.TextBox_LeaseTime.Size = new System.Drawing.Size(100, 20);
            this.TextBox_LeaseTime.TabIndex = 2;
            this.TextBox_LeaseTime.TextChanged += new System.EventHandler(this.TextBox_LeaseTime_TextChanged);
            // 
            // Label_LeaseTime
            // 
            this.Label_LeaseTime.AutoSize = true;
            this.Label_LeaseTime.Location = new System.Drawing.Point(10, 71);
            this.Label_LeaseTime.Name = "Label_LeaseTime";
            this.Label_LeaseTime.Size = new System.Drawing.Size(91, 13);
            this.Label_LeaseTime.TabIndex = 17;
            this.Label_LeaseTime.Text = "Label_LeaseTime";
            // 
            // ComboBox_Adapter
            // 
            this.ComboBox_Adapter.FormattingEnabled = true;
            this.ComboBox_Adapter.Location = new System.Drawing.Point(15, 38);
            this.ComboBox_Adapter.Name = "ComboBox_Adapter";
            this.ComboBox_Adapter.Size = new System.Drawing.Size(312, 21);
            this.ComboBox_Adapter.TabIndex = 1;
            // 
            // Label_Adapter
            // 
            this.Label_Adapter.AutoSize = true;
            this.Label_Adapter.Location = new System.Drawing.Point(12, 22);
            this.Label_Adapter.Name = "Label_Adapter";
            this.Label_Adapter.Size = new System.Drawing.Size(76, 13);
            this.Label_Adapter.TabIndex = 7;
            this.Label_Adapter.Text = "Label_Adapter";
            // 
            // Button_Cancel
            // 
            this.Button_Cancel.BackColor = System.Drawing.SystemColors.Control;
            this.Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Button_Cancel.Location = new System.Drawing.Point(236, 247);
            this.Button_Cancel.Name = "Button_Cancel";
            this.Button_Cancel.Size = new System.Drawing.Size(100, 24);
            this.Button_Cancel.TabIndex = 4;
            this.Button_Cancel.Text = "Cancel";
            this.Button_Cancel.UseVisualStyleBackColor = true;
            this.Button_Cancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // Button_WriteToDevice
            // 
            this.Button_WriteToDevice.BackColor = System.Drawing.SystemColors.Control;
            this.Button_WriteToDevice.Location = new System.Drawing.Point(88, 247);
            this.Button_WriteToDevice.Name = "Button_WriteToDevice";
            this.Button_WriteToDevice.Size = new System.Drawing.Size(100, 24);
            this.Button_WriteToDevice.TabIndex = 3;
            this.Button_WriteToDevice.Text = "Write to device";
            this.Button_WriteToDevice.UseVisualStyleBackColor = true;
            this.Button_WriteToDevice.Click += new System.EventHandler(this.Button_WriteToDevice_Click);
            // 
            // groupBox_HelpText
            // 
            this.groupBox_HelpText.Controls.Add(this.flowLayoutPanel_HelpText);
            this.groupBox_HelpText.Location = new System.Drawing.Point(10, 12);
            this.groupBox_HelpText.Name = "groupBox_HelpText";
            this.groupBox_HelpText.Size = new System.Drawing.Size(403, 85);
            this.groupBox_HelpText.TabIndex = 13;
            this.groupBox_HelpText.TabStop = false;
            this.groupBox_HelpText.Text = "[Help]";
            // 
            // flowLayoutPanel_HelpText
            // 
            this.flowLayoutPanel_HelpText.Controls.Add(this.label_HelpText);
            this.flowLayoutPanel_HelpText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel_HelpText.Location = new System.Drawing.Point(3, 16);
            this.flowLayoutPanel_HelpText.Name = "flowLayoutPanel_HelpText";
            this.flowLayoutPanel_HelpText.Size = new System.Drawing.Size(397, 66);
            this.flowLayoutPanel_HelpText.TabIndex = 0;
            // 
            // label_HelpText
            // 
            this.label_HelpText.AutoSize = true;
            this.flowLayoutPanel_HelpText.SetFlowBreak(this.label_HelpText, true);
            this.label_HelpText.Location = new System.Drawing.Point(3, 0);
            this.label_HelpText.Name = "label_HelpText";
            this.label_HelpText.Size = new System.Drawing.Size(64, 13);
            this.label_HelpText.TabIndex = 0;
            this.label_HelpText.Text = "[Help text...]";
            // 
            // DhcpForm
            // 
            this.AcceptButton = this.Button_WriteToDevice;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Button_Cancel;
            this.ClientSize = new System.Drawing.Size(425, 312);
            this.Controls.Add(this.groupBox_HelpText);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(this.GroupBox1);
            this.Controls.Add(this.Button_Cancel);
            this.Controls.Add(this.Button_WriteToDevice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DhcpForm";
            this.Text = "DhcpForm";
            this.Load += new System.EventHandler(this.DhcpForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DhcpForm_KeyDown);
            this.StatusBar.ResumeLayout(false);
            this.StatusBar.PerformLayout();
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.groupBox_HelpText.ResumeLayout(false);
            this.flowLayoutPanel_HelpText.ResumeLayout(false);
            this.flowLayoutPanel_HelpText.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        internal StatusStrip StatusBar;
        internal ToolStripStatusLabel ToolStripStatusLabel_Info;
        internal GroupBox GroupBox1;
        internal TextBox TextBox_LeaseTime;
        internal Label Label_LeaseTime;
        internal ComboBox ComboBox_Adapter;
        internal Label Label_Adapter;
        internal Button Button_Cancel;
        internal Button Button_WriteToDevice;
        private CheckBox checkBox_LeaseTimeInfinite;
        private GroupBox groupBox_HelpText;
        private Label label_HelpText;
        private FlowLayoutPanel flowLayoutPanel_HelpText;

        #endregion
    }
}

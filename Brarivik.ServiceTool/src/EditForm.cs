/*
 * Drives a dialog for editing the station name and the IP address, subnet mask and gateway of one
 * or more selected devices. InitEditForm must be called before the form is used: it stores the
 * caller's lists, fills the text boxes, chooses rotary mode and finally sets _formInitialized,
 * after which every TextChanged handler runs CheckInputs. CheckInputs recomputes the change flags,
 * validates through IpatHelpers, shows the messages and enables Button_Write only for a valid
 * change. ButtonWriteClick parses the boxes into the public New* fields and closes the form.
 * Afterwards the caller reads those fields, the change flags, PermanentChangeSelected and
 * ChangedIpConfigurationList, which derives per-device addresses from the same text boxes.
 */
using Zenleto.EthernetIpTool;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;


namespace Brarivik.ServiceTool
{
    public partial class EditForm
    {
        /// <summary>
        /// Shared instance used for address-mode names, name and network checks, and the byte/uint
        /// conversions that step IP addresses.
        /// </summary>
        private readonly IpatHelpers _ipathelpers;
        /// <summary>
        /// When true, TextBox_Ip holds only the first three segments and Label_LastIpSegment
        /// supplies ".n". Every read of the IP therefore appends the label text in this mode.
        /// </summary>
        private bool _isRotaryMode;
        /// <summary>
        /// Set by CheckInputs when the shown address, mask or gateway differs from the old values.
        /// InitEditForm and cancel clear it.
        /// </summary>
        private bool _isIpConfigurationChanged;

        /// <summary>
        /// Stored by reference from InitEditForm. A count of 1 takes the single-device paths and a
        /// larger count the multi-device paths. Several members index [0], so InitEditForm has to
        /// run before them.
        /// </summary>
        private List<IpConfigurationDevice> _ipConfigurationsOfSelectedDevices;
        /// <summary>
        /// Preset by InitEditForm to the first device's values and overwritten by ButtonWriteClick
        /// with the parsed box contents.
        /// </summary>
        public IPAddress NewIpAddress;
        public IPAddress NewSubnetMask;
        public IPAddress NewGateway;
        private IPAddress _oldIpAddress, _oldSubnetMask, _oldGateway;
        private bool _isEditIpPossible;
        /// <summary>
        /// Results of the IP and name validation in CheckInputs. Both must be true before
        /// Button_Write is enabled.
        /// </summary>
        private bool _isSubmitIpAllowed;
        private bool _isSubmitNameAllowed;
        /// <summary>
        /// Stays false while InitEditForm fills the boxes, so their TextChanged events do not
        /// validate a half-filled form.
        /// </summary>
        private bool _formInitialized;

        /// <summary>
        /// Win32 key state query. A negative result means the key is currently held down.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern short GetKeyState(Keys key);

        public bool IsIpConfigurationChanged
        {
            get
            {
                return _isIpConfigurationChanged;
            }

            set
            {
                _isIpConfigurationChanged = value;
            }
        }

        /// <summary>
        /// InitEditForm always unchecks the box, so a permanent change is the default.
        /// </summary>
        internal bool PermanentChangeSelected
        {
            get
            {
                return !CheckBox_SetIpTemporary.Checked;
            }
        }
        /// <summary>
        /// Set by CheckInputs from a comparison with _oldName and by ButtonWriteClick. Cancel
        /// clears it.
        /// </summary>
        public bool IsNameChanged { get; set; }

        /// <summary>
        /// Replaced by InitEditForm. Beyond feeding the autocomplete, CheckIpRange rejects any
        /// proposed address found in this list.
        /// </summary>
        private List<IPAddress> _allIpAddresses = new List<IPAddress>();
        private List<IPAddress> _allSubNetMaskIpAddresses = new List<IPAddress>();
        private List<IPAddress> _allGatewayAddresses = new List<IPAddress>();
        private List<string> _allDeviceNames = new List<string>();

        /// <summary>
        /// Set only when exactly one device is selected.
        /// </summary>
        private string _oldName = string.Empty;
        public string NewName { get; set; } = "";

        public EditForm()
        {
            // The controls get their real content only from InitEditForm.
            InitializeComponent();
            _ipathelpers = IpatHelpers.HelpersInstance;
        }

        private void Button_Cancel_Click(System.Object sender, System.EventArgs e)
        {
            ButtonCancelClick();
        }
        /// <summary>
        /// Clears both change flags before closing, so the caller sees no change even if fields
        /// were edited.
        /// </summary>
        public void ButtonCancelClick()
        {
            _isIpConfigurationChanged = false;
            IsNameChanged = false;
            Close();
        }

        /// <summary>
        /// The form has KeyPreview set, so it sees these keys before the focused control does.
        /// </summary>
        private void EditForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                ButtonCancelClick();
                return;
            }
            // Writes only when Return is pressed without modifiers, GetKeyState reports it held,
            // and Button_Write is enabled, meaning CheckInputs accepted the input.
            if (e.KeyCode == Keys.Return && Button_Write.Enabled && (e.KeyData == Keys.Return) & (GetKeyState(Keys.Return) < 0))
            {
                ButtonWriteClick();
                return;
            }
            if (e.KeyCode == Keys.F2 && GroupBox_IpSettings.Enabled)
            {
                ActiveControl = TextBox_Ip;
                if (_isRotaryMode)
                {
                    TextBox_Ip.SelectAll();
                }
                else
                {
                    SelectLastSegment(TextBox_Ip);
                }
            }
        }

        /// <summary>
        /// Replaces the designer texts with Strings resources. It must run after the device list
        /// and _isRotaryMode are set, because the IP label and the group title depend on them.
        /// </summary>
        private void InitializeLanguage()
        {
            groupBox_NameChange.Text = Strings.IdStationName + ":";
            Label_Mac.Text = Strings.IdMacAddress;
            // Several devices are given addresses counted up from the entered one, hence the
            // start-address wording.
            Label_Ip.Text = _ipConfigurationsOfSelectedDevices.Count == 1 ? Strings.IdIpAddress : Strings.IdIpStartAddress;
            Label_SubnetMask.Text = Strings.IdNetmask;
            Label_Gateway.Text = Strings.IdGateway;
            Text = Strings.IdChangeDeviceConfiguration;
            Button_Write.Text = Strings.IdSetInDevice;
            Button_Cancel.Text = Strings.IdCancel;

            if (_isRotaryMode)
                GroupBox_IpSettings.Text = Strings.IdIpConfigurationRotaryMode;
            else
                GroupBox_IpSettings.Text = Strings.IdIpConfiguration;
            GroupBox_IpSettings.Text += ":";
            CheckBox_SetIpTemporary.Text = Strings.IdSetIpConfigurationTemporarily;

            groupBox_StatusMessage.Text = Strings.IdStatusMessages + ":";
        }

        private void Button_Write_Click(System.Object sender, System.EventArgs e)
        {
            ButtonWriteClick();
        }

        /// <summary>
        /// IPAddress.Parse throws on invalid text. The button and keyboard paths reach this only
        /// while Button_Write is enabled. In rotary mode "10.0.5" plus ".7" gives 10.0.5.7.
        /// </summary>
        public void ButtonWriteClick()
        {
            NewIpAddress = IPAddress.Parse(_isRotaryMode ? TextBox_Ip.Text + Label_LastIpSegment.Text : TextBox_Ip.Text);
            NewSubnetMask = IPAddress.Parse(TextBox_SubnetMask.Text);
            NewGateway = IPAddress.Parse(TextBox_Gateway.Text);
            // A new name is taken only when exactly one device is selected and its name text
            // differs.
            if (_ipConfigurationsOfSelectedDevices.Count == 1 & _ipConfigurationsOfSelectedDevices[0].Name != TextBox_NewName.Text)
            {
                NewName = TextBox_NewName.Text;
                IsNameChanged = true;
            }
            Close();
        }

        /// <summary>
        /// CheckInputs always passes isError true, so messages appear in red, and an empty message
        /// clears the label.
        /// </summary>
        private void SetStatusMessage(Label label, string message, bool isError)
        {
            if (isError)
            {
                label.ForeColor = Color.Red;
            }
            else
            {
                label.ForeColor = Color.Black;
            }
            label.Text = message;
        }
        /// <summary>
        /// Resets the form for a new selection. Flags are cleared, lists stored, and the IP group
        /// enabled per isEditIpPossible. The one-device and many-device branches fill the boxes
        /// differently. With an empty list neither branch runs and the boxes keep their previous
        /// text.
        /// </summary>
        public void InitEditForm(List<IpConfigurationDevice> ipConfigurationsOfSelectedDevices, List<IPAddress> allIpAddresses, List<IPAddress> allSubNetMaskIpAddresses, List<IPAddress> allGatewayAddresses, List<string> allDeviceNames, bool isEditIpPossible)
        {
            IpConfigurationDevice selectedIpConfigurationDevice;

            _isIpConfigurationChanged = false;
            _allIpAddresses = allIpAddresses;
            _allSubNetMaskIpAddresses = allSubNetMaskIpAddresses;
            _allGatewayAddresses = allGatewayAddresses;
            _ipConfigurationsOfSelectedDevices = ipConfigurationsOfSelectedDevices;
            _allDeviceNames = allDeviceNames;
            IsNameChanged = false;
            _isEditIpPossible = isEditIpPossible;
            GroupBox_IpSettings.Enabled = _isEditIpPossible;
            label_StatusMessage.Text = "";

            if (_ipConfigurationsOfSelectedDevices.Count == 1)
            {
                selectedIpConfigurationDevice = _ipConfigurationsOfSelectedDevices[0];
                TextBox_NewName.Text = selectedIpConfigurationDevice.Name;
                _oldName = selectedIpConfigurationDevice.Name;
                TextBox_NewName.AutoCompleteCustomSource.Clear();
                TextBox_NewName.AutoCompleteCustomSource.AddRange(_allDeviceNames.ToArray());
                // Only a device with IsDcpDevice gets an editable name. Otherwise focus goes to
                // the IP box.
                if (selectedIpConfigurationDevice.IsDcpDevice)
                {
                    TextBox_NewName.SelectAll();
                    ActiveControl = TextBox_NewName;
                    groupBox_NameChange.Enabled = true;
                }
                else
                {
                    ActiveControl = TextBox_Ip;
                    groupBox_NameChange.Enabled = false;
                }
                // Formats each MAC byte as two uppercase hex digits joined by colons.
                TextBox_Mac.Text = string.Join(":", selectedIpConfigurationDevice.MacAddress.GetAddressBytes().Select(b => b.ToString("X2")));
                // The single device is in rotary mode when the helper names its Modus "ROTARY".
                _isRotaryMode = (_ipathelpers.AddrModeString(selectedIpConfigurationDevice.Modus) == "ROTARY");

                _oldIpAddress = selectedIpConfigurationDevice.IpAddress;
                _oldGateway = selectedIpConfigurationDevice.Gateway;
                _oldSubnetMask = selectedIpConfigurationDevice.SubNetMask;

                if (_isRotaryMode)
                {
                    // Narrows the box to leave room for the label, scaled by DPI. At 144 DPI the
                    // factor is 1.5, so 70 becomes 105.
                    TextBox_Ip.Width = Convert.ToInt16(Math.Floor(70 * GetDpiScalingFactor()));
                    Label_LastIpSegment.Visible = true;
                    if (selectedIpConfigurationDevice.IpAddress != null)
                    {
                        string[] ipSegments = selectedIpConfigurationDevice.IpAddress.ToString().Split('.');
                        Label_LastIpSegment.Text = "." + ipSegments[3];
                        TextBox_Ip.Text = string.Join(".", ipSegments.Take(3));
                    }
                    TextBox_Ip.SelectAll();
                }
                else
                {
                    TextBox_Ip.Width = Convert.ToInt16(Math.Floor(100 * GetDpiScalingFactor()));
                    Label_LastIpSegment.Visible = false;
                    TextBox_Ip.Text = selectedIpConfigurationDevice.IpAddress != null ? selectedIpConfigurationDevice.IpAddress.ToString() : "0.0.0.0";
                    SelectLastSegment(TextBox_Ip);
                }
                // A null mask or gateway leaves the box with its previous text.
                if (selectedIpConfigurationDevice.SubNetMask != null)
                {
                    TextBox_SubnetMask.Text = selectedIpConfigurationDevice.SubNetMask.ToString();
                }

                if (selectedIpConfigurationDevice.Gateway != null)
                {
                    TextBox_Gateway.Text = selectedIpConfigurationDevice.Gateway.ToString();
                }

                // A caller reading these without a write sees the device's own values.
                NewIpAddress = selectedIpConfigurationDevice.IpAddress;
                NewSubnetMask = selectedIpConfigurationDevice.SubNetMask;
                NewGateway = selectedIpConfigurationDevice.Gateway;
                CheckBox_SetIpTemporary.Enabled = selectedIpConfigurationDevice.IsDcpDevice;
                // Stays disabled until an edit makes CheckInputs accept a change.
                Button_Write.Enabled = false;

            }
            else
            if (_ipConfigurationsOfSelectedDevices.Count > 1)
            {
                // The first device supplies the shown last segment and the preset New* values.
                selectedIpConfigurationDevice = _ipConfigurationsOfSelectedDevices[0];
                TextBox_NewName.Text = "";
                TextBox_Mac.Text = Strings.IdMultiple;
                // Rotary mode holds only if every selected device reports "ROTARY".
                _isRotaryMode = true;
                List<IPAddress> allIps = new List<IPAddress>();
                foreach (IpConfigurationDevice ipConfiguration in _ipConfigurationsOfSelectedDevices)
                {
                    allIps.Add(ipConfiguration.IpAddress);
                    if (_ipathelpers.AddrModeString(ipConfiguration.Modus) != "ROTARY")
                    {
                        _isRotaryMode = false;
                    }
                }
                // IPAddress.None makes CheckInputs take its non-null branch for the whole
                // selection.
                _oldIpAddress = IPAddress.None;
                _oldGateway = IPAddress.None;
                _oldSubnetMask = IPAddress.None;
                if (_isRotaryMode)
                {
                    Label_LastIpSegment.Visible = true;
                    TextBox_Ip.Width = Convert.ToInt16(Math.Floor(70 * GetDpiScalingFactor()));
                    string[] ipSegments = selectedIpConfigurationDevice.IpAddress.ToString().Split('.');
                    Label_LastIpSegment.Text = "." + ipSegments[3];
                    if (AreIpSegmentsTheSame(allIps, new byte[] { 0, 1, 2 }))
                    {
                        TextBox_Ip.Text = string.Join(".", ipSegments.Take(3));
                    }
                    else
                    {
                        TextBox_Ip.Text = "";
                    }
                    TextBox_Ip.SelectAll();
                }
                else
                {
                    TextBox_Ip.Width = Convert.ToInt16(Math.Floor(100 * GetDpiScalingFactor()));
                    Label_LastIpSegment.Visible = false;
                    // Outside rotary mode the user types a start address;
                    // ChangedIpConfigurationList counts up from it.
                    TextBox_Ip.Text = "";
                    SelectLastSegment(TextBox_Ip);
                }
                ActiveControl = TextBox_Ip;
                groupBox_NameChange.Enabled = false;

                // Mask and gateway are prefilled only when all non-null values match on all four
                // bytes. Temporary mode is offered only if every device IsDcpDevice.
                bool isDcpDevice = true;
                List<IPAddress> subnetMasks = new List<IPAddress>();
                List<IPAddress> gateways = new List<IPAddress>();
                foreach (IpConfigurationDevice ipConfigurationDevice in ipConfigurationsOfSelectedDevices)
                {
                    if (ipConfigurationDevice.SubNetMask != null)
                    {
                        subnetMasks.Add(ipConfigurationDevice.SubNetMask);
                    }
                    if (ipConfigurationDevice.Gateway != null)
                    {
                        gateways.Add(ipConfigurationDevice.Gateway);
                    }
                    if (!ipConfigurationDevice.IsDcpDevice)
                    {
                        isDcpDevice = false;
                    }
                }
                if (subnetMasks.Count > 0 && AreIpSegmentsTheSame(subnetMasks, new byte[] { 0, 1, 2, 3 }))
                {
                    TextBox_SubnetMask.Text = subnetMasks[0].ToString();
                }
                else
                {
                    TextBox_SubnetMask.Text = "";
                }
                if (gateways.Count > 0 && AreIpSegmentsTheSame(gateways, new byte[] { 0, 1, 2, 3 }))
                {
                    TextBox_Gateway.Text = gateways[0].ToString();
                }
                else
                {
                    TextBox_Gateway.Text = "";
                }
                CheckBox_SetIpTemporary.Enabled = isDcpDevice;
                NewIpAddress = selectedIpConfigurationDevice.IpAddress;
                NewSubnetMask = selectedIpConfigurationDevice.SubNetMask;
                NewGateway = selectedIpConfigurationDevice.Gateway;
            }
            // Unchecked each time, so a permanent change is the default.
            CheckBox_SetIpTemporary.Checked = false;

            InitializeLanguage();
            // Rotary suggestions carry three segments to match the box content.
            if (_isRotaryMode)
                FillTextboxSuggestionsWithIps(TextBox_Ip, _allIpAddresses, 3, "192.168.1.1");
            else
                FillTextboxSuggestionsWithIps(TextBox_Ip, _allIpAddresses, 4, "192.168.1.1");
            FillTextboxSuggestionsWithIps(TextBox_SubnetMask, _allSubNetMaskIpAddresses, 4, "255.255.255.0");
            FillTextboxSuggestionsWithIps(TextBox_Gateway, _allGatewayAddresses, 4, "192.168.1.1");
            // From here on, text edits trigger CheckInputs.
            _formInitialized = true;
        }

        private void TextBox_NewName_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (_formInitialized)
            {
                CheckInputs();
            }
        }

        private void TextBox_NewName_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBoxNewNameKeyPress(sender, e);
        }
        /// <summary>
        /// Char 13 is Return. It writes only while Button_Write is enabled.
        /// </summary>
        public void TextBoxNewNameKeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar((int)Keys.Return) && Button_Write.Enabled)
            {
                ButtonWriteClick();
            }
        }
        private bool AreIpSegmentsTheSame(List<IPAddress> ipAddresses, byte[] segmentIndices)
        {
            bool isTheSame = true;

            if (ipAddresses.Count > 0)
            {
                byte[] originalIpAddress = ipAddresses[0].GetAddressBytes();
                foreach (IPAddress ip in ipAddresses)
                {
                    byte[] currentIpAddress = ip.GetAddressBytes();
                    foreach (byte index in segmentIndices)
                    {
                        if (originalIpAddress[index] != currentIpAddress[index])
                        {
                            isTheSame = false;
                            break;
                        }
                    }
                    if (!isTheSame)
                        break;
                }
            }
            return isTheSame;
        }

        private void FillTextboxSuggestionsWithIps(TextBox textBox, List<IPAddress> suggestedIPs, int numberOfSegments, string fallbackValue)
        {
            textBox.AutoCompleteCustomSource.Clear();
            foreach (IPAddress ipaddress in suggestedIPs)
            {
                if (numberOfSegments == 4)
                {
                    textBox.AutoCompleteCustomSource.Add(ipaddress.ToString());
                }
                else
                {
                    List<byte> bytesOfAddress = new List<byte>();
                    bytesOfAddress.AddRange(ipaddress.GetAddressBytes());
                    textBox.AutoCompleteCustomSource.Add(string.Join(".", bytesOfAddress.GetRange(0, 3).ToArray()));
                }
            }
            // Offers the fallback when no known address produced a suggestion.
            if (textBox.AutoCompleteCustomSource.Count == 0 && fallbackValue != "")
            {
                textBox.AutoCompleteCustomSource.Add(fallbackValue);
            }
            if(textBox.AutoCompleteCustomSource.Count == 1 && suggestedIPs.Count == 1 && suggestedIPs[0].Equals(IPAddress.Parse("0.0.0.0")))
            {
                textBox.AutoCompleteCustomSource.Add(fallbackValue);
            }
        }

        private void SelectLastSegment(TextBox textBox)
        {
            int lastSegmentSeparatorIndex = textBox.Text.LastIndexOf('.');
            if (lastSegmentSeparatorIndex > 0)
            {
                textBox.Select(lastSegmentSeparatorIndex + 1, textBox.Text.Length - lastSegmentSeparatorIndex);
            }
        }

        /// <summary>
        /// Builds new IpConfigurationDevice objects that carry only Identifier, MacAddress and the
        /// new settings. Mask and gateway use Parse and throw on invalid text.
        /// </summary>
        internal List<IpConfigurationDevice> ChangedIpConfigurationList
        {
            get
            {
                List<IpConfigurationDevice> bufferList = new List<IpConfigurationDevice>();

                if (_ipConfigurationsOfSelectedDevices.Count == 1)
                {
                    IpConfigurationDevice bufferDevice = new IpConfigurationDevice();
                    bufferDevice.Identifier = _ipConfigurationsOfSelectedDevices[0].Identifier;
                    bufferDevice.MacAddress = _ipConfigurationsOfSelectedDevices[0].MacAddress;

                    // If the IP text does not parse, IpAddress is left unset.
                    if(TryToGetNewIpFromTextBoxes(out IPAddress ip))
                    {
                        bufferDevice.IpAddress = ip;
                    }
                    
                    bufferDevice.SubNetMask = IPAddress.Parse(TextBox_SubnetMask.Text);
                    bufferDevice.Gateway = IPAddress.Parse(TextBox_Gateway.Text);
                    bufferList.Add(bufferDevice);
                }
                else
                {
                    uint i = 0;
                    foreach (IpConfigurationDevice originalDevice in _ipConfigurationsOfSelectedDevices)
                    {
                        IpConfigurationDevice bufferDevice = new IpConfigurationDevice();
                        bufferDevice.Identifier = originalDevice.Identifier;
                        bufferDevice.MacAddress = originalDevice.MacAddress;

                        if (_isRotaryMode)
                        {
                            bufferDevice.IpAddress = UpdateFirstThreeSegments(originalDevice.IpAddress);
                        }
                        else
                        {
                            if(TryToGetNewIpFromTextBoxes(out IPAddress ip, i))
                            {
                                bufferDevice.IpAddress = ip;
                            }
                        }

                        bufferDevice.SubNetMask = IPAddress.Parse(TextBox_SubnetMask.Text);
                        bufferDevice.Gateway = IPAddress.Parse(TextBox_Gateway.Text);
                        bufferList.Add(bufferDevice);
                        i++;
                    }
                }
                return bufferList;
            }
        }

        private IPAddress UpdateFirstThreeSegments(IPAddress currentIpAddress)
        {
            IPAddress returnIp = null;
            if(currentIpAddress != null && TryToGetNewIpFromTextBoxes(out IPAddress newIpAddressValue))
            {
                byte[] newIpAddress = newIpAddressValue.GetAddressBytes();

                byte[] originalIpAddress = currentIpAddress.GetAddressBytes();
                newIpAddress[3] = originalIpAddress[3];
                returnIp = new IPAddress(newIpAddress);
            }

            return returnIp;
        }

        /// <summary>
        /// Returns the entered address with no increment.
        /// </summary>
        private bool TryToGetNewIpFromTextBoxes(out IPAddress newIpAddress)
        {
            return TryToGetNewIpFromTextBoxes(out newIpAddress, 0);
        }

        /// <summary>
        /// Parses the entered address, including the rotary label. A positive increment converts
        /// the bytes to a uint through IpatHelpers, adds the increment and converts back. TryParse
        /// leaves null on failure, which gives false.
        /// </summary>
        private bool TryToGetNewIpFromTextBoxes(out IPAddress newIpAddress, uint increment)
        {
            newIpAddress = null;
            if (IPAddress.TryParse(_isRotaryMode ? TextBox_Ip.Text + Label_LastIpSegment.Text : TextBox_Ip.Text, out newIpAddress))
            {
                if (increment > 0)
                {
                    byte[] ipStartByteArray = _ipathelpers.SwapIpByteArray(newIpAddress.GetAddressBytes());
                    uint ipStartUint32 = _ipathelpers.ByteArrayToUInt32(ipStartByteArray);
                    ipStartUint32 += increment;
                    ipStartByteArray = _ipathelpers.SwapIpByteArray(_ipathelpers.UInt32ToByteArray(ipStartUint32));
                    newIpAddress = new IPAddress(ipStartByteArray);
                }
            }
            return (newIpAddress != null);
        }

        private void TextBox_Gateway_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (_formInitialized)
            {
                CheckInputs();
            }
        }

        private void TextBox_SubnetMask_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (_formInitialized)
            {
                CheckInputs();
            }
        }

        private void TextBox_Ip_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (_formInitialized)
            {
                CheckInputs();
            }
        }

        /// <summary>
        /// Order matters: the change flags first, then the name check, then the IP check, then the
        /// messages and the button state.
        /// </summary>
        private void CheckInputs()
        {
            IsNameChanged = (_oldName != TextBox_NewName.Text);
            if (_oldIpAddress != null & _oldGateway != null & _oldSubnetMask != null)
            {
                _isIpConfigurationChanged = (((_oldIpAddress.ToString() != (_isRotaryMode ? TextBox_Ip.Text + Label_LastIpSegment.Text : TextBox_Ip.Text)) | (_oldGateway.ToString() != TextBox_Gateway.Text)) | (_oldSubnetMask.ToString() != TextBox_SubnetMask.Text));
            }
            else if (((_oldIpAddress == null & TextBox_Ip.Text != "") | (_oldGateway == null & TextBox_Gateway.Text != "")) | (_oldSubnetMask == null & TextBox_SubnetMask.Text != ""))
            {
                _isIpConfigurationChanged = true;
            }
            else
            {
                _isIpConfigurationChanged = false;
            }

            List<string> allMessages = new List<string>();
            if (IsNameChanged)
            {
                bool isNameValid = true;
                if (TextBox_NewName.Text != "")
                {
                    // DcpNameCheck replaces allMessages, so name messages come first and IP
                    // messages are appended after them. An empty name is always allowed.
                    isNameValid = _ipathelpers.DcpNameCheck(TextBox_NewName.Text, out allMessages);
                }

                _isSubmitNameAllowed = (string.IsNullOrEmpty(TextBox_NewName.Text) | isNameValid);
            }
            else
            {
                _isSubmitNameAllowed = true;
            }

            if (_isIpConfigurationChanged)
            {
                _isSubmitIpAllowed = true;
                string isNetworkConfigurationOkMessageText = "";

                // Receives the device count so the helper can judge a multi-device start address.
                // Any returned message forces a rejection, whatever the return value.
                _isSubmitIpAllowed = _ipathelpers.IsNetworkConfigurationOk(_isRotaryMode ? TextBox_Ip.Text + Label_LastIpSegment.Text : TextBox_Ip.Text, TextBox_SubnetMask.Text, TextBox_Gateway.Text, _ipConfigurationsOfSelectedDevices.Count, ref isNetworkConfigurationOkMessageText);
                if (isNetworkConfigurationOkMessageText != "")
                {
                    allMessages.Add(isNetworkConfigurationOkMessageText);
                    _isSubmitIpAllowed = false;
                }
                // The duplicate and range checks can only narrow the result.
                _isSubmitIpAllowed &= CheckIpRange(out List<string> checkIpRangeErrorMessages);
                allMessages.AddRange(checkIpRangeErrorMessages);
            }
            else
            {
                _isSubmitIpAllowed = true;
            }

            SetStatusMessage(label_StatusMessage, string.Join("\r\n", allMessages), true);

            // Requires both checks to pass and at least one real change.
            Button_Write.Enabled = _isSubmitIpAllowed && _isSubmitNameAllowed && (IsNameChanged || _isIpConfigurationChanged);
        }

        /// <summary>
        /// Computes each device's proposed address the same way ChangedIpConfigurationList does. An
        /// address already in _allIpAddresses fails unless it equals _oldIpAddress. The loop stops
        /// at the first conflict, then the range check runs.
        /// </summary>
        private bool CheckIpRange(out List<string> checkIpRangeErrorMessages)
        {
            bool isIpRangeOk = true;
            checkIpRangeErrorMessages = new List<string>();

            uint i = 0;
            foreach (IpConfigurationDevice originalDevice in _ipConfigurationsOfSelectedDevices)
            {
                IPAddress currentIp;
                if (_isRotaryMode)
                {
                    currentIp = UpdateFirstThreeSegments(originalDevice.IpAddress);
                }
                else
                {
                    TryToGetNewIpFromTextBoxes(out currentIp, i);
                }
                if (currentIp != null && !currentIp.Equals(_oldIpAddress) && (_allIpAddresses.Contains(currentIp)))
                {
                    checkIpRangeErrorMessages.Add(Strings.IdIpAddress + " " + currentIp?.ToString() + " " + Strings.IdAlreadyExists);
                    isIpRangeOk = false;
                }
                i++;
                if (!isIpRangeOk)
                    break;
            }

            if (!CheckIfSetOfIPsFitsInRange(out List<string> fittingCheckErrorMessages))
            {
                checkIpRangeErrorMessages.AddRange(fittingCheckErrorMessages);
                isIpRangeOk = false;
            }

            return isIpRangeOk;
        }

        /// <summary>
        /// Checks only when the mask is exactly 255.255.255.0. A last start byte of 250 with 6
        /// devices gives 256 &gt; 255, so an insufficient-range error is reported.
        /// </summary>
        private bool CheckIfSetOfIPsFitsInRange(out List<string> checkIpRangeErrorMessages)
        {
            bool fittingCheck = true;
            checkIpRangeErrorMessages = new List<string>();

            if (IPAddress.TryParse(TextBox_SubnetMask.Text, out IPAddress subnetMask) && TryToGetNewIpFromTextBoxes(out IPAddress newIpAddress) && subnetMask.Equals(IPAddress.Parse("255.255.255.0")) & newIpAddress.GetAddressBytes()[3] + _ipConfigurationsOfSelectedDevices.Count > 255)
            {
                checkIpRangeErrorMessages.Add(Strings.IdInsufficientIpRange);
                fittingCheck = false;
            }
            return fittingCheck;
        }

        private void TextBox_SubnetMask_Enter(System.Object sender, System.EventArgs e)
        {
            TextBox_SubnetMask.SelectAll();
        }

        private void TextBox_Gateway_Enter(System.Object sender, System.EventArgs e)
        {
            if (TextBox_Gateway.Text == "0.0.0.0")
            {
                TextBox_Gateway.SelectAll();
            }
            else
            {
                SelectLastSegment(TextBox_Gateway);
            }
        }

        /// <summary>
        /// Ratio of the horizontal DPI to 96. 96 DPI gives 1.0 and 120 DPI gives 1.25.
        /// </summary>
        private double GetDpiScalingFactor()
        {
            using (Graphics graphics = CreateGraphics())
            {
                return (graphics.DpiX / 96);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brarivik.Argee;
using Brarivik.Argee.ProgramDownload;
using ArgeeDevice = Brarivik.Argee.ProgramDownload.ArgeeDevice;
using Brarivik.Common.Types;
using Brarivik.Protocols.Ibtp;
using Zenleto.Rfid.RfidSetup.Gui.Hf;
using Zenleto.EthernetIpTool;

namespace Brarivik.ServiceTool
{
    public partial class ServiceToolUi : Form
    {
        /// <summary>
        /// A snapshot of the list, so that worker tasks and dialogs are not disturbed when the
        /// selection changes.
        /// </summary>
        private List<PhysicalAddress> CopyMacAddressList(List<PhysicalAddress> macAddresses)
        {
            return new List<PhysicalAddress>(macAddresses);
        }

        /// <summary>
        /// Starts a scan; it ends in TimerScanTick. May be called from the auto-scan task, so it
        /// re-enters itself on the UI thread.
        /// </summary>
        private void SearchForDevices()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SearchForDevices));
                return;
            }
            if (_isScanning)
            {
                return;
            }

            log.Debug("SCANNING STARTED");
            _isScanning = true;
            _lastDeviceFoundDateTime = DateTime.Now;
            _scanStopwatch.Restart();
            SetThreadCultureToCurrent();
            SetTextOfToolStripStatusLabel(Strings.IdWaitForDevicesToBeFound, Color.Black);
            CheckButtons();

            // Picks up adapters that appeared since the last scan.
            UpdateAdapterCardList();
            if (_ibtpScanEnabled)
            {
                foreach (IbtpCommunication ibtpCommunication in _ibtpCommunicationManager.IbtpCommunications.Values)
                {
                    ibtpCommunication.SendDiscoveryRequest();
                }
            }
            if (_dcpScanEnabled && _dcpAvailable)
            {
                _dcpScanForDevicesThread = new Thread(_dcpCommunication.ScanForDevices) { IsBackground = true };
                _dcpScanForDevicesThread.Start();
            }
            TimerScan.Start();
        }

        /// <summary>
        /// Reads the active PLC protocols over IBTP and stores them in the device manager.
        /// </summary>
        private CheckDeviceForActiveProtocolsResultEnum CheckDeviceForActiveProtocols(PhysicalAddress macAddress)
        {
            if (!_ipatDeviceManager.GetIsIbtpDevice(macAddress) || !_ipatDeviceManager.GetSupportsGomRead(macAddress))
            {
                return CheckDeviceForActiveProtocolsResultEnum.NotPossibleToReadOutInformation;
            }
            IbtpCommunication ibtpCommunication = GetIbtpCommunication(macAddress);
            if (ibtpCommunication == null)
            {
                return CheckDeviceForActiveProtocolsResultEnum.Failure;
            }
            if (!ibtpCommunication.TryReadActiveProtocols(macAddress, _ipatDeviceManager.GetIpAddress(macAddress, true), out ushort activeProtocols))
            {
                return CheckDeviceForActiveProtocolsResultEnum.NoAnswer;
            }

            _ipatDeviceManager.Add(new IpatDevice
            {
                Identifier = macAddress,
                MacAddress = macAddress,
                HasActiveProtocols = activeProtocols != 0,
                ActiveProtocols = (CommonEnums.ActiveProtocolsType)activeProtocols
            });
            return activeProtocols != 0 ? CheckDeviceForActiveProtocolsResultEnum.HasActiveProtocols : CheckDeviceForActiveProtocolsResultEnum.NoActiveProtocols;
        }

        /// <summary>
        /// The communication of the adapter that sees the device over IBTP; null if there is none.
        /// </summary>
        private IbtpCommunication GetIbtpCommunication(PhysicalAddress macAddress)
        {
            IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(macAddress);
            IbtpCommunication ibtpCommunication = null;
            if (networkAdapterIp != null)
            {
                _ibtpCommunicationManager.IbtpCommunications.TryGetValue(networkAdapterIp, out ibtpCommunication);
            }
            return ibtpCommunication;
        }

        private void ShowDeviceDidNotAnswerMessage(List<PhysicalAddress> macAddresses)
        {
            SetThreadCultureToCurrent();
            ShowMessageBox(Strings.IdTheFollowingDeviceSDidNotAnswer + Environment.NewLine + ReturnNumberedListOfDevicesWithMacAndIp(macAddresses), MessageBoxIcon.Warning);
        }

        private void ShowTotalRefuseDueToActivePlcConnectionMessage(List<IPAddress> ipAddresses)
        {
            SetThreadCultureToCurrent();
            ShowMessageBox(Strings.IdTheOperationCouldNotBeExecutedBecauseThereIsAnActiveConnectionToAPlc + Environment.NewLine + Environment.NewLine + string.Join(", ", ipAddresses));
        }

        /// <summary>
        /// One line a device, for example "1. MAC: 00:07:46:10:00:01, IP: 127.0.0.11".
        /// </summary>
        private string ReturnNumberedListOfDevicesWithMacAndIp(List<PhysicalAddress> macAddresses)
        {
            StringBuilder list = new StringBuilder();
            for (int i = 0; i < macAddresses.Count; i++)
            {
                string mac = string.Join(":", macAddresses[i].GetAddressBytes().Select(b => b.ToString("X2")));
                list.AppendLine((i + 1) + ". " + Strings.IdMAC + ": " + mac + ", " + Strings.IdIP + ": " + _ipatDeviceManager.GetIpAddress(macAddresses[i]));
            }
            return list.ToString();
        }

        /// <summary>
        /// Tells whether a factory reset deletes the running ARGEE program. An unknown device, and
        /// null (several devices selected), has no program and gives "".
        /// </summary>
        private string GetArgeeResetRemarkText(PhysicalAddress macAddress)
        {
            if (!_ipatDeviceManager.GetIsArgeeRunning(macAddress))
            {
                return "";
            }
            return _ipatDeviceManager.GetArgeeLockState(macAddress)
                ? Strings.IdTheArgeeProgramWillNotBeDeletedBecauseTheArgeeWriteProtectionIsActive
                : Strings.IdTheArgeeProgramWillBeDeletedBecauseTheArgeeWriteProtectionIsNotSet;
        }

        /// <summary>
        /// A throw-away password of letters and digits.
        /// </summary>
        private string RandomString(int length)
        {
            const string characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            byte[] randomBytes = new byte[length];
            using (RandomNumberGenerator randomNumberGenerator = RandomNumberGenerator.Create())
            {
                randomNumberGenerator.GetBytes(randomBytes);
            }
            return new string(randomBytes.Select(x => characters[x % characters.Length]).ToArray());
        }

        private void LogInternalDeviceList()
        {
            log.Debug(new IpatDevice().CsvHeader);
            foreach (IpatDevice ipatDevice in _ipatDeviceManager.Devices.ToList())
            {
                log.Debug(ipatDevice.CsvRow);
            }
        }

        /// <summary>
        /// Stores the IP configuration the device gets from a reset, so that the list shows it until
        /// the next search. The record carries no adapter, and the DCP flag only for DCP devices, so
        /// later commands still find the device's adapters.
        /// </summary>
        private void ShowResetIpConfiguration(PhysicalAddress macAddress, IPAddress ipAddressBeforeReset)
        {
            bool isDcpDevice = _ipatDeviceManager.GetIsDcpDevice(macAddress);
            IPAddress ipAddress = IPAddress.Parse(isDcpDevice ? "0.0.0.0" : "192.168.1.254");
            // In rotary mode the switch keeps the last segment.
            if (_ipatHelpers.AddrModeString(_ipatDeviceManager.GetMode(macAddress)) == "ROTARY" && ipAddressBeforeReset != null)
            {
                ipAddress = IPAddress.Parse("192.168.1." + ipAddressBeforeReset.GetAddressBytes()[3]);
            }

            IpatDevice ipatDevice = new IpatDevice
            {
                Identifier = macAddress,
                MacAddress = macAddress,
                IpAddress = ipAddress,
                SubNetMask = IPAddress.Parse(isDcpDevice ? "0.0.0.0" : "255.255.255.0"),
                Gateway = IPAddress.Parse("0.0.0.0"),
                IsDcpDevice = isDcpDevice
            };
            _ipatDeviceManager.Add(ipatDevice);
        }

        /// <summary>
        /// Handler of the "device needs a password" event, which comes from worker threads too. The
        /// password form is shown modally on the UI thread.
        /// </summary>
        private void AskForPassword(object sender, NeedPasswordForArgeeDeviceEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => AskForPassword(sender, e)));
                return;
            }
            SetThreadCultureToCurrent();
            using (PasswordForm passwordForm = new PasswordForm(e.IpAddress))
            {
                passwordForm.StartPosition = FormStartPosition.CenterParent;
                passwordForm.ShowInTaskbar = false;
                passwordForm.ShowDialog(this);
                e.IsPasswordTyped = passwordForm.IsPasswordTyped;
                e.Password = passwordForm.Password;
            }
        }

        /// <summary>
        /// A device without ARGEE has no web server and passes. An ARGEE device is logged into,
        /// with the password asked for if the default one fails; it is reset only after a valid login.
        /// </summary>
        private bool CheckDeviceAndTryToLoginForFactoryReset(PhysicalAddress macAddress)
        {
            return !_ipatDeviceManager.GetIsArgeeDevice(macAddress) || TryToLogIn(macAddress) == ArgeeCommunication.TryToLoginResult.Valid;
        }

        private ArgeeCommunication.TryToLoginResult TryToLogIn(PhysicalAddress macAddress)
        {
            ArgeeCommunication argeeCommunication = _argeeCommunicationManager.ArgeeCommunications[_ipatDeviceManager.GetNetworkAdapterIp(macAddress)];
            IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(macAddress, true);
            argeeCommunication.NeedPasswordForArgeeDeviceEventHandler += AskForPassword;
            argeeCommunication.DefaultWebserverPassword = _defaultWebserverPassword;
            ArgeeCommunication.TryToLoginResult loginResult = argeeCommunication.TryToLogIn(macAddress, ipAddress, 3);
            argeeCommunication.NeedPasswordForArgeeDeviceEventHandler -= AskForPassword;
            log.Debug("Login to " + ipAddress + ": " + loginResult);
            return loginResult;
        }

        /// <summary>
        /// Runs on a pool thread. Switches the ARGEE program of each device on or off; with
        /// restartDevice the device is rebooted afterwards (the "delete program" case).
        /// </summary>
        private void SetArgeeProgramState(bool enable, List<PhysicalAddress> macAddresses, bool restartDevice)
        {
            List<IPAddress> failedDevices = new List<IPAddress>();
            foreach (PhysicalAddress macAddress in macAddresses)
            {
                IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(macAddress, true);
                ArgeeCommunication argeeCommunication = _argeeCommunicationManager.ArgeeCommunications[_ipatDeviceManager.GetNetworkAdapterIp(macAddress)];
                if (TryToLogIn(macAddress) == ArgeeCommunication.TryToLoginResult.Valid && argeeCommunication.SetProgramState(macAddress, ipAddress, enable))
                {
                    _ipatDeviceManager.Add(new IpatDevice { Identifier = macAddress, MacAddress = macAddress, IsArgeeDevice = true, IsArgeeRunning = enable });
                    if (restartDevice)
                    {
                        GetIbtpCommunication(macAddress)?.PowerReset(macAddress, ipAddress);
                    }
                }
                else
                {
                    failedDevices.Add(ipAddress);
                }
            }

            if (failedDevices.Count > 0)
            {
                SetThreadCultureToCurrent();
                ShowMessageBox(Strings.IdFailedToChangeTheProgramStateForTheFollowingDeviceS + Environment.NewLine + string.Join(", ", failedDevices));
            }
            CheckButtons();
            UpdateAllListViewItems();
        }

        /// <summary>
        /// Sets the clock of every selected device to the PC time.
        /// </summary>
        private void SetClocks()
        {
            if (!CheckAndShowWarningMessageBox(GetFirstWarning(_ipatDeviceManager.GetSetClockWarning)))
            {
                return;
            }
            List<IPAddress> successfulDevices = new List<IPAddress>();
            List<IPAddress> failedDevices = new List<IPAddress>();
            foreach (PhysicalAddress macAddress in CopyMacAddressList(_macListOfSelectedDevices))
            {
                IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(macAddress);
                IbtpCommunication ibtpCommunication = GetIbtpCommunication(macAddress);
                (ibtpCommunication != null && ibtpCommunication.SetClock(macAddress, ipAddress, DateTime.Now) ? successfulDevices : failedDevices).Add(ipAddress);
            }

            if (failedDevices.Count == 0)
            {
                ShowMessageBox(Strings.IdSettingTheTimeWasSuccessfulForAllSelectedDevices, MessageBoxIcon.Information);
            }
            else if (successfulDevices.Count == 0)
            {
                ShowMessageBox(Strings.IdSettingTheTimeFailedForAllSelectedDevices);
            }
            else
            {
                ShowMessageBox(Strings.IdSettingTheTimeWasSuccessfulFor + " " + string.Join(", ", successfulDevices) + Environment.NewLine
                    + Strings.IdSettingTheTimeFailedFor + " " + string.Join(", ", failedDevices), MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The first non-empty warning of the selected devices, or "" when none has one.
        /// </summary>
        private string GetFirstWarning(Func<object, string> getWarning)
        {
            return _macListOfSelectedDevices.Select(x => getWarning(x)).FirstOrDefault(x => x != "") ?? "";
        }

        private void ButtonPowerResetClick()
        {
            List<PhysicalAddress> macAddresses = CheckSelectedDevicesBeforeReset(GetFirstWarning(_ipatDeviceManager.GetPowerResetWarning), null);
            SendResetToDevices(macAddresses, (ibtp, mac, ip) => ibtp.PowerReset(mac, ip), false);
        }

        private void ButtonNetworkReset()
        {
            List<PhysicalAddress> macAddresses = CheckSelectedDevicesBeforeReset(GetFirstWarning(_ipatDeviceManager.GetNetworkResetWarning), Strings.IdResetTheNetworkConfigurationOfAllSelectedDevices);
            SendResetToDevices(macAddresses, (ibtp, mac, ip) => ibtp.NetworkReset(mac, ip), true);
        }

        /// <summary>
        /// The complete factory reset of all selected devices over IBTP. Devices that support GOM
        /// read are reset only after a valid login.
        /// </summary>
        private void ButtonFactoryReset()
        {
            List<PhysicalAddress> macAddresses = CheckSelectedDevicesBeforeReset(GetFirstWarning(_ipatDeviceManager.GetFactoryResetWarning), Strings.IdResetTheDeviceToFactorySettings);
            macAddresses = macAddresses?.Where(x => !_ipatDeviceManager.GetSupportsGomRead(x) || CheckDeviceAndTryToLoginForFactoryReset(x)).ToList();
            SendResetToDevices(macAddresses, (ibtp, mac, ip) =>
            {
                // An unlocked program is deleted by the reset.
                bool isArgeeProgramDeleted = !_ipatDeviceManager.GetArgeeLockState(mac) && _ipatDeviceManager.GetIsArgeeRunning(mac);
                if (!ibtp.FactoryReset(mac, ip))
                {
                    return false;
                }
                if (isArgeeProgramDeleted)
                {
                    _ipatDeviceManager.Add(new IpatDevice { Identifier = mac, MacAddress = mac, IsArgeeDevice = true, IsArgeeRunning = false });
                }
                return true;
            }, true);
        }

        /// <summary>
        /// The checks every reset of the selection runs first: devices that do not answer, active
        /// PLC connections, the device warning and the question (none when null). Returns the
        /// devices to reset, or null when the reset is cancelled.
        /// </summary>
        private List<PhysicalAddress> CheckSelectedDevicesBeforeReset(string warning, string question)
        {
            List<PhysicalAddress> macAddresses = CopyMacAddressList(_macListOfSelectedDevices);
            CheckDevicesForActiveProtocols(macAddresses, out List<IPAddress> activeProtocolIpAddresses);
            List<PhysicalAddress> macAddressesNotAnswering = MacAddressesOfSelectedDevicesNotAnswering;
            if (macAddressesNotAnswering.Count > 0)
            {
                ShowDeviceDidNotAnswerMessage(macAddressesNotAnswering);
                return null;
            }
            if (!AskForPermissionToMakeChangesWhilePlcConnection(activeProtocolIpAddresses)
                || !CheckAndShowWarningMessageBox(warning)
                || (question != null && ShowMessageBoxWithYesNoQuestion(question) != DialogResult.Yes))
            {
                return null;
            }
            return macAddresses;
        }

        /// <summary>
        /// Sends the reset to each device over IBTP. With showResetIpConfiguration the list shows
        /// the IP configuration the reset gives. Devices whose reset fails are reported.
        /// </summary>
        private void SendResetToDevices(List<PhysicalAddress> macAddresses, Func<IbtpCommunication, PhysicalAddress, IPAddress, bool> reset, bool showResetIpConfiguration)
        {
            if (macAddresses == null)
            {
                return;
            }
            List<PhysicalAddress> failedDevices = new List<PhysicalAddress>();
            foreach (PhysicalAddress macAddress in macAddresses)
            {
                IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(macAddress);
                IbtpCommunication ibtpCommunication = GetIbtpCommunication(macAddress);
                if (ibtpCommunication == null || !reset(ibtpCommunication, macAddress, ipAddress))
                {
                    failedDevices.Add(macAddress);
                }
                else if (showResetIpConfiguration)
                {
                    ShowResetIpConfiguration(macAddress, ipAddress);
                }
                log.Debug("Reset sent via IBTP to " + macAddress);
            }
            if (failedDevices.Count > 0)
            {
                ShowDeviceDidNotAnswerMessage(failedDevices);
            }
            SortListView();
            UpdateAllListViewItems();
            CheckButtons();
        }

        /// <summary>
        /// Opens the EtherNet/IP port configuration tool with the selected devices' IPs, after the
        /// warning of the first device that has one. Gated here too, since F7 does not check the button.
        /// </summary>
        private void StartEipTool()
        {
            if (!AllSelectedDevicesSupportEipConfiguration
                || !CheckAndShowWarningMessageBox(GetFirstWarning(_ipatDeviceManager.GetEthernetIpConfigurationWarning)))
            {
                return;
            }
            List<IPAddress> ipAddresses = _macListOfSelectedDevices.Select(x => _ipatDeviceManager.GetIpAddress(x)).ToList();
            using (EthernetIpToolForm ethernetIpToolForm = new EthernetIpToolForm(ipAddresses))
            {
                ethernetIpToolForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Opens the ARGEE program download tool with one row per selected device.
        /// </summary>
        private void StartArgeeProgramDownloadTool(Brarivik.Argee.ProgramDownload.DownloadMode downloadMode)
        {
            List<ArgeeDevice> argeeDevices = new List<ArgeeDevice>();
            foreach (PhysicalAddress macAddress in CopyMacAddressList(_macListOfSelectedDevices))
            {
                IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(macAddress, true, false);
                ViewDevice viewDevice = _ipatDeviceManager.GetViewDevice(macAddress);
                _argeeCommunicationManager.ArgeeCommunications[_ipatDeviceManager.GetNetworkAdapterIp(macAddress)]
                    .TryIsLoginValid(macAddress, ipAddress, out ArgeeCommunication.TryIsLoginValidResult loginResult);
                argeeDevices.Add(new ArgeeDevice
                {
                    IpAddress = new ComparableIpAddress(ipAddress.GetAddressBytes()),
                    DeviceType = viewDevice.Type,
                    ArgeeKernelVersion = viewDevice.ArgeeKernelVersion ?? new Version(0, 0, 0, 0),
                    LoginValid = loginResult == ArgeeCommunication.TryIsLoginValidResult.Valid || loginResult == ArgeeCommunication.TryIsLoginValidResult.NotSet
                });
            }
            new ProgramDownloadForm(argeeDevices, downloadMode).Show(this);
        }

        /// <summary>
        /// Opens the HF RFID reader setup tool for the selected device (none when several are selected).
        /// </summary>
        private void StartRfidHfReaderSetup()
        {
            using (HfReaderSetupForm hfReaderSetupForm = new HfReaderSetupForm(_ipatDeviceManager.GetIpAddress(_macOfSelectedDevice)))
            {
                hfReaderSetupForm.StartPosition = FormStartPosition.CenterParent;
                hfReaderSetupForm.ShowDialog(this);
            }
        }
    }
}

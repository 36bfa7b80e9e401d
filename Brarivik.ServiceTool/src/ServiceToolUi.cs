/*
 * Sets up device discovery for the service tool's main form and decides whether each action can be
 * offered for the devices currently selected in the list. InitializeIpAddressTool builds the
 * communication objects in a fixed order: UDP clients for each network interface, IBTP
 * communications over those clients, then ARGEE and BEEP communications over the IBTP ones, with
 * DCP, MTXP and the DHCP server set up alongside. WinPcap is initialised on a background task,
 * which then waits for the form to finish initialising before it starts the auto scan. The
 * selection properties walk _macListOfSelectedDevices and ask _ipatDeviceManager about each MAC
 * address. Most of the boolean ones return false for an empty selection and return true whenever
 * _checkFunctionAvailability is false. Subnet helpers back the reachability check, and the
 * firewall helpers add a Windows firewall rule when one is missing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brarivik.Argee.ProgramDownload;
using Zenleto.Net.Protocols.Tools;
using Zenleto.Rfid.RfidSetup.Gui.Hf;
using Newtonsoft.Json;
using Brarivik.Argee;
using Brarivik.Argee.Enums;
using Brarivik.Common.FirmwareDownload;
using Brarivik.Common.Logging.Log4Net;
using Brarivik.FirmwareDownload;
using Brarivik.Features.BEEP.Communication;
using Brarivik.Features.BEEP.Enums;
using Brarivik.Features.BEEP.Fbeep;
using Brarivik.Protocols.Dcp;
using Brarivik.Protocols.Dcp.Enums;
using Brarivik.Protocols.Dhcp.Server;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Mtxp.FrameConverter;
using Brarivik.Protocols.Mtxp.Scan;
using Brarivik.ServiceTool.Properties;
using ArgeeCommunication = Brarivik.Argee.ArgeeCommunication;
using Colour = System.Drawing.Color;
using FbeepError = Brarivik.Features.BEEP.Fbeep.FbeepError;
using System.Diagnostics;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.VisualBasic.Logging;
using System.Dynamic;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Globalization;
using System.Runtime.Remoting.Contexts;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Dhcp;
using System.Security.Cryptography;
using Zenleto.EthernetIpTool;
using Brarivik.Protocols.EthernetIp;
using Brarivik.Argee.Entity.PWM;
using Brarivik.Rfid.Hf.SetupTool;
using System.Xml.Serialization;
using System.Runtime.Remoting.Messaging;
using Attribute = System.Attribute;
using Environment = System.Environment;
using EnvironmentOrg = System.Environment;
using IPv4 = Brarivik.Protocols.Dcp.DcpInterfaceOption.IPv4;
using System.Security.Principal;
using System.Diagnostics.Eventing.Reader;

namespace Brarivik.ServiceTool
{
    public partial class ServiceToolUi : Form
    {
        private IpatHelpers _ipatHelpers;
        
        /// <summary>
        /// Holds the web server address as text.
        /// </summary>
        private string _webserverIpAddressString;
        /// <summary>
        /// Created in InitializeIpAddressTool, which hooks its found-device event to
        /// FoundNewDhcpDevice.
        /// </summary>
        private DhcpServer _dhcpServer;

        #region Selection frame and his columns
        
        private ListViewColumnSorter _listViewColumnSorter;
        private DcpCommunication _dcpCommunication;
        /// <summary>
        /// Central store of discovered devices, keyed by MAC address. Every selection property
        /// below asks this object about each selected MAC.
        /// </summary>
        private IpatDeviceManager _ipatDeviceManager;
        /// <summary>
        /// Built from the IBTP communications, so it depends on _ibtpCommunicationManager.
        /// UpdateAdapterCardList rebuilds its list after the IBTP list changes.
        /// </summary>
        private ArgeeCommunicationManager _argeeCommunicationManager;
        private ArgeeScanScheduler _argeeScanScheduler;
        /// <summary>
        /// Also built from the IBTP communications, and rebuilt with them in UpdateAdapterCardList.
        /// </summary>
        private BeepCommunicationManager _beepCommunicationManager;
        private BeepScanScheduler _beepScanScheduler;
        private PhysicalAddress _macOfSelectedDevice;
        #endregion
        
        private bool _isScanning = false;
        /// <summary>
        /// Set from DcpCommunication.WinPcapAvailable once WinPcap is initialised.
        /// UpdateAdapterCardList uses it to decide whether to reopen the network cards for DCP.
        /// </summary>
        private bool _dcpAvailable = false;
        private Thread _dcpScanForDevicesThread;
        private EditForm _editForm;
        private DhcpForm _dhcpForm;
        private bool _expertMode;
        private bool _hiddenFeatureMode;
        private bool _ipatIsShuttingDown;
        private bool _argeeProgramDownloaderWasCalledBefore;
        /// <summary>
        /// Base of the communication chain: the IBTP manager is built from its UdpClients. It must
        /// be updated first whenever the adapters change.
        /// </summary>
        private UdpClientManager _udpClientManager;
        private IbtpCommunicationManager _ibtpCommunicationManager;
        private IbtpScanScheduler _ibtpScanScheduler;
        private MtxpScanManager _mtxpScanManager;
        private MtxpScanScheduler _mtxpScanScheduler;

        /// <summary>
        /// Maps each selected MAC to its device type and counts the distinct types. An empty
        /// selection gives 0 and a mixed selection gives 2 or more; both return false.
        /// </summary>
        private bool AllSelectedDevicesAreSameDeviceType
        {
            get
            {
                return _macListOfSelectedDevices.Select(x => _ipatDeviceManager.GetType(x)).Distinct().Count() == 1;
            }
        }

        /// <summary>
        /// Lists only IBTP devices that IsIbtpDevicePresent reports as absent. A selected device
        /// that is not an IBTP device never appears in the list, even if it does not answer.
        /// </summary>
        private List<PhysicalAddress> MacAddressesOfSelectedDevicesNotAnswering
        {
            get
            {
                List<PhysicalAddress> macListOfSelectedDeviceNotAnswering = new List<PhysicalAddress>();
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (_ipatDeviceManager.GetIsIbtpDevice(macAddress) && !IsIbtpDevicePresent(macAddress))
                    {
                        macListOfSelectedDeviceNotAnswering.Add(macAddress);
                    }
                }

                return macListOfSelectedDeviceNotAnswering;
            }
        }

        /// <summary>
        /// A device counts as reachable when at least one of its network adapter IPs lies in the
        /// device's own subnet, judged with the device's subnet mask.
        /// </summary>
        private bool AllSelectedDevicesAreTcpReachable
        {
            get
            {
                // Starts true and only ever becomes false, so an empty selection returns true.
                // This property does not look at _checkFunctionAvailability.
                bool isReachable = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    // A device with no adapter IPs leaves adapterIpFound false, so it marks the
                    // whole selection unreachable.
                    List<IPAddress> targetDevicesNetworkAdapterIps = _ipatDeviceManager.GetAllNetworkAdapterIps(macAddress);
                    bool adapterIpFound = false;
                    foreach (var adapterIp in targetDevicesNetworkAdapterIps)
                    {
                        // The loop does not stop at the first match. Any one matching adapter is
                        // enough to keep the device reachable.
                        if (IsInSameSubnet(_ipatDeviceManager.GetIpAddress(macAddress), adapterIp,
                                _ipatDeviceManager.GetSubNetMask(macAddress)))
                        { 
                            adapterIpFound = true;
                        }
                    }

                    if (!adapterIpFound)
                    {
                        isReachable = false;
                    }
                }

                return isReachable;
            }
        }

        private IPAddress GetNetworkAddress(IPAddress address, IPAddress subnetMask)
        {
            // Returns null when either input is null. IsInSameSubnet treats null as "not in the
            // same subnet".
            if (address == null || subnetMask == null) return null;
            
            byte[] ipAddressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();
    
            // An IPv6 address (16 bytes) paired with an IPv4 mask (4 bytes) throws here instead of
            // returning null. Callers do not catch this exception.
            if (ipAddressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] networkAddressBytes = new byte[ipAddressBytes.Length];
            for (int i = 0; i < networkAddressBytes.Length; i++)
            {
                networkAddressBytes[i] = (byte)(ipAddressBytes[i] & subnetMaskBytes[i]);
            }
            return new IPAddress(networkAddressBytes);
        }
        
        private bool IsInSameSubnet(IPAddress deviceAddress, IPAddress adapterAddress, IPAddress subnetMask)
        {
            IPAddress network1 = GetNetworkAddress(adapterAddress, subnetMask);
            IPAddress network2 = GetNetworkAddress(deviceAddress, subnetMask);

            if (network1 == null || network2 == null) return false;
            
            // IPAddress.Equals compares the address values, not the object references.
            return network1.Equals(network2);
        }

        /// <summary>
        /// Collects the distinct IPs of selected devices whose ARGEE program runs. It iterates the
        /// list returned by CopyMacAddressList, not the selection list itself.
        /// </summary>
        private List<IPAddress> IPsOfDevicesWithRunningArgeePrograms
        {
            get
            {
                var macListOfSelectedDeviceCopy = CopyMacAddressList(_macListOfSelectedDevices);
                
                List<IPAddress> ipAddresses = new List<IPAddress>();
                foreach (PhysicalAddress macAddress in macListOfSelectedDeviceCopy)
                {
                    IPAddress targetDeviceIpAddress = _ipatDeviceManager.GetIpAddress(macAddress, true);
                    // Devices without a known IP are skipped, so they add nothing to the result.
                    if (targetDeviceIpAddress == null) {
                        continue;
                    }
                    else
                    {
                        // The Contains check stops two devices that report the same IP from
                        // producing duplicate entries.
                        if (_ipatDeviceManager.GetIsArgeeRunning(macAddress) && !ipAddresses.Contains(targetDeviceIpAddress))
                        {
                            ipAddresses.Add(targetDeviceIpAddress);
                        }
                    }
                }

                return ipAddresses;
            }
        }

        /// <summary>
        /// True only if every selected device is an ARGEE device. The loop keeps going after a
        /// failure, so the result is the AND over all devices.
        /// </summary>
        private bool AllSelectedDevicesSupportArgee
        {
            get
            {
                bool allSelectedDevicesSupportArgee = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsArgeeDevice(macAddress))
                    {
                        allSelectedDevicesSupportArgee = false;
                    }
                }

                // An empty selection would otherwise pass the loop with true, so it is forced to
                // false here.
                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesSupportArgee = false;
                }
                
                // When function-availability checking is switched off, this override comes last,
                // so it wins even over an empty selection. Every property below with the same
                // block behaves the same way.
                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesSupportArgee = true;
                }

                return allSelectedDevicesSupportArgee;
            }
        }

        /// <summary>
        /// Fails if any selected device reports its ARGEE lock state as true, meaning locked.
        /// </summary>
        private bool AllSelectedDevicesAreArgeeUnlocked
        {
            get
            {
                bool allSelectedDevicesAreArgeeUnlocked = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (_ipatDeviceManager.GetArgeeLockState(macAddress) == true)
                    {
                        allSelectedDevicesAreArgeeUnlocked = false;
                    }
                }
                
                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesAreArgeeUnlocked = false;
                }      
                
                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesAreArgeeUnlocked = true;
                }

                return allSelectedDevicesAreArgeeUnlocked;
            }
        }

        /// <summary>
        /// The mirror of AllSelectedDevicesAreArgeeUnlocked: fails if any device reports its lock
        /// state as false. Locked and unlocked can both be false for a mixed selection.
        /// </summary>
        private bool AllSelectedDevicesAreArgeeLocked
        {
            get
            {
                bool allSelectedDevicesAreArgeeLocked = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (_ipatDeviceManager.GetArgeeLockState(macAddress) == false)
                    {
                        allSelectedDevicesAreArgeeLocked = false;
                    }
                }
                
                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesAreArgeeLocked = false;
                }      
                
                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesAreArgeeLocked = true;
                }

                return allSelectedDevicesAreArgeeLocked;
            }
        }

        /// <summary>
        /// False as soon as one selected device has no running ARGEE program.
        /// </summary>
        private bool AllSelectedDevicesHaveARunningArgeeProgram
        {
            get
            {
                bool allSelectedDevicesAreRunning = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsArgeeRunning(macAddress))
                    {
                        allSelectedDevicesAreRunning = false;
                    }
                }
                
                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesAreRunning = false;
                }      
                
                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesAreRunning = true;
                }


                return allSelectedDevicesAreRunning;
            }
        }

        /// <summary>
        /// False as soon as any selected device runs an ARGEE program.
        /// </summary>
        private bool AllSelectedDevicesHaveNoRunningArgeeProgram
        {
            // The order of the checks matters: a selection with a running program gives false, an
            // empty selection also gives false, and a disabled availability check then turns
            // either result into true.
            get
            {
                bool noSelectedDeviceRunsArgeeProgram = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (_ipatDeviceManager.GetIsArgeeRunning(macAddress))
                    {
                        noSelectedDeviceRunsArgeeProgram = false;
                    }
                }
                
                if (_macListOfSelectedDevices.Count == 0) {
                    noSelectedDeviceRunsArgeeProgram = false;
                }
              
                if (_checkFunctionAvailability == false)
                {
                    noSelectedDeviceRunsArgeeProgram = true;
                }

                return noSelectedDeviceRunsArgeeProgram;
            }
        }

        /// <summary>
        /// A download is ruled out if any selected device is not an ARGEE device, has an IP
        /// conflict, or is ARGEE-locked. The lock state is only read for ARGEE devices without a
        /// conflict.
        /// </summary>
        private bool IsArgeeProgramDownloadPossible
        {
            get
            {
                bool result = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsArgeeDevice(macAddress) || _ipatDeviceManager.GetHasIpConflict(macAddress))
                    {
                        result = false;
                    } else if (_ipatDeviceManager.GetArgeeLockState(macAddress))
                    {
                        result = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0)
                {
                    result = false;
                }

                if (_checkFunctionAvailability == false)
                {
                    result = true;
                }

                return result;
            }
        }
        
        /// <summary>
        /// Requires every selected device to be a BEEP device.
        /// </summary>
        private bool AllSelectedDevicesSupportBeep
        {
            get
            {
                bool allSelectedDevicesSupportBeep = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsBeepDevice(macAddress))
                    {
                        allSelectedDevicesSupportBeep = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesSupportBeep = false;
                }

                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesSupportBeep = true;
                }

                return allSelectedDevicesSupportBeep;
            }
        }

        /// <summary>
        /// Requires every selected device to report itself as a BEEP master.
        /// </summary>
        private bool AllSelectedDevicesAreBeepMaster
        {
            get
            {
                bool allSelectedDevicesAreBeepMaster = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsBeepMasterDevice(macAddress))
                    {
                        allSelectedDevicesAreBeepMaster = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesAreBeepMaster = false;
                }

                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesAreBeepMaster = true;
                }

                return allSelectedDevicesAreBeepMaster;
            }
        }

        /// <summary>
        /// Requires every selected device to report itself as a BEEP slave.
        /// </summary>
        private bool AllSelectedDevicesAreBeepSlave
        {
            get
            {
                bool allSelectedDevicesAreBeepSlave = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsBeepSlaveDevice(macAddress))
                    {
                        allSelectedDevicesAreBeepSlave = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesAreBeepSlave = false;
                }

                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesAreBeepSlave = true;
                }

                return allSelectedDevicesAreBeepSlave;
            }
        }

        /// <summary>
        /// A device fails only if it is neither master nor slave. A selection mixing masters and
        /// slaves therefore passes here, though it fails both single-role checks.
        /// </summary>
        private bool AllSelectedDevicesAreBeepSlaveOrMaster
        {
            get
            {
                bool allSelectedDevicesAreBeepSlaveOrMaster = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsBeepMasterDevice(macAddress) && !_ipatDeviceManager.GetIsBeepSlaveDevice(macAddress))
                    {
                        allSelectedDevicesAreBeepSlaveOrMaster = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesAreBeepSlaveOrMaster = false;
                }

                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesAreBeepSlaveOrMaster = true;
                }

                return allSelectedDevicesAreBeepSlaveOrMaster;
            }
        }

        /// <summary>
        /// Requires every selected device to support EtherNet/IP configuration.
        /// </summary>
        private bool AllSelectedDevicesSupportEipConfiguration
        {
            get
            {
                bool allSelectedDevicesSupportEipConfiguration = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetSupportsEthernetIpConfiguration(macAddress))
                    {
                        allSelectedDevicesSupportEipConfiguration = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesSupportEipConfiguration = false;
                }

                if (_checkFunctionAvailability == false)
                {
                    allSelectedDevicesSupportEipConfiguration = true;
                }

                return allSelectedDevicesSupportEipConfiguration;
            }
        }

        /// <summary>
        /// Passes only for devices found through DHCP and through neither DCP nor IBTP. A device
        /// seen through both DHCP and IBTP, for example, fails.
        /// </summary>
        private bool AllSelectedDevicesAreDhcpDevicesOnly
        {
            get
            {
                bool allSelectedDevicesAreDhcpDevicesOnly = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsDhcpDevice(macAddress) || _ipatDeviceManager.GetIsDcpDevice(macAddress) ||  _ipatDeviceManager.GetIsIbtpDevice(macAddress))
                    {
                        allSelectedDevicesAreDhcpDevicesOnly = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesAreDhcpDevicesOnly = false;
                }

                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesAreDhcpDevicesOnly = true;
                }

                return allSelectedDevicesAreDhcpDevicesOnly;
            }
        }

        /// <summary>
        /// Requires every selected device to be an IBTP device.
        /// </summary>
        private bool AllSelectedDevicesSupportIbtp
        {
            get
            {
                bool allSelectedDevicesSupportIbtp = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (!_ipatDeviceManager.GetIsIbtpDevice(macAddress))
                    {
                        allSelectedDevicesSupportIbtp = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesSupportIbtp = false;
                }

                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesSupportIbtp = true;
                }

                return allSelectedDevicesSupportIbtp;
            }
        }

        /// <summary>
        /// A device passes only if it is an IBTP device and GetIsBrarivikDevice also returns true
        /// for it. Any non-IBTP device fails outright.
        /// </summary>
        private bool AllSelectedDevicesAreOwnDevices
        {
            get
            {
                bool allSelectedDevicesAreOwnDevices = true;
                foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
                {
                    if (_ipatDeviceManager.GetIsIbtpDevice(macAddress))
                    {
                        if(!_ipatDeviceManager.GetIsBrarivikDevice(macAddress))
                        {
                            allSelectedDevicesAreOwnDevices = false;
                        }
                    }
                    else
                    {
                        allSelectedDevicesAreOwnDevices = false;
                    }
                }

                if (_macListOfSelectedDevices.Count == 0) {
                    allSelectedDevicesAreOwnDevices = false;
                }

                if (_checkFunctionAvailability == false) {
                    allSelectedDevicesAreOwnDevices = true;
                }

                return allSelectedDevicesAreOwnDevices;
            }
        }
        
        /// <summary>
        /// For each device, looks up the ARGEE communication bound to the device's ARGEE adapter IP
        /// and asks it whether the login is valid.
        /// </summary>
        private bool AllSelectedDevicesAreLoggedIn
        {
            get
            {
        
                // Has no empty-selection or _checkFunctionAvailability handling, so an empty
                // selection returns true.
                bool allSelectedDevicesAreLoggedIn = true;
                var macListOfSelectedDeviceCopy = CopyMacAddressList(_macListOfSelectedDevices);
                
                foreach (PhysicalAddress macAddress in macListOfSelectedDeviceCopy)
                {
                    IPAddress argeeAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(macAddress, true, false);
                    // The adapter IP returned for the device is the key into ArgeeCommunications,
                    // so the device's adapter must be one the ARGEE manager holds a communication
                    // for.
                    ArgeeCommunication targetDeviceArgeeCommunication = _argeeCommunicationManager.ArgeeCommunications[argeeAdapterIp];
                    IPAddress argeeIpAddress = _ipatDeviceManager.GetIpAddress(macAddress, true, false);
                
                    ArgeeCommunication.TryIsLoginValidResult tryIsLoginValidResult;
                    if (!targetDeviceArgeeCommunication.TryIsLoginValid(macAddress, argeeIpAddress, out tryIsLoginValidResult))
                    {
                        allSelectedDevicesAreLoggedIn = false;
                    }
                    // The out result is checked even when the Try call returned true, so only a
                    // result of exactly Valid keeps the device counted as logged in.
                    if (tryIsLoginValidResult != ArgeeCommunication.TryIsLoginValidResult.Valid)
                    {
                        allSelectedDevicesAreLoggedIn = false;
                    }
                }

                return allSelectedDevicesAreLoggedIn;
            }
        }
        
        private ActivePlcConnectionForm _activePlcConnectionForm;
        private bool _bufferedPermissionToMakeChangesWhilePlcConnection;
        
        private bool _autoScanAfterStartup;
        private bool _autoScanRunning;

        private bool _winPcapWarningActive;
        private bool _winPcapInitialisationDone;
        private bool _isDhcpServerActive;
        /// <summary>
        /// Polled every 100 ms by the startup task in InitializeIpAddressTool. The auto scan does
        /// not start until this becomes true.
        /// </summary>
        private bool _mainFormInitialized;
        private int _timerWinkTick;

        #region Controls

        private System.ComponentModel.IContainer components;
        internal ListView _listView;
        internal ImageList ImageList1;
        internal ToolStripButton ButtonExit;
        internal ToolStripButton Button_DHCP;
        internal ToolStripSeparator ToolStripSeparator3;
        internal ToolStripSplitButton ButtonLanguage;
        internal ToolStripMenuItem ButtonCopyMAC;
        internal ToolStripMenuItem ButtonCopyIP;
        internal ToolStripMenuItem ButtonCopyAll;
        internal ToolStripDropDownButton ButtonCopyMenu;
        internal ToolStripButton ButtonWink;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripButton ButtonSearch;
        internal ToolStrip toolStripMenu;
        internal ToolStripSeparator ToolStripSeparator2;
        internal System.Windows.Forms.Timer TimerWink;
        internal Label Label_TestInfos;
        internal System.Windows.Forms.Timer TimerScan;
        internal ToolStripProgressBar ToolStripProgressBar_Scan;
        internal ToolStripStatusLabel ToolStripStatusLabel_Status;
        internal StatusStrip StatusBar;
        private ToolStripDropDownButton toolStripDropDownButton_Argee;
        private ToolStripMenuItem toolStripMenuItem_LockArgeeProgram;
        private ToolStripMenuItem toolStripMenuItem_LoadArgeeProgram;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripDropDownButton toolStripDropDownButton_Features;
        private ToolStripComboBox toolStripComboBox_IbtpOnOff;
        private ToolStripComboBox toolStripComboBox_MtxpOnOff;
        private ToolStripComboBox toolStripComboBox_DcpOnOff;
        private ToolStripButton ButtonEdit;
        internal ToolStripButton toolStripButton_ViewMode;
        private ToolStripButton toolStripButton_PortConfiguration;
        private TableLayoutPanel tableLayoutPanel_All;
        private ToolStripMenuItem toolStripMenuItem_UnlockArgeeProgram;
        private ToolStripComboBox toolStripComboBox_ArgeeOnOff;
        private ToolStripDropDownButton toolStripDropDownButton_Reset;
        private ToolStripMenuItem ToolStripMenuItem_PowerReset;
        private ToolStripMenuItem ToolStripMenuItem_NetworkReset;
        private ToolStripMenuItem ToolStripMenuItem_CompleteFactoryReset;
        private ToolStripMenuItem ToolStripMenuItem_LegacyFactoryReset;
        private ToolStripMenuItem toolStripMenuItem_DisableArgeeProgram;
        private ToolStripMenuItem enableARGEEProgramToolStripMenuItem;
        private ToolStripMenuItem readLoginStatusToolStripMenuItem_ReadLoginStatus;
        private ToolStripMenuItem loginToolStripMenuItem_Login;
        private ToolStripMenuItem ToolStripMenuItem_CombinedFactoryReset;
        private ToolStripMenuItem ToolStripMenuItem_SetClock;
        private TableLayoutPanel tableLayoutPanel_Header;
        private PictureBox pictureBox_HeaderLeft;
        private PictureBox pictureBox_HeaderRight;
        private ToolStripSeparator toolStripSeparator_BeforeExit;
        private ToolStripComboBox toolStripComboBox_CheckFunctionAvailabilityOnOff;
        private ToolStripMenuItem toolStripMenuItem_DhcpServerListImport;
        private OpenFileDialog openFileDialog_DhcpServerListImport;
        private ToolStripMenuItem toolStripMenuItem_RfidHfReaderSetup;
        private ToolStripMenuItem logoutToolStripMenuItem_Logout;
        private ToolStripMenuItem ListToolStripMenuItem_LogInteralDeviceList;
        private ToolStripMenuItem ToolStripMenuItem_ShowActiveProtocols;
        private ToolStripMenuItem toolStripMenuItem_AutoScan;
        private ToolStripDropDownButton toolStripDropDownButton_Beep;
        private ToolStripMenuItem toolStripMenuItem_NetworkWink;
        private ToolStripMenuItem toolStripMenuItem_EnableMaster;
        private ToolStripMenuItem toolStripMenuItem_EraseScanlist;
        private ToolStripMenuItem toolStripMenuItem_Discovery;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem toolStripMenuItem_IbtpTestForm;
        private ToolStripComboBox toolStripComboBox_BeepOnOff;
        private ToolStripMenuItem toolStripMenuItem_DisableMaster;
        private ToolStripDropDownButton toolStripMenuItem_Columns;
        private ToolStripMenuItem checkWinPcapOnStartToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem_OverwriteArgeeProgram;
        private ToolStripButton toolStripButton_FirmwareDownload;
        internal ToolStripSeparator toolStripSeparator6;

        #endregion Controls

        #region Initialization & destruction handling

        /// <summary>
        /// The order matters here. Logging is configured first so later log calls use it. The IBTP
        /// manager is built from the UDP clients, and the ARGEE and BEEP managers are built from
        /// the IBTP communications, so those sections must stay in this order.
        /// </summary>
        private void InitializeIpAddressTool()
        {
            SetupLog4Net("log4netConfig.xml");
            _ipatHelpers = IpatHelpers.HelpersInstance;
            // The language ID and the auto-scan flag are read from the application settings before
            // any form or status text is created.
            _ipatHelpers.LanguageId = global::Brarivik.ServiceTool.Properties.Settings.Default.LanguageId;

            _autoScanAfterStartup = global::Brarivik.ServiceTool.Properties.Settings.Default.AutoScanAfterStartup;
             
            // Logs the low byte of the installed UI culture's LCID. For example, 0x0407 logs 7.
            log.Debug("System.Globalization.CultureInfo.CurrentCulture.LCID = " + (CultureInfo.InstalledUICulture.LCID & 0xff));

            #region Forms

            _editForm = new EditForm();
            _dhcpForm = new DhcpForm();
            

            #endregion

            _udpClientManager = new UdpClientManager(NetworkInterface.GetAllNetworkInterfaces());
            _ipatDeviceManager = new IpatDeviceManager();
            // The handler is hooked before SetupColumns and before any scan runs, so no
            // found-device callback is missed.
            _ipatDeviceManager.ViewDeviceFoundEventHandler += FoundViewDevice;
            SetupColumns();

            SetTextOfToolStripStatusLabel("", Color.Black, true, 270);

            #region DCP
            // ScanTime is copied into the DCP object here. The object's callbacks report new
            // devices and status changes back to this form.
            _dcpCommunication = new DcpCommunication
                                    {
                                        FoundNewDevice = FoundNewDcpDevice,
                                        StatusDelegate = ReportDcpStatusCallback,
                                        ScanTime = _scanTime
                                    };
            
            CheckWinPcapInstalled();
            
            // WinPcap initialisation can take time, so it runs on a thread-pool task. The task is
            // started with CancellationToken.None, so it cannot be cancelled.
            Task.Factory.StartNew(() =>
            {
                log.Debug("Before InitializeWinPcap() in InitializeIpAddressTool() (own task)");
                InitializeWinPcap();
                log.Debug("After InitializeWinPcap() in InitializeIpAddressTool() (own task)");

                // Blocks this pool thread in 100 ms steps until the form sets
                // _mainFormInitialized. StartAutoScan therefore always runs after WinPcap
                // initialisation, and only once the form is ready.
                while (_mainFormInitialized == false)
                {
                    Task.Delay(100).Wait();
                }
                StartAutoScan();

            }, CancellationToken.None, TaskCreationOptions.PreferFairness, TaskScheduler.Default);                
            #endregion

            #region IBTP
            _ibtpCommunicationManager = new IbtpCommunicationManager(_udpClientManager.UdpClients);
            // Runs right after the IBTP manager is created. If no adapter yields an IBTP
            // communication, it shows an error and disables IBTP scanning.
            CheckIfIbtpIsPossible();
            SetEventsAndSettingsForIbtpCommunications();
            _ibtpScanScheduler = new IbtpScanScheduler();
            #endregion

            #region MTXP
            _mtxpScanManager = new MtxpScanManager(NetworkInterface.GetAllNetworkInterfaces());
            _mtxpScanScheduler = new MtxpScanScheduler();
            // Only the scheduler's found-device event is hooked. The scan manager is built over
            // all network interfaces.
            _mtxpScanScheduler.FoundNewMtxpDeviceEventHandler += FoundNewMtxpDevice;
            #endregion

            #region DHCP SERVER
            _dhcpServer = new DhcpServer();
            _dhcpServer.FoundNewDhcpDeviceEventHandler += FoundNewDhcpDevice;
            #endregion

            #region ARGEE
            // Must come after the IBTP section, because it takes the IBTP communications as its
            // transport.
            _argeeCommunicationManager = new ArgeeCommunicationManager(_ibtpCommunicationManager.IbtpCommunications);
            SetEventsForArgeeCommunications();
            _argeeScanScheduler = new ArgeeScanScheduler();
            #endregion

            #region BEEP
            _beepCommunicationManager = new BeepCommunicationManager(_ibtpCommunicationManager.IbtpCommunications);
            SetEventsForBeepCommunications();
            _beepScanScheduler = new BeepScanScheduler();
            #endregion
        }

        /// <summary>
        /// Runs on the background task started in InitializeIpAddressTool. It reports WinPcap
        /// failures in the status label and records whether DCP scanning is possible.
        /// </summary>
        private void InitializeWinPcap()
        {
            log.Debug("Beginning of InitializeWinPcap() (in ServiceToolUi)");
            if (_dcpCommunication != null)
            {
                InitializeResult result = _dcpCommunication.InitializeWinPcap();
                log.Debug("_dcpCommunication.InitializeWinPcap() result = " + result.ToString());

                // Any result other than Success raises the WinPcap warning flag. Only the three
                // results handled in the switch also put a red message in the status bar.
                if (result != InitializeResult.Success)
                {
                    _winPcapWarningActive = true;
                    switch (result)
                    {
                        case InitializeResult.WinPcapNotInstalled:
                            {
                                SetTextOfToolStripStatusLabel(Strings.IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapSeemsToBeNotInstalled, Colour.Red, true, 270);
                                break;
                            }
                        case InitializeResult.WinPcapNotRunning:
                            {
                                SetTextOfToolStripStatusLabel(Strings.IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapCouldNotBeStarted, Colour.Red, true, 270);
                                break;
                            }
                        case InitializeResult.UnknownFailure:
                            {
                                SetTextOfToolStripStatusLabel(Strings.IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapCouldNotBeStartedDueToAnUnknownFailure, Colour.Red, true, 270);
                                break;
                            }
                    }
                }
                // DCP availability comes from the DCP object's own WinPcapAvailable flag, not from
                // the result code above.
                _dcpAvailable = _dcpCommunication.WinPcapAvailable;
            }
            // Runs even when _dcpCommunication is null, so the status label is refreshed and
            // initialisation is marked done in every case.
            UpdateStatusLabel();
            _winPcapInitialisationDone = true;
            log.Debug("End of InitializeWinPcap() (in ServiceToolUi)");
        }

        /// <summary>
        /// Each handler is removed before it is added again. Removing a handler that is not
        /// attached does nothing in C#, so repeated calls leave exactly one subscription per
        /// communication.
        /// </summary>
        private void SetEventsForArgeeCommunications()
        {
            foreach (KeyValuePair<IPAddress, ArgeeCommunication> pair in _argeeCommunicationManager.ArgeeCommunications)
            {
                pair.Value.FoundNewArgeeDeviceEventHandler -= FoundNewArgeeDevice;
                pair.Value.FoundNewArgeeDeviceEventHandler += FoundNewArgeeDevice;

                pair.Value.ErrorMessagesEventHandler -= ShowErrorMessages;
                pair.Value.ErrorMessagesEventHandler += ShowErrorMessages;
            }
        }

        /// <summary>
        /// Rewires BEEP events the same way as ARGEE, so calling it again after
        /// UpdateAdapterCardList never doubles a handler.
        /// </summary>
        private void SetEventsForBeepCommunications()
        {
            foreach (KeyValuePair<IPAddress, BeepCommunication> pair in _beepCommunicationManager.BeepCommunications)
            {
                pair.Value.FoundNewBeepDeviceEventHandler -= FoundNewBeepDevice;
                pair.Value.FoundNewBeepDeviceEventHandler += FoundNewBeepDevice;

                pair.Value.ErrorMessagesEventHandler -= ShowErrorMessages;
                pair.Value.ErrorMessagesEventHandler += ShowErrorMessages;
            }
        }

        /// <summary>
        /// Besides wiring events without duplicates, this copies the current LogTimeCriticalParts
        /// setting into every IBTP communication.
        /// </summary>
        private void SetEventsAndSettingsForIbtpCommunications()
        {
            foreach (KeyValuePair<IPAddress, IbtpCommunication> pair in _ibtpCommunicationManager.IbtpCommunications)
            {
                pair.Value.FoundNewIbtpDeviceEventHandler -= FoundNewIbtpDevice;
                pair.Value.FoundNewIbtpDeviceEventHandler += FoundNewIbtpDevice;

                pair.Value.ErrorMessagesEventHandler -= ShowErrorMessages;
                pair.Value.ErrorMessagesEventHandler += ShowErrorMessages;
                
                pair.Value.LogTimeCriticalParts = LogTimeCriticalParts;
            }
        }

        /// <summary>
        /// Rebuilds the chain in dependency order when the network adapters change. The UDP clients
        /// come first, then IBTP from the UDP clients, then ARGEE and BEEP from IBTP, each followed
        /// by re-hooking events on the updated lists.
        /// </summary>
        private void UpdateAdapterCardList()
        {
            // The whole UDP/IBTP/ARGEE/BEEP chain is refreshed only while IBTP scanning is
            // enabled.
            if (_ibtpScanEnabled)
            {
                _udpClientManager.UpdateUdpClientList(NetworkInterface.GetAllNetworkInterfaces());
                _ibtpCommunicationManager.UpdateIbtpCommunicationList(_udpClientManager.UdpClients);
                SetEventsAndSettingsForIbtpCommunications();
                _argeeCommunicationManager.UpdateArgeeCommunicationList(_ibtpCommunicationManager.IbtpCommunications);
                SetEventsForArgeeCommunications();
                _beepCommunicationManager.UpdateBeepCommunicationList(_ibtpCommunicationManager.IbtpCommunications);
                SetEventsForBeepCommunications();
            }
            // DCP reinitialises WinPcap and reopens every network card, but only if WinPcap was
            // found usable at startup.
            if (_dcpAvailable)
            {
                _dcpCommunication.InitializeWinPcap();
                _dcpCommunication.OpenAllNetworkCards();
            }
        }

        /// <summary>
        /// Zero IBTP communications means no adapter can be used for the UDP-based scans. IBTP
        /// scanning is switched off so later scans skip it.
        /// </summary>
        private void CheckIfIbtpIsPossible()
        {
            if (_ibtpCommunicationManager.NumberOfIbtpCommunications == 0)
            {
                ShowMessageBox(Strings.IdNoFreeNetworkAdapterFoundToScanForDevices, MessageBoxIcon.Error);
                _ibtpScanEnabled = false;
            }
        }

        /// <summary>
        /// A missing configuration file is logged as an error and startup continues.
        /// </summary>
        private void SetupLog4Net(string filePath)
        {
            if (Log4NetLogger.SetupLog4Net(filePath))
            {
                log.Debug("log4net configuration file set to " + filePath);
            }
            else
            {
                log.Error("log4net configuration file " + filePath + " does not exist.");
            }
        }

        /// <summary>
        /// Adds the firewall rule when one is needed. The manual-setup message box appears only
        /// when AddAppCurFW returns false; an exception is logged at debug level and shows no
        /// message.
        /// </summary>
        private void CheckFirewallSettings()
        {
            bool manualRuleSetNeeded = false;
            try
            {
                if (NeedToSetFirewallSettings())
                {
                    if (Firewall.AddAppCurFW(_firewallRuleName))
                    {
                        log.Debug("Firewall rule '" + _firewallRuleName + "' addded to Windows firewall.");
                    }
                    else
                    {
                        manualRuleSetNeeded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex.ToString());
            }

            if (manualRuleSetNeeded)
            {
                ShowMessageBox(Strings.IdWindowsFirewallMayBlockApplication, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Returns true only when the Windows firewall is active and has no active rule named
        /// _firewallRuleName. An inactive firewall or any exception returns false, so no rule is
        /// added.
        /// </summary>
        private bool NeedToSetFirewallSettings()
        {
            bool ruleNeeded = false;
            try
            {
                if (Firewall.ReturnFirewallState)
                {
                    log.Debug("Windows firewall is active.");
                    if (!Firewall.ExistsActiveRuleWithName(_firewallRuleName))
                    {
                        ruleNeeded = true;
                    }
                    else
                    {
                        log.Debug("Firewall rule '" + _firewallRuleName + "' exists in Windows firewall.");
                    }
                }
                else
                {
                    log.Debug("Windows firewall is not active.");
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex.ToString());
            }

            return ruleNeeded;
        }
        
        #endregion Initialization & destruction handling
    }
}

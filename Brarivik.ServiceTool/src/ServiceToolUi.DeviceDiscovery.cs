/*
 * Collects device discovery events from several scanning protocols and stores every result in the
 * shared `_ipatDeviceManager`. Later code looks devices up there by MAC address or identifier. An
 * IBTP discovery also starts follow-up work: MTXP scan jobs for devices with no type or version,
 * background ARGEE and BEEP query threads, and IBTP active-protocol jobs. The capability checks
 * read the same manager for each entry in `_macListOfSelectedDevices` to decide which actions the
 * current selection allows. The batch actions (IP configuration, ARGEE lock changes, BEEP master
 * mode and slave discovery) send their requests through the communication object that belongs to
 * the device's network adapter. The ARGEE lock change first checks for answering devices and
 * active PLC connections, and may ask the user before it proceeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Brarivik.Argee;
using Brarivik.Common.Logging;
using Brarivik.Common.Types;
using Brarivik.FirmwareDownload.BufferIdent;
using Brarivik.FirmwareDownload.Communication.Mtxp;
using Brarivik.FirmwareDownload.Connection;
using Brarivik.FirmwareDownload.Exceptions;
using Brarivik.FirmwareDownload.Utils;
using Brarivik.Protocols.Dcp;
using Brarivik.Protocols.Dcp.Entities;
using Brarivik.Protocols.Dhcp.Server;
using Brarivik.Protocols.EthernetIp;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Mtxp;
using Brarivik.Protocols.Mtxp.FrameConverter;
using Brarivik.Protocols.Mtxp.Scan;
using Brarivik.Protocols.Tcp;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Diagnostics;
using Brarivik.Protocols.Mtxp.Exceptions;
using Brarivik.Argee.ProgramDownload;
using System.Linq;
using Brarivik.Features.BEEP.Communication;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Documents;
using System.Security.Policy;

namespace Brarivik.ServiceTool
{
    public partial class ServiceToolUi : Form
    {
        /// <summary>
        /// Handles an IBTP discovery. The device is stored first, then four independent checks run.
        /// One device can queue an MTXP job, start an ARGEE thread, start a BEEP thread and queue
        /// an active-protocol job in the same call.
        /// </summary>
        public void FoundNewIbtpDevice(object sender, IbtpDeviceEventArgs args)
        {
            // This handler stamps the time for every IBTP result, whether or not a scan is marked
            // as running. `FoundNewDcpDevice` stamps it only while `_isScanning` is true.
            _lastDeviceFoundDateTime = DateTime.Now;

            _ipatDeviceManager.Add(args.IbtpDevice);

            // An empty `Type` or a null `Version` means the IBTP answer did not fully identify the
            // device, so an MTXP scan on the same adapter is asked to fill in the details.
            if (args.IbtpDevice.Type == "" || args.IbtpDevice.Version == null)
            {
                // Devices on an adapter without an MTXP scan entry are skipped, so no job is
                // queued for them.
                if (_mtxpScanEnabled && _mtxpScanManager.MtxpScans.ContainsKey(args.IbtpDevice.NetworkAdapterIp))
                {
                    MtxpScan currentMtxpScan = _mtxpScanManager.MtxpScans[args.IbtpDevice.NetworkAdapterIp];
                    _mtxpScanScheduler.AddJob(currentMtxpScan, args.IbtpDevice.MacAddress, args.IbtpDevice.IpAddress);
                }
            }

            // The ARGEE queries run only for devices that report both Gom read and Gom write
            // support. The BEEP and active-protocol branches below use the same requirement.
            if (_argeeScanEnabled && args.IbtpDevice.SupportsGomRead && args.IbtpDevice.SupportsGomWrite)
            {
                if (LogTimeCriticalParts)
                {
                    log.Debug("Start ARGEE Scan for MAC = " + args.IbtpDevice.MacAddress + ", IP = " + args.IbtpDevice.IpAddress);
                }

                StartArgeeScan(args.IbtpDevice.NetworkAdapterIp, args.IbtpDevice.MacAddress, args.IbtpDevice.IpAddress);
            }

            if (_beepScanEnabled && args.IbtpDevice.SupportsGomRead && args.IbtpDevice.SupportsGomWrite)
            {
                if (LogTimeCriticalParts)
                {
                    log.Debug("Start BEEP Scan for MAC = " + args.IbtpDevice.MacAddress + ", IP = " + args.IbtpDevice.IpAddress);
                }

                StartBeepScan(args.IbtpDevice.NetworkAdapterIp, args.IbtpDevice.MacAddress, args.IbtpDevice.IpAddress);
            }

            if (_activeProtocolScanEnabled && args.IbtpDevice.SupportsGomRead &&
                args.IbtpDevice.SupportsGomWrite)
            {
                // Null means the active-protocol state is still unknown. Once a value is stored,
                // later discoveries of the same device queue no further jobs. Unlike the MTXP
                // branch, this lookup has no `ContainsKey` check, so the adapter must already have
                // an entry in `IbtpCommunications`.
                if (args.IbtpDevice.HasActiveProtocols == null)
                {
                    IbtpCommunication currentIbtpCommunication =
                        _ibtpCommunicationManager.IbtpCommunications[args.IbtpDevice.NetworkAdapterIp];

                    log.Debug(DateTime.Now.ToLongTimeString() + " Add IBTP ACTIVE PROTOCOL scan job for IP = " +
                        args.IbtpDevice.IpAddress);

                    _ibtpScanScheduler.AddJob(currentIbtpCommunication, args.IbtpDevice.MacAddress, args.IbtpDevice.IpAddress);
                }
            }
        }

        /// <summary>
        /// The communication object is looked up on the calling thread. The queries then run on a
        /// new thread so that the discovery handler returns at once. `IsBackground` is left false,
        /// so the thread keeps the process alive until it finishes.
        /// </summary>
        private void StartArgeeScan(IPAddress networkAdapterIp, PhysicalAddress macAddress, IPAddress ipAddress)
        {
            ArgeeCommunication currentArgeeCommunication = _argeeCommunicationManager.ArgeeCommunications[networkAdapterIp];

            Thread scanThread = new Thread(() =>
            {
                StartArgeeScanTask(macAddress, ipAddress, currentArgeeCommunication);
            });
            scanThread.Start();
        }

        /// <summary>
        /// The 150 ms wait after the last request comes before `CheckButtons`, so the button state
        /// is evaluated only after the query sequence has been sent.
        /// </summary>
        private void StartArgeeScanTask(PhysicalAddress macAddress, IPAddress ipAddress, ArgeeCommunication currentArgeeCommunication)
        {
            StartArgeeScanRequests(currentArgeeCommunication, macAddress, ipAddress);
            Thread.Sleep(150);
            CheckButtons();
        }

        /// <summary>
        /// Sends six ARGEE queries in a fixed order, with 50 ms pauses between them. No return or
        /// out value is read here, so the calls matter only for what they do inside
        /// `ArgeeCommunication` or on the device. The whole sequence takes at least 250 ms of
        /// sleeps plus the time each request needs.
        /// </summary>
        private void StartArgeeScanRequests(ArgeeCommunication argeeCommunication, PhysicalAddress macAddress, IPAddress ipAddress)
        {
            if (LogTimeCriticalParts)
            {
                log.Debug("Start ARGEE Scan thread started for MAC = " + macAddress + ", IP = " + ipAddress);
            }

            // Lock/Unlock ermöglicht einen Wink
            bool result;
            // The lock state in `result` is not used afterwards.
            argeeCommunication.TryIsLocked(macAddress, ipAddress, out result);
            Thread.Sleep(50);

            // wird für Menü gebraucht
            argeeCommunication.GetProgramState(macAddress, ipAddress);
            Thread.Sleep(50);

            // ermöglicht Protected Mode
            string projectTitle;
            argeeCommunication.TryGetArgeeProjectTitle(macAddress, ipAddress, out projectTitle);
            Thread.Sleep(50);

            // ermöglicht Protected Mode
            string projectVersion;
            argeeCommunication.TryGetArgeeProgramVersion(macAddress, ipAddress, out projectVersion);
            Thread.Sleep(50);

            // ermöglicht Protected Mode
            Version kernelVersion;
            argeeCommunication.TryGetArgeeKernelVersion(macAddress, ipAddress, out kernelVersion);
            Thread.Sleep(50);

            // The final query needs no pause after it, because `StartArgeeScanTask` sleeps another
            // 150 ms before it refreshes the buttons.
            Version kernelVersionNew;
            argeeCommunication.TryGetArgeeKernelVersionNew(macAddress, ipAddress, out kernelVersionNew);
        }

        /// <summary>
        /// Follows the same thread pattern as `StartArgeeScan`, but no `CheckButtons` call follows
        /// the BEEP requests.
        /// </summary>
        private void StartBeepScan(IPAddress networkAdapterIp, PhysicalAddress macAddress, IPAddress ipAddress)
        {
            BeepCommunication beepCommunication = _beepCommunicationManager.BeepCommunications[networkAdapterIp];

            Thread scanThread = new Thread(() =>
            {
                StartBeepScanRequests(beepCommunication, macAddress, ipAddress);
            });
            scanThread.Start();
        }

        /// <summary>
        /// Queries BEEP availability, waits 100 ms, then asks for the operation mode. Only a
        /// successful mode query that reports `Master` leads to device records. Any other mode, or
        /// a failed query, leaves the manager unchanged.
        /// </summary>
        private void StartBeepScanRequests(BeepCommunication beepCommunication, PhysicalAddress macAddress, IPAddress ipAddress)
        {
            if (LogTimeCriticalParts)
            {
                log.Debug("Start BEEP Scan thread started for MAC = " + macAddress + ", IP = " + ipAddress);
            }

            // to get the BigProfileFlag
            beepCommunication.IsBeepAvalible(macAddress, ipAddress);
            Thread.Sleep(100);

            // to get the Master-Mode
            if (beepCommunication.TryGetBeepOperationMode(macAddress, ipAddress, out BeepCommunication.TryGetBeepOperationModeResult result))
            {
                // Master
                if (result == BeepCommunication.TryGetBeepOperationModeResult.Master)
                {
                    // Builds a partial record with only the MAC address and the master flag set,
                    // and hands it to the manager under the master's MAC.
                    BeepDevice beepMaster = new BeepDevice();
                    beepMaster.IsMaster = true;
                    beepMaster.MacAddress = macAddress;
                    _ipatDeviceManager.Add(beepMaster);

                    // A 100 ms pause separates the mode query from the slave table request, like
                    // the pauses between the earlier requests.
                    Thread.Sleep(100);

                    // to get the discovery table (Slaves)
                    beepCommunication.TryGetSlaves(macAddress, ipAddress, out List<BeepCommunication.BeepSlaves> slaveList);

                    // `TryGetSlaves` may leave `slaveList` null, and then no slave records are
                    // added. The master record above has already been stored either way.
                    if (slaveList != null)
                    {
                        for (int i = 0; i < slaveList.Count; i++)
                        {
                            BeepDevice beepSlave = new BeepDevice();
                            beepSlave.IsSlave = true;
                            beepSlave.MasterMacAddress = macAddress;
                            // The slave's position in the returned table becomes its order id. For
                            // example, the third entry gets `SlaveOrderId` 2 and
                            // `MasterMacAddress` set to this master's MAC.
                            beepSlave.SlaveOrderId = i;
                            beepSlave.MacAddress = slaveList[i].MacAddress;

                            _ipatDeviceManager.Add(beepSlave);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Logs the MTXP result and stores it. Unlike the other discovery handlers, this one does
        /// not update `_lastDeviceFoundDateTime`.
        /// </summary>
        public void FoundNewMtxpDevice(object sender, MtxpDeviceEventArgs args)
        {
            log.Debug("Mtxp device found.");
            log.Debug("IP = " + args.MtxpDevice.IpAddress);
            log.Debug("Device = " + args.MtxpDevice.Device);

            // The online id and the version are optional on an MTXP device, so each is logged only
            // when present.
            if (args.MtxpDevice.OnlineIdString != null)
                log.Debug("OnlineIdString = " + args.MtxpDevice.OnlineIdString);

            if (args.MtxpDevice.Version != null)
                log.Debug("Version = " + args.MtxpDevice.Version);

            _ipatDeviceManager.Add(args.MtxpDevice);
        }

        /// <summary>
        /// DCP results that arrive while `_isScanning` is false are dropped completely: they are
        /// neither timestamped nor stored.
        /// </summary>
        public void FoundNewDcpDevice(DcpDevice newDcpDevice)
        {
            if (_isScanning == true)
            {
                _lastDeviceFoundDateTime = DateTime.Now;

                log.Debug("Found DCP device with MAC " + newDcpDevice.MacAddress + " and IP = " + newDcpDevice.IpAddress);
                _ipatDeviceManager.Add(newDcpDevice);
            }
        }

        /// <summary>
        /// Stamps the time, logs and stores every ARGEE result without any filtering.
        /// </summary>
        public void FoundNewArgeeDevice(object sender, ArgeeDeviceEventArgs args)
        {
            _lastDeviceFoundDateTime = DateTime.Now;

            log.Debug("Found ARGEE device with MAC " + args.ArgeeDevice.MacAddress + " and IP = " + args.ArgeeDevice.IpAddress);

            _ipatDeviceManager.Add(args.ArgeeDevice);
        }

        /// <summary>
        /// Handles BEEP results the same way the ARGEE handler does.
        /// </summary>
        public void FoundNewBeepDevice(object sender, BeepDeviceEventArgs args)
        {
            _lastDeviceFoundDateTime = DateTime.Now;

            log.Debug("Found BEEP device with MAC " + args.BeepDevice.MacAddress + " and IP = " + args.BeepDevice.IpAddress);

            _ipatDeviceManager.Add(args.BeepDevice);
        }

        /// <summary>
        /// Builds one log line for a view device, writing "NULL" for a missing IP, subnet mask or
        /// gateway. The MAC address is appended without a check. The device then goes to
        /// `UpdateListViewWithViewDevice`; this handler does not add it to `_ipatDeviceManager`.
        /// </summary>
        private void FoundViewDevice(object sender, ViewDeviceFoundEventArgs e)
        {
            String logMsg = "FoundViewDevice: MAC = ";
            logMsg += e.ViewDevice.MacAddress;
            logMsg += ", IP = ";
            if (e.ViewDevice.IpAddress != null)
            {
                logMsg += e.ViewDevice.IpAddress;
            }
            else
            {
                logMsg += "NULL";
            }
            logMsg += ", Subnetmask = ";
            if (e.ViewDevice.SubNetMask != null)
            {
                logMsg += e.ViewDevice.SubNetMask;
            }
            else
            {
                logMsg += "NULL";
            }
            logMsg += ", Gateway = ";
            if (e.ViewDevice.Gateway != null)
            {
                logMsg += e.ViewDevice.Gateway;
            }
            else
            {
                logMsg += "NULL";
            }

            log.Debug(logMsg);

            UpdateListViewWithViewDevice(e.ViewDevice);
        }

        /// <summary>
        /// Queries each MAC in turn and collects the IP address of every device reported as
        /// `HasActiveProtocols`. When `_checkFunctionAvailability` is false, nothing is ever
        /// collected. For example, three MACs with one active device give a list of one IP. A MAC
        /// listed twice can give its IP twice.
        /// </summary>
        private void CheckDevicesForActiveProtocols(List<PhysicalAddress> macListOfDevices, out List<IPAddress> ipAddressesOfDevicesWithActiveProtocols)
        {
            ipAddressesOfDevicesWithActiveProtocols = new List<IPAddress>();

            foreach (PhysicalAddress currentMacAddress in macListOfDevices)
            {
                CheckDeviceForActiveProtocolsResultEnum result = CheckDeviceForActiveProtocols(currentMacAddress);

                IPAddress currentIp = _ipatDeviceManager.GetIpAddress(currentMacAddress);

                if (result != CheckDeviceForActiveProtocolsResultEnum.NotPossibleToReadOutInformation && _checkFunctionAvailability && result == CheckDeviceForActiveProtocolsResultEnum.HasActiveProtocols)
                {
                    ipAddressesOfDevicesWithActiveProtocols.Add(currentIp);
                }
            }
        }

        /// <summary>
        /// Returns true without a dialog when an earlier decision was buffered as permission, or
        /// when there are no IPs to report. A buffered refusal is stored as false, and false does
        /// not short-circuit here, so after a buffered "no" the dialog is shown again on the next
        /// call.
        /// </summary>
        private bool AskForPermissionToMakeChangesWhilePlcConnection(List<IPAddress> ipAddressesOfDevices)
        {
            if (_bufferedPermissionToMakeChangesWhilePlcConnection || ipAddressesOfDevices.Count == 0)
            {
                return true;
            }
            else
            {
                StringBuilder warningMessage = new StringBuilder();
                warningMessage.AppendLine(Strings.IdTheDeviceSWithTheFollowingIpSHaveAnActiveConnectionToAPlc);
                warningMessage.AppendLine("");
                // The affected IPs are listed on one line, separated by commas, between the two
                // fixed text lines.
                warningMessage.AppendLine(string.Join(", ", ipAddressesOfDevices));
                warningMessage.AppendLine("");
                warningMessage.AppendLine(Strings.IdDoYouStillWantToProceedOnYourOwnRisk);

                // The dialog is shown synchronously, so the decision properties read below already
                // hold the user's choice.
                ShowActivePlcConnectionForm(warningMessage.ToString());

                if (_activePlcConnectionForm.BufferDecision)
                {
                    // The user's answer is kept for later calls only when the dialog reports that
                    // it should be buffered.
                    _bufferedPermissionToMakeChangesWhilePlcConnection = _activePlcConnectionForm.PermissionToMakeChangesWhilePlcConnection;
                }

                return _activePlcConnectionForm.PermissionToMakeChangesWhilePlcConnection;
            }
        }

        /// <summary>
        /// `Invoke` marshals the call to the UI thread and blocks the worker thread until the modal
        /// dialog closes. That is why `AskForPermissionToMakeChangesWhilePlcConnection` can read
        /// the result right after this call returns. While `_ipatIsShuttingDown` is set, the call
        /// is not marshaled and goes on in the current thread.
        /// </summary>
        private void ShowActivePlcConnectionForm(string warningMessage)
        {
            if ((!this._ipatIsShuttingDown && this.InvokeRequired))
            {
                this.Invoke(new MethodInvoker(() => { ShowActivePlcConnectionForm(warningMessage); }));
                return;
            }

            // The thread culture is set before `InitializeLanguage`, so the dialog's language
            // setup runs under the culture that `SetThreadCultureToCurrent` selects.
            SetThreadCultureToCurrent();

            _activePlcConnectionForm.InitializeLanguage();
            _activePlcConnectionForm.SetWarningMessage(warningMessage);

            _activePlcConnectionForm.StartPosition = FormStartPosition.CenterParent;
            _activePlcConnectionForm.ShowInTaskbar = false;
            _activePlcConnectionForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            _activePlcConnectionForm.MaximizeBox = false;
            _activePlcConnectionForm.MinimizeBox = false;

            // The same `_activePlcConnectionForm` instance is reused on every call. Its warning
            // text and window settings are applied again each time before it is shown modally over
            // this form.
            _activePlcConnectionForm.ShowDialog(this);
        }

        /// <summary>
        /// Checks whether an IBTP device is still answering. It sends a request to the device's MAC
        /// on the broadcast address, then polls the manager's last-message time every 10 ms for up
        /// to 1000 ms. Any message stamped at or after `requestTime` counts as an answer. For
        /// example, a message arriving 40 ms after the request ends the loop within a few polls and
        /// returns true. A silent device returns false after about one second. Non-IBTP devices
        /// cause an exception instead.
        /// </summary>
        private bool IsIbtpDevicePresent(PhysicalAddress macAddress)
        {
            bool answerFromDevice = false;

            if (_ipatDeviceManager.GetIsIbtpDevice(macAddress))
            {
                IPAddress oldIpAddress = _ipatDeviceManager.GetIpAddress(macAddress);
                IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(macAddress, true, false);

                DateTime requestTime = DateTime.Now;

                Thread.Sleep(1);

                // The request goes through the IBTP communication object of the device's network
                // adapter, looked up with the same flags used in `SetIpConfiguration`.
                _ibtpCommunicationManager.IbtpCommunications[networkAdapterIp].SendRequestOne(macAddress, IPAddress.Broadcast);

                int maximalSearchTimeForIbtpPresentDetection_ms = 1000;

                Stopwatch searchTimeIbtpPresentDetectionStopwatch = new Stopwatch();
                searchTimeIbtpPresentDetectionStopwatch.Start();

                DateTime dateTimeOfLastMessage = DateTime.MinValue;

                while (answerFromDevice == false && searchTimeIbtpPresentDetectionStopwatch.ElapsedMilliseconds < maximalSearchTimeForIbtpPresentDetection_ms)
                {
                    _ipatDeviceManager.TryGetDateTimeOfLastMessage(macAddress, out dateTimeOfLastMessage);

                    // `CompareTo` returns a value of 0 or less when `requestTime` is not later
                    // than the last message, so a message stamped exactly at the request time also
                    // counts as an answer.
                    if (requestTime.CompareTo(dateTimeOfLastMessage) <= 0)
                    {
                        answerFromDevice = true;
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }

                searchTimeIbtpPresentDetectionStopwatch.Reset();
            }
            else
            {
                throw new Exception("The device is not an IBTP device.");
            }

            return answerFromDevice;
        }

        /// <summary>
        /// Takes a snapshot of the current selection as `IpConfigurationDevice` objects. Each value
        /// is read from the manager at call time. The selection entry itself becomes `Identifier`,
        /// and `MacAddress` is looked up again from the manager.
        /// </summary>
        private List<IpConfigurationDevice> GetIpConfigurationsOfSelectedDevices()
        {
            List<IpConfigurationDevice> ipConfigurationDeviceList = new List<IpConfigurationDevice>();

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                IpConfigurationDevice ipConfigurationDevice = new IpConfigurationDevice();
                ipConfigurationDevice.Identifier = macAddress;
                ipConfigurationDevice.MacAddress = _ipatDeviceManager.GetMacAddress(macAddress);
                ipConfigurationDevice.IpAddress = _ipatDeviceManager.GetIpAddress(macAddress);
                ipConfigurationDevice.Gateway = _ipatDeviceManager.GetGateway(macAddress);
                ipConfigurationDevice.SubNetMask = _ipatDeviceManager.GetSubNetMask(macAddress);
                ipConfigurationDevice.IsDcpDevice = _ipatDeviceManager.GetIsDcpDevice(macAddress);
                ipConfigurationDevice.Modus = _ipatDeviceManager.GetMode(macAddress);
                ipConfigurationDevice.Name = _ipatDeviceManager.GetName(macAddress);

                ipConfigurationDeviceList.Add(ipConfigurationDevice);
            }

            return ipConfigurationDeviceList;
        }

        /// <summary>
        /// Chooses one path by device kind, checked in this order: IBTP (only when
        /// `permanentChange` is true), then DCP, then DHCP. A temporary change for an IBTP device
        /// therefore falls through to the DCP and DHCP checks. Only the DCP path can set
        /// `ipConfigurationChanged`, so the manager is updated locally only after a DCP change that
        /// reports success.
        /// </summary>
        public void SetIpConfiguration(object identifier, PhysicalAddress macAddress, IPAddress newIp, IPAddress newSubnetMask, IPAddress newGateway, bool permanentChange)
        {
            bool ipConfigurationChanged = false;

            if (_ipatDeviceManager.GetIsIbtpDevice(identifier) && permanentChange)
            {
                // The IBTP request addresses the device at the IP currently stored in the manager
                // and asks it to switch to the new values.
                _ibtpCommunicationManager.IbtpCommunications[_ipatDeviceManager.GetNetworkAdapterIp(identifier, true, false)].SetIpConfiguration(macAddress, _ipatDeviceManager.GetIpAddress(identifier, true, false), newIp, newSubnetMask, newGateway);
            }
            else if (_ipatDeviceManager.GetIsDcpDevice(identifier))
            {
                ipConfigurationChanged = _dcpCommunication.SetIpConfiguration(_ipatDeviceManager.GetNetworkAdapterIp(identifier, false, true), macAddress, newIp, newSubnetMask, newGateway, permanentChange);
            }
            else if (_ipatDeviceManager.GetIsDhcpDevice(identifier))
            {
                // For DHCP devices, the new values go to the local DHCP server, which assigns them
                // to the MAC address.
                _dhcpServer.AssignIpData(macAddress, newIp, newSubnetMask, newGateway);
            }

            if (ipConfigurationChanged)
            {
                // Stores a partial record that carries only the identifier, MAC address and the
                // three new IP values.
                IpatDevice ipatDevice = new IpatDevice();
                ipatDevice.Identifier = identifier;
                ipatDevice.MacAddress = macAddress;
                ipatDevice.IpAddress = newIp;
                ipatDevice.SubNetMask = newSubnetMask;
                ipatDevice.Gateway = newGateway;
                _ipatDeviceManager.Add(ipatDevice);
            }
        }

        /// <summary>
        /// Wink is allowed only when exactly one device is selected and it supports wink. For
        /// example, two selected devices that both support wink still give false. Null entries are
        /// skipped, so they neither allow nor block the action. When `_checkFunctionAvailability`
        /// is false, the result is always true, even with nothing selected.
        /// </summary>
        private bool IsWinkPossible()
        {
            bool result = _macListOfSelectedDevices.Count == 1;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (!_ipatDeviceManager.GetSupportsWink(macAddress))
                    {
                        result = false;
                    }
                }
            }

            if (!_checkFunctionAvailability)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// This and the following checks share one rule: the selection must not be empty, and every
        /// non-null MAC must support the function. One unsupported device blocks the whole batch. A
        /// selection made up only of null entries passes. `_checkFunctionAvailability` set to false
        /// overrides the result to true.
        /// </summary>
        private bool IsPowerResetPossible()
        {
            bool result = _macListOfSelectedDevices.Count != 0;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (!_ipatDeviceManager.GetSupportsPowerReset(macAddress))
                    {
                        result = false;
                    }
                }
            }

            if (!_checkFunctionAvailability)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Uses the same rule as `IsPowerResetPossible`, applied to factory reset support.
        /// </summary>
        private bool IsFactoryResetPossible()
        {
            bool result = _macListOfSelectedDevices.Count != 0;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (!_ipatDeviceManager.GetSupportsFactoryReset(macAddress))
                    {
                        result = false;
                    }
                }
            }

            if (!_checkFunctionAvailability)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same rule, applied to the legacy factory reset flag, which the manager reports
        /// separately from the normal factory reset.
        /// </summary>
        private bool IsLegacyFactoryResetPossible()
        {
            bool result = _macListOfSelectedDevices.Count != 0;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (!_ipatDeviceManager.GetSupportsLegacyFactoryReset(macAddress))
                    {
                        result = false;
                    }
                }
            }

            if (!_checkFunctionAvailability)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same rule, applied to network reset support.
        /// </summary>
        private bool IsNetworkResetPossible()
        {
            bool result = _macListOfSelectedDevices.Count != 0;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (!_ipatDeviceManager.GetSupportsNetworkReset(macAddress))
                    {
                        result = false;
                    }
                }
            }

            if (!_checkFunctionAvailability)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same rule, applied to the set-clock capability.
        /// </summary>
        private bool IsSetClockPossible()
        {
            bool result = _macListOfSelectedDevices.Count != 0;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (!_ipatDeviceManager.GetSupportsSetClock(macAddress))
                    {
                        result = false;
                    }
                }
            }

            if (!_checkFunctionAvailability)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same rule, with one extra condition: when every selected device is DHCP-only, the action
        /// is blocked while the local DHCP server is stopped. That condition is checked inside the
        /// loop, so it applies only when there is at least one non-null MAC.
        /// `_checkFunctionAvailability` set to false still overrides everything.
        /// </summary>
        private bool IsEditIpPossible()
        {
            bool result = _macListOfSelectedDevices.Count != 0;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (!_ipatDeviceManager.GetSupportsIpConfigurationChange(macAddress))
                    {
                        result = false;
                    }

                    if (AllSelectedDevicesAreDhcpDevicesOnly && !_dhcpServer.IsDhcpServerRunning)
                    {
                        result = false;
                    }
                }
            }

            if (!_checkFunctionAvailability)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same rule, applied to name change support.
        /// </summary>
        private bool IsEditNamePossible()
        {
            bool result = _macListOfSelectedDevices.Count != 0;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (!_ipatDeviceManager.GetSupportsNameChange(macAddress))
                    {
                        result = false;
                    }
                }
            }

            if (!_checkFunctionAvailability)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns false for an empty selection or when any non-null selected device reports active
        /// protocols. Unlike the capability checks, `_checkFunctionAvailability` does not override
        /// this result.
        /// </summary>
        private bool NoSelectedDeviceHasAnActivePlcConnection()
        {
            bool result = _macListOfSelectedDevices.Count != 0;

            foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
            {
                if (macAddress != null)
                {
                    if (_ipatDeviceManager.GetHasActiveProtocols(macAddress))
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Probes one device over EtherNet/IP using a fresh `EipCommunication` object. Devices
        /// without a known IP are skipped. Only a positive answer is stored, followed by a button
        /// refresh. A negative answer stores nothing, so a flag set to true earlier is never
        /// cleared here.
        /// </summary>
        private void CheckIfDeviceSupportsEthernetIpConfiguration(object identifier)
        {
            IPAddress deviceIpAddress = _ipatDeviceManager.GetIpAddress(identifier);

            if (deviceIpAddress != null)
            {
                EipCommunication eipCommunication = new EipCommunication();

                if (eipCommunication.SupportsEthernetIpConfiguration(deviceIpAddress))
                {
                    IpatDevice ipatDevice = new IpatDevice();
                    ipatDevice.Identifier = identifier;
                    ipatDevice.MacAddress = _ipatDeviceManager.GetMacAddress(identifier);
                    ipatDevice.SupportsEthernetIpConfiguration = true;
                    _ipatDeviceManager.Add(ipatDevice);
                    CheckButtons();
                }
            }
        }

        /// <summary>
        /// Shortens a four-part version for the title bar by dropping the last part, so "a.b.c.d"
        /// becomes "a.b.c". Any other number of parts is returned unchanged. If the split throws,
        /// for example on null input, the error is logged and the original value is returned.
        /// </summary>
        private string GetProductVersionForTitleBar(string originalProductVersion)
        {
            String titleBarVersion = originalProductVersion;
            try
            {
                String[] originalProductVersionAsArray = originalProductVersion.Split(new char[] { '.' });
                if (originalProductVersionAsArray.Length == 4)
                {
                    titleBarVersion = string.Join(".", originalProductVersionAsArray.Take(3));
                }
            }
            catch (Exception e)
            {
                log.Error("Failed to prepare product version.");
                log.Error(e.ToString());
            }

            return titleBarVersion;
        }

        /// <summary>
        /// The log line is written only when both the MAC and the IP are known, but the DHCP device
        /// is stored in every case.
        /// </summary>
        public void FoundNewDhcpDevice(object sender, DhcpDeviceEventArgs args)
        {
            if (args.DhcpDevice.MacAddress != null && args.DhcpDevice.IpAddress != null)
            {
                log.Debug("Found DHCP device with MAC " + args.DhcpDevice.MacAddress + " and with IP = " + args.DhcpDevice.IpAddress);
            }

            _ipatDeviceManager.Add(args.DhcpDevice);
        }

        /// <summary>
        /// Sets or clears ARGEE write protection on every selected device, passing a series of
        /// gates in this order. First, any device that did not answer ends the action with a
        /// message. Next, any device that has an active protocol but no running ARGEE program ends
        /// it with a refusal. Then the user must allow changes despite active PLC connections.
        /// After that comes a Yes/No confirmation worded for the lock direction. Finally, every
        /// device must support ARGEE.
        /// </summary>
        private void BatchChangeArgeeLockState(bool newLockState)
        {
            // The selection is copied, so the checks and the loop below work on the same list even
            // if the selection changes while dialogs are open.
            List<PhysicalAddress> tempMacListOfSelectedDevices = CopyMacAddressList(_macListOfSelectedDevices);

            CheckDevicesForActiveProtocols(tempMacListOfSelectedDevices, out List<IPAddress> ipAddressesOfDevicesWithActiveProtocols);

            List<PhysicalAddress> macAddressesOfSelectedDevicesNotAnswering = MacAddressesOfSelectedDevicesNotAnswering;

            List<IPAddress> ipAddressesOfDevicesWithActiveProtocolAndNoArgeeProgramRunning = GetDevicesWithActiveProtocolAndNoArgeeProgramRunning(ipAddressesOfDevicesWithActiveProtocols);

            if (macAddressesOfSelectedDevicesNotAnswering.Count > 0)
            {
                ShowDeviceDidNotAnswerMessage(macAddressesOfSelectedDevicesNotAnswering);
                return;
            }

            if (ipAddressesOfDevicesWithActiveProtocolAndNoArgeeProgramRunning.Count > 0)
            {
                ShowTotalRefuseDueToActivePlcConnectionMessage(ipAddressesOfDevicesWithActiveProtocolAndNoArgeeProgramRunning);
                return;
            }

            if (AskForPermissionToMakeChangesWhilePlcConnection(ipAddressesOfDevicesWithActiveProtocols))
            {
                DialogResult decisionAgain = System.Windows.Forms.DialogResult.Yes;
                if (!newLockState)
                {
                    decisionAgain = ShowMessageBoxAboutRemovingArgeeWriteProtection();
                }
                else
                {
                    decisionAgain = ShowMessageBoxAboutSettingArgeeWriteProtection();
                }

                if (decisionAgain == System.Windows.Forms.DialogResult.Yes)
                {
                    if (AllSelectedDevicesSupportArgee)
                    {
                        List<IPAddress> devicesWithChangedWriteProtection = new List<IPAddress>();
                        List<IPAddress> devicesWithFailedWriteProtectionChanged = new List<IPAddress>();
                        List<IPAddress> devicesWithoutAnswer = new List<IPAddress>();

                        foreach (PhysicalAddress macAddress in tempMacListOfSelectedDevices)
                        {
                            IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(macAddress, true, false);
                            ArgeeCommunication argeeCommunication = _argeeCommunicationManager.ArgeeCommunications[networkAdapterIp];

                            IPAddress ip = _ipatDeviceManager.GetIpAddress(macAddress, true, false);

                            // The password handler is attached only for the duration of this login
                            // and removed right after. `AskForPassword` is therefore called only
                            // for login attempts made here.
                            argeeCommunication.NeedPasswordForArgeeDeviceEventHandler += AskForPassword;
                            argeeCommunication.DefaultWebserverPassword = _defaultWebserverPassword;

                            ArgeeCommunication.TryToLoginResult loginResult = argeeCommunication.TryToLogIn(macAddress, ip, 3);

                            argeeCommunication.NeedPasswordForArgeeDeviceEventHandler -= AskForPassword;

                            // Only a valid login leads to a lock change. NoAnswer devices go into
                            // their own list and are reported as not answering.
                            if (loginResult == ArgeeCommunication.TryToLoginResult.Valid)
                            {
                                // A valid login alone is not enough: a `SetLockState` that returns
                                // false still puts the device in the failure list.
                                if (argeeCommunication.SetLockState(macAddress, ip, newLockState))
                                {
                                    devicesWithChangedWriteProtection.Add(ip);
                                }
                                else
                                {
                                    devicesWithFailedWriteProtectionChanged.Add(ip);
                                }
                            }
                            else if (loginResult == ArgeeCommunication.TryToLoginResult.Invalid || loginResult == ArgeeCommunication.TryToLoginResult.ErrorResponse)
                            {
                                devicesWithFailedWriteProtectionChanged.Add(ip);
                            }
                            else if (loginResult == ArgeeCommunication.TryToLoginResult.NoAnswer)
                            {
                                devicesWithoutAnswer.Add(ip);
                            }
                        }

                        // Builds one error text that can contain up to two sections, failed
                        // changes and devices that did not answer, each with a comma-separated IP
                        // list. For example, one failure and one silent device give both sections
                        // in a single error box. The success box appears only when both lists are
                        // empty.
                        StringBuilder failureMessage = new StringBuilder();
                        if(devicesWithFailedWriteProtectionChanged.Count > 0)
                        {
                            failureMessage.AppendLine(Strings.IdFailedToChangeTheWriteProtectionForTheFollowingDeviceS);
                            failureMessage.AppendLine(string.Join(", ", devicesWithFailedWriteProtectionChanged));
                        }
                        if (devicesWithoutAnswer.Count > 0)
                        {
                            failureMessage.AppendLine(Strings.IdTheFollowingDeviceSDidNotAnswer);
                            failureMessage.Append(string.Join(", ", devicesWithoutAnswer));
                        }
                        
                        if (failureMessage.Length != 0)
                        {
                            ShowMessageBox(failureMessage.ToString(), MessageBoxIcon.Error);
                        }
                        else
                        {
                            ShowMessageBox(Strings.IdTheWriteProtectionWasSuccessfullyChanged, MessageBoxIcon.Information);
                        }

                        // Buttons are refreshed after the result message, because lock states may
                        // have changed.
                        CheckButtons();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the IPs with active protocols that are not among the devices running an ARGEE
        /// program, without duplicates. For example, the input [A, B, A] with B running gives [A].
        /// An empty input gives an empty list.
        /// </summary>
        private List<IPAddress> GetDevicesWithActiveProtocolAndNoArgeeProgramRunning(
            List<IPAddress> ipAddressesOfDevicesWithActiveProtocols)
        {
            List<IPAddress> ipOfDevicesWithActiveProtocolAndNoArgeeProgramRunning = new List<IPAddress>();
            List<IPAddress> ipAddressesOfDevicesWithRunningArgeeProgram = IPsOfDevicesWithRunningArgeePrograms;

            foreach (IPAddress currentIp in ipAddressesOfDevicesWithActiveProtocols)
            {
                if (!ipAddressesOfDevicesWithRunningArgeeProgram.Contains(currentIp) &&
                    !ipOfDevicesWithActiveProtocolAndNoArgeeProgramRunning.Contains(currentIp))
                {
                    ipOfDevicesWithActiveProtocolAndNoArgeeProgramRunning.Add(currentIp);
                }
            }

            return ipOfDevicesWithActiveProtocolAndNoArgeeProgramRunning;
        }

        /// <summary>
        /// Confirmation shown before write protection is removed. It is passed to
        /// `BatchChangeArgeeLockState` as `decisionAgain`, and only Yes continues.
        /// </summary>
        private DialogResult ShowMessageBoxAboutRemovingArgeeWriteProtection()
        {
            return ShowMessageBoxWithYesNoQuestion(Strings.IdWarningItIsStronglyRecommendedToKeepTheWriteProtectionEnabled);
        }

        /// <summary>
        /// Confirmation shown before write protection is set. It uses the same Yes/No handling as
        /// the removal case.
        /// </summary>
        private DialogResult ShowMessageBoxAboutSettingArgeeWriteProtection()
        {
            return ShowMessageBoxWithYesNoQuestion(Strings.IdWarningDoNotTurnOffTheDeviceDuringThisOperation);
        }

        /// <summary>
        /// Sends the master-mode change to each selected device and updates the manager only when
        /// `TrySetMaster` succeeds. When enabling, the BEEP scan thread later stores the master and
        /// its slaves. When disabling, the master flag is cleared first, then the slave flag and
        /// master MAC of every slave the manager links to this master.
        /// </summary>
        private void SetBeepMasterMode(bool enable)
        {
            foreach (PhysicalAddress currentMacAddress in _macListOfSelectedDevices)
            {
                IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(currentMacAddress, true, false);
                BeepCommunication beepCommunication = _beepCommunicationManager.BeepCommunications[networkAdapterIp];

                IPAddress currentDeviceIpAddress = _ipatDeviceManager.GetIpAddress(currentMacAddress, true, false);

                BeepCommunication.MasterMode currentMasterMode = BeepCommunication.MasterMode.Enable;
                if (!enable)
                {
                    currentMasterMode = BeepCommunication.MasterMode.Disable;
                }

                if (beepCommunication.TrySetMaster(currentMacAddress, currentDeviceIpAddress, currentMasterMode))
                {
                    if (enable)
                    {
                        StartBeepScan(networkAdapterIp, currentMacAddress, currentDeviceIpAddress);
                    }
                    else
                    {
                        // set isMaster false
                        BeepDevice disabledMaster = new BeepDevice();
                        disabledMaster.MacAddress = currentMacAddress;
                        disabledMaster.IsMaster = false;
                        _ipatDeviceManager.Add(disabledMaster);

                        // set isSlave false for all slaves
                        List<PhysicalAddress> slaveList = _ipatDeviceManager.GetAllSlavesFromMaster(currentMacAddress);

                        foreach (PhysicalAddress slave in slaveList)
                        {
                            BeepDevice disabledMasterSlave = new BeepDevice();
                            disabledMasterSlave.MacAddress = slave;
                            disabledMasterSlave.IsSlave = false;
                            // The master MAC is cleared together with the slave flag, so these
                            // devices are no longer linked to the former master's MAC.
                            disabledMasterSlave.MasterMacAddress = null;
                            _ipatDeviceManager.Add(disabledMasterSlave);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts slave discovery on each selected device. For each device that accepts it, a
        /// separate thread waits 2000 ms and then runs the same request sequence as a BEEP scan,
        /// which stores the master and the slaves found. Since C# 5 the foreach variable is fresh
        /// on each iteration, so each thread captures its own MAC and IP.
        /// </summary>
        private void DiscoveryBeepNetwork()
        {
            foreach (PhysicalAddress currentMacAddress in _macListOfSelectedDevices)
            {
                IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(currentMacAddress, true, false);
                BeepCommunication currentBeepCommunication = _beepCommunicationManager.BeepCommunications[networkAdapterIp];

                IPAddress currentDeviceIpAddress = _ipatDeviceManager.GetIpAddress(currentMacAddress, true, false);

                if (currentBeepCommunication.TryDiscoverSlaves(currentMacAddress, currentDeviceIpAddress))
                {
                    Thread scanThread = new Thread(() =>
                    {
                        // r3.40rc1 verbessert die Rückmeldungszeit für slaves (TrySetMaster, TryRequestSlaves)
                        Thread.Sleep(2000);
                        StartBeepScanRequests(currentBeepCommunication, currentMacAddress, currentDeviceIpAddress);
                    });
                    scanThread.Start();
                }
            }
        }
    }
}

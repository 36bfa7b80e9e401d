// Stand-in for the maker's DCP library Brarivik.Protocols.Dcp (PROFINET discovery and configuration
// over the packet-capture driver). The driver is a host: here it always reports installed and
// running. The open network cards are the local IPv4 adapters; the simulated devices on a card that
// answer DCP are found, configured, winked and reset.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Brarivik.DeviceStandIn;
using Brarivik.Protocols.Dcp.Entities;
using Brarivik.Protocols.Dcp.Enums;

namespace Brarivik.Protocols.Dcp.Enums
{
    public enum InitializeResult
    {
        Success,
        WinPcapNotInstalled,
        WinPcapNotRunning,
        UnknownFailure
    }

    public enum StatusSeverity
    {
        Error
    }

    /// <summary>The names are also the ids of the service tool's texts.</summary>
    public enum DcpStatusId
    {
        IdOpeningNetworkCardFailed,
        IdSettingIpConfigurationFailed
    }
}

namespace Brarivik.Protocols.Dcp.Entities
{
    /// <summary>A device's DCP identify answer.</summary>
    public class DcpDevice
    {
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress SubNetMask { get; set; }
        public IPAddress Gateway { get; set; }
        /// <summary>The station name.</summary>
        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public bool IsBrarivikDevice { get; set; }
        /// <summary>The local adapter (network card) that received the answer.</summary>
        public IPAddress NetworkAdapterIp { get; set; }
        public DateTime ReceivedDateTime { get; set; }
    }

    public class DcpStatus
    {
        public StatusSeverity Severity { get; set; }
        public DcpStatusId DcpStatusId { get; set; }
        public string MessageDetails { get; set; } = "";
    }
}

namespace Brarivik.Protocols.Dcp
{
    public class DcpInterfaceOption
    {
        public class IPv4
        {
        }
    }

    public class DcpCommunication
    {
        private List<IPAddress> _openNetworkCards = new List<IPAddress>();
        private volatile bool _stopScan;

        /// <summary>Called for each device found by ScanForDevices, on the scanning thread.</summary>
        public Action<DcpDevice> FoundNewDevice { get; set; }

        /// <summary>Called with the failures of a command.</summary>
        public Action<List<DcpStatus>> StatusDelegate { get; set; }

        /// <summary>How long ScanForDevices listens for answers, in ms.</summary>
        public int ScanTime { get; set; } = 3000;

        public bool WinPcapAvailable { get; private set; }

        /// <summary>The packet-capture driver is installed.</summary>
        public bool IsWinPcapInstalledCmd => true;

        /// <summary>Starts the packet-capture driver and opens all network cards.</summary>
        public InitializeResult InitializeWinPcap()
        {
            WinPcapAvailable = true;
            OpenAllNetworkCards();
            return InitializeResult.Success;
        }

        public void OpenAllNetworkCards()
        {
            _openNetworkCards = Reach.AdapterIps(NetworkInterface.GetAllNetworkInterfaces());
        }

        public void CloseAllNetworkCards()
        {
            _openNetworkCards = new List<IPAddress>();
        }

        /// <summary>
        /// Sends an identify request on every open card and reports each DCP device that answers;
        /// returns after ScanTime ms or when StopScanForDevices is called.
        /// </summary>
        public void ScanForDevices()
        {
            _stopScan = false;
            Stopwatch scanTime = Stopwatch.StartNew();
            foreach (IPAddress networkCard in _openNetworkCards.ToList())
            {
                foreach (SimulatedDevice device in Reach.Devices(networkCard, "DCP"))
                {
                    Thread.Sleep(20);
                    if (_stopScan)
                        return;
                    FoundNewDevice?.Invoke(new DcpDevice
                    {
                        MacAddress = device.MacAddress,
                        IpAddress = device.IpAddress,
                        SubNetMask = device.SubnetMask,
                        Gateway = device.GatewayAddress,
                        Name = device.Name ?? "",
                        Type = device.Type ?? "",
                        IsBrarivikDevice = !device.ThirdParty,
                        NetworkAdapterIp = networkCard,
                        ReceivedDateTime = DateTime.Now
                    });
                }
            }
            while (!_stopScan && scanTime.ElapsedMilliseconds < ScanTime)
                Thread.Sleep(10);
        }

        public void StopScanForDevices()
        {
            _stopScan = true;
        }

        /// <summary>A device in rotary mode refuses another last segment than its switch position.</summary>
        public bool SetIpConfiguration(IPAddress networkAdapterIp, PhysicalAddress macAddress, IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway, bool permanent)
        {
            SimulatedDevice device = Device(networkAdapterIp, macAddress);
            if (device == null)
                return false;
            if (device.Rotary && ipAddress.GetAddressBytes()[3] != device.Mode)
            {
                Report(DcpStatusId.IdSettingIpConfigurationFailed, device.Mac);
                return false;
            }
            return SimulatedNetwork.Change(macAddress, "took IP configuration " + ipAddress + "/" + subnetMask + " gateway " + gateway + (permanent ? "" : " (temporary)"), d =>
            {
                d.Ip = ipAddress.ToString();
                d.Mask = subnetMask.ToString();
                d.Gateway = gateway.ToString();
            });
        }

        public bool SetName(IPAddress networkAdapterIp, PhysicalAddress macAddress, string name, bool permanent) =>
            Device(networkAdapterIp, macAddress) != null
            && SimulatedNetwork.Change(macAddress, "took name \"" + name + "\"" + (permanent ? "" : " (temporary)"), d => d.Name = name);

        public bool Wink(IPAddress networkAdapterIp, PhysicalAddress macAddress) =>
            Device(networkAdapterIp, macAddress) != null && SimulatedNetwork.Change(macAddress, "winked", d => { });

        public bool FactoryReset(IPAddress networkAdapterIp, PhysicalAddress macAddress)
        {
            SimulatedDevice device = Device(networkAdapterIp, macAddress);
            return device != null && SimulatedNetwork.Change(macAddress, Reach.FactoryResetText(device), Reach.FactoryReset);
        }

        /// <summary>The DCP device with this MAC on an open card; null if none answers.</summary>
        private SimulatedDevice Device(IPAddress networkAdapterIp, PhysicalAddress macAddress) =>
            networkAdapterIp != null && _openNetworkCards.Contains(networkAdapterIp) ? Reach.Device(networkAdapterIp, macAddress, "DCP") : null;

        private void Report(DcpStatusId statusId, string details) =>
            StatusDelegate?.Invoke(new List<DcpStatus> { new DcpStatus { Severity = StatusSeverity.Error, DcpStatusId = statusId, MessageDetails = details } });
    }
}

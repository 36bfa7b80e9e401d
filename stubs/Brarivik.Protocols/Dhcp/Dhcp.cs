// Stand-in for the maker's DHCP server library Brarivik.Protocols.Dhcp. While the server runs on an
// adapter, the simulated devices of that adapter that are DHCP clients ask for an address (once each);
// a client that has an assigned address takes it. The service tool offers no loopback adapter for its
// server, so devices on the loopback adapter (the simulated network) are reached from any adapter.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Brarivik.DeviceStandIn;

namespace Brarivik.Protocols.Dhcp
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Protocols.Dhcp.Entities
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Protocols.Dhcp.Enums
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Protocols.Dhcp.Tools
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Protocols.Dhcp.Server
{
    /// <summary>A DHCP client's request, or the address it took.</summary>
    public class DhcpDevice
    {
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress SubNetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public IPAddress NetworkAdapterIp { get; set; }
        public DateTime ReceivedDateTime { get; set; }
    }

    public class DhcpDeviceEventArgs : EventArgs
    {
        public DhcpDeviceEventArgs(DhcpDevice dhcpDevice)
        {
            DhcpDevice = dhcpDevice;
        }

        public DhcpDevice DhcpDevice { get; }
    }

    public class DhcpServer : IDisposable
    {
        private readonly ConcurrentDictionary<PhysicalAddress, IPAddress[]> _assignments = new ConcurrentDictionary<PhysicalAddress, IPAddress[]>();
        private readonly HashSet<PhysicalAddress> _asked = new HashSet<PhysicalAddress>();
        private CancellationTokenSource _run;

        /// <summary>A client asked for an address or took one; raised on the server thread.</summary>
        public event EventHandler<DhcpDeviceEventArgs> FoundNewDhcpDeviceEventHandler;

        public bool IsDhcpServerRunning => _run != null;

        /// <summary>The client with this MAC gets this configuration when it asks next.</summary>
        public void AssignIpData(PhysicalAddress macAddress, IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway)
        {
            _assignments[macAddress] = new[] { ipAddress, subnetMask, gateway };
        }

        /// <summary>True when a device on the adapter serves DHCP itself.</summary>
        public bool IsAnotherDhcpServerPresent(IPAddress networkAdapterIp) =>
            SimulatedNetwork.Devices().Any(d => d.DhcpServer && OnNetwork(d, networkAdapterIp));

        /// <summary>False when the server runs already or the address is no local adapter.</summary>
        public bool Start(string networkAdapterIp, uint leaseTime)
        {
            if (_run != null || !IPAddress.TryParse(networkAdapterIp, out IPAddress adapterIp)
                || !Reach.AdapterIps(NetworkInterface.GetAllNetworkInterfaces()).Contains(adapterIp))
                return false;
            _run = new CancellationTokenSource();
            CancellationToken running = _run.Token;
            new Thread(() => Serve(adapterIp, running)) { IsBackground = true }.Start();
            SimulatedNetwork.Record("DHCP server started on " + adapterIp + ", lease time " + leaseTime + " s");
            return true;
        }

        /// <summary>Stops serving (without waiting for the server thread) and clears the assignments.</summary>
        public void Stop()
        {
            if (_run == null)
                return;
            _run.Cancel();
            _run = null;
            _assignments.Clear();
            lock (_asked)
                _asked.Clear();
            SimulatedNetwork.Record("DHCP server stopped");
        }

        public void Dispose()
        {
            Stop();
        }

        private static bool OnNetwork(SimulatedDevice device, IPAddress networkAdapterIp) =>
            device.AdapterIp != null && (device.AdapterIp.Equals(networkAdapterIp) || IPAddress.IsLoopback(device.AdapterIp));

        private void Serve(IPAddress adapterIp, CancellationToken running)
        {
            while (!running.IsCancellationRequested)
            {
                foreach (SimulatedDevice device in Reach.Devices(null, "DHCP").Where(d => OnNetwork(d, adapterIp)))
                {
                    if (running.IsCancellationRequested)
                        return;
                    PhysicalAddress mac = device.MacAddress;
                    DhcpDevice dhcpDevice = new DhcpDevice { MacAddress = mac, IpAddress = IPAddress.Any, SubNetMask = IPAddress.Any, Gateway = IPAddress.Any, NetworkAdapterIp = adapterIp };
                    if (_assignments.TryRemove(mac, out IPAddress[] assigned))
                    {
                        SimulatedNetwork.Change(mac, "took DHCP address " + assigned[0] + "/" + assigned[1] + " gateway " + assigned[2], d =>
                        {
                            d.Ip = assigned[0].ToString();
                            d.Mask = assigned[1].ToString();
                            d.Gateway = assigned[2].ToString();
                        });
                        dhcpDevice.IpAddress = assigned[0];
                        dhcpDevice.SubNetMask = assigned[1];
                        dhcpDevice.Gateway = assigned[2];
                        lock (_asked)
                            _asked.Add(mac);
                    }
                    else
                    {
                        lock (_asked)
                            if (!_asked.Add(mac))
                                continue;
                    }
                    dhcpDevice.ReceivedDateTime = DateTime.Now;
                    FoundNewDhcpDeviceEventHandler?.Invoke(this, new DhcpDeviceEventArgs(dhcpDevice));
                }
                running.WaitHandle.WaitOne(500);
            }
        }
    }
}

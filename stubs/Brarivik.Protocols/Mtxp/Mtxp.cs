// Stand-in for the maker's MTXP libraries Brarivik.Protocols.Mtxp (MTXP scan, communication, ARGEE
// program download) and Brarivik.Protocols.Tcp. No socket is opened: a connection reaches the
// simulated device with that IP if it answers MTXP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.DeviceStandIn;
using Brarivik.Protocols.Tcp;

namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>The MTXP scan of one local adapter.</summary>
    public class MtxpScan
    {
        public MtxpScan(IPAddress networkAdapterIp)
        {
            NetworkAdapterIp = networkAdapterIp;
        }

        public IPAddress NetworkAdapterIp { get; }
    }

    public class MtxpScanManager
    {
        public MtxpScanManager(NetworkInterface[] networkInterfaces)
        {
            MtxpScans = Reach.AdapterIps(networkInterfaces).ToDictionary(ip => ip, ip => new MtxpScan(ip));
        }

        /// <summary>One scan per adapter IP.</summary>
        public Dictionary<IPAddress, MtxpScan> MtxpScans { get; }
    }

    /// <summary>Reads the identity of queued devices over MTXP, one after another.</summary>
    public class MtxpScanScheduler
    {
        private readonly JobQueue _jobs = new JobQueue();

        /// <summary>Raised on the scheduler's thread for each device that answered.</summary>
        public event EventHandler<MtxpDeviceEventArgs> FoundNewMtxpDeviceEventHandler;

        public void AddJob(MtxpScan mtxpScan, PhysicalAddress macAddress, IPAddress ipAddress)
        {
            _jobs.Add(() =>
            {
                SimulatedDevice device = Reach.Device(mtxpScan.NetworkAdapterIp, macAddress, "MTXP");
                if (device == null)
                    return;
                FoundNewMtxpDeviceEventHandler?.Invoke(this, new MtxpDeviceEventArgs(new MtxpDevice
                {
                    MacAddress = device.MacAddress,
                    IpAddress = device.IpAddress,
                    NetworkAdapterIp = mtxpScan.NetworkAdapterIp,
                    Device = device.Type ?? "",
                    OnlineIdString = device.Type + ";" + device.Version,
                    Version = System.Version.TryParse(device.Version ?? "", out Version version) ? version : null,
                    ReceivedDateTime = DateTime.Now
                }));
            });
        }

        public void StopProcessing()
        {
            _jobs.Stop();
        }
    }

    public class MtxpDevice
    {
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress NetworkAdapterIp { get; set; }
        /// <summary>The device type.</summary>
        public string Device { get; set; } = "";
        public string OnlineIdString { get; set; }
        public Version Version { get; set; }
        public DateTime ReceivedDateTime { get; set; }
    }

    public class MtxpDeviceEventArgs : EventArgs
    {
        public MtxpDeviceEventArgs(MtxpDevice mtxpDevice)
        {
            MtxpDevice = mtxpDevice;
        }

        public MtxpDevice MtxpDevice { get; }
    }
}

namespace Brarivik.Protocols.Mtxp.FrameConverter
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Protocols.Mtxp.Exceptions
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Protocols.Mtxp
{
    public class MtxpCommunication : IDisposable
    {
        public MtxpCommunication(TcpCommunication tcpCommunication)
        {
            TcpCommunication = tcpCommunication;
        }

        public TcpCommunication TcpCommunication { get; }

        public void Dispose()
        {
        }
    }

    public class MtxpFirmwareDownload
    {
        private readonly MtxpCommunication _mtxpCommunication;

        public MtxpFirmwareDownload(MtxpCommunication mtxpCommunication)
        {
            _mtxpCommunication = mtxpCommunication;
        }

        /// <summary>
        /// The connected device takes the program (an empty one deletes its program) and runs it;
        /// false when not connected or the program is write-protected.
        /// </summary>
        public bool DownloadArgeeProgram(byte[] program)
        {
            SimulatedDevice device = SimulatedNetwork.Find(_mtxpCommunication.TcpCommunication.ConnectedIpAddress);
            if (device == null || !device.Argee.Present || device.Argee.Locked)
                return false;
            return SimulatedNetwork.Change(device.MacAddress, program.Length == 0 ? "ARGEE program deleted" : "took ARGEE program (" + program.Length + " bytes)", d =>
            {
                d.Argee.Program = program.Length == 0 ? "" : "program of " + program.Length + " bytes";
                d.Argee.Running = program.Length > 0;
                d.Argee.Title = "";
            });
        }
    }
}

namespace Brarivik.Protocols.Tcp
{
    public class TcpCommunication : IDisposable
    {
        /// <summary>The device's IP while connected, else null.</summary>
        public IPAddress ConnectedIpAddress { get; private set; }

        /// <summary>Reaches the device with this IP if it answers MTXP (ports 58553 and 58554).</summary>
        public bool Connect(IPAddress ipAddress, int port)
        {
            bool reached = (port == 58553 || port == 58554) && Reach.Device(null, ipAddress, "MTXP") != null;
            ConnectedIpAddress = reached ? ipAddress : null;
            return reached;
        }

        public void Disconnect()
        {
            ConnectedIpAddress = null;
        }

        public void Dispose()
        {
            Disconnect();
        }
    }
}

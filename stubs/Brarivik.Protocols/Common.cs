// Stand-in for the maker's common types library Brarivik.Common.Types (CommonEnums), and the shared
// helpers by which the protocol stand-ins reach the simulated devices (DeviceStandIn/).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Brarivik.Common.Logging;

namespace Brarivik.Common.Types
{
    public class CommonEnums
    {
        /// <summary>PLC protocols with an active connection; the device file names them.</summary>
        [Flags]
        public enum ActiveProtocolsType : ushort
        {
            None = 0,
            Profinet = 1,
            EthernetIp = 2,
            ModbusTcp = 4
        }

        /// <summary>The protocol family that a gateway's id stands for.</summary>
        public enum ProtocolsEnum
        {
            Unknown,
            Profinet,
            EthernetIp,
            ModbusTcp,
            Multiprotokoll
        }
    }
}

namespace Brarivik.DeviceStandIn
{
    /// <summary>
    /// How a protocol stand-in reaches a device: the device must sit on the adapter and answer the
    /// protocol. A device that does not is silent.
    /// </summary>
    internal static class Reach
    {
        public static List<SimulatedDevice> Devices(IPAddress adapterIp, string protocol) =>
            SimulatedNetwork.Devices().Where(d => Sees(adapterIp, d) && d.Answers(protocol)).ToList();

        public static SimulatedDevice Device(IPAddress adapterIp, PhysicalAddress mac, string protocol) =>
            mac == null ? null : Devices(adapterIp, protocol).FirstOrDefault(d => mac.Equals(d.MacAddress));

        public static SimulatedDevice Device(IPAddress adapterIp, IPAddress ip, string protocol) =>
            ip == null ? null : Devices(adapterIp, protocol).FirstOrDefault(d => ip.Equals(d.IpAddress));

        /// <summary>Null stands for any adapter.</summary>
        private static bool Sees(IPAddress adapterIp, SimulatedDevice d) => adapterIp == null || adapterIp.Equals(d.AdapterIp);

        /// <summary>The IPv4 address of each interface that is up, and of the loopback interface.</summary>
        public static List<IPAddress> AdapterIps(NetworkInterface[] networkInterfaces) =>
            networkInterfaces
                .Where(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork)
                .Distinct()
                .ToList();

        /// <summary>
        /// The device takes the IP configuration (and, if asked, the name) of its factory settings;
        /// in rotary mode the last segment stays the switch position.
        /// </summary>
        public static void TakeFactorySettings(SimulatedDevice d, bool name)
        {
            d.Ip = d.Rotary ? d.Factory.Ip.Substring(0, d.Factory.Ip.LastIndexOf('.') + 1) + d.Mode : d.Factory.Ip;
            d.Mask = d.Factory.Mask;
            d.Gateway = d.Factory.Gateway;
            if (name)
                d.Name = d.Factory.Name;
        }

        /// <summary>A full reset also deletes an ARGEE program that is not write-protected.</summary>
        public static void FactoryReset(SimulatedDevice d)
        {
            TakeFactorySettings(d, true);
            if (DeletesProgram(d))
            {
                d.Argee.Program = "";
                d.Argee.Title = "";
                d.Argee.Running = false;
            }
        }

        public static string FactoryResetText(SimulatedDevice d) =>
            "reset to factory settings" + (d != null && DeletesProgram(d) ? ", ARGEE program deleted" : "");

        private static bool DeletesProgram(SimulatedDevice d) => !d.Argee.Locked && d.Argee.Program != "";

        /// <summary>An answer arrives a little later on another thread, as from the network.</summary>
        public static void Later(Action answer) =>
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.Sleep(20);
                try { answer(); }
                catch (Exception e) { LogManager.GetLogger(typeof(Reach)).Error(e.ToString()); }
            });
    }

    /// <summary>One worker thread that runs the jobs of a scan scheduler in order.</summary>
    internal class JobQueue
    {
        private readonly BlockingCollection<Action> _jobs = new BlockingCollection<Action>();
        private Thread _worker;
        private volatile bool _stopped;

        public void Add(Action job)
        {
            lock (_jobs)
            {
                if (_stopped)
                    return;
                if (_worker == null)
                {
                    _worker = new Thread(Run) { IsBackground = true };
                    _worker.Start();
                }
                _jobs.Add(job);
            }
        }

        public void Stop()
        {
            lock (_jobs)
            {
                _stopped = true;
                _jobs.CompleteAdding();
            }
        }

        private void Run()
        {
            foreach (Action job in _jobs.GetConsumingEnumerable())
            {
                if (_stopped)
                    return;
                try { job(); }
                catch (Exception e) { LogManager.GetLogger(typeof(JobQueue)).Error(e.ToString()); }
            }
        }
    }
}

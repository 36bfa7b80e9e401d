// Stand-in for the maker's BEEP library Brarivik.Features.BEEP (devices that share one network
// configuration: a master and its slaves, reached over IBTP GOM access). It answers from the BEEP
// state of the simulated devices; a master's slaves are its beep.slaves in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.DeviceStandIn;
using Brarivik.Protocols.Ibtp;

namespace Brarivik.Features.BEEP.Enums
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Features.BEEP.Fbeep
{
    public enum FbeepError
    {
    }
}

namespace Brarivik.Features.BEEP.Communication
{
    public delegate void ErrorMessagesEventDelegate(object sender, List<string> messages);

    public class BeepDevice
    {
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress NetworkAdapterIp { get; set; }
        /// <summary>Null: not known from this record.</summary>
        public bool? IsMaster { get; set; }
        public bool? IsSlave { get; set; }
        public PhysicalAddress MasterMacAddress { get; set; }
        public int? SlaveOrderId { get; set; }
    }

    public class BeepDeviceEventArgs : EventArgs
    {
        public BeepDeviceEventArgs(BeepDevice beepDevice)
        {
            BeepDevice = beepDevice;
        }

        public BeepDevice BeepDevice { get; }
    }

    public class BeepCommunication
    {
        private readonly IbtpCommunication _ibtpCommunication;

        public BeepCommunication(IbtpCommunication ibtpCommunication)
        {
            _ibtpCommunication = ibtpCommunication;
        }

        public enum TryGetBeepOperationModeResult
        {
            None,
            Master,
            Slave
        }

        public enum MasterMode
        {
            Enable,
            Disable
        }

        public class BeepSlaves
        {
            public PhysicalAddress MacAddress { get; set; }
        }

        /// <summary>Raised by IsBeepAvalible for a device that supports BEEP.</summary>
        public event EventHandler<BeepDeviceEventArgs> FoundNewBeepDeviceEventHandler;

#pragma warning disable CS0067
        public event ErrorMessagesEventDelegate ErrorMessagesEventHandler;
#pragma warning restore CS0067

        public bool IsBeepAvalible(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            SimulatedDevice device = Device(macAddress);
            if (device == null)
                return false;
            FoundNewBeepDeviceEventHandler?.Invoke(this, new BeepDeviceEventArgs(new BeepDevice
            {
                MacAddress = device.MacAddress,
                IpAddress = device.IpAddress,
                NetworkAdapterIp = _ibtpCommunication.NetworkAdapterIp
            }));
            return true;
        }

        public bool TryGetBeepOperationMode(PhysicalAddress macAddress, IPAddress ipAddress, out TryGetBeepOperationModeResult result)
        {
            SimulatedDevice device = Device(macAddress);
            result = device == null ? TryGetBeepOperationModeResult.None
                : device.Beep.Master ? TryGetBeepOperationModeResult.Master
                : MasterOf(device) != null ? TryGetBeepOperationModeResult.Slave : TryGetBeepOperationModeResult.None;
            return device != null;
        }

        /// <summary>A master's discovery table; false (and null) for a device that is no master.</summary>
        public bool TryGetSlaves(PhysicalAddress macAddress, IPAddress ipAddress, out List<BeepSlaves> slaves)
        {
            SimulatedDevice device = Device(macAddress);
            slaves = device != null && device.Beep.Master
                ? device.Beep.Slaves.Select(s => new BeepSlaves { MacAddress = SimulatedDevice.ParseMac(s) }).ToList()
                : null;
            return slaves != null;
        }

        public bool TrySetMaster(PhysicalAddress macAddress, IPAddress ipAddress, MasterMode masterMode) =>
            Device(macAddress) != null && SimulatedNetwork.Change(macAddress,
                masterMode == MasterMode.Enable ? "BEEP master enabled" : "BEEP master disabled", d => d.Beep.Master = masterMode == MasterMode.Enable);

        /// <summary>A master adds the BEEP devices of its network that no master has yet to its slaves.</summary>
        public bool TryDiscoverSlaves(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            SimulatedDevice device = Device(macAddress);
            if (device == null || !device.Beep.Master)
                return false;
            List<SimulatedDevice> beepDevices = Reach.Devices(_ibtpCommunication.NetworkAdapterIp, "BEEP");
            List<string> free = beepDevices
                .Where(d => !d.Beep.Master && MasterOf(d) == null)
                .Select(d => d.Mac)
                .ToList();
            return SimulatedNetwork.Change(macAddress, "BEEP discovery: " + (device.Beep.Slaves.Count + free.Count) + " slaves", d => d.Beep.Slaves.AddRange(free));
        }

        /// <summary>The BEEP device with this MAC that this adapter reaches; null if none answers.</summary>
        private SimulatedDevice Device(PhysicalAddress macAddress)
        {
            SimulatedDevice device = Reach.Device(_ibtpCommunication.NetworkAdapterIp, macAddress, "IBTP");
            return device != null && device.SupportsGom && device.Answers("BEEP") ? device : null;
        }

        private static SimulatedDevice MasterOf(SimulatedDevice slave) =>
            SimulatedNetwork.Devices().FirstOrDefault(m => m.Beep.Master && m.Beep.Slaves.Any(s => slave.MacAddress.Equals(SimulatedDevice.ParseMac(s))));
    }

    public class BeepCommunicationManager
    {
        public BeepCommunicationManager(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            UpdateBeepCommunicationList(ibtpCommunications);
        }

        /// <summary>One communication per adapter IP, as the IBTP communications.</summary>
        public Dictionary<IPAddress, BeepCommunication> BeepCommunications { get; } = new Dictionary<IPAddress, BeepCommunication>();

        public void UpdateBeepCommunicationList(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            foreach (IPAddress gone in BeepCommunications.Keys.Where(ip => !ibtpCommunications.ContainsKey(ip)).ToList())
                BeepCommunications.Remove(gone);
            foreach (KeyValuePair<IPAddress, IbtpCommunication> pair in ibtpCommunications.Where(p => !BeepCommunications.ContainsKey(p.Key)))
                BeepCommunications.Add(pair.Key, new BeepCommunication(pair.Value));
        }
    }

    /// <summary>The BEEP reads run on the caller's threads; nothing is queued here.</summary>
    public class BeepScanScheduler
    {
        public void StopProcessing()
        {
        }
    }
}

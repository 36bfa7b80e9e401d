// Stand-in for the maker's ARGEE library Brarivik.Argee (the device's programmable logic, reached
// over IBTP GOM access, and its web server login). It answers from the ARGEE state of the simulated
// devices; a web login lasts as long as the program runs, or until a login with a wrong password.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.DeviceStandIn;
using Brarivik.Protocols.Ibtp;

namespace Brarivik.Argee.Enums
{
    /// <summary>
    /// Answers ARGEE queries and changes from the SimulatedDevice that Reach.Device finds for the
    /// IBTP communication's adapter IP and the MAC. A device counts only when it supports GOM and
    /// has ARGEE present. The lock, program, title and version reads and the two changes each build
    /// an ArgeeDevice holding the MAC, IP, adapter IP and receive time, fill the one field they
    /// cover, and raise FoundNewArgeeDeviceEventHandler on the calling thread. Web logins are kept
    /// per MAC in a static dictionary shared by all instances: a login with the device's password
    /// adds the MAC, and any other password removes it. Lock and program changes go through
    /// SimulatedNetwork.Change only while the MAC is logged in. ArgeeCommunicationManager keeps one
    /// ArgeeCommunication per adapter IP, adding and removing entries to match the IBTP dictionary
    /// it is given.
    /// </summary>
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Argee.Entity.PWM
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Argee
{
    public delegate void NeedPasswordForArgeeDeviceEventDelegate(object sender, NeedPasswordForArgeeDeviceEventArgs e);

    public delegate void ErrorMessagesEventDelegate(object sender, List<string> messages);

    public class NeedPasswordForArgeeDeviceEventArgs : EventArgs
    {
        public NeedPasswordForArgeeDeviceEventArgs(IPAddress ipAddress)
        {
            IpAddress = ipAddress;
        }

        public IPAddress IpAddress { get; }
        public string Password { get; set; }
        public bool IsPasswordTyped { get; set; }
    }

    /// <summary>
    /// What one ARGEE read found out; a field that the read did not cover is null.
    /// </summary>
    public class ArgeeDevice
    {
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress NetworkAdapterIp { get; set; }
        public bool? IsLocked { get; set; }
        public bool? IsRunning { get; set; }
        public string ProgramTitle { get; set; }
        public string ProgramVersion { get; set; }
        public Version KernelVersion { get; set; }
        public DateTime ReceivedDateTime { get; set; }
    }

    public class ArgeeDeviceEventArgs : EventArgs
    {
        public ArgeeDeviceEventArgs(ArgeeDevice argeeDevice)
        {
            ArgeeDevice = argeeDevice;
        }

        public ArgeeDevice ArgeeDevice { get; }
    }

    public class ArgeeCommunication
    {
        /// <summary>MACs of the devices whose web server has a valid login (shared, as the devices are).</summary>
        private static readonly ConcurrentDictionary<PhysicalAddress, bool> LoggedIn = new ConcurrentDictionary<PhysicalAddress, bool>();

        private readonly IbtpCommunication _ibtpCommunication;

        public ArgeeCommunication(IbtpCommunication ibtpCommunication)
        {
            _ibtpCommunication = ibtpCommunication;
        }

        public enum TryIsLoginValidResult
        {
            Valid,
            Invalid,
            NotSet,
            NoAnswer
        }

        public enum TryToLoginResult
        {
            Valid,
            Invalid,
            ErrorResponse,
            NoAnswer
        }

        public enum ProgramState
        {
            NoProgram,
            Running,
            Stopped,
            NoAnswer
        }

        public string DefaultWebserverPassword { get; set; } = "";

        /// <summary>Each read or change reports what it found; raised on the calling thread.</summary>
        public event EventHandler<ArgeeDeviceEventArgs> FoundNewArgeeDeviceEventHandler;

#pragma warning disable CS0067
        public event ErrorMessagesEventDelegate ErrorMessagesEventHandler;
#pragma warning restore CS0067

        public event NeedPasswordForArgeeDeviceEventDelegate NeedPasswordForArgeeDeviceEventHandler;

        /// <summary>NotSet: the device has no password. False when the device does not answer.</summary>
        public bool TryIsLoginValid(PhysicalAddress macAddress, IPAddress ipAddress, out TryIsLoginValidResult result)
        {
            SimulatedDevice device = Device(macAddress);
            result = device == null ? TryIsLoginValidResult.NoAnswer
                : device.Argee.Password == "" ? TryIsLoginValidResult.NotSet
                : LoggedIn.ContainsKey(macAddress) ? TryIsLoginValidResult.Valid : TryIsLoginValidResult.Invalid;
            return device != null;
        }

        public bool TryIsLocked(PhysicalAddress macAddress, IPAddress ipAddress, out bool isLocked)
        {
            SimulatedDevice device = Device(macAddress);
            bool locked = isLocked = device != null && device.Argee.Locked;
            return Found(device, a => a.IsLocked = locked);
        }

        public ProgramState GetProgramState(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            SimulatedDevice device = Device(macAddress);
            if (device == null)
                return ProgramState.NoAnswer;
            Found(device, a => a.IsRunning = device.Argee.Running && device.Argee.Program != "");
            return device.Argee.Program == "" ? ProgramState.NoProgram : device.Argee.Running ? ProgramState.Running : ProgramState.Stopped;
        }

        public bool TryGetArgeeProjectTitle(PhysicalAddress macAddress, IPAddress ipAddress, out string projectTitle)
        {
            SimulatedDevice device = Device(macAddress);
            projectTitle = device?.Argee.Program == "" ? "" : device?.Argee.Title;
            string title = projectTitle;
            return Found(device, a => a.ProgramTitle = title);
        }

        public bool TryGetArgeeProgramVersion(PhysicalAddress macAddress, IPAddress ipAddress, out string programVersion)
        {
            SimulatedDevice device = Device(macAddress);
            programVersion = device?.Argee.ProgramVersion;
            string version = programVersion;
            return Found(device, a => a.ProgramVersion = version);
        }

        public bool TryGetArgeeKernelVersion(PhysicalAddress macAddress, IPAddress ipAddress, out Version kernelVersion)
        {
            SimulatedDevice device = Device(macAddress);
            kernelVersion = null;
            if (device == null || !Version.TryParse(device.Argee.KernelVersion ?? "", out Version version))
                return false;
            kernelVersion = version;
            return Found(device, a => a.KernelVersion = version);
        }

        /// <summary>The same version, read by the service that kernels from 3 on offer.</summary>
        public bool TryGetArgeeKernelVersionNew(PhysicalAddress macAddress, IPAddress ipAddress, out Version kernelVersion) =>
            TryGetArgeeKernelVersion(macAddress, ipAddress, out kernelVersion) && kernelVersion.Major >= 3;

        /// <summary>
        /// Tries DefaultWebserverPassword, then asks through NeedPasswordForArgeeDeviceEventHandler
        /// up to attempts times. Not typed: Invalid. ErrorResponse: the device has no ARGEE.
        /// </summary>
        public TryToLoginResult TryToLogIn(PhysicalAddress macAddress, IPAddress ipAddress, int attempts)
        {
            if (Device(macAddress) == null)
                return Reach.Device(_ibtpCommunication.NetworkAdapterIp, macAddress, "IBTP") == null ? TryToLoginResult.NoAnswer : TryToLoginResult.ErrorResponse;
            if (SendLoginRequest(macAddress, ipAddress, DefaultWebserverPassword))
                return TryToLoginResult.Valid;
            for (int i = 0; i < attempts; i++)
            {
                NeedPasswordForArgeeDeviceEventArgs e = new NeedPasswordForArgeeDeviceEventArgs(ipAddress);
                NeedPasswordForArgeeDeviceEventHandler?.Invoke(this, e);
                if (!e.IsPasswordTyped)
                    return TryToLoginResult.Invalid;
                if (SendLoginRequest(macAddress, ipAddress, e.Password))
                    return TryToLoginResult.Valid;
            }
            return TryToLoginResult.Invalid;
        }

        /// <summary>A login with the device's password; any other password ends the login.</summary>
        public bool SendLoginRequest(PhysicalAddress macAddress, IPAddress ipAddress, string password)
        {
            SimulatedDevice device = Device(macAddress);
            if (device == null)
                return false;
            bool valid = password == device.Argee.Password;
            if (valid)
                LoggedIn[macAddress] = true;
            else
                LoggedIn.TryRemove(macAddress, out bool _);
            SimulatedNetwork.Record(device.Mac + " (" + device.Ip + "): web login " + (valid ? "valid" : "refused, logged out"));
            return valid;
        }

        /// <summary>Needs a valid login.</summary>
        public bool SetLockState(PhysicalAddress macAddress, IPAddress ipAddress, bool locked) =>
            Change(macAddress, locked ? "ARGEE write protection set" : "ARGEE write protection removed", d => d.Argee.Locked = locked, a => a.IsLocked = locked);

        /// <summary>Starts or stops the program; needs a valid login and a program.</summary>
        public bool SetProgramState(PhysicalAddress macAddress, IPAddress ipAddress, bool enable) =>
            Device(macAddress)?.Argee.Program != "" &&
            Change(macAddress, enable ? "ARGEE program started" : "ARGEE program stopped", d => d.Argee.Running = enable, a => a.IsRunning = enable);

        /// <summary>The ARGEE device with this MAC that this adapter reaches; null if none answers.</summary>
        private SimulatedDevice Device(PhysicalAddress macAddress)
        {
            SimulatedDevice device = Reach.Device(_ibtpCommunication.NetworkAdapterIp, macAddress, "IBTP");
            return device != null && device.SupportsGom && device.Argee.Present ? device : null;
        }

        private bool Change(PhysicalAddress macAddress, string what, Action<SimulatedDevice> change, Action<ArgeeDevice> found)
        {
            SimulatedDevice device = Device(macAddress);
            if (device == null || !LoggedIn.ContainsKey(macAddress) || !SimulatedNetwork.Change(macAddress, what, change))
                return false;
            return Found(device, found);
        }

        private bool Found(SimulatedDevice device, Action<ArgeeDevice> fill)
        {
            if (device == null)
                return false;
            ArgeeDevice argeeDevice = new ArgeeDevice
            {
                MacAddress = device.MacAddress,
                IpAddress = device.IpAddress,
                NetworkAdapterIp = _ibtpCommunication.NetworkAdapterIp,
                ReceivedDateTime = DateTime.Now
            };
            fill(argeeDevice);
            FoundNewArgeeDeviceEventHandler?.Invoke(this, new ArgeeDeviceEventArgs(argeeDevice));
            return true;
        }
    }

    public class ArgeeCommunicationManager
    {
        public ArgeeCommunicationManager(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            UpdateArgeeCommunicationList(ibtpCommunications);
        }

        /// <summary>One communication per adapter IP, as the IBTP communications.</summary>
        public Dictionary<IPAddress, ArgeeCommunication> ArgeeCommunications { get; } = new Dictionary<IPAddress, ArgeeCommunication>();

        public void UpdateArgeeCommunicationList(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            foreach (IPAddress gone in ArgeeCommunications.Keys.Where(ip => !ibtpCommunications.ContainsKey(ip)).ToList())
                ArgeeCommunications.Remove(gone);
            foreach (KeyValuePair<IPAddress, IbtpCommunication> pair in ibtpCommunications.Where(p => !ArgeeCommunications.ContainsKey(p.Key)))
                ArgeeCommunications.Add(pair.Key, new ArgeeCommunication(pair.Value));
        }
    }

    /// <summary>The ARGEE reads run on the caller's threads; nothing is queued here.</summary>
    public class ArgeeScanScheduler
    {
        public void StopProcessing()
        {
        }
    }
}

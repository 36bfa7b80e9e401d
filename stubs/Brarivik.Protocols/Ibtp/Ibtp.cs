// Stand-in for the maker's IBTP library Brarivik.Protocols.Ibtp (the maker's UDP service protocol):
// discovery, IP configuration, wink, resets, clock, active protocols and raw frames. No socket is
// opened: each adapter's communication answers from the simulated devices on that adapter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Common.Types;
using Brarivik.DeviceStandIn;
using Brarivik.Protocols.Ibtp.Enums;

namespace Brarivik.Protocols.Ibtp.Enums
{
    public enum ExecutionStatus
    {
        Success,
        Failure,
        DeclinedIpConfigurationChange,
        DeclinedWinkCommand
    }
}

namespace Brarivik.Protocols.Ibtp
{
    /// <summary>The UDP client of one local IPv4 address.</summary>
    public class IbtpUdpClient
    {
        public IbtpUdpClient(IPAddress localIpAddress)
        {
            LocalIpAddress = localIpAddress;
        }

        public IPAddress LocalIpAddress { get; }
    }

    /// <summary>One UDP client for each IPv4 interface that is up, the loopback interface included.</summary>
    public class UdpClientManager
    {
        public UdpClientManager(NetworkInterface[] networkInterfaces)
        {
            UpdateUdpClientList(networkInterfaces);
        }

        public List<IbtpUdpClient> UdpClients { get; private set; } = new List<IbtpUdpClient>();

        /// <summary>Keeps the clients of addresses that remain, adds new ones and drops the rest.</summary>
        public void UpdateUdpClientList(NetworkInterface[] networkInterfaces)
        {
            UdpClients = Reach.AdapterIps(networkInterfaces)
                .Select(ip => UdpClients.FirstOrDefault(c => c.LocalIpAddress.Equals(ip)) ?? new IbtpUdpClient(ip))
                .ToList();
        }
    }

    public class IbtpCommunicationManager
    {
        public IbtpCommunicationManager(List<IbtpUdpClient> udpClients)
        {
            UpdateIbtpCommunicationList(udpClients);
        }

        /// <summary>One communication per adapter IP.</summary>
        public Dictionary<IPAddress, IbtpCommunication> IbtpCommunications { get; } = new Dictionary<IPAddress, IbtpCommunication>();

        public int NumberOfIbtpCommunications => IbtpCommunications.Count;

        /// <summary>Existing communications (and their subscribers) stay; gone adapters are dropped.</summary>
        public void UpdateIbtpCommunicationList(List<IbtpUdpClient> udpClients)
        {
            foreach (IPAddress gone in IbtpCommunications.Keys.Where(ip => udpClients.All(c => !c.LocalIpAddress.Equals(ip))).ToList())
                IbtpCommunications.Remove(gone);
            foreach (IbtpUdpClient client in udpClients.Where(c => !IbtpCommunications.ContainsKey(c.LocalIpAddress)))
                IbtpCommunications.Add(client.LocalIpAddress, new IbtpCommunication(client));
        }
    }

    public delegate void FoundNewIbtpFrameEventDelegate(object sender, IbtpFrameEventArgs e);

    public class IbtpCommunication
    {
        private readonly IbtpUdpClient _udpClient;
        private bool _listening;

        public IbtpCommunication(IbtpUdpClient udpClient)
        {
            _udpClient = udpClient;
        }

        public IPAddress NetworkAdapterIp => _udpClient.LocalIpAddress;

        public bool LogTimeCriticalParts { get; set; }

        /// <summary>Answers of devices, raised on another thread.</summary>
        public event EventHandler<IbtpDeviceEventArgs> FoundNewIbtpDeviceEventHandler;

        /// <summary>Commands that a device declined.</summary>
        public event EventHandler<IbtpErrorArgs> ErrorMessagesEventHandler;

        /// <summary>Answer frames to SendDataViaUdp, once BeginListening was called.</summary>
        public event FoundNewIbtpFrameEventDelegate FoundNewIbtpFrameEventHandler;

        /// <summary>Every IBTP device on this adapter answers.</summary>
        public void SendDiscoveryRequest()
        {
            foreach (SimulatedDevice device in Reach.Devices(NetworkAdapterIp, "IBTP"))
                Answer(device, null);
        }

        /// <summary>The device with this MAC answers, if the frame reaches it (broadcast or its IP).</summary>
        public void SendRequestOne(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            SimulatedDevice device = Reach.Device(NetworkAdapterIp, macAddress, "IBTP");
            if (device != null && (IPAddress.Broadcast.Equals(ipAddress) || Equals(device.IpAddress, ipAddress)))
                Answer(device, null);
        }

        /// <summary>
        /// A device in rotary mode (its switch position is the last segment) declines another last
        /// segment; otherwise it takes the configuration and answers with it.
        /// </summary>
        public bool SetIpConfiguration(PhysicalAddress macAddress, IPAddress currentIpAddress, IPAddress newIpAddress, IPAddress subnetMask, IPAddress gateway)
        {
            SimulatedDevice device = Reach.Device(NetworkAdapterIp, macAddress, "IBTP");
            if (device == null)
                return false;
            if (device.Rotary && newIpAddress.GetAddressBytes()[3] != device.Mode)
            {
                ReportStatus(macAddress, ExecutionStatus.DeclinedIpConfigurationChange);
                return false;
            }
            SimulatedNetwork.Change(macAddress, "took IP configuration " + newIpAddress + "/" + subnetMask + " gateway " + gateway, d =>
            {
                d.Ip = newIpAddress.ToString();
                d.Mask = subnetMask.ToString();
                d.Gateway = gateway.ToString();
            });
            Answer(SimulatedNetwork.Find(macAddress), null);
            return true;
        }

        public bool Wink(PhysicalAddress macAddress, IPAddress ipAddress) => Command(macAddress, "winked", d => { });

        public bool FactoryReset(PhysicalAddress macAddress, IPAddress ipAddress) =>
            Command(macAddress, Reach.FactoryResetText(Reach.Device(NetworkAdapterIp, macAddress, "IBTP")), Reach.FactoryReset);

        public bool LegacyFactoryReset(PhysicalAddress macAddress, IPAddress ipAddress) =>
            Command(macAddress, "legacy factory reset", d => Reach.TakeFactorySettings(d, true));

        public bool PowerReset(PhysicalAddress macAddress, IPAddress ipAddress) => Command(macAddress, "rebooted", d => { });

        public bool NetworkReset(PhysicalAddress macAddress, IPAddress ipAddress) =>
            Command(macAddress, "network reset", d => Reach.TakeFactorySettings(d, false));

        public bool SetClock(PhysicalAddress macAddress, IPAddress ipAddress, DateTime dateTime) =>
            Command(macAddress, "clock set to " + dateTime.ToString("s"), d => { });

        /// <summary>False when the device does not answer or has no GOM access.</summary>
        public bool TryReadActiveProtocols(PhysicalAddress macAddress, IPAddress ipAddress, out ushort activeProtocols)
        {
            activeProtocols = 0;
            SimulatedDevice device = Reach.Device(NetworkAdapterIp, macAddress, "IBTP");
            if (device == null || !device.SupportsGom)
                return false;
            activeProtocols = (ushort)ActiveProtocols(device);
            return true;
        }

        public void BeginListening()
        {
            _listening = true;
        }

        /// <summary>
        /// Sends a raw frame. The addressed device (by the frame's MAC) answers a GOM read (Cmd 12)
        /// with the object's data and a GOM write (Cmd 13) by storing it; anything else gets an error
        /// answer. Writing the BEEP network wink object (005A0016) makes a master and its slaves wink.
        /// </summary>
        public void SendDataViaUdp(byte[] data, IPAddress ipAddress)
        {
            IbtpFrame request = new IbtpFrameConverter().ConvertByteArrayToIbtpFrame(data);
            SimulatedDevice device = request == null ? null : Reach.Device(NetworkAdapterIp, new PhysicalAddress(request.Mac), "IBTP");
            if (device == null || request.Opcode != 1)
                return;
            string key = BitConverter.ToString(request.GomUid).Replace("-", "").ToLowerInvariant() + "/" + ((ushort)request.GomInstance).ToString("x4");
            IbtpFrame answer = new IbtpFrame { Ver = request.Ver, Cmd = request.Cmd, Mac = request.Mac, GomUid = request.GomUid, GomInstance = request.GomInstance, Opcode = 3 };
            if (device.SupportsGom && request.Cmd == 12 && device.Gom.TryGetValue(key, out string hex))
            {
                answer.GomData = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
                answer.GomSize = (short)answer.GomData.Length;
                Array.Copy(answer.GomData, answer.Spare, Math.Min(answer.GomData.Length, answer.Spare.Length));
                answer.Opcode = 2;
            }
            else if (device.SupportsGom && request.Cmd == 13 && key.StartsWith("005a0016/"))
            {
                foreach (string mac in new[] { device.Mac }.Concat(device.Beep.Master ? device.Beep.Slaves : new List<string>()))
                    SimulatedNetwork.Change(SimulatedDevice.ParseMac(mac), "winked (BEEP network wink of " + device.Mac + ")", d => { });
                answer.Opcode = 2;
            }
            else if (device.SupportsGom && request.Cmd == 13)
            {
                SimulatedNetwork.Change(device.MacAddress, "GOM object " + key + " written", d => d.Gom[key] = BitConverter.ToString(request.GomData).Replace("-", ""));
                answer.Opcode = 2;
            }
            if (_listening)
                Reach.Later(() => FoundNewIbtpFrameEventHandler?.Invoke(this, new IbtpFrameEventArgs(answer)));
        }

        internal static CommonEnums.ActiveProtocolsType ActiveProtocols(SimulatedDevice device) =>
            device.ActiveProtocols.Aggregate(CommonEnums.ActiveProtocolsType.None,
                (all, name) => all | (CommonEnums.ActiveProtocolsType)Enum.Parse(typeof(CommonEnums.ActiveProtocolsType), name, true));

        /// <summary>Reads the active protocols and lets the device answer with them (IbtpScanScheduler).</summary>
        internal void ReadActiveProtocols(PhysicalAddress macAddress)
        {
            SimulatedDevice device = Reach.Device(NetworkAdapterIp, macAddress, "IBTP");
            if (device != null && device.SupportsGom)
                Answer(device, ActiveProtocols(device));
        }

        private bool Command(PhysicalAddress macAddress, string what, Action<SimulatedDevice> change) =>
            Reach.Device(NetworkAdapterIp, macAddress, "IBTP") != null && SimulatedNetwork.Change(macAddress, what, change);

        private void ReportStatus(PhysicalAddress macAddress, ExecutionStatus status) =>
            Reach.Later(() => ErrorMessagesEventHandler?.Invoke(this, new IbtpErrorArgs(new List<IbtpStatus> { new IbtpStatus { Mac = macAddress, Status = status } })));

        /// <summary>The device's answer; the active protocols are not part of a discovery answer.</summary>
        private void Answer(SimulatedDevice device, CommonEnums.ActiveProtocolsType? activeProtocols)
        {
            IbtpDevice ibtpDevice = new IbtpDevice
            {
                MacAddress = device.MacAddress,
                IpAddress = device.IpAddress,
                SubNetMask = device.SubnetMask,
                Gateway = device.GatewayAddress,
                Modus = device.Mode,
                Type = device.TypeOverMtxpOnly ? "" : device.Type ?? "",
                Version = !device.TypeOverMtxpOnly && System.Version.TryParse(device.Version ?? "", out Version version) ? version : null,
                NetworkAdapterIp = NetworkAdapterIp,
                SupportsGomRead = device.SupportsGom,
                SupportsGomWrite = device.SupportsGom,
                HasActiveProtocols = activeProtocols.HasValue ? activeProtocols != CommonEnums.ActiveProtocolsType.None : (bool?)null,
                ActiveProtocols = activeProtocols ?? CommonEnums.ActiveProtocolsType.None,
                IsBrarivikDevice = !device.ThirdParty,
                ProtocolFromGatewayId = device.Answers("DCP")
                    ? (device.Answers("EIP") ? CommonEnums.ProtocolsEnum.Multiprotokoll : CommonEnums.ProtocolsEnum.Profinet)
                    : (device.Answers("EIP") ? CommonEnums.ProtocolsEnum.EthernetIp : CommonEnums.ProtocolsEnum.Unknown),
                IsProgrammableFromGatewayId = device.Argee.Present
            };
            Reach.Later(() =>
            {
                ibtpDevice.ReceivedDateTime = DateTime.Now;
                FoundNewIbtpDeviceEventHandler?.Invoke(this, new IbtpDeviceEventArgs(ibtpDevice));
            });
        }
    }

    /// <summary>Reads the active protocols of queued devices one after another.</summary>
    public class IbtpScanScheduler
    {
        private readonly JobQueue _jobs = new JobQueue();

        public void AddJob(IbtpCommunication ibtpCommunication, PhysicalAddress macAddress, IPAddress ipAddress)
        {
            _jobs.Add(() => ibtpCommunication.ReadActiveProtocols(macAddress));
        }

        public void StopProcessing()
        {
            _jobs.Stop();
        }
    }

    /// <summary>A device's IBTP answer.</summary>
    public class IbtpDevice
    {
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress SubNetMask { get; set; }
        public IPAddress Gateway { get; set; }
        /// <summary>Address mode, as IpatDevice.Modus.</summary>
        public int? Modus { get; set; }
        public string Type { get; set; } = "";
        public Version Version { get; set; }
        /// <summary>The local adapter that received the answer.</summary>
        public IPAddress NetworkAdapterIp { get; set; }
        public bool SupportsGomRead { get; set; }
        public bool SupportsGomWrite { get; set; }
        /// <summary>Null: not read yet (discovery answers do not carry it).</summary>
        public bool? HasActiveProtocols { get; set; }
        public CommonEnums.ActiveProtocolsType ActiveProtocols { get; set; }
        public bool IsBrarivikDevice { get; set; }
        public CommonEnums.ProtocolsEnum ProtocolFromGatewayId { get; set; }
        public bool IsProgrammableFromGatewayId { get; set; }
        /// <summary>When the answer arrived.</summary>
        public DateTime ReceivedDateTime { get; set; }
    }

    public class IbtpDeviceEventArgs : EventArgs
    {
        public IbtpDeviceEventArgs(IbtpDevice ibtpDevice)
        {
            IbtpDevice = ibtpDevice;
        }

        public IbtpDevice IbtpDevice { get; }
    }

    public class IbtpStatus
    {
        public PhysicalAddress Mac { get; set; }
        public ExecutionStatus Status { get; set; }
    }

    public class IbtpErrorArgs : EventArgs
    {
        public IbtpErrorArgs(IEnumerable<IbtpStatus> statusList)
        {
            StatusList = statusList;
        }

        public IEnumerable<IbtpStatus> StatusList { get; }
    }

    /// <summary>
    /// A raw frame: Ver, Opcode (1 request, 2 success, 3 error), Cmd, Mac (6), GomUid (4),
    /// GomInstance, GomSize (big-endian), Spare (16), then GomData.
    /// </summary>
    public class IbtpFrame
    {
        public byte Ver { get; set; }
        public byte Opcode { get; set; } = 1;
        public byte Cmd { get; set; }
        public byte[] Mac { get; set; } = new byte[6];
        public byte[] GomUid { get; set; } = new byte[4];
        public short GomInstance { get; set; }
        public short GomSize { get; set; }
        public byte[] Spare { get; } = new byte[16];
        public byte[] GomData { get; set; } = new byte[0];
    }

    public class IbtpFrameConverter
    {
        private const int HeaderLength = 33;

        public byte[] ConvertIbtpFrameToByteArray(IbtpFrame frame)
        {
            byte[] data = new byte[HeaderLength + frame.GomData.Length];
            data[0] = frame.Ver;
            data[1] = frame.Opcode;
            data[2] = frame.Cmd;
            Array.Copy(frame.Mac, 0, data, 3, 6);
            Array.Copy(frame.GomUid, 0, data, 9, 4);
            data[13] = (byte)(frame.GomInstance >> 8);
            data[14] = (byte)frame.GomInstance;
            data[15] = (byte)(frame.GomSize >> 8);
            data[16] = (byte)frame.GomSize;
            Array.Copy(frame.Spare, 0, data, 17, 16);
            Array.Copy(frame.GomData, 0, data, HeaderLength, frame.GomData.Length);
            return data;
        }

        /// <summary>Null when the data is too short to be a frame.</summary>
        public IbtpFrame ConvertByteArrayToIbtpFrame(byte[] data)
        {
            if (data == null || data.Length < HeaderLength)
                return null;
            IbtpFrame frame = new IbtpFrame
            {
                Ver = data[0],
                Opcode = data[1],
                Cmd = data[2],
                Mac = data.Skip(3).Take(6).ToArray(),
                GomUid = data.Skip(9).Take(4).ToArray(),
                GomInstance = (short)(data[13] << 8 | data[14]),
                GomSize = (short)(data[15] << 8 | data[16]),
                GomData = data.Skip(HeaderLength).ToArray()
            };
            Array.Copy(data, 17, frame.Spare, 0, 16);
            return frame;
        }
    }

    public class IbtpFrameEventArgs : EventArgs
    {
        public IbtpFrameEventArgs(IbtpFrame ibtpFrame)
        {
            IbtpFrame = ibtpFrame;
        }

        public IbtpFrame IbtpFrame { get; }
    }
}

// Device stand-in: one simulated device of the devices file, holding only what the jobs read or
// change. See SimulatedNetwork.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace Brarivik.DeviceStandIn
{
    public class SimulatedDevice
    {
        /// <summary>MAC address, written as 00:07:46:00:00:01.</summary>
        public string Mac { get; set; }
        public string Ip { get; set; }
        public string Mask { get; set; } = "255.0.0.0";
        public string Gateway { get; set; } = "0.0.0.0";
        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public string Version { get; set; } = "";
        /// <summary>The IBTP answer lacks type and version; only MTXP tells them.</summary>
        public bool TypeOverMtxpOnly { get; set; }
        /// <summary>Address mode: 0 restore, 1..254 rotary switch, 300 BootP, 400 DHCP, 500 PGM, 600 PGM/DHCP, 700 Profinet.</summary>
        public int Mode { get; set; }
        /// <summary>In rotary mode the last segment of the IP is the switch position.</summary>
        [JsonIgnore] public bool Rotary => Mode >= 1 && Mode <= 254;
        /// <summary>IP of the network adapter that reaches the device.</summary>
        public string Adapter { get; set; } = "127.0.0.1";
        /// <summary>Protocols the device answers: IBTP, DCP, MTXP, DHCP (a DHCP client), EIP, BEEP.</summary>
        public List<string> Protocols { get; set; } = new List<string>();
        /// <summary>The device serves DHCP on its network itself.</summary>
        public bool DhcpServer { get; set; }
        /// <summary>The settings a reset gives the device.</summary>
        public FactorySettings Factory { get; set; } = new FactorySettings();
        public ArgeeState Argee { get; set; } = new ArgeeState();
        public BeepState Beep { get; set; } = new BeepState();
        /// <summary>Active PLC protocols (names of CommonEnums.ActiveProtocolsType).</summary>
        public List<string> ActiveProtocols { get; set; } = new List<string>();
        public MtxpState Mtxp { get; set; } = new MtxpState();
        /// <summary>The device answers GOM (object) reads and writes over IBTP.</summary>
        public bool SupportsGom { get; set; } = true;
        /// <summary>The device is made by another maker.</summary>
        public bool ThirdParty { get; set; }
        /// <summary>GOM objects: key "uid/instance" in lower-case hex (e.g. "005a0016/0000"), data in hex.</summary>
        public Dictionary<string, string> Gom { get; set; } = new Dictionary<string, string>();
        /// <summary>EtherNet/IP parameter values: key "parameterid/instance" in lower case.</summary>
        public Dictionary<string, string> EipParameters { get; set; } = new Dictionary<string, string>();
        /// <summary>What the device did, one line each.</summary>
        public List<string> Events { get; set; } = new List<string>();

        [JsonIgnore] public PhysicalAddress MacAddress => ParseMac(Mac);
        [JsonIgnore] public IPAddress IpAddress => ParseIp(Ip);
        [JsonIgnore] public IPAddress SubnetMask => ParseIp(Mask);
        [JsonIgnore] public IPAddress GatewayAddress => ParseIp(Gateway);
        [JsonIgnore] public IPAddress AdapterIp => ParseIp(Adapter);

        public bool Answers(string protocol) => Protocols.Any(p => string.Equals(p, protocol, StringComparison.OrdinalIgnoreCase));

        public static PhysicalAddress ParseMac(string mac) =>
            mac == null ? null : PhysicalAddress.Parse(mac.Replace(":", "").Replace("-", "").ToUpperInvariant());

        private static IPAddress ParseIp(string ip) => IPAddress.TryParse(ip ?? "", out var address) ? address : null;
    }

    public class FactorySettings
    {
        public string Ip { get; set; } = "127.0.0.254";
        public string Mask { get; set; } = "255.0.0.0";
        public string Gateway { get; set; } = "0.0.0.0";
        public string Name { get; set; } = "";
    }

    public class ArgeeState
    {
        public bool Present { get; set; }
        public bool Running { get; set; }
        public bool Locked { get; set; }
        public string Title { get; set; } = "";
        public string ProgramVersion { get; set; } = "";
        public string KernelVersion { get; set; } = "";
        public string Password { get; set; } = "password";
        /// <summary>The program the device holds (empty: none).</summary>
        public string Program { get; set; } = "";
    }

    public class BeepState
    {
        public bool Master { get; set; }
        /// <summary>MAC addresses of the slaves a master has, in their order.</summary>
        public List<string> Slaves { get; set; } = new List<string>();
    }

    public class MtxpState
    {
        /// <summary>Password of each user level (1 Administrator, 2 Maintenance, 3 Operator).</summary>
        public Dictionary<int, string> Passwords { get; set; } = new Dictionary<int, string>();
        /// <summary>Number of additional user profiles.</summary>
        public int Profiles { get; set; }
    }
}

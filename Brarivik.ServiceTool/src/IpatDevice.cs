/*
 * Holds what is known about one discovered device as settable properties: network addresses,
 * protocol flags, optional capability flags and warning texts. Nullable bool and int members stay
 * null until a value is set, while the string members start empty. CsvRow and CsvHeader render
 * eleven of the fields as tab-separated text in matching column order.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using Brarivik.Common.Types;



namespace Brarivik.ServiceTool
{
    /// <summary>
    /// Represents any Brarivik Device with its id, properties and status.
    /// </summary>
    public class IpatDevice
    {
        /// <summary>
        /// Typed as object; CsvRow writes it with ToString, or the text null when unset.
        /// </summary>
        public object Identifier { get; set; }
        public IPAddress NetworkAdapterIp { get; set; }
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress SubNetMask { get; set; }
        public IPAddress Gateway { get; set; }
        /// <summary>
        /// Null when no mode is set; CsvRow then writes the text null.
        /// </summary>
        public int? Modus { get; set; }
        /// <summary>
        /// Name and Type start empty, so CsvRow writes null for them only if they are set to null.
        /// </summary>
        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public IPAddress Version { get; set; }


        public bool IsIbtpDevice { get; set; }
        public bool IsDcpDevice { get; set; }
        public bool IsDhcpDevice { get; set; }
        public bool IsMtxpDevice { get; set; }
        public bool IsArgeeDevice { get; set; }
        public bool IsBeepDevice { get; set; }
        /// <summary>
        /// Null leaves the role undetermined; these nullable flags are not part of the CSV output.
        /// </summary>
        public bool? IsBeepMaster { get; set; }
        public bool? IsBeepSlave { get; set; }
        public PhysicalAddress BeepMasterMacAddress { get; set; }
        public int? BeepSlaveId { get; set; }
        
        public bool IsBrarivikDevice { get; set; }
        public ushort VendorId { get; set; }
        
        
        /// <summary>
        /// Null when not set, otherwise true or false.
        /// </summary>
        public bool? IsArgeeCapable{ get; set; }
        public bool? IsArgeeRunning { get; set; }
        public bool? IsArgeeLocked { get; set; }
        public int ArgeeProgramVersion { get; set; }
        public Version ArgeeKernelVersion { get; set; }
        public string ArgeeProgramTitle { get; set; } = "";
        

        // Are the functions supported by the device?

        // if changing any Supports- variable: check the code, in which the supports of the device are set, for side effects
        public bool SupportsPowerReset { get; set; }
        /// <summary>
        /// Each Warning string starts empty and sits beside the Supports flag of the same action.
        /// </summary>
        public string PowerResetWarning { get; set; } = "";
        public bool SupportsLegacyFactoryReset { get; set; }
        public string LegacyFactoryResetWarning { get; set; } = "";
        public bool SupportsFactoryReset { get; set; }
        public string FactoryResetWarning { get; set; } = "";
        public bool SupportsNetworkReset { get; set; }
        public string NetworkResetWarning { get; set; } = "";
        public bool SupportsWink { get; set; }
        public string WinkWarning { get; set; } = "";
        public bool SupportsGomRead { get; set; }
        public bool SupportsGomWrite { get; set; }
        /// <summary>
        /// Unlike the plain Supports flags above, these three can be null.
        /// </summary>
        public bool? SupportsIpConfigurationChange { get; set; }
        public string IpConfigurationChangeWarning { get; set; } = "";
        public bool? SupportsNameChange { get; set; }
        public string NameChangeWarning { get; set; } = "";
        public bool? SupportsEthernetIpConfiguration { get; set; }
        public string EthernetIpConfigurationWarning { get; set; } = "";
        public string SetClockWarning { get; set; } = "";

        public bool? HasActiveProtocols { get; set; }
        public CommonEnums.ActiveProtocolsType ActiveProtocols { get; set; }

        public bool IsProgrammableFromGatewayId { get; set; }
        public CommonEnums.ProtocolsEnum ProtocolFromGatewayId { get; set; }

        /// <summary>
        /// Stays DateTime.MinValue until assigned.
        /// </summary>
        public DateTime ReceivedDateTime { get; set; }


        /// <summary>
        /// Eleven tab-separated columns in CsvHeader's order, with no trailing tab or line break.
        /// Null references become the text null and booleans print as True or False, so a fresh
        /// device gives null for the first seven columns, two empty strings, then False and False.
        /// </summary>
        public string CsvRow
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(Identifier?.ToString() ?? "null");
                sb.Append("\t");
                sb.Append(NetworkAdapterIp?.ToString() ?? "null");
                sb.Append("\t");
                // PhysicalAddress.ToString gives the hex bytes without separators.
                sb.Append(MacAddress?.ToString() ?? "null");
                sb.Append("\t");
                sb.Append(IpAddress?.ToString() ?? "null");
                sb.Append("\t");
                sb.Append(SubNetMask?.ToString() ?? "null");
                sb.Append("\t");
                sb.Append(Gateway?.ToString() ?? "null");
                sb.Append("\t");
                sb.Append(Modus?.ToString() ?? "null");
                sb.Append("\t");
                sb.Append(Name ?? "null");
                sb.Append("\t");
                sb.Append(Type ?? "null");
                sb.Append("\t");
                sb.Append(IsIbtpDevice);
                sb.Append("\t");
                sb.Append(IsDcpDevice);
                return sb.ToString();
            }
        }
        /// <summary>
        /// Lists the same columns in the same order as CsvRow; adding a column means editing both.
        /// </summary>
        public string CsvHeader
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("Identifier");
                sb.Append("\t");
                sb.Append("NetworkAdapterIp");
                sb.Append("\t");
                sb.Append("MacAddress");
                sb.Append("\t");
                sb.Append("IpAddress");
                sb.Append("\t");
                sb.Append("SubNetMask");
                sb.Append("\t");
                sb.Append("Gateway");
                sb.Append("\t");
                sb.Append("Modus");
                sb.Append("\t");
                sb.Append("Name");
                sb.Append("\t");
                sb.Append("Type");
                sb.Append("\t");
                sb.Append("IsIbtpDevice");
                sb.Append("\t");
                sb.Append("IsDcpDevice");
                return sb.ToString();
            }
        }
    }
}

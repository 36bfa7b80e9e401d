using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

[assembly: InternalsVisibleTo("Brarivik.Tests")]

namespace Brarivik.ServiceTool
{
    /// <summary>
    /// One instance shared by all forms. It holds the chosen culture name and the address and name
    /// rules of the edit form.
    /// </summary>
    internal class IpatHelpers
    {
        internal static IpatHelpers HelpersInstance { get; } = new IpatHelpers();

        internal string LanguageId { get; set; } = "en-US";

        private IpatHelpers()
        {
        }

        /// <summary>
        /// The text of an IpatDevice.Modus code. Rotary positions 1..254 give the literal "ROTARY",
        /// which EditForm compares against; null and unknown codes give "".
        /// </summary>
        internal string AddrModeString(int? mode)
        {
            switch (mode)
            {
                case IpatDeviceManager.AddressModeRestore:
                    return Strings.IdRestore;
                case IpatDeviceManager.AddressModeBootp:
                    return Strings.IdBootP;
                case IpatDeviceManager.AddressModeDhcp:
                    return Strings.IdDhcp;
                case IpatDeviceManager.AddressModePgm:
                    return Strings.IdPgm;
                case IpatDeviceManager.AddressModeEipPgmDhcp:
                    return Strings.IdPgmDhcp;
                case IpatDeviceManager.AddressModeProfinet:
                    return Strings.IdDcp;
            }
            return mode > 0 && mode <= 254 ? "ROTARY" : "";
        }

        /// <summary>
        /// Reads the DHCP assignment list: one device a line with MAC, IP, mask and gateway,
        /// separated by ';' or ','. Empty lines and a first line starting with "MAC" (a header) are
        /// skipped; a line with fewer than four fields throws.
        /// </summary>
        internal DataTable GetDataTableFromCsvFile(string path)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("MAC");
            dataTable.Columns.Add("IP");
            dataTable.Columns.Add("Subnetmask");
            dataTable.Columns.Add("Gateway");

            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "" || (i == 0 && lines[i].TrimStart().StartsWith("MAC", StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                string[] fields = lines[i].Split(';', ',');
                if (fields.Length < 4)
                {
                    throw new FormatException("Line " + (i + 1) + " of " + path + " has fewer than 4 columns.");
                }
                dataTable.Rows.Add(fields.Take(4).Select(x => x.Trim()).ToArray<object>());
            }
            return dataTable;
        }

        /// <summary>
        /// Reverses the byte order, so that an address in network order can be handled as a number.
        /// </summary>
        internal byte[] SwapIpByteArray(byte[] ipBytes)
        {
            return ipBytes.Reverse().ToArray();
        }

        internal uint ByteArrayToUInt32(byte[] bytes)
        {
            return BitConverter.ToUInt32(bytes, 0);
        }

        internal byte[] UInt32ToByteArray(uint value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Checks a PROFINET station name (NameOfStation). Every broken rule adds its message; the
        /// name is valid when there is none.
        /// </summary>
        internal bool DcpNameCheck(string name, out List<string> messages)
        {
            messages = new List<string>();
            string[] labels = name.Split('.');

            if (name.Length > 240)
            {
                messages.Add(Strings.IdTheMaxNumberOfCharactersIs240);
            }
            if (!Regex.IsMatch(name, "^[a-z0-9.-]*$"))
            {
                messages.Add(Strings.IdOnlyCharactersAZ09AndAreAllowed);
            }
            if (labels.Any(x => x.Length > 63))
            {
                messages.Add(labels.Length == 1 ? Strings.IdMax63CharactersWithoutAreAllowed : Strings.IdMax63CharactersAllowedBetweenTwo + " '.'");
            }
            if (name.StartsWith("-") || name.StartsWith("."))
            {
                messages.Add("'" + name[0] + "' " + Strings.IdAtTheBeginningIsNotAllowed);
            }
            if (name.EndsWith("-") || name.EndsWith("."))
            {
                messages.Add("'" + name[name.Length - 1] + "' " + Strings.IdAtTheEndIsNotAllowed);
            }
            if (name.Contains("..") || name.Contains(".-") || name.Contains("-."))
            {
                messages.Add(Strings.IdEnterAnotherCharacterBeforeAndAfter + " '.'");
            }
            if (Regex.IsMatch(name, "^[0-9]"))
            {
                messages.Add(Strings.IdNumbersAtTheBeginningAreNotAllowed);
            }
            if (Regex.IsMatch(labels[0], "^port-[0-9]{3}(-[0-9]{5})?$"))
            {
                messages.Add(Strings.IdPortXyzWithXYZ09IsNotAllowed);
            }
            if (Regex.IsMatch(name, @"^[0-9]{1,3}(\.[0-9]{1,3}){3}$"))
            {
                messages.Add(Strings.IdTheFormatXXXXWithX0999IsNotAllowed);
            }

            if (messages.Count > 0)
            {
                messages.Insert(0, Strings.IdDeviceNameIsNoValidDnsName);
            }
            return messages.Count == 0;
        }

        /// <summary>
        /// Checks the start address, mask and gateway typed for numberOfDevices devices, which get
        /// the start address plus 0 .. n-1. Each broken rule adds a line to message.
        /// </summary>
        internal bool IsNetworkConfigurationOk(string ip, string mask, string gateway, int numberOfDevices, ref string message)
        {
            List<string> messages = new List<string>();
            IPAddress ipAddress = ParseIpv4(ip, Strings.IdIpAddress, messages);
            IPAddress subnetMask = ParseIpv4(mask, Strings.IdNetmask, messages);
            IPAddress gatewayAddress = ParseIpv4(gateway, Strings.IdGateway, messages);

            if (subnetMask != null)
            {
                uint maskValue = ByteArrayToUInt32(SwapIpByteArray(subnetMask.GetAddressBytes()));
                // A mask is a run of ones followed by a run of zeros.
                if ((~maskValue & (~maskValue + 1)) != 0)
                {
                    messages.Add(Strings.IdNetmask + ": " + Strings.IdWrongFormat);
                }
            }

            if (ipAddress != null)
            {
                uint startValue = ByteArrayToUInt32(SwapIpByteArray(ipAddress.GetAddressBytes()));
                if (ipAddress.GetAddressBytes()[0] >= 224)
                {
                    messages.Add(Strings.IdIpAddress + ": " + Strings.Id224To255NotPossibleForFirstSegment);
                }
                for (uint i = 0; i < Math.Max(1, numberOfDevices); i++)
                {
                    IPAddress deviceIp = new IPAddress(SwapIpByteArray(UInt32ToByteArray(startValue + i)));
                    byte lastSegment = deviceIp.GetAddressBytes()[3];
                    if (lastSegment == 0 || lastSegment == 255)
                    {
                        messages.Add(deviceIp + ": " + (lastSegment == 0 ? Strings.Id0NotPossibleForLastSegment : Strings.Id255NotPossibleForLastSegment));
                        break;
                    }
                    if (deviceIp.Equals(gatewayAddress))
                    {
                        messages.Add(Strings.IdIpAddress + " " + deviceIp + " " + Strings.IdHasToBeDifferentTo + " " + Strings.IdGateway);
                        break;
                    }
                }
                // A gateway of 0.0.0.0 means none; any other must lie in the device's subnet.
                if (subnetMask != null && gatewayAddress != null && !gatewayAddress.Equals(IPAddress.Any))
                {
                    byte[] ipBytes = ipAddress.GetAddressBytes();
                    byte[] maskBytes = subnetMask.GetAddressBytes();
                    byte[] gatewayBytes = gatewayAddress.GetAddressBytes();
                    if (Enumerable.Range(0, 4).Any(x => (ipBytes[x] & maskBytes[x]) != (gatewayBytes[x] & maskBytes[x])))
                    {
                        messages.Add(Strings.IdIpAddressNotInGatewayRange);
                    }
                }
            }

            message = string.Join("\r\n", messages);
            return messages.Count == 0;
        }

        /// <summary>
        /// Only four dot-separated numbers 0..255 are accepted; IPAddress.TryParse alone would also
        /// take "1" or "1.2".
        /// </summary>
        private IPAddress ParseIpv4(string text, string fieldName, List<string> messages)
        {
            if (Regex.IsMatch(text ?? "", @"^[0-9]{1,3}(\.[0-9]{1,3}){3}$") && IPAddress.TryParse(text, out IPAddress address))
            {
                return address;
            }
            messages.Add(fieldName + ": " + Strings.IdWrongFormat);
            return null;
        }
    }
}

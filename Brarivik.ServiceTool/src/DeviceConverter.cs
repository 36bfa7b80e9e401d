/*
 * Converts device records from six scan sources (IBTP, DCP, DHCP, MTXP, ARGEE and BEEP) into the
 * shared IpatDevice shape, with the MAC address as both Identifier and MacAddress. Each Convert
 * method is independent and keeps no state. It copies what its source reports and hard-codes the
 * capability flags that this source implies. ReceivedAt and ToIpAddress normalise the time stamp
 * and the firmware version for most of the sources. Null type, name and title texts become "" so
 * that later string use does not meet null.
 */
using System;
using System.Net;
using Brarivik.Argee;
using Brarivik.Features.BEEP.Communication;
using Brarivik.Protocols.Dcp.Entities;
using Brarivik.Protocols.Dhcp.Server;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Mtxp.Scan;

namespace Brarivik.ServiceTool
{
    /// <summary>
    /// Turns each protocol's answer into one IpatDevice record, identified by the MAC address. A
    /// record sets only its own protocol flag and what that protocol tells about the device.
    /// </summary>
    internal class DeviceConverter
    {
        /// <summary>
        /// Devices with GOM access support the complete factory and the network reset, older IBTP
        /// devices only the legacy reset.
        /// </summary>
        internal IpatDevice ConvertIbtpDeviceToDevice(IbtpDevice ibtpDevice)
        {
            // The two factory reset flags both come from SupportsGomRead with opposite signs, so
            // exactly one of them is true for an IBTP device. The network reset depends on write
            // access instead.
            return new IpatDevice
            {
                Identifier = ibtpDevice.MacAddress,
                MacAddress = ibtpDevice.MacAddress,
                IpAddress = ibtpDevice.IpAddress,
                SubNetMask = ibtpDevice.SubNetMask,
                Gateway = ibtpDevice.Gateway,
                Modus = ibtpDevice.Modus,
                Type = ibtpDevice.Type ?? "",
                Version = ToIpAddress(ibtpDevice.Version),
                NetworkAdapterIp = ibtpDevice.NetworkAdapterIp,
                IsIbtpDevice = true,
                IsBrarivikDevice = ibtpDevice.IsBrarivikDevice,
                SupportsGomRead = ibtpDevice.SupportsGomRead,
                SupportsGomWrite = ibtpDevice.SupportsGomWrite,
                HasActiveProtocols = ibtpDevice.HasActiveProtocols,
                ActiveProtocols = ibtpDevice.ActiveProtocols,
                ProtocolFromGatewayId = ibtpDevice.ProtocolFromGatewayId,
                IsProgrammableFromGatewayId = ibtpDevice.IsProgrammableFromGatewayId,
                SupportsPowerReset = true,
                SupportsWink = true,
                SupportsIpConfigurationChange = true,
                SupportsFactoryReset = ibtpDevice.SupportsGomRead,
                SupportsLegacyFactoryReset = !ibtpDevice.SupportsGomRead,
                SupportsNetworkReset = ibtpDevice.SupportsGomWrite,
                ReceivedDateTime = ReceivedAt(ibtpDevice.ReceivedDateTime)
            };
        }

        /// <summary>
        /// DCP reports a station name, so this is the source that enables name changes here. It
        /// offers only the legacy factory reset and sets no mode or version.
        /// </summary>
        internal IpatDevice ConvertDcpDeviceToDevice(DcpDevice dcpDevice)
        {
            return new IpatDevice
            {
                Identifier = dcpDevice.MacAddress,
                MacAddress = dcpDevice.MacAddress,
                IpAddress = dcpDevice.IpAddress,
                SubNetMask = dcpDevice.SubNetMask,
                Gateway = dcpDevice.Gateway,
                Name = dcpDevice.Name ?? "",
                Type = dcpDevice.Type ?? "",
                NetworkAdapterIp = dcpDevice.NetworkAdapterIp,
                IsDcpDevice = true,
                IsBrarivikDevice = dcpDevice.IsBrarivikDevice,
                SupportsWink = true,
                SupportsLegacyFactoryReset = true,
                SupportsIpConfigurationChange = true,
                SupportsNameChange = true,
                ReceivedDateTime = ReceivedAt(dcpDevice.ReceivedDateTime)
            };
        }

        /// <summary>
        /// DHCP gives only the address data, so IP configuration change is the only capability set.
        /// Type, name and version are left unset.
        /// </summary>
        internal IpatDevice ConvertDhcpDeviceToDevice(DhcpDevice dhcpDevice)
        {
            return new IpatDevice
            {
                Identifier = dhcpDevice.MacAddress,
                MacAddress = dhcpDevice.MacAddress,
                IpAddress = dhcpDevice.IpAddress,
                SubNetMask = dhcpDevice.SubNetMask,
                Gateway = dhcpDevice.Gateway,
                NetworkAdapterIp = dhcpDevice.NetworkAdapterIp,
                IsDhcpDevice = true,
                SupportsIpConfigurationChange = true,
                ReceivedDateTime = ReceivedAt(dhcpDevice.ReceivedDateTime)
            };
        }

        /// <summary>
        /// The type text comes from the Device property of the MTXP record. Mask, gateway and all
        /// capability flags are not set here.
        /// </summary>
        internal IpatDevice ConvertMtxpDeviceToDevice(MtxpDevice mtxpDevice)
        {
            return new IpatDevice
            {
                Identifier = mtxpDevice.MacAddress,
                MacAddress = mtxpDevice.MacAddress,
                IpAddress = mtxpDevice.IpAddress,
                Type = mtxpDevice.Device ?? "",
                Version = ToIpAddress(mtxpDevice.Version),
                NetworkAdapterIp = mtxpDevice.NetworkAdapterIp,
                IsMtxpDevice = true,
                ReceivedDateTime = ReceivedAt(mtxpDevice.ReceivedDateTime)
            };
        }

        /// <summary>
        /// The program version is the leading number of the reported text, 0 when there is none.
        /// </summary>
        internal IpatDevice ConvertArgeeDeviceToDevice(ArgeeDevice argeeDevice)
        {
            // Only the part before the first dot is parsed; for example "12.3.1" gives 12. A null
            // text becomes "", and a text that is not a number fails TryParse and leaves 0.
            int.TryParse((argeeDevice.ProgramVersion ?? "").Split('.')[0], out int programVersion);
            return new IpatDevice
            {
                Identifier = argeeDevice.MacAddress,
                MacAddress = argeeDevice.MacAddress,
                IpAddress = argeeDevice.IpAddress,
                NetworkAdapterIp = argeeDevice.NetworkAdapterIp,
                IsArgeeDevice = true,
                IsArgeeRunning = argeeDevice.IsRunning,
                IsArgeeLocked = argeeDevice.IsLocked,
                ArgeeProgramTitle = argeeDevice.ProgramTitle ?? "",
                ArgeeProgramVersion = programVersion,
                ArgeeKernelVersion = argeeDevice.KernelVersion,
                ReceivedDateTime = ReceivedAt(argeeDevice.ReceivedDateTime)
            };
        }

        internal IpatDevice ConvertBeepDeviceToDevice(BeepDevice beepDevice)
        {
            // The BeepDevice time stamp, if any, is not read: a BEEP record always takes the
            // current local time.
            return new IpatDevice
            {
                Identifier = beepDevice.MacAddress,
                MacAddress = beepDevice.MacAddress,
                IpAddress = beepDevice.IpAddress,
                NetworkAdapterIp = beepDevice.NetworkAdapterIp,
                IsBeepDevice = true,
                IsBeepMaster = beepDevice.IsMaster,
                IsBeepSlave = beepDevice.IsSlave,
                BeepMasterMacAddress = beepDevice.MasterMacAddress,
                BeepSlaveId = beepDevice.SlaveOrderId,
                ReceivedDateTime = DateTime.Now
            };
        }

        /// <summary>
        /// A record without a time stamp counts as received now.
        /// </summary>
        private static DateTime ReceivedAt(DateTime receivedDateTime)
        {
            // default(DateTime) counts as "no time stamp", so a record whose protocol left the
            // field unset still gets a usable time.
            return receivedDateTime == default(DateTime) ? DateTime.Now : receivedDateTime;
        }

        /// <summary>
        /// IpatDevice keeps the firmware version as four numbers, for example 3.4.1.0; a version
        /// that does not fit gives null.
        /// </summary>
        private static IPAddress ToIpAddress(Version version)
        {
            if (version == null)
            {
                return null;
            }
            string text = string.Join(".", version.Major, version.Minor, Math.Max(0, version.Build), Math.Max(0, version.Revision));
            return IPAddress.TryParse(text, out IPAddress ipAddress) ? ipAddress : null;
        }
    }
}

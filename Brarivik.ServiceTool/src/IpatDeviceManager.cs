/*
 * Merges device records reported by several network discovery protocols (IBTP, DCP, DHCP, MTXP,
 * Argee, BEEP) into one flat list in which a single device may own several records sharing an
 * Identifier. Each Add overload converts its protocol record with DeviceConverter, appends it
 * under _lockForFindAll, and then raises ViewDeviceFoundEventHandler with a view built by
 * GetViewDevice. The query methods filter the list by Identifier and fold the matching records in
 * insertion order. Flags such as IsDcpDevice or SupportsWink become true if any record sets them,
 * while addresses, nullable settings and warning texts take the last record that supplies a value.
 * Records accumulate until Reset clears the list, so results reflect everything added since then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Argee;
using Brarivik.Common.Types;
using Brarivik.Features.BEEP.Communication;
using Brarivik.Protocols.Dcp.Entities;
using Brarivik.Protocols.Dhcp.Server;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Mtxp.Scan;

namespace Brarivik.ServiceTool
{
    /// <summary>
    /// Holds every discovered record and answers per-device questions by combining all records that
    /// share an Identifier. None of its methods writes to a record; they only add to or clear the
    /// list itself.
    /// </summary>
    internal class IpatDeviceManager
    {
        /// <summary>
        /// Class logger. Add writes its optional trace line and any swallowed append failure here,
        /// and the adapter lookups write their not-found warnings here.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(IpatDeviceManager));

        /// <summary>
        /// Turns each protocol-specific record into an IpatDevice; used only by the Add overloads.
        /// </summary>
        private DeviceConverter _deviceConverter;
        /// <summary>
        /// All records in arrival order, possibly several per device. The order matters: most
        /// getters let a later record override an earlier one, and UniqueIdentifiers walks the list
        /// backwards.
        /// </summary>
        private List<IpatDevice> _devices;
        /// <summary>
        /// Provides AddrModeString, which GetViewDevice uses to turn a record's numeric Modus into
        /// display text.
        /// </summary>
        private IpatHelpers _ipatHelpers;

        /// <summary>
        /// Address-mode codes exposed to callers. Only AddressModeRestore is used here, as the
        /// value GetMode returns when no record reports a mode.
        /// </summary>
        public const int AddressModeRestore = 0;
        public const int AddressModeBootp = 300;
        public const int AddressModeDhcp = 400;
        public const int AddressModePgm = 500;
        public const int AddressModeEipPgmDhcp = 600;
        public const int AddressModeProfinet = 700;
        /// <summary>
        /// Returns the live list itself rather than a copy, so callers see later additions and
        /// Reset, and reads through it do not take _lockForFindAll.
        /// </summary>
        public List<IpatDevice> Devices => _devices;

        /// <summary>
        /// Raised after each Add call that does not throw, carrying the view GetViewDevice builds
        /// for the added record's MacAddress, so subscribers get a refreshed view every time
        /// another record arrives.
        /// </summary>
        public event ViewDeviceFoundEventDelegate ViewDeviceFoundEventHandler;

        /// <summary>
        /// Serializes Reset, the append in AddIpatDevice and the lookups that take it, so those
        /// FindAll calls never run while the list is being cleared or extended by those paths.
        /// </summary>
        private object _lockForFindAll = new object();

        /// <summary>
        /// Starts with an empty list; nothing is known until an Add overload is called.
        /// </summary>
        internal IpatDeviceManager()
        {
            _deviceConverter = new DeviceConverter();
            _devices = new List<IpatDevice>();
            // Takes the helper instance exposed by IpatHelpers rather than creating one.
            _ipatHelpers = IpatHelpers.HelpersInstance;
        }

        /// <summary>
        /// Drops every record. Afterwards all queries behave as for an unknown device: for example,
        /// GetMode returns AddressModeRestore and TryGetDateTimeOfLastMessage returns false.
        /// </summary>
        internal void Reset()
        {
            lock (_lockForFindAll)
            {
                _devices.Clear();
            }
        }

        /// <summary>
        /// Appends an already converted record. A null record, or one with a null Identifier or
        /// MacAddress, makes AddIpatDevice throw, and the event is then not raised.
        /// </summary>
        internal void Add(IpatDevice ipatDevice)
        {
            AddIpatDevice(ipatDevice);
            // The view is looked up with the record's MacAddress as identifier, so it combines
            // exactly the stored records whose Identifier equals that MAC value. The event is
            // still raised when the append itself failed and was only logged.
            ViewDeviceFoundEventHandler?.Invoke(this, new ViewDeviceFoundEventArgs(GetViewDevice(ipatDevice.MacAddress)));
        }

        /// <summary>
        /// Same flow as the other overloads: convert, append, then notify. If the converter yields
        /// null, AddIpatDevice throws and no event is raised.
        /// </summary>
        internal void Add(IbtpDevice ibtpDevice)
        {
            AddIpatDevice(_deviceConverter.ConvertIbtpDeviceToDevice(ibtpDevice));
            // The view key is the MacAddress of the incoming IBTP record, not of the converted
            // one.
            ViewDeviceFoundEventHandler?.Invoke(this, new ViewDeviceFoundEventArgs(GetViewDevice(ibtpDevice.MacAddress)));
        }

        internal void Add(DcpDevice dcpDevice)
        {
            // DCP records are the only source of the device Name used by GetViewDevice and
            // GetName.
            AddIpatDevice(_deviceConverter.ConvertDcpDeviceToDevice(dcpDevice));
            ViewDeviceFoundEventHandler?.Invoke(this, new ViewDeviceFoundEventArgs(GetViewDevice(dcpDevice.MacAddress)));
        }

        internal void Add(DhcpDevice dhcpDevice)
        {
            // DHCP records feed the all-zero address check in GetViewDevice and the DHCP protocol
            // label.
            AddIpatDevice(_deviceConverter.ConvertDhcpDeviceToDevice(dhcpDevice));
            ViewDeviceFoundEventHandler?.Invoke(this, new ViewDeviceFoundEventArgs(GetViewDevice(dhcpDevice.MacAddress)));
        }

        internal void Add(MtxpDevice mtxpDevice)
        {
            // MTXP records only supply Type when no IBTP or DCP record for the device has one.
            AddIpatDevice(_deviceConverter.ConvertMtxpDeviceToDevice(mtxpDevice));
            ViewDeviceFoundEventHandler?.Invoke(this, new ViewDeviceFoundEventArgs(GetViewDevice(mtxpDevice.MacAddress)));
        }

        internal void Add(ArgeeDevice argeeDevice)
        {
            // Argee records feed the running, locked, title and version values from which
            // GetViewDevice builds the ArgeeStatus.
            AddIpatDevice(_deviceConverter.ConvertArgeeDeviceToDevice(argeeDevice));
            ViewDeviceFoundEventHandler?.Invoke(this, new ViewDeviceFoundEventArgs(GetViewDevice(argeeDevice.MacAddress)));
        }

        internal void Add(BeepDevice beepDevice)
        {
            // BEEP records carry the master and slave flags, the slave id and the master MAC that
            // is used to resolve the master's IP.
            AddIpatDevice(_deviceConverter.ConvertBeepDeviceToDevice(beepDevice));
            ViewDeviceFoundEventHandler?.Invoke(this, new ViewDeviceFoundEventArgs(GetViewDevice(beepDevice.MacAddress)));
        }

        /// <summary>
        /// Validates and appends one record. The null checks run outside the try block, so those
        /// exceptions reach the Add caller. Anything thrown while logging or appending is caught
        /// and logged as fatal, and the caller then continues as if the add had succeeded.
        /// </summary>
        private void AddIpatDevice(IpatDevice ipatDevice)
        {
            if (ipatDevice != null)
            {
                // Every identifier lookup requires a non-null Identifier, so such a record could
                // never be found and is rejected here.
                if (ipatDevice.Identifier == null)
                {
                    throw new Exception("ipatDevice with Identifier == null is not allowed!");
                }
                // MacAddress is the key for the view built right after the add, so a record
                // without one is refused.
                if (ipatDevice.MacAddress == null)
                {
                    throw new Exception("ipatDevice with MacAddress == null is not allowed!");
                }
                try
                {                    
                    // The trace line is built only when the LogTimeCriticalParts setting is on, so
                    // normal runs skip the string work.
                    if (Properties.Settings.Default.LogTimeCriticalParts)
                    {
                        string s = "Added IPAT device with MAC = ";
                        if (ipatDevice.MacAddress != null)
                        {
                            s += ipatDevice.MacAddress.ToString();
                        }
                        else
                        {
                            s += "NULL";
                        }
                        s += " with IP = ";
                        if (ipatDevice.IpAddress != null)
                        {
                            s += ipatDevice.IpAddress.ToString();
                        }
                        else
                        {
                            s += "NULL";
                        }
                        log.Info(s);
                    }
                    // Appending under the same lock that the locked FindAll lookups use keeps them
                    // from enumerating a list that is being extended.
                    lock (_lockForFindAll)
                    {
                        _devices.Add(ipatDevice);
                    }
                }
                catch (Exception ex)
                {
                    log.Fatal(ex.ToString());
                }
            }
            else
            {
                throw new Exception("Adding null as ipatDevice is not allowed!");
            }
        }

        /// <summary>
        /// List.FindAll returns a new list, so the caller can iterate the result after the lock is
        /// released, even if records are added meanwhile. Matching uses the stored Identifier's
        /// Equals, so boxed value types compare by value. A null argument matches nothing and
        /// yields an empty list. Records keep their insertion order, which the last-wins getters
        /// rely on.
        /// </summary>
        internal List<IpatDevice> GetAllIpatDevicesWithIdentifier(object identifier)
        {
            List<IpatDevice> ipatDevices;
            lock (_lockForFindAll)
            {
                ipatDevices = _devices.FindAll(delegate (IpatDevice x)
                {
                    return (x != null
                            && x.Identifier != null
                            && x.Identifier.Equals(identifier));
                });
            }
            return ipatDevices;
        }

        /// <summary>
        /// Returns the distinct identifiers ordered by their latest record: the walk runs from the
        /// end and keeps the first occurrence it meets. Example: identifiers A, B, A give [A, B],
        /// and A, B, C, B give [B, C, A]. Each Contains uses Equals, and the list is rebuilt on
        /// every access.
        /// </summary>
        internal List<object> UniqueIdentifiers
        {
            get
            {
                List<object> uniqueIdentifiers = new List<object>();
                for (int i = _devices.Count - 1; i >= 0; i--)
                {
                    if (_devices[i] != null
                        && !uniqueIdentifiers.Contains(_devices[i].Identifier))
                    {
                        uniqueIdentifiers.Add(_devices[i].Identifier);
                    }
                }
                return uniqueIdentifiers;
            }
        }

        /// <summary>
        /// Builds the display view of one device by folding all its records in insertion order.
        /// Scalar fields take the last record that supplies them, protocol flags become true if any
        /// record sets them, and Type follows an IBTP, then DCP, then MTXP priority. Argee and BEEP
        /// values are gathered in locals and turned into status objects after the loop. An unknown
        /// identifier yields empty adapter and protocol texts, no conflicts and empty statuses.
        /// </summary>
        internal ViewDevice GetViewDevice(object identifier)
        {
            ViewDevice viewDevice = new ViewDevice();

            // Works on a snapshot list, so records added while the view is being built do not
            // appear in it.
            List<IpatDevice> rgIPatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            List<IPAddress> listOfIpAddresses = new List<IPAddress>();
            List<PhysicalAddress> listOfPhysicalAddresses = new List<PhysicalAddress>();
            List<object> listOfIdentifiers = new List<object>();
            List<string> protocolList = new List<string>();

            // Kept as strings so they can be deduplicated, sorted and joined into one display
            // text.
            List<string> listOfNetworkAdapterIps = new List<string>();

            // Record whether an IBTP or DCP record with a non-empty Type was seen, so that those
            // protocols keep precedence for Type even when a lower-priority record comes later.
            bool hasIbtp = false;
            bool hasDcp = false;
            // Start value IPAddress.Any (0.0.0.0). Each IBTP or DCP record overwrites it with its own
            // address, so after the loop it holds the last such record's address. It must stay
            // distinct from null (see the check after the loop).
            IPAddress ipAddressReceivedViaIbtp = IPAddress.Any;
            IPAddress ipAddressReceivedViaDcp = IPAddress.Any;

            // Argee values come from the last Argee record that reports each one. The defaults
            // mean "not reported": -1 for the program version and an empty 0.0 Version for the
            // kernel.
            bool isArgeeRunning = false;
            bool isArgeeLocked = false;
            string argeeProgramTitle = "";
            Version argeeKernelVersion = new Version();
            int argeeProgramVersion = -1;
            

            // BEEP values are gathered the same way. beepSlaveId starts at -1 as the not-reported
            // marker that later yields an empty slave id, and it is only ever assigned non-null
            // values.
            bool isBeepMaster = false;
            string beepMasterIp = "";
            bool isBeepSlave = false;
            int? beepSlaveId = -1;

            // Records are visited in insertion order, which is why later records win for every
            // scalar field below.
            foreach (IpatDevice ipatDevice in rgIPatDevices)
            {
                //retrieve the ip-address received via IBTP 
                //(check is necessary because Telegram without set request contains flag for setting. it is always false!)
                if (ipatDevice.IsIbtpDevice)
                {
                    ipAddressReceivedViaIbtp = ipatDevice.IpAddress;
                }
                //retrieve the ip-address received via DCP 
                //(check is necessary because Telegram without set request contains ip address without flag. it is also always valid!)
                if (ipatDevice.IsDcpDevice)
                {
                    ipAddressReceivedViaDcp = ipatDevice.IpAddress;
                }

                listOfIdentifiers.Add(ipatDevice.Identifier);

                if (ipatDevice.MacAddress != null)
                {
                    // Formats the MAC as upper-case hex byte pairs joined by colons, for example
                    // bytes 0x00, 0x1A, 0xFF become "00:1A:FF". The last record with a MAC decides
                    // it.
                    viewDevice.MacAddress = string.Join(":", ipatDevice.MacAddress.GetAddressBytes().Select(b => b.ToString("X2")));
                    listOfPhysicalAddresses.Add(ipatDevice.MacAddress);
                }

                //name only received via dcp
                if (ipatDevice.IsDcpDevice)
                {
                    // Only DCP records supply the name. If several exist, the last DCP record's
                    // Name is shown, even when a record of another protocol follows it.
                    viewDevice.Name = ipatDevice.Name;
                }

                // IP, mask and gateway each take the last record where they are non-null, so one
                // device's view can combine values from different protocol records.
                if (ipatDevice.IpAddress != null)
                {
                    viewDevice.IpAddress = ipatDevice.IpAddress.ToString();
                    listOfIpAddresses.Add(ipatDevice.IpAddress);
                }
                if (ipatDevice.SubNetMask != null)
                {
                    viewDevice.SubNetMask = ipatDevice.SubNetMask.ToString();
                }
                if (ipatDevice.Gateway != null)
                {
                    viewDevice.Gateway = ipatDevice.Gateway.ToString();
                }

                if (ipatDevice.IsDhcpDevice)
                {
                    if(ipatDevice.IpAddress == null 
                       || ipatDevice.IpAddress.Equals(IPAddress.Parse("0.0.0.0")))
                    {
                        if(ipatDevice.Gateway == null 
                           || ipatDevice.Gateway.Equals(IPAddress.Parse("0.0.0.0")))
                        {
                            if (ipatDevice.SubNetMask == null 
                                || ipatDevice.SubNetMask.Equals(IPAddress.Parse("0.0.0.0")))
                            {
                                viewDevice.IpAddress = "0.0.0.0";
                                viewDevice.Gateway = "0.0.0.0";
                                viewDevice.SubNetMask = "0.0.0.0";
                            }
                        }
                    }
                }

                // An empty result from AddrModeString leaves the previous mode text in place, so
                // the last record whose mode maps to non-empty text decides it.
                if (_ipatHelpers.AddrModeString(ipatDevice.Modus) != "")
                {
                    viewDevice.Modus = _ipatHelpers.AddrModeString(ipatDevice.Modus);
                }

                // Argee values come only from Argee records. Each value is taken only when
                // reported, so a later record without it does not erase an earlier value. A
                // program version of 0 and an empty title count as not reported.
                if (ipatDevice.IsArgeeDevice)
                {
                    viewDevice.IsArgeeDevice = true;

                    if (ipatDevice.IsArgeeRunning != null)
                    {
                        isArgeeRunning = ipatDevice.IsArgeeRunning.Value;
                    }
                    if (ipatDevice.IsArgeeLocked != null)
                    {
                        isArgeeLocked = ipatDevice.IsArgeeLocked.Value;
                    }
                    if (ipatDevice.ArgeeProgramTitle != "")
                    {
                        argeeProgramTitle = ipatDevice.ArgeeProgramTitle;
                    }
                    if (ipatDevice.ArgeeKernelVersion != null)
                    {
                        argeeKernelVersion = ipatDevice.ArgeeKernelVersion;
                    }
                    if (ipatDevice.ArgeeProgramVersion != 0)
                    {
                        argeeProgramVersion = ipatDevice.ArgeeProgramVersion;
                    }                    
                }

                // BEEP flags are read from BEEP records only. Any BEEP record marks the view as
                // BEEP-capable, even if it reports neither role.
                if (ipatDevice.IsBeepDevice)
                {
                    viewDevice.IsBeepDevice = true;
                    if (ipatDevice.IsBeepMaster != null)
                    {
                        isBeepMaster = ipatDevice.IsBeepMaster.Value;
                    }

                    if (ipatDevice.IsBeepSlave != null)
                    {
                        isBeepSlave = ipatDevice.IsBeepSlave.Value;
                        // The master's IP is found by using its MAC as an identifier across
                        // records of every protocol. A null MAC, or no match, gives null, and
                        // beepMasterIp then keeps its previous value, which starts as an empty
                        // string.
                        IPAddress beepMasterAddress = GetIpAddress(ipatDevice.BeepMasterMacAddress);
                        if (beepMasterAddress != null)
                        {
                            beepMasterIp = beepMasterAddress.ToString();
                        }
                    }

                    if (ipatDevice.BeepSlaveId != null)
                    {
                        beepSlaveId = ipatDevice.BeepSlaveId.Value;
                    }
                }

                //just show type if it makes sense!
                if (ipatDevice.Type != "")
                {
                    if (ipatDevice.IsIbtpDevice)
                    {
                        hasIbtp = true;
                        viewDevice.Type = ipatDevice.Type;
                    }
                    else if (ipatDevice.IsDcpDevice)
                    {
                        hasDcp = true;
                        if (!hasIbtp)
                        {
                            viewDevice.Type = ipatDevice.Type;
                        }
                    }
                    else if (ipatDevice.IsMtxpDevice)
                    {
                        if (!hasIbtp && !hasDcp)
                        {
                            viewDevice.Type = ipatDevice.Type;
                        }
                    }
                }

                // The last record with a version decides the shown version, whatever its protocol.
                if (ipatDevice.Version != null)
                {
                    viewDevice.Version = ipatDevice.Version.ToString();
                }

                // Adapter IPs are deduplicated by their text, so a device that answered on two
                // adapters lists both.
                if (ipatDevice.NetworkAdapterIp != null)
                {
                    if (!listOfNetworkAdapterIps.Contains(ipatDevice.NetworkAdapterIp.ToString()))
                    {
                        listOfNetworkAdapterIps.Add(ipatDevice.NetworkAdapterIp.ToString());
                    }
                }
                listOfNetworkAdapterIps.Sort();

                // Each protocol label is added at most once and the matching view flag is set, so
                // several records of one protocol still produce a single label.
                if (ipatDevice.IsDcpDevice)
                {
                    if (!protocolList.Contains(Brarivik.ServiceTool.Strings.IdDcp))
                    {
                        protocolList.Add(Brarivik.ServiceTool.Strings.IdDcp);
                    }
                    viewDevice.IsDcpDevice = true;
                }

                if (ipatDevice.IsIbtpDevice)
                {
                    if (!protocolList.Contains(Brarivik.ServiceTool.Strings.IdService))
                    {
                        protocolList.Add(Brarivik.ServiceTool.Strings.IdService);
                    }
                    viewDevice.IsIbtpDevice = true;
                }

                if (ipatDevice.IsDhcpDevice)
                {
                    if (!protocolList.Contains(Brarivik.ServiceTool.Strings.IdDhcp))
                    {
                        protocolList.Add(Brarivik.ServiceTool.Strings.IdDhcp);
                    }
                    viewDevice.IsDhcpDevice = true;
                }

                // Any record marked as a Brarivik device marks the whole view.
                if (ipatDevice.IsBrarivikDevice)
                {
                    viewDevice.IsBrarivikDevice = true;
                }
            }
                                    
            // Set only when the device answered over both IBTP and DCP and the last IBTP record and
            // the last DCP record both carry 0.0.0.0 (equal by value to IPAddress.Any). A record with
            // a null address leaves null behind; Object.Equals(null, IPAddress.Any) is false, so
            // such a device is not flagged.
            viewDevice.HasInvalidIpAddress = Equals(ipAddressReceivedViaDcp, IPAddress.Any)
                                             && Equals(ipAddressReceivedViaIbtp, IPAddress.Any)
                                             && viewDevice.IsIbtpDevice 
                                             && viewDevice.IsDcpDevice;

            // Joined with ", "; a device with no adapter IP gets an empty string.
            viewDevice.NetworkAdapterIp = String.Join(", ", listOfNetworkAdapterIps);

            // Labels are sorted by their text, so the shown order does not depend on which
            // protocol answered first.
            protocolList.Sort();
            viewDevice.Protocol = String.Join(", ", protocolList);

            #region Check for invalid ip (answers from ibtp-only device)
            if (viewDevice.IsIbtpDevice && viewDevice.IsDcpDevice && viewDevice.IsBrarivikDevice)
            {
                if (viewDevice.IpAddress == "192.168.1.254" || viewDevice.IpAddress == "0.0.0.0")
                {
                    if (viewDevice.SubNetMask == "255.255.255.0" || viewDevice.SubNetMask == "0.0.0.0")
                    {
                        if (viewDevice.Gateway == "0.0.0.0")
                        {
                            viewDevice.IpAddress = "0.0.0.0";
                            viewDevice.SubNetMask = "0.0.0.0";
                        }
                    }
                }
            }
            #endregion

            // Both conflict checks scan every other known identifier, so their cost grows with the
            // number of devices in the list.
            viewDevice.HasIpConflict = GetHasIpConflict(identifier);
            viewDevice.HasMacConflict = GetHasMacConflict(identifier);

            // A running Argee program appends a marker to the mode text, preceded by ", " only
            // when mode text already exists; mode text M becomes "M, " followed by the marker.
            if (isArgeeRunning)
            {
                if (viewDevice.Modus == "")
                {
                    viewDevice.Modus = viewDevice.Modus + Strings.IdArgeeRunningMarker;
                }
                else
                {
                    viewDevice.Modus = viewDevice.Modus + ", " + Strings.IdArgeeRunningMarker;
                }
            }
            // The status is built from the gathered Argee locals. Only IsArgeeDevice decides
            // whether any Argee status is filled in.
            if (viewDevice.IsArgeeDevice)
            {
                viewDevice.ArgeeKernelVersion = argeeKernelVersion;
                if (isArgeeRunning)
                {
                    // The reported program version is shown only when the kernel major is at least
                    // 3 and a positive version was reported; otherwise the text "2" is shown.
                    // Example: kernel 3.1 with version 5 shows "5", while kernel 2.4 with version
                    // 5, or kernel 3.0 with nothing reported (-1), shows "2".
                    if (argeeKernelVersion.Major >= 3 && argeeProgramVersion > 0)
                    {
                        viewDevice.ArgeeProgramVersion = argeeProgramVersion.ToString();
                    }
                    else
                    {
                        viewDevice.ArgeeProgramVersion = "2";
                    }
                    // There are four running variants: title and lock, lock only, title only, or
                    // neither. Splitter1 is set only together with a title and Splitter2 only
                    // together with the lock state, so an absent part brings no separator of its
                    // own.
                    if (isArgeeLocked)
                    {
                        if (argeeProgramTitle != "")
                        {
                            viewDevice.Argee = new ArgeeStatus()
                                                        {
                                                            StatusId1 = "IdRunning",
                                                            Splitter1 = ": ",
                                                            ProgramTitle = argeeProgramTitle,
                                                            Splitter2 = ", ",
                                                            StatusId2 = "IdLocked"
                                                        };
                        }
                        else
                        {
                            viewDevice.Argee = new ArgeeStatus()
                                                        {
                                                            StatusId1 = "IdRunning",
                                                            Splitter2 = ", ",
                                                            StatusId2 = "IdLocked"
                                                        };
                        }
                    }
                    else if(argeeProgramTitle != "")
                    {
                        viewDevice.Argee = new ArgeeStatus() 
                                                    {
                                                        StatusId1 = "IdRunning",
                                                        Splitter1 = ": ",
                                                        ProgramTitle = argeeProgramTitle
                                                    };
                    }
                    else
                    {
                        viewDevice.Argee = new ArgeeStatus() { StatusId1 = "IdRunning" };
                    }
                }
                else
                {
                    // When no program is running, only support and the lock state are shown; the
                    // title and versions are not used.
                    if (isArgeeLocked)
                    {
                        viewDevice.Argee = new ArgeeStatus() 
                                                    { 
                                                        StatusId1 = "IdSupported", 
                                                        Splitter2 = ", ", 
                                                        StatusId2 = "IdLocked" }; //Support for argee
                    }
                    else
                    {
                        viewDevice.Argee = new ArgeeStatus() { StatusId1 = "IdSupported" };
                    }
                }
            }
            else
            {
                // A non-Argee device gets an empty status object rather than null.
                viewDevice.Argee = new ArgeeStatus();
            }

            // Master takes precedence when a device reports both roles. A master shows its own
            // view IP as master address. A slave shows the master IP resolved in the loop and its
            // id as two digits, so 7 becomes "07" and 12 stays "12"; with no reported id, the
            // second status part is empty.
            if (viewDevice.IsBeepDevice)
            {
                if (isBeepMaster || isBeepSlave)
                {
                    if (isBeepMaster)
                    {
                        viewDevice.Beep = new BeepStatus()
                                                    {
                                                        StatusId1 = Strings.IdBeepMasterAbbreviation + ":",
                                                        Splitter1 = " ",
                                                        MasterAddress = viewDevice.IpAddress
                                                    };
                    }
                    else
                    {
                        viewDevice.Beep = new BeepStatus()
                                                    {
                                                        StatusId1 = Strings.IdBeepMasterAbbreviation + ":",
                                                        Splitter1 = " ",
                                                        MasterAddress = beepMasterIp,
                                                        Splitter2 = ", " + Strings.IdBeepSlaveAbbreviation + ": ",
                                                        StatusId2 = beepSlaveId != -1 ? beepSlaveId.Value.ToString("D2") : string.Empty
                                                    }; ;
                    }
                }
                else
                {
                    // A BEEP device that reports neither role is shown as supporting BEEP only.
                    viewDevice.Beep = new BeepStatus() { StatusId1 = "IdSupported" }; //Support of BEEP
                }
            }
            else
            {
                // A non-BEEP device gets an empty status object rather than null.
                viewDevice.Beep = new BeepStatus();
            }

            return viewDevice;
        }

        internal bool GetHasIpConflict(object identifier)
        {
            bool hasIpConflict = false;

            IPAddress ipAddress = GetIpAddress(identifier);

            foreach (var uniqueIdentifier in UniqueIdentifiers)
            {
                // Skips the device itself, so its own records cannot count as a conflict.
                if (!uniqueIdentifier.Equals(identifier))
                {
                    IPAddress uniqueIpAddress = GetIpAddress(uniqueIdentifier);
                    if (uniqueIpAddress != null)
                    {
                        if (ipAddress != null)
                        {
                            if (ipAddress.Equals(uniqueIpAddress))
                            {
                                hasIpConflict = true;
                                break;
                            }
                        }
                    }
                }
            }
            return hasIpConflict;
        }

        /// <summary>
        /// Returns true when another identifier's first record carries the same MAC. GetMacAddress
        /// returns the first matching record's MAC, so later records with a different MAC are not
        /// compared; PhysicalAddress.Equals compares the address bytes. An identifier that matches
        /// no record returns false.
        /// </summary>
        internal bool GetHasMacConflict(object identifier)
        {
            bool hasMacConflict = false;

            var macAddress = GetMacAddress(identifier);

            if (macAddress != null)
            {
                foreach (var uniqueIdentifier in UniqueIdentifiers)
                {
                    // GetMacAddress is called twice per other identifier, repeating the filter
                    // each time, with the same result.
                    if (!uniqueIdentifier.Equals(identifier) && GetMacAddress(uniqueIdentifier) != null && macAddress.Equals(GetMacAddress(uniqueIdentifier)))
                    {
                        hasMacConflict = true;
                        break;
                    }
                }
            }

            return hasMacConflict;
        }
         
        /// <summary>
        /// True if any record of the device is an IBTP record. The loop does not stop early, but
        /// later records cannot reset the flag.
        /// </summary>
        internal bool GetIsIbtpDevice(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isIbtpDevice = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsIbtpDevice)
                {
                    isIbtpDevice = true;
                }
            }
            return isIbtpDevice;
        }

        /// <summary>
        /// Same any-record rule, here for DCP.
        /// </summary>
        internal bool GetIsDcpDevice(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isDcpDevice = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsDcpDevice)
                {
                    isDcpDevice = true;
                }
            }
            return isDcpDevice;
        }

        /// <summary>
        /// Same any-record rule, here for DHCP.
        /// </summary>
        internal bool GetIsDhcpDevice(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isDhcpDevice = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsDhcpDevice)
                {
                    isDhcpDevice = true;
                }
            }
            return isDhcpDevice;
        }

        /// <summary>
        /// Same any-record rule, here for Argee.
        /// </summary>
        internal bool GetIsArgeeDevice(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isArgeeDevice = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsArgeeDevice)
                {
                    isArgeeDevice = true;
                }
            }
            return isArgeeDevice;
        }

        /// <summary>
        /// Same any-record rule, here for BEEP.
        /// </summary>
        internal bool GetIsBeepDevice(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isBeepDevice = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsBeepDevice)
                {
                    isBeepDevice = true;
                }
            }
            return isBeepDevice;
        }

        /// <summary>
        /// Unlike the Is*Device flags, this one is last-wins: the last BEEP record that reports
        /// IsBeepMaster decides, so a later false overrides an earlier true. With no report, the
        /// result is false.
        /// </summary>
        internal bool GetIsBeepMasterDevice(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isBeepMasterDevice = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsBeepDevice)
                {
                    if (ipatDevice.IsBeepMaster != null)
                    {
                        isBeepMasterDevice = ipatDevice.IsBeepMaster.Value;
                    }
                }
            }
            return isBeepMasterDevice;
        }

        /// <summary>
        /// The last BEEP record with a reported slave flag decides, as for the master flag.
        /// </summary>
        internal bool GetIsBeepSlaveDevice(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isBeepSlaveDevice = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsBeepDevice)
                {
                    if (ipatDevice.IsBeepSlave != null)
                    {
                        isBeepSlaveDevice = ipatDevice.IsBeepSlave.Value;
                    }
                }
            }
            return isBeepSlaveDevice;
        }

        /// <summary>
        /// Returns the master MAC from the last BEEP record that reports itself as slave. Records
        /// reporting false do not clear an earlier value, and null is returned when no such record
        /// exists.
        /// </summary>
        internal PhysicalAddress GetBeepMasterMacAddressFromSlave(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            PhysicalAddress beepMaster = null;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsBeepDevice)
                {
                    if (ipatDevice.IsBeepSlave != null)
                    {
                        if (ipatDevice.IsBeepSlave.Value)
                        {
                            beepMaster = ipatDevice.BeepMasterMacAddress;
                        }
                    }
                }
            }
            return beepMaster;
        }

        /// <summary>
        /// Scans all records regardless of identifier and returns the MAC of every record whose
        /// BeepMasterMacAddress equals the given one. The slave flag itself is not checked, and one
        /// MAC is added per matching record, so a device with two such records appears twice. A
        /// null argument matches nothing.
        /// </summary>
        internal List<PhysicalAddress> GetAllSlavesFromMaster(PhysicalAddress masterMacAddress)
        {
            List<IpatDevice> rgIpatDevices;
            List<PhysicalAddress> macAddressesOfSlaves = new List<PhysicalAddress>();
            lock (_lockForFindAll)
            {
                rgIpatDevices = _devices.FindAll(delegate (IpatDevice x)
                {
                    return (x != null
                            && x.Identifier != null
                            && x.BeepMasterMacAddress != null
                            && x.BeepMasterMacAddress.Equals(masterMacAddress));
                });
            }
            foreach (IpatDevice device in rgIpatDevices)
            {
                macAddressesOfSlaves.Add(device.MacAddress);
            }
            return macAddressesOfSlaves;
        }

        /// <summary>
        /// Unlike most getters, this takes the first matching record's MAC, not the last; it
        /// returns null when the identifier matches nothing. GetHasMacConflict depends on this
        /// choice.
        /// </summary>
        internal PhysicalAddress GetMacAddress(object identifier)
        {
            PhysicalAddress macAddress = null;
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            if (rgIpatDevices.Count > 0)
            {
                macAddress = rgIpatDevices[0].MacAddress;
            }
            return macAddress;
        }

        /// <summary>
        /// A one-argument call binds here rather than to the overload below, because C# prefers the
        /// candidate that needs no default argument. Records of every protocol are searched.
        /// </summary>
        internal IPAddress GetIpAddress(object identifier)
        {
            return GetIpAddress(identifier: identifier, 
                                searchForIbtpIpAddresses: true,
                                searchForDcpIpAddresses:  true);
        }

        internal IPAddress GetIpAddress(object identifier, bool searchForIbtpIpAddresses, bool searchForDcpIpAddresses = false)
        {
            IPAddress ipAddress = null;

            List<IpatDevice> rgIpatDevices = new List<IpatDevice>();
                        
            // A null identifier or an empty list skips the search, so the result stays null.
            if (identifier != null)
            {
                if (_devices != null && _devices.Count > 0)
                {
                    lock (_lockForFindAll)
                    {
                        if (searchForIbtpIpAddresses && searchForDcpIpAddresses)
                        {
                            rgIpatDevices = _devices.FindAll(delegate (IpatDevice x)
                            {
                                return (x != null
                                        && x.Identifier != null
                                        && x.Identifier.Equals(identifier)
                                        && x.IpAddress != null);
                            });
                        }

                        if (!searchForIbtpIpAddresses && searchForDcpIpAddresses)
                        {
                            rgIpatDevices = _devices.FindAll(delegate (IpatDevice x)
                            {
                                return (x != null
                                        && x.Identifier != null
                                        && x.Identifier.Equals(identifier)
                                        && x.IpAddress != null
                                        && x.IsDcpDevice);
                            });
                        }

                        if (searchForIbtpIpAddresses && !searchForDcpIpAddresses)
                        {
                            rgIpatDevices = _devices.FindAll(delegate (IpatDevice x)
                            {
                                return (x != null
                                        && x.Identifier != null
                                        && x.Identifier.Equals(identifier)
                                        && x.IpAddress != null
                                        && x.IsIbtpDevice);
                            });
                        }
                    }
                }
            }
            // Walking the whole filtered list and overwriting leaves the last match, so a later
            // record supersedes an earlier one.
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                ipAddress = ipatDevice.IpAddress;
            }
            return ipAddress;
        }

        /// <summary>
        /// The last record of the device with a non-null gateway wins; null if there is none.
        /// </summary>
        internal IPAddress GetGateway(object identifier)
        {
            IPAddress gateway = null;
            foreach (IpatDevice ipatDevice in _devices.FindAll(delegate (IpatDevice x)
                                                               {
                                                                   return (x != null
                                                                           && x.Identifier != null
                                                                           && x.Identifier.Equals(identifier)
                                                                           && x.Gateway != null);
                                                                }))
            {
                gateway = ipatDevice.Gateway;
            }
            return gateway;
        }

        /// <summary>
        /// Same last-wins rule, here for the subnet mask.
        /// </summary>
        internal IPAddress GetSubNetMask(object identifier)
        {
            IPAddress subNetMask = null;
            foreach (IpatDevice ipatDevice in _devices.FindAll(delegate (IpatDevice x)
                                                              {
                                                                  return (x != null
                                                                          && x.Identifier != null
                                                                          && x.Identifier.Equals(identifier)
                                                                          && x.SubNetMask != null);
                                                                }))
            {
                subNetMask = ipatDevice.SubNetMask;
            }
            return subNetMask;
        }

        /// <summary>
        /// Searches for the network adapter IP address that received a reply from a certain device with a certain identifier and certain protocols.
        /// </summary>
        /// <param name="identifier">Identifier of the IPAT device in question.</param>
        /// <param name="isIbtpDevice">Flag indicating whether the device in question is of the IbtpDevice type.</param>
        /// <param name="isDcpDevice">Flag indicating whether the device in question is of the DcpDevice type.</param>
        /// <returns>IP address of the network adapter through which the device in question was received.</returns>
        internal IPAddress GetNetworkAdapterIp(object identifier,
                                              bool isIbtpDevice = true,
                                              bool isDcpDevice = false)
        {
            // Both flags must equal the record's flags exactly. With the defaults, only records
            // that are IBTP and not DCP match, and a record flagged as both matches only when both
            // arguments are true. The last match wins, and a warning is logged when none is found.
            IPAddress networkAdapterIp = null;

            var devicesWithNetworkAdapterIps = _devices.FindAll(delegate (IpatDevice x)
                                                                    {
                                                                        return (x != null
                                                                                && x.Identifier != null
                                                                                && x.Identifier.Equals(identifier)
                                                                                && x.IsIbtpDevice == isIbtpDevice
                                                                                && x.IsDcpDevice == isDcpDevice
                                                                                && x.NetworkAdapterIp != null);
                                                                    });
            if (devicesWithNetworkAdapterIps.Any())
            {
                networkAdapterIp = devicesWithNetworkAdapterIps.LastOrDefault()?.NetworkAdapterIp;
            }
            
            if (networkAdapterIp == null)
            {
                log.Warn("No network adapter found for identifier = " + identifier + ", " +
                                                         "isIbtpDevice = " + isIbtpDevice + ", " +
                                                         "isDcpDevice = " + isDcpDevice);
            }
            return networkAdapterIp;
        }

        internal List<IPAddress> GetAllNetworkAdapterIps(object identifier)
        {
            List<IPAddress> rgIpAddresses = new List<IPAddress>();
            foreach (IpatDevice ipatDevice in _devices.FindAll(delegate (IpatDevice x)
                                                            {
                                                                return (x != null
                                                                        && x.Identifier != null
                                                                        && x.Identifier.Equals(identifier)
                                                                        && x.NetworkAdapterIp != null);
                                                            }))
            {
                if (ipatDevice.NetworkAdapterIp != null
                    && !ipatDevice.NetworkAdapterIp.Equals(IPAddress.None)
                    && !rgIpAddresses.Contains(ipatDevice.NetworkAdapterIp))
                {
                    rgIpAddresses.Add(ipatDevice.NetworkAdapterIp);
                }
            }
            if (rgIpAddresses.Count == 0)
            {
                log.Warn("No network adapter IPs found for identifier = " + identifier);
            }
            return rgIpAddresses;
        }

        /// <summary>
        /// Applies the same IBTP, then DCP, then MTXP rule as GetViewDevice, so the shown type and
        /// this result agree only while both stay the same. Returns an empty string when no record
        /// qualifies.
        /// </summary>
        internal string GetType(object identifier)
        {
            string type = "";
            bool hasIbtp = false;
            bool hasDcp = false; 

            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                //do not add this property if it makes no sense
                if (ipatDevice.Type != "")
                {
                    if (ipatDevice.IsIbtpDevice)
                    {
                        hasIbtp = true;
                        type = ipatDevice.Type;
                    }
                    else if (ipatDevice.IsDcpDevice)
                    {
                        hasDcp = true;
                        if (!hasIbtp)
                        {
                            type = ipatDevice.Type;
                        }
                    }
                    else if (ipatDevice.IsMtxpDevice)
                    {
                        if (!hasIbtp && !hasDcp)
                        {
                            type = ipatDevice.Type;
                        }
                    }
                }
            }
            return type;   
        }

        /// <summary>
        /// Starts at AddressModeRestore (0) and takes the last non-null Modus, so despite the
        /// nullable type the result is never null. Example: records with modes 400, null, 300 give
        /// 300.
        /// </summary>
        internal int? GetMode(object identifier)
        {
            int? mode = AddressModeRestore;

            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.Modus != null)
                {
                    mode = ipatDevice.Modus;
                }
            }

            return mode;
        }

        /// <summary>
        /// Returns the last DCP record's Name, or an empty string when the device has no DCP
        /// record.
        /// </summary>
        internal string GetName(object identifier)
        {
            string name = "";
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsDcpDevice)
                {
                    name = ipatDevice.Name;
                }
            }
            return name;
        }

        /// <summary>
        /// Any-record rule, as in GetViewDevice.
        /// </summary>
        internal bool GetIsBrarivikDevice(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isBrarivikDevice = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsBrarivikDevice)
                {
                    isBrarivikDevice = true;
                }
            }
            return isBrarivikDevice;
        }

        /// <summary>
        /// One resolved IP per unique identifier, of any protocol, deduplicated by value and
        /// ordered like UniqueIdentifiers, most recently seen device first. Devices without an IP
        /// are left out.
        /// </summary>
        internal List<IPAddress> GetAllIpAddresses()
        {
            List<IPAddress> ipAddresses = new List<IPAddress>();
            foreach (object identifier in UniqueIdentifiers)
            {
                IPAddress ipAddress = GetIpAddress(identifier);
                if (ipAddress != null && !ipAddresses.Contains(ipAddress))
                {
                    ipAddresses.Add(ipAddress);
                }
            }
            return ipAddresses;
        }

        /// <summary>
        /// Same pattern for masks. GetSubNetMask runs twice for each added mask and returns the
        /// same value both times.
        /// </summary>
        internal List<IPAddress> GetAllSubNetMasks()
        {
            List<IPAddress> subNetMasks = new List<IPAddress>();
            foreach (object identifier in UniqueIdentifiers)
            {
                IPAddress subNetMask = GetSubNetMask(identifier);
                if (subNetMask != null && !subNetMasks.Contains(subNetMask))
                {
                    subNetMasks.Add(GetSubNetMask(identifier));
                }
            }
            return subNetMasks;
        }

        /// <summary>
        /// Same pattern for gateways; devices without a gateway are left out.
        /// </summary>
        internal List<IPAddress> GetAllGatewayAddresses()
        {
            List<IPAddress> gateways = new List<IPAddress>();
            foreach (object identifier in UniqueIdentifiers)
            {
                IPAddress gateway = GetGateway(identifier);
                if (gateway != null && !gateways.Contains(gateway))
                {
                    gateways.Add(gateway);
                }
            }
            return gateways;
        }

        /// <summary>
        /// Unlike the address lists, an empty name is kept, so all devices without a DCP name
        /// together contribute one empty entry.
        /// </summary>
        internal List<string> GetAllNames()
        {
            List<string> names = new List<string>();
            foreach (object identifier in UniqueIdentifiers)
            {
                string name = GetName(identifier);
                if (!names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names;
        }

        /// <summary>
        /// Supports flags of non-nullable type use the any-record rule. The matching warning getter
        /// returns the last non-empty text.
        /// </summary>
        internal bool GetSupportsLegacyFactoryReset(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsLegacyFactoryReset = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsLegacyFactoryReset)
                {
                    supportsLegacyFactoryReset = true;
                }
            }
            return supportsLegacyFactoryReset;
        }

        /// <summary>
        /// The last non-empty warning wins; an empty string is returned if there is none.
        /// </summary>
        internal string GetLegacyFactoryResetWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string legacyFactoryResetWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.LegacyFactoryResetWarning != "")
                {
                    legacyFactoryResetWarning = ipatDevice.LegacyFactoryResetWarning;
                }
            }
            return legacyFactoryResetWarning;
        }

        /// <summary>
        /// Any-record rule, as for the legacy reset.
        /// </summary>
        internal bool GetSupportsFactoryReset(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsFactoryReset = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsFactoryReset)
                {
                    supportsFactoryReset = true;
                }
            }
            return supportsFactoryReset;
        }

        /// <summary>
        /// Last non-empty warning wins.
        /// </summary>
        internal string GetFactoryResetWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string factoryResetWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.FactoryResetWarning != "")
                {
                    factoryResetWarning = ipatDevice.FactoryResetWarning;
                }
            }
            return factoryResetWarning;
        }

        /// <summary>
        /// Any-record rule.
        /// </summary>
        internal bool GetSupportsNetworkReset(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsNetworkReset = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsNetworkReset)
                {
                    supportsNetworkReset = true;
                }
            }
            return supportsNetworkReset;
        }

        /// <summary>
        /// Last non-empty warning wins.
        /// </summary>
        internal string GetNetworkResetWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string networkResetWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.NetworkResetWarning != "")
                {
                    networkResetWarning = ipatDevice.NetworkResetWarning;
                }
            }
            return networkResetWarning;
        }

        /// <summary>
        /// Any-record rule.
        /// </summary>
        internal bool GetSupportsPowerReset(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsPowerReset = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsPowerReset)
                {
                    supportsPowerReset = true;
                }
            }
            return supportsPowerReset;
        }

        /// <summary>
        /// Last non-empty warning wins.
        /// </summary>
        internal string GetPowerResetWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string powerResetWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.PowerResetWarning != "")
                {
                    powerResetWarning = ipatDevice.PowerResetWarning;
                }
            }
            return powerResetWarning;
        }

        /// <summary>
        /// All three conditions must hold on the same record. One record with the multiprotocol id
        /// and another that is programmable do not combine.
        /// </summary>
        internal bool GetSupportsSetClock(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsSetClock = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if ((ipatDevice.ProtocolFromGatewayId == CommonEnums.ProtocolsEnum.Multiprotokoll)
                     && ipatDevice.IsProgrammableFromGatewayId
                     && ipatDevice.IsBrarivikDevice)
                {
                    supportsSetClock = true;
                }
            }
            return supportsSetClock;
        }

        /// <summary>
        /// Last non-empty warning wins, independent of whether setting the clock is supported.
        /// </summary>
        internal string GetSetClockWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string setClockWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SetClockWarning != "")
                {
                    setClockWarning = ipatDevice.SetClockWarning;
                }
            }
            return setClockWarning;
        }

        /// <summary>
        /// Returns the last reported lock state across records of any protocol, unlike
        /// GetViewDevice, which reads it only from Argee records. False when nothing is reported.
        /// </summary>
        internal bool GetArgeeLockState(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isArgeeLocked = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsArgeeLocked != null)
                {
                    isArgeeLocked = ipatDevice.IsArgeeLocked.Value;
                }
            }
            return isArgeeLocked;
        }

        /// <summary>
        /// Last reported running state across records of any protocol; false when nothing is
        /// reported.
        /// </summary>
        internal bool GetIsArgeeRunning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool isArgeeRunning = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IsArgeeRunning != null)
                {
                    isArgeeRunning = ipatDevice.IsArgeeRunning.Value;
                }
            }
            return isArgeeRunning;
        }

        /// <summary>
        /// The last reported value wins; false when no record reports it.
        /// </summary>
        internal bool GetHasActiveProtocols(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool hasActiveProtocols = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.HasActiveProtocols != null)
                {
                    hasActiveProtocols = ipatDevice.HasActiveProtocols.Value;
                }
            }
            return hasActiveProtocols;
        }

        /// <summary>
        /// A value of None means nothing was reported. The last non-zero value wins;
        /// otherwise None is returned.
        /// </summary>
        internal CommonEnums.ActiveProtocolsType GetActiveProtocols(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            CommonEnums.ActiveProtocolsType activeProtocols = CommonEnums.ActiveProtocolsType.None;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.ActiveProtocols != CommonEnums.ActiveProtocolsType.None)
                {
                    activeProtocols = ipatDevice.ActiveProtocols;
                }
            }
            return activeProtocols;
        }

        /// <summary>
        /// This flag is nullable and last-wins: a later false replaces an earlier true, unlike the
        /// any-record Supports getters of non-nullable type.
        /// </summary>
        internal bool GetSupportsIpConfigurationChange(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsIpConfigurationChange = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsIpConfigurationChange != null)
                {
                    supportsIpConfigurationChange = ipatDevice.SupportsIpConfigurationChange.Value;
                }
            }
            return supportsIpConfigurationChange;
        }

        /// <summary>
        /// Last non-empty warning wins.
        /// </summary>
        internal string GetIpConfigurationChangeWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string ipConfigurationChangeWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.IpConfigurationChangeWarning != "")
                {
                    ipConfigurationChangeWarning = ipatDevice.IpConfigurationChangeWarning;
                }
            }
            return ipConfigurationChangeWarning;
        }

        /// <summary>
        /// Nullable and last-wins, like GetSupportsIpConfigurationChange.
        /// </summary>
        internal bool GetSupportsNameChange(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsNameChange = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsNameChange != null)
                {
                    supportsNameChange = ipatDevice.SupportsNameChange.Value;
                }
            }
            return supportsNameChange;
        }

        /// <summary>
        /// Last non-empty warning wins.
        /// </summary>
        internal string GetNameChangeWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string nameChangeWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.NameChangeWarning != "")
                {
                    nameChangeWarning = ipatDevice.NameChangeWarning;
                }
            }
            return nameChangeWarning;
        }

        /// <summary>
        /// Nullable and last-wins, like GetSupportsIpConfigurationChange.
        /// </summary>
        internal bool GetSupportsEthernetIpConfiguration(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsEthernetIpConfiguration = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsEthernetIpConfiguration != null)
                {
                    supportsEthernetIpConfiguration = ipatDevice.SupportsEthernetIpConfiguration.Value;
                }
            }
            return supportsEthernetIpConfiguration;
        }

        /// <summary>
        /// Last non-empty warning wins.
        /// </summary>
        internal string GetEthernetIpConfigurationWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string ethernetIpConfigurationWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.EthernetIpConfigurationWarning != "")
                {
                    ethernetIpConfigurationWarning = ipatDevice.EthernetIpConfigurationWarning;
                }
            }
            return ethernetIpConfigurationWarning;
        }

        /// <summary>
        /// Any-record rule.
        /// </summary>
        internal bool GetSupportsWink(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsWink = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsWink)
                {
                    supportsWink = true;
                }
            }
            return supportsWink;
        }

        /// <summary>
        /// Any-record rule.
        /// </summary>
        internal bool GetSupportsGomRead(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsGomRead = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsGomRead)
                {
                    supportsGomRead = true;
                }
            }
            return supportsGomRead;
        }

        /// <summary>
        /// Any-record rule.
        /// </summary>
        internal bool GetSupportsGomWrite(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            bool supportsGomWrite = false;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.SupportsGomWrite)
                {
                    supportsGomWrite = true;
                }
            }
            return supportsGomWrite;
        }

        /// <summary>
        /// Last non-empty warning wins.
        /// </summary>
        internal string GetWinkWarning(object identifier)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            string winkWarning = "";
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (ipatDevice.WinkWarning != "")
                {
                    winkWarning = ipatDevice.WinkWarning;
                }
            }
            return winkWarning;
        }

        /// <summary>
        /// Returns true if the device has any record and sets the out value to the latest
        /// ReceivedDateTime among them. Example: records at 10:00, 10:05 and 10:02 yield 10:05.
        /// With no records, the out value stays DateTime.MinValue and false is returned.
        /// </summary>
        internal bool TryGetDateTimeOfLastMessage(object identifier, out DateTime dateTimeOfLastMessage)
        {
            List<IpatDevice> rgIpatDevices = GetAllIpatDevicesWithIdentifier(identifier);
            dateTimeOfLastMessage = DateTime.MinValue;
            foreach (IpatDevice ipatDevice in rgIpatDevices)
            {
                if (dateTimeOfLastMessage.CompareTo(ipatDevice.ReceivedDateTime) <= 0)
                {
                    dateTimeOfLastMessage = ipatDevice.ReceivedDateTime;
                }
            }
            return rgIpatDevices.Count > 0;
        }
        
    }
}

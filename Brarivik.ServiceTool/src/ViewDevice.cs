using System;

namespace Brarivik.ServiceTool
{
    internal delegate void ViewDeviceFoundEventDelegate(object sender, ViewDeviceFoundEventArgs e);

    /// <summary>
    /// One row of the device list, built by IpatDeviceManager.GetViewDevice. Texts default to "".
    /// </summary>
    internal class ViewDevice
    {
        public string MacAddress { get; set; } = "";
        public string Name { get; set; } = "";
        public string IpAddress { get; set; } = "";
        public string SubNetMask { get; set; } = "";
        public string Gateway { get; set; } = "";
        public string Modus { get; set; } = "";
        public string Type { get; set; } = "";
        public string Version { get; set; } = "";
        public string NetworkAdapterIp { get; set; } = "";
        public string Protocol { get; set; } = "";

        public bool IsIbtpDevice { get; set; }
        public bool IsDcpDevice { get; set; }
        public bool IsDhcpDevice { get; set; }
        public bool IsArgeeDevice { get; set; }
        public bool IsBeepDevice { get; set; }
        public bool IsBrarivikDevice { get; set; }
        public bool HasInvalidIpAddress { get; set; }
        public bool HasIpConflict { get; set; }
        public bool HasMacConflict { get; set; }

        public Version ArgeeKernelVersion { get; set; }
        public string ArgeeProgramVersion { get; set; } = "";
        public ArgeeStatus Argee { get; set; }
        public BeepStatus Beep { get; set; }

        /// <summary>
        /// A Strings resource key gives its text in the current UI culture; any other value is
        /// returned as it is.
        /// </summary>
        internal static string Translate(string value)
        {
            return string.IsNullOrEmpty(value) ? "" : Strings.ResourceManager.GetString(value) ?? value;
        }
    }

    /// <summary>
    /// The ARGEE column text. StatusId1 and StatusId2 hold Strings keys, so the text is built when
    /// it is read and follows a language change.
    /// </summary>
    internal class ArgeeStatus
    {
        public string StatusId1 { get; set; } = "";
        public string Splitter1 { get; set; } = "";
        public string ProgramTitle { get; set; } = "";
        public string Splitter2 { get; set; } = "";
        public string StatusId2 { get; set; } = "";

        public string LocalizedText => ViewDevice.Translate(StatusId1) + Splitter1 + ProgramTitle + Splitter2 + ViewDevice.Translate(StatusId2);
    }

    /// <summary>
    /// The BEEP column text. StatusId1 holds either a Strings key or ready text, StatusId2 a slave
    /// number; only keys are translated.
    /// </summary>
    internal class BeepStatus
    {
        public string StatusId1 { get; set; } = "";
        public string Splitter1 { get; set; } = "";
        public string MasterAddress { get; set; } = "";
        public string Splitter2 { get; set; } = "";
        public string StatusId2 { get; set; } = "";

        public string LocalizedText => ViewDevice.Translate(StatusId1) + Splitter1 + MasterAddress + Splitter2 + ViewDevice.Translate(StatusId2);
    }
}

// Stand-in for the maker's WPF firmware download tool (Brarivik.FirmwareDownload and
// Brarivik.Common.FirmwareDownload), a host program that is not rebuilt: a plain window that lists
// the devices handed to it. It compiles against the reference assemblies and does not run here.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.FirmwareDownload.Model;

namespace Brarivik.Common.FirmwareDownload
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>One entry of a gateway atlas (gateways-atlas.json): a module type the tool can update.</summary>
    public class GatewayDescription
    {
        public string ModuleType { get; set; }
    }
}

namespace Brarivik.FirmwareDownload
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.FirmwareDownload.BufferIdent
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.FirmwareDownload.Communication.Mtxp
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.FirmwareDownload.Connection
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.FirmwareDownload.Exceptions
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.FirmwareDownload.Utils
{
    public static class NamespaceMarker
    {
    }
}

namespace Brarivik.FirmwareDownload.Model
{
    public class Device
    {
        public IPAddress IpAddress { get; set; }
        public string ModuleType { get; set; }
    }
}

namespace Brarivik.FirmwareDownload.View
{
    public class FirmwareDownloadWindow : Window
    {
        private readonly List<GatewayDescription> _gatewayDescriptions = new List<GatewayDescription>();
        private readonly TextBlock _text = new TextBlock { Margin = new Thickness(10) };

        public FirmwareDownloadWindow()
        {
            Title = "Firmware download";
            Width = 500;
            Height = 300;
            Content = _text;
        }

        public void ExtendGatewayDescriptions(List<GatewayDescription> gatewayDescriptions)
        {
            _gatewayDescriptions.AddRange(gatewayDescriptions ?? new List<GatewayDescription>());
        }

        public Task SetDevicesAsync(List<Device> devices)
        {
            _text.Text = "Firmware download (stand-in)\n" + string.Join("\n", devices.Select(d => d.IpAddress + "  " + d.ModuleType
                + (_gatewayDescriptions.Any(g => g.ModuleType == d.ModuleType) ? "" : "  (no gateway description)")));
            return Task.CompletedTask;
        }
    }
}

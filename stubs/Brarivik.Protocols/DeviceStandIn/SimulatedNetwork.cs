// Device stand-in: the devices themselves are not rebuilt. This simulated network holds the devices
// of a JSON file (devices.json beside the program, or the file that DEVICES_FILE names) and serves
// every communication stand-in in this folder: they find a device by MAC or IP, compute each answer
// from its state, and a change is written back to the file, as a real device keeps it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Common.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Brarivik.DeviceStandIn
{
    public static class SimulatedNetwork
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SimulatedNetwork));
        private static readonly object FileLock = new object();

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented
        };

        /// <summary>
        /// The devices file: DEVICES_FILE, else devices.json beside the program.
        /// </summary>
        private static string FilePath => Environment.GetEnvironmentVariable("DEVICES_FILE") is string path && path != ""
            ? path
            : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices.json");

        /// <summary>
        /// A snapshot of all devices as the file holds them now; an absent file is an empty network.
        /// </summary>
        public static List<SimulatedDevice> Devices()
        {
            lock (FileLock)
            {
                return Read();
            }
        }

        public static SimulatedDevice Find(IPAddress ip) => ip == null ? null : Devices().FirstOrDefault(d => ip.Equals(d.IpAddress));

        public static SimulatedDevice Find(PhysicalAddress mac) => mac == null ? null : Devices().FirstOrDefault(d => mac.Equals(d.MacAddress));

        /// <summary>
        /// Applies the change to the device with this MAC, writes the file and logs what the device
        /// did. Returns false when no device has the MAC.
        /// </summary>
        public static bool Change(PhysicalAddress mac, string what, Action<SimulatedDevice> change)
        {
            return Change(d => d.MacAddress.Equals(mac), what, change);
        }

        public static bool Change(IPAddress ip, string what, Action<SimulatedDevice> change)
        {
            return Change(d => ip.Equals(d.IpAddress), what, change);
        }

        private static bool Change(Func<SimulatedDevice, bool> match, string what, Action<SimulatedDevice> change)
        {
            lock (FileLock)
            {
                var devices = Read();
                var device = devices.FirstOrDefault(match);
                if (device == null)
                    return false;
                change(device);
                if (what != null)
                {
                    device.Events.Add(DateTime.Now.ToString("s") + " " + what);
                    Record(device.Mac + " (" + device.Ip + "): " + what);
                }
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(devices, JsonSettings));
                return true;
            }
        }

        /// <summary>
        /// Writes a line of what the simulated network did, for a tester to see.
        /// </summary>
        public static void Record(string line)
        {
            Console.WriteLine("[device stand-in] " + line);
            Log.Info(line);
        }

        private static List<SimulatedDevice> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new List<SimulatedDevice>();
            return JsonConvert.DeserializeObject<List<SimulatedDevice>>(File.ReadAllText(path), JsonSettings) ?? new List<SimulatedDevice>();
        }
    }
}

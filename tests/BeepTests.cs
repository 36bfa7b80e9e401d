/*
 * Tests of the service tool's BEEP handling, run against a simulated network of four devices
 * described as JSON. One device is a master candidate that lists two slaves, and one device is
 * outside that list. Each test builds a harness through Search, selects a device, calls a form
 * method by name and then polls the grid rows until a device's row shows the expected BEEP text.
 * When Search is asked for an already enabled master, it first waits for the second slave's row to
 * show its link, so the test starts from a settled network.
 */
using System.Linq;
using Xunit;

namespace Brarivik.Tests
{
    public class BeepTests
    {
        /// <summary>
        /// The four MACs match the "mac" entries of the JSON in Search: Master's entry lists Slave1
        /// and Slave2 as slaves, and Free appears in no slave list.
        /// </summary>
        private const string Master = "00:07:46:10:00:04", Slave1 = "00:07:46:10:00:05", Slave2 = "00:07:46:10:00:06", Free = "00:07:46:10:00:07";

        private static ServiceToolHarness Search(bool isMaster)
        {
            // Only the first device's "master" flag depends on the argument. The slave list is
            // present either way, so enabling and disabling act on the same two slaves.
            var h = new ServiceToolHarness(@"[
  { ""mac"": ""00:07:46:10:00:04"", ""ip"": ""127.0.0.14"", ""protocols"": [ ""IBTP"", ""BEEP"" ],
    ""beep"": { ""master"": " + (isMaster ? "true" : "false") + @", ""slaves"": [ ""00:07:46:10:00:05"", ""00:07:46:10:00:06"" ] } },
  { ""mac"": ""00:07:46:10:00:05"", ""ip"": ""127.0.0.15"", ""protocols"": [ ""IBTP"", ""BEEP"" ] },
  { ""mac"": ""00:07:46:10:00:06"", ""ip"": ""127.0.0.16"", ""protocols"": [ ""IBTP"", ""BEEP"" ] },
  { ""mac"": ""00:07:46:10:00:07"", ""ip"": ""127.0.0.17"", ""protocols"": [ ""IBTP"", ""BEEP"" ] }
]");
            h.Search();
            // Slave2 is the second entry of the slave list, so its row showing index 01 after the
            // master's address means the whole list has been read.
            if (isMaster)
                WaitForBeep(h, Slave2, "M: 127.0.0.14, S: 01");
            return h;
        }

        private static void WaitForBeep(ServiceToolHarness h, string mac, string text) =>
            ServiceToolHarness.WaitFor(() => h.Rows().Any(r => r.Contains(mac) && r.Contains(text)));

        [Fact]
        public void EnablingAMasterListsItsSlavesWithTheirOrder()
        {
            using (var h = Search(false))
            {
                // A slave with no master shows only "Supported", so this waits for the search
                // results before anything is selected.
                WaitForBeep(h, Slave1, "Supported");
                h.Select(Master);
                h.Call("SetBeepMasterMode", true);
                WaitForBeep(h, Master, "M: 127.0.0.14");
                // Slave indices follow the order of the master's slave list: Slave1 gets 00 and
                // Slave2 gets 01.
                WaitForBeep(h, Slave1, "M: 127.0.0.14, S: 00");
                WaitForBeep(h, Slave2, "M: 127.0.0.14, S: 01");
                Assert.True(h.Device(Master).Beep.Master);
            }
        }

        [Fact]
        public void DisablingAMasterUnlinksItsSlaves()
        {
            using (var h = Search(true))
            {
                h.Select(Master);
                h.Call("SetBeepMasterMode", false);
                WaitForBeep(h, Master, "Supported");
                WaitForBeep(h, Slave1, "Supported");
                WaitForBeep(h, Slave2, "Supported");
                Assert.False(h.Device(Master).Beep.Master);
            }
        }

        [Fact]
        public void DiscoveryAddsTheFreeBeepDevicesAsNextSlaves()
        {
            using (var h = Search(true))
            {
                h.Select(Master);
                h.Call("DiscoveryBeepNetwork");
                // Free gets 02 because the two listed slaves already hold 00 and 01.
                WaitForBeep(h, Free, "M: 127.0.0.14, S: 02");
            }
        }

        [Fact]
        public void NetworkWinkOfASlaveReachesItsMasterAndTheMastersSlaves()
        {
            using (var h = Search(true))
            {
                h.Select(Slave1);
                // The wink is sent from Slave1, yet every event names Master, so it goes out as
                // the wink of the master's network.
                Assert.True((bool)h.Call("SendBeepNetworkWink"));
                foreach (string mac in new[] { Master, Slave1, Slave2 })
                    Assert.Contains(h.Device(mac).Events, e => e.EndsWith("winked (BEEP network wink of " + Master + ")"));
                // Free belongs to no network, so it records no event at all.
                Assert.Empty(h.Device(Free).Events);
                // The wink's presence check makes the slave answer, which starts a BEEP read.
                ServiceToolHarness.Pump(500);
            }
        }
    }
}

// Stand-ins for host programs that are not rebuilt: the Windows firewall (Zenleto.Net.Protocols.Tools.
// Firewall reports it active; a rule added exists for the rest of the run) and the RFID HF reader
// setup tool (a plain window).
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

namespace Zenleto.Net.Protocols.Tools
{
    public static class Firewall
    {
        private static readonly HashSet<string> Rules = new HashSet<string>();

        public static bool ReturnFirewallState => true;

        public static bool ExistsActiveRuleWithName(string ruleName)
        {
            lock (Rules)
                return Rules.Contains(ruleName);
        }

        /// <summary>Adds a rule that lets the current application through.</summary>
        public static bool AddAppCurFW(string ruleName)
        {
            lock (Rules)
                Rules.Add(ruleName);
            return true;
        }
    }
}

namespace Brarivik.Rfid.Hf.SetupTool
{
    public static class NamespaceMarker
    {
    }
}

namespace Zenleto.Rfid.RfidSetup.Gui.Hf
{
    /// <summary>The HF RFID reader setup tool's window (sets the readers' bus addresses).</summary>
    public class HfReaderSetupForm : Form
    {
        public HfReaderSetupForm(IPAddress ipAddress)
        {
            Text = "HF RFID reader setup";
            Width = 400;
            Height = 150;
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "HF RFID reader setup tool (stand-in) for " + ipAddress });
        }
    }
}

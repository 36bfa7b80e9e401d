using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Brarivik.EthernetIpTool.EipPropertyGrid;
using Brarivik.Protocols.EthernetIp;
using Newtonsoft.Json;

namespace Zenleto.EthernetIpTool
{
    /// <summary>
    /// The EtherNet/IP port configuration tool: the parameter grid over the devices of its address
    /// section. Reads and writes go to every address; the grid shows the values of the first device
    /// that answers.
    /// </summary>
    public class EthernetIpToolForm : Form
    {
        private readonly EipPropertyGrid _eipPropertyGrid = new EipPropertyGrid { Dock = DockStyle.Fill };

        private readonly EipParameterContainer _eipParameterContainer = LoadParameterDescription();

        private readonly EipCommunication _eipCommunication = new EipCommunication();

        /// <summary>
        /// Kept by the grid, which changes it when addresses are edited.
        /// </summary>
        private readonly List<IPAddress> _ipAddresses;

        public EthernetIpToolForm(List<IPAddress> ipAddresses)
        {
            _ipAddresses = ipAddresses;
            Text = Strings.IdPortConfiguration;
            Size = new Size(1000, 560);
            StartPosition = FormStartPosition.CenterParent;
            // Hooked after the grid's own Load handler, which the container needs.
            _eipPropertyGrid.Load += EipPropertyGrid_Load;
            _eipPropertyGrid.ReadEvent += EipPropertyGrid_ReadEvent;
            _eipPropertyGrid.WriteEvent += EipPropertyGrid_WriteEvent;
            _eipPropertyGrid.CloseButtonPressedEvent += Close;
            FormClosed += (sender, e) => _eipPropertyGrid.SaveSettings();
            Controls.Add(_eipPropertyGrid);
        }

        /// <summary>
        /// The classes, texts and enums that the grid shows, from the description embedded in this
        /// assembly.
        /// </summary>
        private static EipParameterContainer LoadParameterDescription()
        {
            using (Stream stream = typeof(EthernetIpToolForm).Assembly.GetManifestResourceStream("Zenleto.EthernetIpTool.EipParameterDescription.json"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<EipParameterContainer>(reader.ReadToEnd());
            }
        }

        private void EipPropertyGrid_Load(object sender, EventArgs e)
        {
            _eipPropertyGrid.SetEipParameterContainer(_eipParameterContainer);
            _eipPropertyGrid.SetIpAddresses(_ipAddresses);
        }

        private void EipPropertyGrid_ReadEvent(object sender, ReadEventArgs e)
        {
            ShowResult(Strings.IdParametersReadFrom, e.IpAddresses, ReadIntoGrid(e.IpAddresses, e.EipParameters));
        }

        /// <summary>
        /// Writes to every address, then reads the written parameters back, which clears their
        /// changed state in the grid.
        /// </summary>
        private void EipPropertyGrid_WriteEvent(object sender, WriteEventArgs e)
        {
            // The grid raises the event also when nothing was changed.
            if (e.EipParameters.Count == 0)
            {
                return;
            }
            List<IPAddress> noAnswer = e.IpAddresses.Where(x => !_eipCommunication.TryWriteParameters(x, e.EipParameters)).ToList();
            ReadIntoGrid(e.IpAddresses.Except(noAnswer).ToList(), e.EipParameters);
            ShowResult(Strings.IdParametersWrittenTo, e.IpAddresses, noAnswer);
        }

        /// <summary>
        /// A request names only the parameter; its instance comes from the item in the description.
        /// Returns the addresses that did not answer.
        /// </summary>
        private List<IPAddress> ReadIntoGrid(List<IPAddress> ipAddresses, List<EipParameter> requested)
        {
            List<IPAddress> noAnswer = new List<IPAddress>();
            List<EipParameter> firstAnswer = null;
            foreach (IPAddress ipAddress in ipAddresses)
            {
                List<EipParameter> parameters = _eipParameterContainer.Classes
                    .SelectMany(x => x.EipAttributes).SelectMany(x => x.EipAttributeItems)
                    .Where(x => requested.Any(r => r.ParameterId == x.Id))
                    .Select(x => new EipParameter { ParameterId = x.Id, Instance = x.Instance }).ToList();
                if (!_eipCommunication.TryReadParameters(ipAddress, parameters))
                {
                    noAnswer.Add(ipAddress);
                }
                else if (firstAnswer == null)
                {
                    firstAnswer = parameters.Where(x => x.Value != null).ToList();
                }
            }
            if (firstAnswer != null)
            {
                _eipPropertyGrid.UpdateParameters(firstAnswer);
            }
            return noAnswer;
        }

        private void ShowResult(string text, List<IPAddress> ipAddresses, List<IPAddress> noAnswer)
        {
            string message = text + " " + string.Join(", ", ipAddresses.Except(noAnswer));
            if (noAnswer.Count > 0)
            {
                message += "; " + Strings.IdNoAnswerFrom + " " + string.Join(", ", noAnswer);
            }
            _eipPropertyGrid.ShowMessageInStatusStrip(message, noAnswer.Count > 0 ? Color.Red : Color.Black);
        }
    }
}

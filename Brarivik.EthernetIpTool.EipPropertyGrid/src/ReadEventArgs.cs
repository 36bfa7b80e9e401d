/*
 * Carries the parameters to read and the target device addresses for ReadEvent; both lists are
 * stored by reference, and the address list may be null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Brarivik.Protocols.EthernetIp;

namespace Brarivik.EthernetIpTool.EipPropertyGrid
{
    public class ReadEventArgs : EventArgs
    {
        public List<EipParameter> EipParameters;

        public List<IPAddress> IpAddresses;

        public ReadEventArgs(List<IPAddress> ipAddresses, List<EipParameter> eipParameters)
        {
            IpAddresses = ipAddresses;
            EipParameters = eipParameters;
        }
    }
}

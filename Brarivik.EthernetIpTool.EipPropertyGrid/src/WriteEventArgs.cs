/*
 * Carries the parameter values to write and the target device addresses for WriteEvent; both lists
 * are stored by reference, and the address list may be null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Brarivik.Protocols.EthernetIp;

namespace Brarivik.EthernetIpTool.EipPropertyGrid
{
    public class WriteEventArgs : EventArgs
    {
        public List<EipParameter> EipParameters;

        public List<IPAddress> IpAddresses;

        public WriteEventArgs(List<IPAddress> ipAddresses, List<EipParameter> eipParameters)
        {
            IpAddresses = ipAddresses;
            EipParameters = eipParameters;
        }
    }
}

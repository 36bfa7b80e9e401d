// Stand-in for the maker's MTXP connector library Brarivik.Protocols.Mtxp.Connector (not served by
// any registry): one MTXP connection to a device, answered by the device stand-in (MtxpConnector).
using System;
using System.Collections.Generic;

namespace Brarivik.Protocols.Mtxp.Connector.Interface
{
    public interface IMtxpConnector : IDisposable
    {
        /// <summary>Throws when the device does not answer.</summary>
        void Connect();

        /// <summary>Writes an object; throws when the device refuses it.</summary>
        void SetObj(int objectId, ushort index, byte[] data);

        /// <summary>Reads an object; throws when the device refuses it. The reply may be longer than count.</summary>
        IEnumerable<byte> GetObj(int objectId, ushort index, ushort count);
    }
}

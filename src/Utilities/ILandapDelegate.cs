/*
 * Callback that receives a discovery packet together with the remote host that sent it.
 */
using System;

namespace Rennonor.Utilities
{
    interface ILandapDelegate
    {
        void Landap_OnDiscovery(String remoteHost, DDiscoveryPacket data);
    }
}

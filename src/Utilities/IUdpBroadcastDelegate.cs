/*
 * Callbacks for a UDP receiver's life cycle: starting, each received payload with local and remote
 * hosts, stopping, and errors.
 */
using System;

namespace Rennonor.Utilities
{
    interface IUdpBroadcastDelegate
    {
        void OnUdpStarting();
        void OnUdpReceiveFrom(String localHost, String remoteHost, byte[] data);
        void OnUdpStoped();
        void OnUdpError(String msg);
    }
}

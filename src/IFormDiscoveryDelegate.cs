/*
 * Callback contract for receiving a selected discovery result with its IP and port.
 */
using Rennonor.Utilities;

namespace Rennonor
{
    public interface IFormDiscoveryDelegate
    {
        void FormDiscovery_OnSelected(string ip, string port, DDiscoveryPacket discoveryPacket);
    }
}

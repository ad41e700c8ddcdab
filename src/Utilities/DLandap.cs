/*
 * Runs a LAN broadcast exchange over UDP. start opens one DUdpBroadcast per local address from
 * DUtil.GetHostAddressList, sends the same payload on each, and registers this object as their
 * callback. startDiscovery builds a DISCOVERY packet and starts it on the V1 port. Replies arrive
 * through OnUdpReceiveFrom, which passes to the ILandapDelegate only those whose opcode and
 * protocol version match the latest request. _command and _pVer are shared between the sending and
 * receiving sides, so a new start changes which replies are accepted.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Rennonor.Utilities
{
    internal class DLandap : IUdpBroadcastDelegate
    {
        private ILandapDelegate _landapDelegate;
        private OPCODE _command;
        private PVER _pVer;
        /// <summary>
        /// Holds one sender per local address, in address-list order; it is null while stopped.
        /// </summary>
        private DUdpBroadcast[] udpList;

        public DLandap(ILandapDelegate landapDelegate)
        {
            _landapDelegate = landapDelegate;
        }

        public void start(int remotePort, OPCODE command, byte[] data)
        {
            // Earlier senders are stopped first, so only one round runs at a time. With no local
            // addresses udpList stays null and nothing is sent.
            stop();
            _command = command;
            int index = 0;

            List<IPAddress> addressList = DUtil.GetHostAddressList();

            if (addressList.Count > 0)
            {
                udpList = new DUdpBroadcast[addressList.Count];
                foreach (var itr in addressList)
                {
                    udpList[index] = new DUdpBroadcast(itr.ToString(), this);
                    udpList[index].start(remotePort, data);
                    index++;
                }
            }
        }

        public void stop()
        {
            if (udpList != null)
            {
                foreach (var itr in udpList)
                {
                    itr.stop();
                }
            }
            udpList = null;
        }

        public void startDiscovery()
        {
            startDiscovery(PVER.V1, null, null);
        }

        public void startDiscovery(PVER pVer)
        {
            startDiscovery(pVer, null, null);
        }

        public void startDiscovery(PVER pVer, byte[] mac, byte[] ip)
        {
            _command = OPCODE.DISCOVERY;
            _pVer = pVer;

            // Discovery always targets the V1 port, even when pVer asks for a later protocol
            // version; the version travels only in hpVer.
            int remotePort = (int)LANDAP_PORT.V1;
            DLandapPacket dp = new DLandapPacket();
            dp.hid = 0xFDFD;
            dp.hseq = 0x0000;
            dp.hopCode = (ushort)_command;
            if (mac == null)
            {
                // The defaults are an all-FF MAC and a zero IP. hretCode is 0x7777 when a MAC or
                // an IP is supplied and 0 when neither is.
                dp.hmac = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            }
            else
            {
                dp.hmac = mac;
            }
            if (ip == null)
            {
                dp.hip = new byte[] { 0x00, 0x00, 0x00, 0x00 };
            }
            else
            {
                dp.hip = ip;
            }
            if (mac != null || ip != null)
            {
                dp.hretCode = 0x7777;
            }
            else
            {
                dp.hretCode = 0;
            }
            dp.hpVer = (ushort)_pVer;
            dp.hbodyLen = 0x0000;
            // Body length is 0 and the timestamp is eight zero bytes; the byte layout comes from
            // DLandapPacket.getDataStream.
            dp.htimestamp = new byte[8];

            start(remotePort, _command, dp.getDataStream());
        }

        #region IUdpBroadcastDelegate

        /// <summary>
        /// Replies are parsed only while the current command is DISCOVERY. A reply carrying a
        /// different protocol version, such as one answering an earlier discovery, is also dropped,
        /// since _pVer holds only the latest request.
        /// </summary>
        public void OnUdpReceiveFrom(string localHost, string remoteHost, byte[] data)
        {
            if (_command == OPCODE.DISCOVERY)
            {
                var rp = new DDiscoveryPacket(data);
                rp.LocalHost = localHost;
                rp.RemoteHost = remoteHost;

                if (rp.hopCode != (ushort)_command)
                {
                    return;
                }

                if (rp.hpVer != (ushort)_pVer)
                {
                    return;
                }

                if (_landapDelegate != null)
                {
                    _landapDelegate.Landap_OnDiscovery(remoteHost, rp);
                }
            }
        }

        /// <summary>
        /// Start, stop and error notifications from the senders are ignored here, so an interface
        /// that fails goes unreported.
        /// </summary>
        public void OnUdpStarting()
        {
        }

        public void OnUdpStoped()
        {
        }

        public void OnUdpError(string msg)
        {
        }

        #endregion;

        private void getAllNetworkInterface()
        {
            foreach (IPAddress addr in System.Net.Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (addr.AddressFamily == AddressFamily.InterNetwork)
                {
                    Console.WriteLine(addr.ToString());
                }
            }

            Console.WriteLine("==========================");

            foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet ||
                    nic.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211)
                {
                    string ip = "";
                    string mask = "";
                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation addr in nic.GetIPProperties().UnicastAddresses)
                    {
                        if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            ip = addr.Address.ToString();
                            mask = addr.IPv4Mask.ToString();
                        }
                    }

                    var mac = nic.GetPhysicalAddress();
                    string name = nic.Name;
                    string desc = nic.Description;
                    Console.WriteLine("{0,13:S}-{1,18:S}-{2,18:S}-{3}-{4}", mac, ip, mask, name, desc);
                }
            }
        }
    }
}

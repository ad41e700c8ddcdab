using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Rennonor.Utilities
{
    internal class DUdpBroadcast
    {
        private String _localHost;
        /// <summary>
        /// One 4 KB buffer is shared by every receive; each datagram is copied out of it before the
        /// next receive is posted.
        /// </summary>
        private byte[] _dataStream = new byte[1024 * 4];
        private Socket _clientSocket;
        private EndPoint _epServer;
        private byte[] _recData;
        private IUdpBroadcastDelegate _udpBroadcastDelegate;

        public String LocalHost{ get {return _localHost;} }

        public DUdpBroadcast(String localHost, IUdpBroadcastDelegate udpBroadcastDelegate)
        {
            _localHost = localHost;
            _udpBroadcastDelegate = udpBroadcastDelegate;
        }

        public Boolean start(int remotePort, String data)
        {
            // The string is sent as ASCII bytes.
            return start(remotePort, Encoding.ASCII.GetBytes(data));
        }

        public Boolean start(int remotePort, byte[] data)
        {
            try
            {
                if (_udpBroadcastDelegate != null)
                    _udpBroadcastDelegate.OnUdpStarting();

                // Using UDP sockets
                _clientSocket = new Socket(AddressFamily.InterNetwork,
                    SocketType.Dgram,
                    ProtocolType.Udp);
                _clientSocket.EnableBroadcast = true;
                _clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);

                IPAddress address;
                // Binding to the given address chooses the interface used to send and receive. If
                // localHost does not parse, the socket is not bound here and the system picks the
                // address when sending.
                if (IPAddress.TryParse(_localHost, out address))
                {
                    IPEndPoint localIpEndPoint = new IPEndPoint(address, 0);
                    _clientSocket.Bind(localIpEndPoint);
                }
                _epServer = new IPEndPoint(IPAddress.Broadcast, remotePort);

                // Both operations are queued without waiting, so true means only that they
                // started, not that anything was sent or received.
                _clientSocket.BeginSendTo(data, 0, data.Length, SocketFlags.None, _epServer, new AsyncCallback(SendData), null);

                Array.Clear(this._dataStream, 0, this._dataStream.Length);
                // _epServer is passed by reference as the API requires; the real sender is taken
                // from EndReceiveFrom in ReceiveData.
                _clientSocket.BeginReceiveFrom(_dataStream, 0, _dataStream.Length, SocketFlags.None, ref _epServer,
                                     new AsyncCallback(ReceiveData), null);

                return true;
            }
            catch (Exception e)
            {
                String msg = String.Format("UDP Client Start Error: {0}", e.Message);
                if (_clientSocket != null)
                    _clientSocket.Close();

                if (_udpBroadcastDelegate != null)
                    _udpBroadcastDelegate.OnUdpError(msg);
                return false;
            }
        }

        /// <summary>
        /// Closing makes the pending receive complete with ObjectDisposedException, which
        /// ReceiveData ignores, ending the listening loop.
        /// </summary>
        public void stop() {
            try
            {
                if(_clientSocket != null)
                    _clientSocket.Close();

                if (_udpBroadcastDelegate != null)
                    _udpBroadcastDelegate.OnUdpStoped();
            }
            catch (Exception e) {
                String msg = String.Format("UDP Client Closing Error: {0}", e.Message);

                if (_udpBroadcastDelegate != null)
                    _udpBroadcastDelegate.OnUdpError(msg);
            }
        }

        private void SendData(IAsyncResult ar)
        {
            try
            {
                _clientSocket.EndSend(ar);
            }
            catch (Exception ex)
            {
                String msg = String.Format("UDP Client Send Data Error: {0}", ex.Message);

                if (_udpBroadcastDelegate != null)
                    _udpBroadcastDelegate.OnUdpError(msg);
            }
        }

        /// <summary>
        /// Handles one datagram, then posts the next receive, forming the listening loop.
        /// </summary>
        private void ReceiveData(IAsyncResult ar)
        {
            try
            {
                EndPoint epSender = new IPEndPoint(IPAddress.Any, 0);
                int recReadLen = _clientSocket.EndReceiveFrom(ar, ref epSender);

                // A fresh array for each datagram lets the delegate keep it after the shared
                // buffer is cleared and reused.
                _recData = new byte[recReadLen];
                Array.Copy(_dataStream, _recData, recReadLen);

                if (_udpBroadcastDelegate != null)
                {
                    // Exceptions from the delegate are reported but do not stop the loop.
                    try
                    {
                        _udpBroadcastDelegate.OnUdpReceiveFrom(_localHost, epSender.ToString(), _recData);
                    }
                    catch (Exception e)
                    {
                        String msg = String.Format("UDP Client Receive Data Error: {0}", e.Message);
                        _udpBroadcastDelegate.OnUdpError(msg);
                    }
                }

                Array.Clear(this._dataStream, 0, this._dataStream.Length);
                _clientSocket.BeginReceiveFrom(_dataStream, 0, _dataStream.Length, SocketFlags.None, ref _epServer,
                                      new AsyncCallback(ReceiveData), null);
            }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                // No further receive is posted after such an error, so listening stops.
                String msg = String.Format("UDP Client Receive Data Error: {0}", e.Message);

                if (_udpBroadcastDelegate != null)
                    _udpBroadcastDelegate.OnUdpError(msg);
            }
        }
    }
}

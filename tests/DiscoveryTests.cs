/*
 * Covers device discovery from end to end: the discovery dialog listing a camera that answers on
 * loopback, the UDP sockets the dialog opens and disposes, and the packet classes that build and
 * parse discovery requests and replies. AskCamera sends one raw request and returns the raw reply,
 * so the parsing tests can work on exact bytes. Recorder captures what DLandap hands to its
 * delegate once a reply passes its filters. The last test sets DLandap's private command and
 * version fields by reflection, because OnUdpReceiveFrom compares each reply against them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Windows.Forms;
using Rennonor.Utilities;
using Xunit;

namespace Rennonor.Tests
{
    /// <summary>
    /// The discovery broadcast only stays on this machine inside the README's network namespace.
    /// </summary>
    public class DiscoveryTests
    {
        [Fact]
        public void DiscoveryListsTheCameraAndPickingItFillsHostAndPort()
        {
            // Stores the settings through the shared ConnectTests helper before the connect step
            // at the end of this test.
            ConnectTests.Settings(true, true, false);
            using (CameraStandIn camera = new CameraStandIn("--model CAM-200"))
            using (FormMain main = new FormMain())
            {
                main.Show();
                string[] row = null;
                Ui.WhenShown<FormDiscovery>(f =>
                {
                    ListView list = Ui.Get<ListView>(f, "listView_devices");
                    // Ui.Pump keeps the message loop running until a reply fills the list. If no
                    // reply arrives, the dialog is closed so the click below returns, and the row
                    // assert then fails because row is still null.
                    if (Ui.Pump(() => list.Items.Count > 0))
                    {
                        // The columns are read before the item is selected, so the assert below
                        // checks name, model, address, port and MAC in that order.
                        row = list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(i => i.Text).ToArray();
                        list.Items[0].Selected = true;
                        Ui.Click(f, "bt_ok");
                    }
                    else
                    {
                        f.Close();
                    }
                });
                Ui.Click(main, "bt_discovery");
                Assert.Equal(new[] { "CAM-200 camera", "CAM-200", "127.0.0.1", camera.Port.ToString(), "02:00:7F:00:00:01" }, row);
                Assert.Equal("127.0.0.1", Ui.Get<TextBox>(main, "textBox_host").Text);
                Assert.Equal(camera.Port.ToString(), Ui.Get<TextBox>(main, "textBox_port").Text);
                // Picking a device also writes the port to the config file, not only into the text
                // box.
                DNT saved = new DNT();
                saved.LoadConfigFile();
                Assert.Equal(camera.Port.ToString(), saved.Port);
                // A connect to the picked port that shows no message box proves the filled values
                // work, and it fills the model field from the device.
                Assert.Empty(ConnectTests.Connect(main, camera.Port));
                Assert.Equal("CAM-200", Ui.Get<TextBox>(main, "textBox_model").Text);
            }
        }
    
        [Fact]
        public void WithoutAnswerTheListStaysEmptyAndClosingStopsTheSockets()
        {
            using (FormMain main = new FormMain())
            using (FormDiscovery discovery = new FormDiscovery(main))
            {
                discovery.Show();
                // Reaches the private DLandap and its udpList by reflection, so the sockets can
                // still be checked after the dialog closes.
                Socket[] sockets = Ui.Get<DUdpBroadcast[]>(Ui.Get<DLandap>(discovery, "_landap"), "udpList")
                    .Select(u => Ui.Get<Socket>(u, "_clientSocket")).ToArray();
                Assert.NotEmpty(sockets);
                // Pumps for the full timeout with no stop condition, which gives any reply time to
                // arrive.
                Ui.Pump(() => false, 1000);
                Assert.Empty(Ui.Get<ListView>(discovery, "listView_devices").Items);
                discovery.Close();
                // Reading Available on a disposed socket throws ObjectDisposedException, so each
                // socket must have been disposed when the dialog closed.
                Assert.All(sockets, s => Assert.Throws<ObjectDisposedException>(() => s.Available));
            }
        }

        /// <summary>
        /// Captures each packet that DLandap passes to its delegate after filtering, so a test can
        /// count what got through.
        /// </summary>
        private class Recorder : ILandapDelegate
        {
            public readonly List<DDiscoveryPacket> Packets = new List<DDiscoveryPacket>();

            public void Landap_OnDiscovery(string remoteHost, DDiscoveryPacket data)
            {
                Packets.Add(data);
            }
        }

        /// <summary>
        /// Sends one DISCOVERY request with the given protocol version from an ephemeral loopback
        /// port to the V1 LANDAP port. Returns the first datagram that comes back, or throws once
        /// the five-second receive timeout passes.
        /// </summary>
        private static byte[] AskCamera(ushort pVer)
        {
            DLandapPacket request = new DLandapPacket
            {
                hid = 0xFDFD, hopCode = (ushort)OPCODE.DISCOVERY, hmac = new byte[6], hip = new byte[4], hpVer = pVer, htimestamp = new byte[8],
            };
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                client.Client.ReceiveTimeout = 5000;
                byte[] data = request.getDataStream();
                client.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, (int)LANDAP_PORT.V1));
                IPEndPoint sender = null;
                // Receive fills sender with the replying endpoint, but only the bytes are
                // returned.
                return client.Receive(ref sender);
            }
        }

        [Fact]
        public void APacketReadsBackAsItWasWritten()
        {
            DDiscoveryPacket sent = new DDiscoveryPacket
            {
                hid = 0xFDFD, hopCode = (ushort)OPCODE.DISCOVERY, hmac = new byte[6], hip = new byte[4], hpVer = (ushort)PVER.V1, htimestamp = new byte[8],
                brandName = "Brand", productName = "Camera", modelName = "CAM-300", version = "1.00", productType = 7, productHwSpec = 9,
                mac = new byte[] { 2, 0, 0x7F, 0, 0, 1 }, cameraName = "Door", ip = new byte[] { 192, 168, 0, 20 }, webPort = 8080,
                reserved = 1, specifyDNS = 2, netMask = new byte[] { 255, 255, 255, 0 }, gateway = new byte[] { 192, 168, 0, 1 },
                primaryDNS = new byte[] { 192, 168, 0, 2 }, secondaryDNS = new byte[] { 192, 168, 0, 3 }, dhcp = 1,
                dateTime = "2026-12-14 10:00", timeZone = 0x1234, dst = 1,
            };
            byte[] data = sent.getDataStream();
            // The body is 312 bytes after the V1 header, and the camera's reply below has the same
            // size even though its strings differ.
            Assert.Equal(DLandapPacket.HeaderLen_V1 + 312, data.Length);
            DDiscoveryPacket read = new DDiscoveryPacket(data);
            // The fields are compared as one array, so a mismatch shows every value together;
            // primaryDNS is not included.
            Assert.Equal(new object[] { "CAM-300", "Door", "192.168.0.20", 8080, (byte)2, "255.255.255.0", "192.168.0.1", "192.168.0.3", (byte)1, "2026-12-14 10:00", (ushort)0x1234, (byte)1 },
                new object[] { read.modelName, read.cameraName, DUtil.BytesToIP(read.ip), (int)read.webPort, read.specifyDNS, DUtil.BytesToIP(read.netMask), DUtil.BytesToIP(read.gateway),
                    DUtil.BytesToIP(read.secondaryDNS), read.dhcp, read.dateTime, read.timeZone, read.dst });
        }

        [Fact]
        public void RepliesAreParsedAndFilteredByOpCodeAndVersion()
        {
            byte[] v1, v3;
            using (CameraStandIn camera = new CameraStandIn("--model CAM-200"))
            {
                // Replies to V1 and V3 requests differ in header length but both carry the same
                // 312-byte body.
                v1 = AskCamera((ushort)PVER.V1);
                v3 = AskCamera((ushort)PVER.V3);
                DDiscoveryPacket packet = new DDiscoveryPacket(v1);
                Assert.Equal(DLandapPacket.HeaderLen_V1 + 312, v1.Length);
                Assert.Equal("CAM-200", packet.modelName);
                Assert.Equal("CAM-200 camera", packet.cameraName);
                Assert.Equal("127.0.0.1", DUtil.BytesToIP(packet.ip));
                Assert.Equal(camera.Port, packet.webPort);
                DDiscoveryPacket packet3 = new DDiscoveryPacket(v3);
                Assert.Equal(DLandapPacket.HeaderLen_V3 + 312, v3.Length);
                Assert.Equal("CAM-200", packet3.modelName);
                Assert.Equal(camera.Port, packet3.webPort);
            }
            // A packet one byte short is rejected with ArgumentException rather than parsed
            // partly.
            Assert.Throws<ArgumentException>(() => new DDiscoveryPacket(v1.Take(v1.Length - 1).ToArray()));

            Recorder recorder = new Recorder();
            DLandap landap = new DLandap(recorder);
            // Reflection sets the command and version that DLandap filters replies against,
            // without starting a search or opening sockets.
            typeof(DLandap).GetField("_command", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(landap, OPCODE.DISCOVERY);
            typeof(DLandap).GetField("_pVer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(landap, PVER.V1);
            byte[] otherOpCode = (byte[])v1.Clone();
            // Changing byte 4 yields a copy that the filter must drop as a different opcode.
            otherOpCode[4] = 0xA2;
            landap.OnUdpReceiveFrom("127.0.0.1", "127.0.0.1:62976", otherOpCode);
            // The V3 reply is dropped because the listener is set to V1.
            landap.OnUdpReceiveFrom("127.0.0.1", "127.0.0.1:62976", v3);
            Assert.Empty(recorder.Packets);
            landap.OnUdpReceiveFrom("127.0.0.1", "127.0.0.1:62976", v1);
            // RemoteHost is taken from the second argument, the endpoint string with its port, not
            // from the first.
            Assert.Equal("127.0.0.1:62976", Assert.Single(recorder.Packets).RemoteHost);
        }
    }
}

/*
 * Reads and writes the header that starts each packet: id, sequence, operation code, a 6-byte MAC,
 * a 4-byte IP, return code, version and body length. The version decides the header size. PVER.V3
 * adds an 8-byte timestamp, making it 30 bytes instead of 22. The result is kept in
 * dataStreamHeaderLen so subclasses know where their body begins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rennonor.Utilities
{
    public class DLandapPacket
    {
        /// <summary>
        /// 2+2+2+6+4+2+2+2 = 22 bytes; V3 appends 8 timestamp bytes for 30.
        /// </summary>
        public const int HeaderLen_V1 = 22;
        public const int HeaderLen_V3 = 30;

        public ushort hid { get; set; }
        public ushort hseq { get; set; }
        public ushort hopCode { get; set; }
        public byte[] hmac { get; set; }
        public byte[] hip { get; set; }
        public ushort hretCode { get; set; }
        public ushort hpVer { get; set; }
        public ushort hbodyLen { get; set; }
        public byte[] htimestamp { get; set; }

        /// <summary>
        /// Subclasses such as DDiscoveryPacket offset their body fields by this. It stays 22 unless
        /// a parsed or serialized header carries version PVER.V3.
        /// </summary>
        protected int dataStreamHeaderLen = DLandapPacket.HeaderLen_V1;

        public DLandapPacket()
        {
        }

        public DLandapPacket(byte[] dataStream)
        {
            if (dataStream == null)
                throw new ArgumentNullException("dataStream");
            if (dataStream.Length < DLandapPacket.HeaderLen_V1)
                throw new ArgumentException("Data stream is too short for the packet header.", "dataStream");

            hid = BitConverter.ToUInt16(dataStream, 0);
            hseq = BitConverter.ToUInt16(dataStream, 2);
            hopCode = BitConverter.ToUInt16(dataStream, 4);

            hmac = new byte[6];
            Array.Copy(dataStream, 6, hmac, 0, 6);

            hip = new byte[4];
            Array.Copy(dataStream, 12, hip, 0, 4);

            hretCode = BitConverter.ToUInt16(dataStream, 16);

            hpVer = BitConverter.ToUInt16(dataStream, 18);
            hbodyLen = BitConverter.ToUInt16(dataStream, 20);
            // A 22-byte stream passes the first length check; the 30-byte minimum applies only
            // once the version claims V3.
            if (hpVer == (ushort)PVER.V3)
            {
                if (dataStream.Length < DLandapPacket.HeaderLen_V3)
                    throw new ArgumentException("Data stream is too short for the packet header.", "dataStream");
                htimestamp = new byte[8];
                Array.Copy(dataStream, DLandapPacket.HeaderLen_V1, htimestamp, 0, 8);
                dataStreamHeaderLen = DLandapPacket.HeaderLen_V3;
            } else {
                dataStreamHeaderLen = DLandapPacket.HeaderLen_V1;
            }
        }

        /// <summary>
        /// hmac, hip and, for V3, htimestamp must be set, since AddRange throws on null; their
        /// lengths are written as they stand.
        /// </summary>
        public virtual byte[] getDataStream()
        {
            List<byte> combine = new List<byte>();
            combine.AddRange(BitConverter.GetBytes(hid));
            combine.AddRange(BitConverter.GetBytes(hseq));
            combine.AddRange(BitConverter.GetBytes(hopCode));
            combine.AddRange(hmac);
            combine.AddRange(hip);
            combine.AddRange(BitConverter.GetBytes(hretCode));
            combine.AddRange(BitConverter.GetBytes(hpVer));
            combine.AddRange(BitConverter.GetBytes(hbodyLen));
            if (hpVer == (ushort)PVER.V3)
            {
                combine.AddRange(htimestamp);
                // Serializing also updates the header length, keeping it in step with hpVer.
                dataStreamHeaderLen = DLandapPacket.HeaderLen_V3;
            } else {
                dataStreamHeaderLen = DLandapPacket.HeaderLen_V1;
            }

            return combine.ToArray();
        }
    }
}

/*
 * Holds the 28-byte common header of ACS packets and converts it to and from bytes; the video,
 * audio and control headers extend it, reading and writing their own fields from offset 28 onward
 * on top of what this class produces. Multi-byte fields go through BitConverter and so use the
 * machine's byte order, while the four ID bytes are copied exactly as they are.
 */
using System;
using System.Text;

namespace Rennonor.Utilities {
    /// <summary>
    /// Advanced IP-Camera Stream (ACS) Header
    /// </summary>
    public class DAcsHeader {
        //------------------------------------------
        // Public Attribute
        //------------------------------------------
        /// <summary>
        /// [0-3] identifier "ACS type code"
        /// 0x000001F5 = Video, 0x000001F6 = Audio, 0x000001F7 = Control
        /// </summary>
        public byte[] ulHdrID = new byte[4];

        /// <summary>
        /// [4-7] Header length
        /// </summary>
        public uint ulHdrLength;

        /// <summary>
        /// [8-11] Data length
        /// </summary>
        public uint ulDataLength;

        /// <summary>
        /// [12-15] The number of frame
        /// </summary>
        public uint ulSequenceNumber;

        /// <summary>
        /// [16-19] The unix time
        /// </summary>
        public uint ulTimeSec;

        /// <summary>
        /// [20-23] The microsecond time
        /// </summary>
        public uint ulTimeUSec;

        /// <summary>
        /// [24-27] Data checksum
        /// </summary>
        public uint ulDataCheckSum;

        // String to return.
        protected StringBuilder _tempString = new StringBuilder();

        // Methods
        public DAcsHeader() {
        }

        /// <summary>
        /// The buffer must hold at least 28 bytes or BitConverter throws; subclasses pass the same
        /// buffer up and read further offsets from it.
        /// </summary>
        public DAcsHeader(byte[] acs) {
            Array.Copy(acs, 0, ulHdrID, 0, 4);
            ulHdrLength = BitConverter.ToUInt32(acs, 4);
            ulDataLength = BitConverter.ToUInt32(acs, 8);
            ulSequenceNumber = BitConverter.ToUInt32(acs, 12);
            ulTimeSec = BitConverter.ToUInt32(acs, 16);
            ulTimeUSec = BitConverter.ToUInt32(acs, 20);
            ulDataCheckSum = BitConverter.ToUInt32(acs, 24);
        }

        public virtual byte[] GetBytes() {
            // The buffer is sized from ulHdrLength, which must be at least 28 for the copies below
            // to fit; subclasses set it to their full size (40 for audio, 32 for control) and fill
            // the tail after this returns.
            byte[] acs = new byte[ulHdrLength];

            Array.Copy(ulHdrID, 0, acs, 0, 4);
            Array.Copy(BitConverter.GetBytes(ulHdrLength), 0, acs, 4, 4);
            Array.Copy(BitConverter.GetBytes(ulDataLength), 0, acs, 8, 4);
            Array.Copy(BitConverter.GetBytes(ulSequenceNumber), 0, acs, 12, 4);
            Array.Copy(BitConverter.GetBytes(ulTimeSec), 0, acs, 16, 4);
            Array.Copy(BitConverter.GetBytes(ulTimeUSec), 0, acs, 20, 4);
            Array.Copy(BitConverter.GetBytes(ulDataCheckSum), 0, acs, 24, 4);

            return acs;
        }

        public virtual string GetString() {
            // Each instance has one builder, cleared here and then appended to by subclass
            // overrides after they call this method, so the base lines always come first.
            _tempString.Clear();

            string str = "Advanced IP-Camera Stream (ACS) Header:\r\n";
            _tempString.Append(str);

            str = "\r\n  ulHdrID = 0x" + DUtil.BytesToHexs(ulHdrID);
            _tempString.Append(str);

            str = "\r\n  ulHdrLength = " + ulHdrLength;
            _tempString.Append(str);

            str = "\r\n  ulDataLength = " + ulDataLength;
            _tempString.Append(str);

            str = "\r\n  ulSequenceNumber = " + ulSequenceNumber;
            _tempString.Append(str);

            str = "\r\n  ulTimeSec = " + ulTimeSec;
            _tempString.Append(str);

            str = "\r\n  ulTimeUSec = " + ulTimeUSec;
            _tempString.Append(str);

            str = "\r\n  ulDataCheckSum = " + ulDataCheckSum;
            _tempString.Append(str);

            return _tempString.ToString();
        }

        public void incSequenceNumber() {
            // In the default unchecked context the counter wraps from 4294967295 back to 0.
            ulSequenceNumber++;
        }

    }
}

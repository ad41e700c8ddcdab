/*
 * Builds the 32-byte control packet: the 28-byte base header followed by a 4-byte control code,
 * with the same code also stored as the data checksum.
 */
using System;

namespace Rennonor.Utilities {
    /// <summary>
    /// Advanced IP-Camera Stream (ACS) Control Header
    /// </summary>
    class DAcsControlHeader : DAcsHeader {
        //------------------------------------------
        // Defined
        //------------------------------------------
        /**
         * Control Code
         */
        public const uint CC_HEART_BEAT = 1;
        public const uint CC_OCCUPY = 2;
        public const uint CC_RELEASE = 3;
        public const uint CC_TALK_BEGIN = 4;
        public const uint CC_TALK_END = 5;
        public const uint CC_END_SESSION = 6; /* force terminate session */
        public const uint CC_TALK_BEGIN_WITHOUT_MUTE = 7;

        //------------------------------------------
        // Public Attribute
        //------------------------------------------
        public uint uControlCode = CC_HEART_BEAT;

        // Methods
        public DAcsControlHeader(uint controlcode) {
            ulHdrID = new byte[4] { 0x00, 0x00, 0x01, 0xf7 };
            ulHdrLength = 32;       /* 28 + 4 */
            ulDataLength = 4;       /* 4 bytes data */
            ulSequenceNumber = 0;
            ulTimeSec = 0;
            ulTimeUSec = 0;
            // Routed through SetControlCode so the checksum field and the code are equal from the
            // start.
            SetControlCode(controlcode);
        }

        public void SetControlCode(uint controlcode) {
            ulDataCheckSum = controlcode;
            uControlCode = controlcode;
        }

        public byte[] GetByte() {
            byte[] acs = base.GetBytes();

            // Overwrites bytes 28–31 of the 32-byte buffer the base allocates; for CC_OCCUPY a
            // little-endian machine writes 02 00 00 00 there, and bytes 24–27 carry the same value
            // as the checksum.
            Array.Copy(BitConverter.GetBytes(uControlCode), 0, acs, 28, 0x04);

            return acs;
        }
    }
}

using System;

namespace Rennonor.Utilities {
    /// <summary>
    /// Advanced IP-Camera Stream (ACS) Audio Header
    /// </summary>
    class DAcsAudioHeader : DAcsHeader {
        //------------------------------------------
        // Defined
        //------------------------------------------
        public const int AFMT_MS_ADPCM = (0x00000000);    /* Unsupported yet */
        /// <summary>
        /// Each format is a single bit, so usFormat can be tested with a mask. MS ADPCM is zero and
        /// never passes a mask test.
        /// </summary>
        public const int AFMT_MU_LAW   = (0x00000001);
        public const int AFMT_A_LAW    = (0x00000002);
        public const int AFMT_IMA_ADPCM= (0x00000004);    /* Unsupported yet */
        public const int AFMT_U8       = (0x00000008);
        public const int AFMT_S16_LE   = (0x00000010);    /* Little-endian */
        public const int AFMT_S16_BE   = (0x00000020);    /* Big-endian */
        public const int AFMT_S8       = (0x00000040);
        public const int AFMT_U16_LE   = (0x00000080);    /* Little-endian */
        public const int AFMT_U16_BE   = (0x00000100);    /* Big-endian */
        public const int AFMT_MPEG     = (0x00000200);    /* IEC-1172-3 */
        public const int AFMT_AC3      = (0x00000400);    /* Dolby AC3 */
        public const int AFMT_AMR      = (0x00000800);    /* AMR */
        public const int AFMT_AAC      = (0x00001000);    /* AAC */
        public const int AFMT_G726_LE  = (0x00004000);    /* ADPCM */
        public const int AFMT_G726_BE  = (0x00008000);    /* ADPCM */

        //------------------------------------------
        // Public Attribute
        //------------------------------------------
        /// <summary>
        /// [28-29] PCM Data Format
        /// msb                                            lsb
        /// AC3 MPEG PCM_BE PCM_LE  8B AMR  AD   U   S  U   S  a  u
        /// a   a     a      a     b  b    d    1   b  1   b  w  L
        /// w   w     w      w     i  i    p    6   i  8   i  a  a
        /// /   /     /      /     t  t    c    /   t  /   t  w  w
        /// M   M     M      M     /  /    m    1   /  1   /     
        /// A   P     B      L     b  b    B    6   b  8   b    
        /// C   E     E      E     y  y    y    /   y  /   y    
        /// 3   G                              1    1    8    L
        ///                                    6    6    b   aw
        ///                                              i      
        ///                                              t      
        /// </summary>
        public ushort usFormat;

        /// <summary>
        /// [30-31] usChannels
        /// 1 : The unit is mono.
        /// 2 : The unit is stereo.
        /// </summary>
        public ushort usChannels;

        /// <summary>
        /// [32-33] Sample Rate ( 8K / 16K / 32K )
        /// </summary>
        public ushort usSampleRate;

        /// <summary>
        /// [34-35] Sample Bits Rate ( 16 Bits )
        /// </summary>
        public ushort usSampleBits;

        /// <summary>
        /// [36-37] Sample Bit Rate ( 128K / 256K / 512K )
        /// </summary>
        public ushort usBitRate;

        /// <summary>
        /// [38-39] Reserved
        /// </summary>
        public ushort usReserved;

        // Methods
        public DAcsAudioHeader(byte[] acas)
            : base(acas) {
            // Reads offsets 28 to 39, so acas must hold at least 40 bytes. BitConverter uses host
            // byte order, which GetBytes also uses.
            usFormat = BitConverter.ToUInt16(acas, 28);
            usChannels = BitConverter.ToUInt16(acas, 30);
            usSampleRate = BitConverter.ToUInt16(acas, 32);
            usSampleBits = BitConverter.ToUInt16(acas, 34);
            usBitRate = BitConverter.ToUInt16(acas, 36);
            usReserved = BitConverter.ToUInt16(acas, 38);
        }

        /// <summary>
        /// Uses the parameterless base constructor, so sequence number, time, checksum and
        /// usReserved all stay zero.
        /// </summary>
        public DAcsAudioHeader(ushort format, ushort channels, ushort samplerate, ushort samplebits, ushort bitrate, uint datalength) {
            // <000001f6 28000000 00000000 00000000 00000000 00000000 00000000 01000100 ac ad 08000800 401f>
            ulHdrID = new byte[4] { 0x00, 0x00, 0x01, 0xf6 };
            // 28 common bytes plus six 2-byte audio fields: 28 + 6 * 2 = 40.
            ulHdrLength = 40;
            usFormat = format;
            usChannels = channels;
            usSampleRate = samplerate;
            usSampleBits = samplebits;
            usBitRate = bitrate;
            ulDataLength = datalength;
        }

        /// <summary>
        /// The base allocates ulHdrLength bytes. Below 40, the copies into offsets 28 to 39 throw.
        /// </summary>
        public override byte[] GetBytes() {
            byte[] acas = base.GetBytes();

            // Each ushort takes two bytes in host byte order, the mirror of the parsing
            // constructor.
            Array.Copy(BitConverter.GetBytes(usFormat), 0, acas, 28, 2);
            Array.Copy(BitConverter.GetBytes(usChannels), 0, acas, 30, 2);
            Array.Copy(BitConverter.GetBytes(usSampleRate), 0, acas, 32, 2);
            Array.Copy(BitConverter.GetBytes(usSampleBits), 0, acas, 34, 2);
            Array.Copy(BitConverter.GetBytes(usBitRate), 0, acas, 36, 2);
            Array.Copy(BitConverter.GetBytes(usReserved), 0, acas, 38, 2);

            return acas;
        }

        public override string GetString() {
            // Must come first, because the base clears _tempString and writes the common fields
            // that these lines append to.
            base.GetString();

            string str = "\r\n  usFormat = " + usFormat;
            _tempString.Append(str);

            str = "\r\n  usChannels = " + usChannels;
            _tempString.Append(str);

            str = "\r\n  usSampleRate = " + usSampleRate;
            _tempString.Append(str);

            str = "\r\n  usSampleBits = " + usSampleBits;
            _tempString.Append(str);

            str = "\r\n  usBitRate = " + usBitRate;
            _tempString.Append(str);

            str = "\r\n  usReserved = " + usReserved;
            _tempString.Append(str);

            return _tempString.ToString();
        }
    }
}

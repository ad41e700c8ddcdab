using System;

namespace Rennonor.Utilities {
    /// <summary>
    /// Advanced IP-Camera Stream (ACS) Video Header
    /// </summary>
    class DAcsVideoHeader : DAcsHeader {
        //------------------------------------------
        // Defined
        //------------------------------------------
        /**
         * Video coding-type
         */
        public const int VFCT_IVOP = 0;
        public const int VFCT_PVOP = 1;
        public const int VFCT_JPEG = 5;
        public const int VFCT_H264_IFRM = 10;
        public const int VFCT_H264_PFRM = 11;
        public const int VFCT_H265_IFRM = 16;
        public const int VFCT_H265_PFRM = 17;

        //------------------------------------------
        // Public Attribute
        //------------------------------------------
        /// <summary>
        /// [28-29] Video Coding-Type
        /// 0 = IVOP [MPEG-4 Stream]
        /// 1 = PVOP [MPEG-4 Stream]
        /// 5 = JPEG [M.JPEG Stream]
        /// </summary>
        public ushort usCodingType;

        /// <summary>
        ///  [30-31] Video frame rate
        /// </summary>
        public ushort usFrameRate;

        /// <summary>
        /// [32-33] width
        /// </summary>
        public ushort usWidth;

        /// <summary>
        /// [34-35] height
        /// </summary>
        public ushort usHeight;

        /// <summary>
        /// [36] MD function enable bitmap
        /// </summary>
        public byte ucMDBitmap;

        /// <summary>
        /// [37] MD function1 sensitivity value
        /// </summary>
        public byte[] ucMDPowers = new byte[3];

        // Methods
        public DAcsVideoHeader(byte[] acvs)
            : base(acvs) {
            // Reads offsets 28 to 39, so acvs must hold at least 40 bytes; the parser's header
            // buffer is exactly 40.
            usCodingType = BitConverter.ToUInt16(acvs, 28);
            usFrameRate = BitConverter.ToUInt16(acvs, 30);
            usWidth = BitConverter.ToUInt16(acvs, 32);
            usHeight = BitConverter.ToUInt16(acvs, 34);
            ucMDBitmap = acvs[36];
            // Bytes 37 to 39 are copied out, not referenced, because the parser clears its header
            // buffer right after construction.
            Array.Copy(acvs, 37, ucMDPowers, 0, 3);
        }

        public override string GetString() {
            // Must come first, because the base clears _tempString before the video fields are
            // appended.
            base.GetString();

            string str = "\r\n  usCodingType = " + usCodingType;
            _tempString.Append(str);

            str = "\r\n  usFrameRate = " + usFrameRate;
            _tempString.Append(str);

            str = "\r\n  usWidth = " + usWidth;
            _tempString.Append(str);

            str = "\r\n  usHeight = " + usHeight;
            _tempString.Append(str);

            str = "\r\n  ucMDBitmap = " + ucMDBitmap;
            _tempString.Append(str);

            str = "\r\n  ucMDPowers = 0x" + DUtil.BytesToHexs(ucMDPowers);
            _tempString.Append(str);

            return _tempString.ToString();
        }
    }
}

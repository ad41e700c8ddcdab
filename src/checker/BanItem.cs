/*
 * Parses a ban rule of six pipe-separated fields and checks the syntax of each field. The
 * constructor only splits and stores the fields, so callers must call CheckItem before relying on
 * them. Any field that holds "-" is skipped by its check, and the first field that fails makes
 * CheckItem return false.
 */
using Rennonor.Utilities;
using System;

namespace Rennonor.checker
{
    public class BanItem
    {
        public string BanItemStr;
        /// <summary>
        /// Becomes true only when the input splits into exactly six fields; otherwise every field
        /// below stays an empty string.
        /// </summary>
        public bool ValidFormat = false;

        public string profileid = "";
        public string codec = "";
        public string resoluction = "";
        public string frame_rate = "";
        public string quality = "";
        public string bit_rate = "";

        public BanItem(string banItem)
        {
            this.BanItemStr = banItem;
            // For example "1|H264|640x480|30|high|512" gives six parts, while five or seven parts
            // leave ValidFormat false and the fields empty.
            string[] sArray = banItem.Split('|');

            //check
            if( sArray.Length != 6)
            {
                return;
            }
            else
            {
                this.profileid = sArray[0];
                this.codec = sArray[1];
                this.resoluction = sArray[2];
                this.frame_rate = sArray[3];
                this.quality = sArray[4];
                this.bit_rate = sArray[5];
                this.ValidFormat = true;
            }
        }

        public bool CheckItem()
        {
            //check
            if (ValidFormat == false)
            {
                return false;
            }

            //profileid
            int num;
            // profileid must parse through DUtil.StrToInt; the parsed number is not range-checked.
            if (string.Equals(profileid, "-") == false)
            {
                if (DUtil.StrToInt(profileid, out num) == false)
                {
                    return false;
                }
            }

            //codec
            if (string.Equals(codec, "-") == false)
            {
                // Codec names are compared case-sensitively, so "h264" is rejected.
                if ((string.Equals(codec, "MPEG4") == false)
                    && (string.Equals(codec, "H264") == false)
                    && (string.Equals(codec, "MJPEG") == false))
                {
                    return false;
                }
            }

            //resoluction
            int width;
            int height;
            if (string.Equals(resoluction, "-") == false)
            {
                //check every string has valid format int check
                string[] sArray = resoluction.Split(',');
                // Each comma-separated entry must split on a lowercase x into exactly two
                // integers; "640x480,320x240" passes, while "640X480" and "640x480x2" fail.
                foreach( string resolution in sArray)
                {
                    string[] rArray = resolution.Split('x');
                    if( rArray.Length == 2)
                    {
                        if (DUtil.StrToInt(rArray[0], out width) == false)
                        {
                            return false;
                        }
                        if (DUtil.StrToInt(rArray[1], out height) == false)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //frame-rate
            int fps;
            if (string.Equals(frame_rate, "-") == false)
            {   
                //check every string has valid format int check
                string[] sArray = frame_rate.Split(',');
                // Every comma-separated frame rate must parse through DUtil.StrToInt, and the
                // first one that does not rejects the whole item.
                foreach (string frm in sArray)
                {
                    if (DUtil.StrToInt(frm, out fps) == false)
                    {
                        return false;
                    }
                }
            }

            //quality
            if (string.Equals(quality, "-") == false)
            {
                string[] sArray = quality.Split(',');
                if (sArray.Length == 0)
                {
                    return false;
                }
            }

            //bitrate
            int bitrate;
            if (string.Equals(bit_rate, "-") == false)
            {
                //check every string has valid format int check
                string[] sArray = bit_rate.Split(',');
                // Bit rates follow the same comma-list rule as frame rates.
                foreach (string brate in sArray)
                {
                    if (DUtil.StrToInt(brate, out bitrate) == false)
                    {
                        return false;
                    }
                }
            }
            // Reached only when every field that is not "-" has passed its check.
            return true;
        }
    }
}

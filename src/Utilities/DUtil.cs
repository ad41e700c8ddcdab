/*
 * Static helpers for the rest of the program: parsing strings into numbers, booleans, name/value
 * collections, ranges, resolutions and addresses; converting between bytes and hex, IP or MAC
 * text; formatting XML; random tokens and numbers; timestamps; checking JPEG data; and renaming a
 * key in a NameValueCollection. The methods keep no state between calls except the shared Random
 * behind GetRandomValue. Several helpers build on each other: HexsToBytes checks each pair with
 * IsValidHex, ParseRangeAndEnum and ParseResolution use the out form of StrToInt, and
 * ParseRangeAndEnum orders its bounds with Swap.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
#region object_comment
//file   ：DUtil.cs
//purpose: This class some useful functions.
//content: define Util class.
#endregion
using Rennonor.Utilities.HttpResource;
using System.Drawing;
using System.Drawing.Imaging;

namespace Rennonor.Utilities
{
    class DUtil
    {
        public static readonly string XML_NODE = "XmlNode";

        #region type transform
        /// <summary>
        /// 轉換整數型態
        /// </summary>
        public static int StrToInt(string inValueStr)
        {
            int outValueInt = 0;
            if (int.TryParse(inValueStr, out outValueInt))
            {
                return outValueInt;
            }
            else
            {
                // Every TryParse failure, including null, empty text, letters and values beyond
                // Int32 such as "3000000000", becomes a FormatException with no message.
                throw new FormatException();
            }
        }
        /// <summary>
        /// Non-throwing form: returns false and sets result to 0 when the text is not a valid
        /// Int32.
        /// </summary>
        public static bool StrToInt(string inValueStr, out int result)
        {
            return int.TryParse(inValueStr, out result);
        }

        /// <summary>
        /// 轉換浮點數型態
        /// </summary>
        public static float StrToFloat(string inValueStr)
        {
            float outValueFloat = 0.0f;
            // Parsing uses the current culture, so the decimal separator accepted depends on the
            // machine's regional settings; failure throws FormatException below.
            if (float.TryParse(inValueStr, out outValueFloat))
            {
                return outValueFloat;
            }
            else
            {
                throw new FormatException();
            }
        }
        /// <summary>
        /// Returns false and sets result to 0 on failure, without throwing.
        /// </summary>
        public static bool StrToFloat(string inValueStr, out float result)
        {
            return float.TryParse(inValueStr, out result);
        }


        /// <summary>
        /// 轉換整數型態
        /// </summary>
        public static bool StrIsInt(string inValueStr)
        {
            int outValueInt = 0;
            // Only reports whether the text parses; the parsed value is discarded.
            return int.TryParse(inValueStr, out outValueInt);
        }


        /// <summary>
        /// 轉換浮點數型態
        /// </summary>
        public static bool StrIsFloat(string inValueStr)
        {
            float outValueFloat = 0.0f;
            // Same check for float under the current culture, e.g. "abc" gives false.
            return float.TryParse(inValueStr, out outValueFloat);
        }
        #endregion


        #region _yesNo_
        public static bool YesNoToBool(string yesNo)
        {
            // Null or empty counts as false rather than an error.
            if (string.IsNullOrEmpty(yesNo))
            {
                return false;
            }
            // Only the word yes, in any letter case, gives true: "YES" is true, while "y" and "1"
            // are false.
            return String.Equals(yesNo.ToLower(), "yes");
        }
        #endregion


        #region _onOff_
        public static bool OnOffToBool(string onOff)
        {
            if (string.IsNullOrEmpty(onOff))
            {
                return false;
            }
            // Only on, in any letter case, gives true; "off", "1" and anything else give false.
            return String.Equals(onOff.ToLower(), "on");
        }
        #endregion


        #region _NameValueCollect_
        public static NameValueCollection ParseNameValue(string paramsStr)
        {
            // Always returns a collection, never null; empty input yields an empty one.
            NameValueCollection returnCol = new NameValueCollection();
            if (string.IsNullOrEmpty(paramsStr))
            {
                return returnCol;
            }

            // Characters trimmed from the end of each line after splitting, so a stray CR, LF or
            // NUL at a line's end is not kept in the value.
            char[] CRLF1 = { '\r', '\n', '\0' };
            // Only the CRLF pair separates entries; a lone LF stays inside a line, and blank lines
            // are dropped by RemoveEmptyEntries.
            string[] nameAndValue_ = paramsStr.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < nameAndValue_.Length; i++)
            {
                string pair_ = nameAndValue_[i].TrimEnd(CRLF1);
                // Splits at the first '=' only, so "a=b=c" gives name a with value "b=c", and "=x"
                // gives an empty name with value x.
                int indexPoistion = pair_.IndexOf("=");
                if (indexPoistion >= 0)
                {
                    string name_ = pair_.Substring(0, indexPoistion);
                    string value_ = pair_.Substring(indexPoistion + 1, pair_.Length - indexPoistion - 1);
                    // Add keeps duplicates: a name seen twice holds both values, and Get returns
                    // them joined with a comma, e.g. "1,2".
                    returnCol.Add(name_, value_);
                }
                else if (!string.IsNullOrEmpty(pair_))
                {
                    // A line without '=' becomes a name with an empty value, e.g. "flag" gives
                    // flag = "".
                    returnCol.Add(pair_, "");
                }
            }
            return returnCol;
        }
        #endregion


        #region _rangeAndEnum_
        public static string[] ParseRangeAndEnum(string rangeAndEnum)
        {
            // Returns null for null or empty input; the other paths always return an array.
            if (string.IsNullOrEmpty(rangeAndEnum))
            {
                return null;
            }

            string[] resultArray = null;
            // position >= 1 needs text before the dots, so "...5" is treated as a list and returns
            // the single element "...5".
            int position = rangeAndEnum.IndexOf("...");
            if (position >= 1)
            {
                string value1 = rangeAndEnum.Substring(0, position);
                string value2 = rangeAndEnum.Substring(position + 3, rangeAndEnum.Length-position-3);
                int v1 = 0;
                int v2 = 0;
                int count = 0;
                // If either bound is not an integer, count stays 0 and an empty array is returned.
                if(StrToInt(value1, out v1) && StrToInt(value2, out v2))
                {
                    // Bounds are inclusive: "3...1" gives count 3, the bounds are swapped to 1 and
                    // 3, and the result is {"1","2","3"}.
                    count = Math.Abs(v2 - v1) + 1;
                }
                resultArray = new string[count];
                if (v1 > v2)
                {
                    Swap(ref v1, ref v2);
                }
                int value = v1;
                int index = 0;
                // index < count ends the loop when count is 0, even though v1 may still be below
                // v2 after a failed parse.
                while (value <= v2 && index < count)
                {
                    resultArray[index] = value.ToString();
                    value++;
                    index++;
                }
            }
            else
            {
                char[] seperators = { ',' };
                // Comma list with no trimming: "a, b" yields "a" and " b", and an empty item
                // between two commas is kept.
                resultArray = rangeAndEnum.Split(seperators);
            }
            return resultArray;
        }
        #endregion

        #region _resolution_
        public static int[] ParseResolution(string resolution)
        {
            // Only a lowercase x separates, so "640X480" gives one part and returns null.
            char[] seperators = { 'x' };
            string[] temp = resolution.Split(seperators);
            if (temp.Length != 2)
            {
                return null;
            }

            int[] answer = new int[2];
            // On success returns {width, height}, e.g. "640x480" gives {640, 480}; any non-integer
            // part gives null.
            if (StrToInt(temp[0], out answer[0]) && StrToInt(temp[1], out answer[1]))
            {
                return answer;
            }
            return null;
        }
        #endregion


        #region _IP Address_
        /// <summary>
        /// Parse IP string
        /// </summary>
        /// <param name="ipAddr">String formated IP</param>
        /// <returns>Byte[] IP</returns>
        public static byte[] ParseIPAddress(string ipAddr)
        {
            IPAddress iPAdd;
            // Accepts any text IPAddress.TryParse takes, so IPv6 input returns 16 bytes and IPv4
            // input returns 4.
            if (!IPAddress.TryParse(ipAddr, out iPAdd))
            {
                return null;
            }
            return iPAdd.GetAddressBytes();
        }
        public static bool IsValidIP(string ipaddr)
        {
            IPAddress iPAdd;
            // Also true for IPv6 text, since the same parser is used.
            return IPAddress.TryParse(ipaddr, out iPAdd);
        }
        #endregion

        #region _Mac Address_
        public static bool IsValidMAC(string MAC)
        {
            // Exactly six colon-separated hex pairs with letters of either case, e.g.
            // "00:1a:2B:3c:4D:5e"; dashes or dropped leading zeros fail.
            Regex r = new Regex(@"(^[0-9a-fA-F][0-9a-fA-F]:[0-9a-fA-F][0-9a-fA-F]:[0-9a-fA-F][0-9a-fA-F]:[0-9a-fA-F][0-9a-fA-F]:[0-9a-fA-F][0-9a-fA-F]:[0-9a-fA-F][0-9a-fA-F]$)");
            bool result = false;
            if (string.IsNullOrEmpty(MAC))
            {
                result = false;
            }
            else
            {
                result = r.IsMatch(MAC);
            }
            return result;
        }
        #endregion

        #region _Hex formate_
        public static bool IsValidHex(string Hex)
        {
            // Walks the text two characters at a time; an empty string passes because the loop
            // never runs.
            for (int idx = 0; idx < Hex.Length; idx += 2)
            {
                try
                {
                    string part = Hex.Substring(idx, 2);
                    byte.Parse(part, System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    // An odd length makes the last Substring throw, so it lands here: "abc" is
                    // invalid.
                    return false;
                }
            }
            return true;
        }

        public static string BytesToIP(byte[] addr)
        {
            return string.Format("{0}.{1}.{2}.{3}", addr[0], addr[1], addr[2], addr[3]);
        }

        public static string BytesToMac(byte[] mac)
        {
            // Formats the first six bytes as two-digit hex and upper-cases the result;
            // {0x0a,0,0,0,0,0xff} gives "0A:00:00:00:00:FF".
            return string.Format("{0:x2}:{1:x2}:{2:x2}:{3:x2}:{4:x2}:{5:x2}", mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]).ToUpper();
        }

        /// <summary>
        /// Get Host all IP Address
        /// </summary>
        /// <returns></returns>
        public static List<IPAddress> GetHostAddressList()
        {
            List<IPAddress> addrList = new List<IPAddress>();
            // Resolves the local machine's own name through DNS and keeps only IPv4 entries, in
            // the order the lookup returns them.
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ipaddr in host.AddressList)
            {
                if (ipaddr.AddressFamily == AddressFamily.InterNetwork)
                {
                    addrList.Add(ipaddr);
                }
            }
            return addrList;
        }
        #endregion

        /// <summary>
        /// byte[] to Hex string
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="start"></param>
        /// <param name="size"></param>
        /// <param name="blank"></param>
        /// <returns></returns>
        public static string BytesToHexs(byte[] bytes, int start, int size, bool blank)
        {
            StringBuilder sb = new StringBuilder(size * 3);//pre calculate size for StringBuilder
            // Reads bytes[start] to bytes[start+size-1]; digits are lowercase, and with blank set
            // a space follows every byte including the last, so {0x01,0xAB} gives "01 ab ".
            for (int i = 0; i < size; i++)
            {
                if (blank)
                {
                    sb.AppendFormat("{0:x2} ", bytes[start + i]);
                }
                else
                {
                    sb.AppendFormat("{0:x2}", bytes[start + i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Get Hex string from byte[], format "00112233"
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string BytesToHexs(byte[] bytes)
        {
            // Whole array with no spaces, e.g. {0x0A,0xFF} gives "0aff".
            return BytesToHexs(bytes, 0, bytes.Length, false);
        }

        public static byte[] HexsToBytes(string hexs)
        {
            if (hexs == null)
            {
                return null;
            }
            // Rounds the byte count up for odd lengths, so "abc" sizes two bytes.
            int size = hexs.Length / 2;
            if (hexs.Length - size * 2 != 0)
            {
                size += 1;
            }
            // An empty string produces an empty array, not null.
            byte[] bytes = new byte[size];

            int idx = 0;
            int j = 0;
            while (idx < hexs.Length)
            {
                string formatPair = hexs.Substring(idx, Math.Min(2, hexs.Length - idx));
                // Each pair must pass IsValidHex; the single trailing character of an odd-length
                // string fails it, so "abc" returns null, while "0aff" gives {0x0A, 0xFF}.
                if (!IsValidHex(formatPair))
                {
                    return null;
                }
                bytes[j] = System.Byte.Parse(formatPair, System.Globalization.NumberStyles.HexNumber);
                idx += 2;
                j += 1;
            }
            return bytes;
        }

        #region _xml format_
        public static string XmlFormatting(XmlDocument orgXml)
        {
            StringWriter strwriter = new StringWriter();
            // Indents nested elements by four spaces; WriteContentTo writes every child of the
            // document, including an XML declaration if it has one.
            using (XmlTextWriter writer = new XmlTextWriter(strwriter))
            {
                writer.Indentation = 4;
                writer.Formatting = Formatting.Indented;
                orgXml.WriteContentTo(writer);
                writer.Close();
            }
            // The StringWriter still returns its text after the XmlTextWriter has closed it.
            return strwriter.ToString();
        }

        public static string XmlFormatting(string orgXml)
        {
            XmlDocument xml = new XmlDocument();
            // Malformed text makes LoadXml throw an XmlException, which reaches the caller.
            xml.LoadXml(orgXml);
            return XmlFormatting(xml);
        }
        #endregion


        #region swap value
        public static bool Swap(ref int value1, ref int value2)
        {
            int temp = value1;
            value1 = value2;
            value2 = temp;
            // Always returns true; ParseRangeAndEnum ignores the result.
            return true;
        }
        #endregion


        #region Time
        /// <summary>
        /// Get Milliseconds since epoch
        /// </summary>
        public static long UnixTimestamp()
        {           
            // Milliseconds, not seconds, since the Unix epoch in UTC, with the fraction dropped by
            // the cast.
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }
        public static bool IsValidDatetime(string datetime, string format)
        {
            DateTime dt;
            // The text must match the format exactly; the null provider means the current
            // culture's names and separators apply.
            return DateTime.TryParseExact(datetime, format, null, System.Globalization.DateTimeStyles.None, out dt);
        }
        #endregion

        #region Image
        public static bool IsValidJpegImage(byte[] data)
        {
            try
            {
                // Decodes the whole image; corrupt or non-image data throws and is caught below,
                // while a decodable PNG or BMP fails the format test.
                using (Image image = Image.FromStream(new MemoryStream(data)))
                {
                    if (!image.RawFormat.Equals(ImageFormat.Jpeg))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {               
                // Null data also ends here, since the MemoryStream constructor throws for it.
                return false;
            }
            return true;
        }
        #endregion

        #region Random
        /// <summary>
        /// One generator for every call, so calls close together do not repeat a seed.
        /// </summary>
        private static readonly Random _random = new Random();

        /// <summary>
        /// 產生英數字亂數token
        /// </summary>
        public static string GetRandomString(int Length)
        {
            // 亂數表
            string strTemp = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz";
            StringBuilder SB = new StringBuilder();

            // Draws four cryptographic random bytes per character and takes their unsigned value
            // modulo the 62-character table; a Length of 0 or less returns an empty string.
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < Length; ++i)
                {
                    // 從亂數表中取出一個字元
                    rng.GetBytes(buffer);
                    SB.Append(strTemp[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)strTemp.Length)]);
                }
            }

            return SB.ToString();
        }

        /// <summary>
        /// Get random number 0 ~ maxValue
        /// </summary>        
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static int GetRandomValue(int maxValue)
        {                       
            // Result lies in 0 to maxValue - 1; maxValue 0 returns 0, and a negative maxValue
            // throws ArgumentOutOfRangeException.
            return _random.Next(maxValue);            
        }

        /// <summary>
        /// Get random number in range.
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static int GetRandomValue(int minValue, int maxValue)
        {
            // maxValue is exclusive, so (1, 5) returns 1 to 4; equal bounds return minValue, and
            // minValue above maxValue throws.
            return _random.Next(minValue, maxValue);
        }
        #endregion

        #region Get Program File Path
        /// <summary>
        /// Get installed software path
        /// </summary>
        public static string GetProgramFilePath()
        {
            string path = null;
            // On a 64-bit OS the result is the Program Files (x86) folder, otherwise the plain
            // Program Files folder.
            if (Environment.Is64BitOperatingSystem)
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
            return path;
        }
        #endregion

        #region Replace key name for nameValueCollection
        /// <summary>
        /// Replace key name for NameValueCollection.
        /// </summary>
        /// <param name="collect">Orginal collect</param>
        /// <param name="oldkey">Original key name in collect</param>
        /// <param name="newkey">New key name</param>
        /// <returns>True when successful, false when not.</returns>
        public static bool ReplaceKeyName(ref NameValueCollection collect, string oldkey, string newkey)
        {
            // Get joins multiple values with commas, so a key holding "1" and "2" moves as the
            // single value "1,2"; a missing key gives null and the method returns false without
            // changing anything.
            string value = collect.Get(oldkey);
            if (value == null)
            {
                return false;
            }
            else
            {
                // Set runs before Remove so the value is copied while the old entry still exists;
                // an existing newkey entry is overwritten.
                collect.Set(newkey, value);
                // NameValueCollection keys ignore case by default, so a new key that differs only
                // in case names the same entry.
                if (!string.Equals(oldkey, newkey, StringComparison.OrdinalIgnoreCase))
                {
                    collect.Remove(oldkey);
                }
            }
            return true;
        }
        #endregion
    }
}

/*
 * Helpers that turn text into Base64 or an MD5 digest, both computed over its UTF-8 bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Rennonor.Utilities
{
    public class DCryptography
    {
        public static string base64encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Lower-case hex of the MD5 of the UTF-8 bytes.
        /// </summary>
        public static string md5(string text)
        {
            // Each call creates its own MD5 instance and disposes it when the call ends.
            using (MD5 hash = MD5.Create())
            {
                return DUtil.BytesToHexs(hash.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }
    }
}

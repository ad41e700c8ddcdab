using System.Collections.Specialized;

namespace Rennonor.Utilities
{
    /// <summary>
    /// Session authentication. The device hands out a challenge, a cookie and a public key; the
    /// key derived from them and the password signs the login and every later CGI request.
    /// </summary>
    public class DAuthentication
    {
        private string _challenge;
        private string _cookie;
        private string _key;

        public DAuthentication(string challenge, string cookie, string publicKey, string password)
        {
            _challenge = challenge;
            _cookie = cookie;
            _key = DCryptography.md5(publicKey + password + challenge);
        }

        public string getLoginPassword()
        {
            return DCryptography.md5(_key + _challenge);
        }

        /// <summary>
        /// A new collection on every call, because DHttpRequest.start clears the one it is given.
        /// </summary>
        public NameValueCollection getCookieHeader()
        {
            NameValueCollection header = new NameValueCollection();
            header.Add("Cookie", "uid=" + _cookie);
            return header;
        }

        public string getHashCodeAndTs(string cgiPath)
        {
            long ts = DUtil.UnixTimestamp();
            return string.Format("hash={0}&ts={1}", DCryptography.md5(_key + ts + cgiPath), ts);
        }
    }
}

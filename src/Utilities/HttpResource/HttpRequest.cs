/*
 * Builds a raw HTTP/1.1 request in memory and turns it into bytes for sending. The constructor
 * fixes the request line and keeps the method and URI, which SetAuthentication later reuses for
 * digest hashing. Header helpers all go through AddHeader, which replaces any earlier value for
 * the same name, and the body setters keep Content-Length in step with the body. GetBytes joins
 * the request line, headers, a blank line and the body, using bytes given to
 * SetPostContent(byte[]) in place of the string body.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Net;

namespace Rennonor.Utilities.HttpResource
{
    class HttpRequest
    {
        /// <summary>
        /// Full request line ending in CRLF, e.g. GET /a HTTP/1.1; GetBytes writes it first.
        /// </summary>
        public string HttpRequestUrl;
        public WebHeaderCollection HttpHeader;
        public string HttpPostContent;
        /// <summary>
        /// Raw body from SetPostContent(byte[]); while set, GetBytes sends it in place of
        /// HttpPostContent.
        /// </summary>
        private byte[] _postData;
        /// <summary>
        /// Kept apart from HttpRequestUrl because the digest hash needs the method and URI on their
        /// own.
        /// </summary>
        private string _uri;
        private string _method;

        public HttpRequest(string method, string uri)
        {
            _method = method;
            _uri = uri;
            // Method and URI go in as given, with no encoding or checking.
            HttpRequestUrl = string.Format("{0} {1} HTTP/1.1\r\n", method, uri);
            HttpHeader = new WebHeaderCollection();
            HttpPostContent = "";
        }

        /// <summary>
        /// Clear Request.
        /// </summary>
        public void Clear()
        {
            // Leaves an empty request line, and nothing here rebuilds it, so GetBytes after Clear
            // starts with the header lines.
            _method = "";
            _uri = "";
            HttpRequestUrl = "";
            HttpHeader.Clear();
            HttpPostContent = "";
            _postData = null;
        }

        /// <summary>
        /// Add HTTP Headers.
        /// </summary>
        /// <param name="headers"></param>
        public void AddHeaders(NameValueCollection headers)
        {
            // Null and empty values are skipped; each kept pair replaces any earlier header of
            // that name.
            foreach (string key in headers.AllKeys)
            {
                string value = headers.Get(key);
                if (!string.IsNullOrEmpty(value))
                {
                    AddHeader(key, value);
                }               
            }
        }
        /// <summary>
        /// Add HTTP header pair
        /// </summary>
        /// <param name="header">Header name</param>
        /// <param name="value">Value</param>
        public void AddHeader(string header, string value)
        {
            // Set, not Add, so a repeated call replaces the value instead of appending a second
            // one.
            HttpHeader.Set(header, value);
        }
        /// <summary>
        /// Delete HTTP header pair
        /// </summary>
        /// <param name="header">Header name</param>
        public void DelHeader(string header)
        {
            HttpHeader.Remove(header);
        }
        /// <summary>
        /// Set Host header.
        /// </summary>
        /// <param name="host">Host header</param>
        public void SetHost(string host)
        {
            AddHeader("Host", host);
        }
        /// <summary>
        /// Set Connection header when need keep alive.
        /// </summary>
        /// <param name="keepAlive">True for Keep Alive</param>
        public void SetKeepAlive(bool keepAlive)
        {
            // false removes the header altogether rather than sending a close value.
            if (keepAlive)
            {
                AddHeader("Connection", "Keep-Alive");
            }
            else
            {
                DelHeader("Connection");
            }
            
        }
        /// <summary>
        /// Set Content Type header.
        /// </summary>
        /// <param name="contenttype">Content type</param>
        public void SetContentType(string contenttype)
        {
            AddHeader("Content-type", contenttype);
        }
        /// <summary>
        /// Set cookie header
        /// </summary>
        /// <param name="cookie">Cookie</param>
        public void SetCookie(string cookie)
        {
            AddHeader("Cookie", cookie);
        }
        /// <summary>
        /// Set content length header
        /// </summary>
        /// <param name="length">length</param>
        public void SetContentLength(int length)
        {
            // Zero or negative removes the header, which is how an empty body ends up with no
            // Content-Length.
            if (length > 0)
            {
                AddHeader("Content-Length", length.ToString());
            }
            else
            {
                DelHeader("Content-Length");
            }
        }
        /// <summary>
        /// Set autentication header
        /// </summary>
        /// <param name="auth">authentication. example: Basic.</param>
        /// <param name="user">user</param>
        /// <param name="password">password</param>
        /// <param name="wwwAuthenticate">WWW-authen header value.</param>
        public void SetAuthentication(HttpAuthenticate  auth, string user, string password,string wwwAuthenticate)
        {
            if (auth == HttpAuthenticate.BASIC)
            {
                // Basic scheme: the base64 form of "user:password".
                string authvalue = DCryptography.base64encode(user + ":" + password);
                AddHeader("Authorization", "Basic " + authvalue);
            }
            else if (auth == HttpAuthenticate.DIGEST)
            {
                // Splits the challenge on commas; the first element still carries the scheme, e.g.
                // Digest realm="cam", and the text after its first '=' is taken with quotes
                // removed, giving cam.
                string[] headerValues = wwwAuthenticate.Split(',');
                string realm = "";
                string nonce = "";
                string qop = "";
                foreach (string item in headerValues)
                {
                    if (item.IndexOf("realm=") >= 0)
                    {
                        realm = item.Split(new char[] { '=' }, 2)[1].Replace("\"", "");
                    }
                    if (item.IndexOf("nonce=") >= 0)
                    {
                        nonce = item.Split(new char[] { '=' }, 2)[1].Replace("\"", "");
                    }
                    if (item.IndexOf("qop=") >= 0)
                    {
                        qop = item.Split(new char[] { '=' }, 2)[1].Replace("\"", "");
                    }

                }
                string auth_re;
                string response;
                // The nonce count is fixed at 1 and the client nonce is an MD5 of the current UTC
                // time text, so calls at different times produce different cnonce values.
                string nc="00000001";
                string cnonce=DCryptography.md5(DateTime.UtcNow.ToString());
                // Hash of user, realm and password, combined below with the nonce and a hash of
                // method and URI.
                auth_re = DCryptography.md5(String.Format("{0}:{1}:{2}", user, realm, password));
                // Without qop the response hashes three parts; with qop it also folds in nc,
                // cnonce and qop, and those three are then appended to the header so the server
                // can repeat the calculation.
                if (string.IsNullOrEmpty(qop))
                {
                    response = DCryptography.md5(String.Format("{0}:{1}:{2}", auth_re, nonce, DCryptography.md5(String.Format("{0}:{1}", _method, _uri))));
                }
                else
                {
                    response = DCryptography.md5(String.Format("{0}:{1}:{2}:{3}:{4}:{5}", auth_re, nonce, nc, cnonce, qop, DCryptography.md5(String.Format("{0}:{1}", _method, _uri))));
                }

                response = String.Format("Digest username=\"{0}\",realm=\"{1}\",nonce=\"{2}\",uri=\"{3}\",response=\"{4}\"", user, realm, nonce, _uri, response);
                if (!string.IsNullOrEmpty(qop))
                {
                    response += String.Format(",cnonce=\"{0}\",nc={1},qop={2}", cnonce, nc, qop);
                }
                AddHeader("Authorization", response);
            }
        }
        /// <summary>
        /// Set UTF-8 encoding Post content.
        /// </summary>
        /// <param name="content"></param>
        public void SetPostContent(string content)
        {
            // Clearing the byte body makes GetBytes send this string instead.
            _postData = null;
            if (!string.IsNullOrEmpty(content))
            {
                HttpPostContent = content;
                // Content-Length counts UTF-8 bytes, not characters: "é" is one character but 2
                // bytes.
                SetContentLength(Encoding.UTF8.GetByteCount(HttpPostContent));
            }
            else
            {
                HttpPostContent = "";
                SetContentLength(0);
            }
        }
        /// <summary>
        /// Set byte format Post content.
        /// </summary>
        /// <param name="data"></param>
        public void SetPostContent(byte[] data)
        {
            if (data != null && data.Length > 0)
            {
                // The text copy is only a decoded view; GetBytes sends _postData itself.
                HttpPostContent = Encoding.UTF8.GetString(data);
                _postData = data;
                SetContentLength(data.Length);
            }
            else
            {
                HttpPostContent = "";
                _postData = null;
                SetContentLength(0);
            }
        }
        /// <summary>
        /// Get byte[] from HTTP request. 
        /// </summary>
        /// <returns></returns>
        public byte[] GetBytes()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(HttpRequestUrl);

            // Header lines come out in the collection's order, each as "name: value" plus CRLF;
            // the empty line after them ends the header block.
            foreach (string key in HttpHeader.AllKeys)
            {
                string value = HttpHeader.Get(key);
                builder.Append(key + ": " + value + "\r\n");
            }
            builder.Append("\r\n");
            if (_postData != null)
            {
                // Byte content goes out as it was given.
                return Encoding.UTF8.GetBytes(builder.ToString()).Concat(_postData).ToArray();
            }
            // Only reached without a byte body; the string is encoded to UTF-8 together with the
            // headers.
            if (!string.IsNullOrEmpty(HttpPostContent))
            {
                builder.Append(HttpPostContent);
            }
            return Encoding.UTF8.GetBytes(builder.ToString());
        }
    }
}

/*
 * Wraps one HttpWebRequest/HttpWebResponse pair for talking to a device over HTTP or HTTPS. start
 * builds the request from the method, URL, extra headers and device info, sends it through
 * _connect, and returns either an HTTP status code or, when no HTTP answer came back, a
 * WebExceptionStatus value. The response is kept in _webResponse for the get* readers, which
 * return empty or default values when it is null. stop aborts the request and closes the response.
 * Each start overwrites both fields, so an instance holds one exchange at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Specialized;
using System.Text;
using System.Security.Cryptography.X509Certificates;

namespace Rennonor.Utilities
{
    public class DHttpRequest
    {
        public static readonly string HTTP_GET = "GET";
        public static readonly string HTTP_POST = "POST";

        private DDeviceInfo _deviceInfo;
        private HttpResource.DUrl _url;
        private HttpWebRequest _webRequest;
        private HttpWebResponse _webResponse;

        private string _lastErrorMsg;

        public string lastErrorMsg { get { return _lastErrorMsg; } }

        /// <summary>
        /// Copied onto the request in start. When true, the framework follows redirects itself and
        /// hands back the final response.
        /// </summary>
        public bool AllowAutoRedirect { get; set; }
        /// <summary>
        /// Written only by _connect for a 307 or 302 reply and never cleared, so it can still hold
        /// a Location from an earlier call.
        /// </summary>
        public string RedirectLocation { get; set; }

        public DHttpRequest()
        {
            _webRequest = null;
            _webResponse = null;
            _url = null;
            _lastErrorMsg = "";

            this.AllowAutoRedirect = true;
            this.RedirectLocation = "";
        }

        /// <summary>
        /// This is static and public, so a change affects every later request; start applies it to
        /// the service point's receive buffer.
        /// </summary>
        public static int HTTP_RECEIVE_BUFFER_SIZE = 40960;

        public int start(string RequestMethod, string url, NameValueCollection httpHeader, DDeviceInfo deviceInfo, bool NwCred)
        {
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            _deviceInfo = deviceInfo;

            if (deviceInfo.Port == "443" ||
                deviceInfo.Port == "8446" ||
                deviceInfo.Port == "8447" ||
                deviceInfo.Port == "8448" ||
                deviceInfo.Port == "8449")
            {
                var builder = new UriBuilder(url);
                builder.Scheme = Uri.UriSchemeHttps;
                if (deviceInfo.Port == "443")
                {
                    builder.Port = -1;
                }
                url = builder.ToString();
            }

            // Kept for _connect, which builds the POST body from its query part.
            _url = new HttpResource.DUrl(url);

            // Only non-GET requests build their address from _url and turn off Expect100Continue,
            // so their body goes out without waiting for a 100 Continue reply.
            if (RequestMethod == HTTP_GET)
            {
                _webRequest = (HttpWebRequest)WebRequest.Create(url);
            }
            else
            {
                _webRequest = (HttpWebRequest)WebRequest.Create(_url.RequestAndPathPart());
                _webRequest.ServicePoint.Expect100Continue = false;
            }

            _webRequest.KeepAlive = true;
            _webRequest.Method = RequestMethod;
            _webRequest.AllowAutoRedirect = this.AllowAutoRedirect;

            _webRequest.ContentType = "application/x-www-form-urlencoded; charset=utf-8";

            // A null Proxy sends the request directly, bypassing any system proxy.
            _webRequest.Proxy = null;

            _webRequest.ServicePoint.ReceiveBufferSize = DHttpRequest.HTTP_RECEIVE_BUFFER_SIZE;

            // Pairs are added in collection order, and the caller's collection is then cleared, so
            // it has to be refilled before it is passed again. Anything thrown here escapes start,
            // since _connect's try has not been entered yet.
            if (httpHeader != null)
            {
                for (int index = 0; index < httpHeader.Count; index++)
                {
                    string key = httpHeader.Keys[index];
                    string value = httpHeader[index];

                    _webRequest.Headers.Add(key, value);
                }
                httpHeader.Clear();
            }

            // Security Configuration  
            if (NwCred == true)
            {
                // Credentials are scoped to scheme, host and port only (GetLeftPart with
                // Authority), so every path on the device reuses them. Basic and Digest are each
                // added only when the device config enables them; with neither enabled the cache
                // stays empty.
                Uri networkUri = new System.Uri(url);
                networkUri = new System.Uri(networkUri.GetLeftPart(System.UriPartial.Authority));
                CredentialCache credCache = new CredentialCache();

                if (_deviceInfo.ConfigFile.HttpAuthBasic)
                {
                    credCache.Add(networkUri, "Basic", new NetworkCredential(_deviceInfo.UserName, _deviceInfo.Password));
                }
                if (_deviceInfo.ConfigFile.HttpAuthDigest)
                {
                    credCache.Add(networkUri, "Digest", new NetworkCredential(_deviceInfo.UserName, _deviceInfo.Password));
                }

                _webRequest.Credentials = credCache;
            }

            return _connect();
        }

        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return true;
        }

        /// <summary>
        /// Neither field is cleared, and the result is true in every case.
        /// </summary>
        public bool stop()
        {
            if (_webRequest != null)
            {
                _webRequest.Abort();
            }

            if (_webResponse != null)
            {
                _webResponse.Close();
            }

            return true;
        }

        private int _connect()
        {
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            try
            {
                // A POST body is sent here, so a host that refuses it gives an error code too.
                _sendReqContent(_url.QueryPart() + "\r\n");
                // GetResponse throws WebException for 4xx and 5xx answers as well as for network
                // failures, and the catch below tells these apart.
                _webResponse = (HttpWebResponse)_webRequest.GetResponse();
                // On success this holds the status name, such as "OK", rather than error text.
                _lastErrorMsg = _webResponse.StatusCode.ToString();

                if (_webResponse.StatusCode == HttpStatusCode.TemporaryRedirect ||
                    _webResponse.StatusCode == HttpStatusCode.Found)
                {
                    this.RedirectLocation = _webResponse.Headers["Location"];
                }
                return (int)_webResponse.StatusCode;
            }
            catch (WebException WebEx)
            {
                WebExceptionStatus Status = WebEx.Status;

                // ProtocolError means the server did answer, so its HTTP status (for example 401
                // or 404) is returned. The response is closed and dropped, so getResponse then
                // gives "" and getHeaders an empty collection.
                if (Status == WebExceptionStatus.ProtocolError)
                {
                    _webResponse = (HttpWebResponse)WebEx.Response;
                    HttpStatusCode StatusCode = _webResponse.StatusCode;
                    _webResponse.Close();
                    _webResponse = null;
                    _lastErrorMsg = WebEx.Message;

                    return ((int)StatusCode);
                }
                else
                {
                    // Other failures, such as a timeout or a refused connection, return the
                    // WebExceptionStatus number itself. These numbers are small, well below any
                    // HTTP status, so callers can tell the two kinds apart by range.
                    _lastErrorMsg = WebEx.Message;
                    _webResponse = null;

                    return ((int)Status);
                }
            }
            catch (Exception ex)
            {
                // Any exception that is not a WebException maps to
                // WebExceptionStatus.UnknownError.
                _webResponse = null;
                _lastErrorMsg = ex.Message;
                return (int)WebExceptionStatus.UnknownError;
            }
        }

        /// <summary>
        /// Reads the whole body as UTF-8 whatever charset Content-Type names. Closing the reader
        /// also closes the response stream.
        /// </summary>
        public string getResponse()
        {
            if (_webResponse == null)
            {
                return "";
            }

            StreamReader resStream = new StreamReader(_webResponse.GetResponseStream(), Encoding.UTF8);

            string resHTML = resStream.ReadToEnd();
            resStream.Close();

            return resHTML;
        }

        /// <summary>
        /// Returns the count from a single Read, which can be less than size before the body ends.
        /// 0 means the body is finished, and -1 means there is no response or a WebException
        /// occurred, so a full body needs repeated calls until 0. Other exception types are not
        /// caught.
        /// </summary>
        public int getResponseByte(byte[] buffer, int size)
        {
            if (_webResponse == null)
            {
                return -1;
            }

            int actual = 0;
            try
            {
                actual = _webResponse.GetResponseStream().Read(buffer, 0, size);

            }
            catch (WebException WebEx)
            {
                _lastErrorMsg = WebEx.Message;
                actual = -1;
            }

            return actual;
        }

        /// <summary>
        /// A body is sent only for POST with a non-empty string. _connect always appends "\r\n", so
        /// every POST carries at least those two bytes. ContentLength counts UTF-8 bytes and has to
        /// be set before GetRequestStream: "a=é\r\n" is 6 bytes.
        /// </summary>
        private void _sendReqContent(string query)
        {
            if (_webRequest.Method == HTTP_POST && !string.IsNullOrEmpty(query))
            {
                byte[] btPost = Encoding.UTF8.GetBytes(query);

                _webRequest.ContentLength = btPost.Length;
                using (Stream stPost = _webRequest.GetRequestStream())
                {
                    stPost.Write(btPost, 0, btPost.Length);
                }
            }
        }

        /// <summary>
        /// With no response, an empty collection comes back instead of null, so callers can index
        /// it directly.
        /// </summary>
        public WebHeaderCollection getHeaders()
        {
            if (_webResponse == null)
            {
                return new WebHeaderCollection();
            }

            return _webResponse.Headers;
        }

        /// <summary>
        /// Returns "" for an empty name or when there is no response, but null when the response
        /// lacks that header.
        /// </summary>
        public string getHeaderValue(string headerName)
        {
            if (string.IsNullOrEmpty(headerName))
            {
                return "";
            }

            if (_webResponse == null)
            {
                return "";
            }

            return _webResponse.Headers[headerName];
        }

        /// <summary>
        /// Enumerating the header collection yields the names, and each line is written as
        /// name=value. Lines are joined by CRLF, giving for example "Server=x\r\nDate=y".
        /// </summary>
        public string getHeaderString()
        {
            if (_webResponse == null || _webResponse.Headers == null || _webResponse.Headers.Count <= 0)
            {
                return "";
            }

            var sb = new StringBuilder();

            foreach (var itr in _webResponse.Headers)
            {
                string s = itr.ToString();
                if (!string.IsNullOrEmpty(s))
                {
                    string v = _webResponse.Headers[s];
                    if (v != null)
                    {
                        v = s + "=" + v;
                    }
                    if (sb.Length == 0)
                    {
                        sb.Append(v);
                    }
                    else
                    {
                        sb.Append("\r\n" + v);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Takes the text after "boundary=" in the first ';' part that contains it. The result is
        /// case-sensitive, untrimmed and keeps any quotes: "multipart/x-mixed-replace;
        /// boundary=myb" gives "myb".
        /// </summary>
        public string getBoundary()
        {
            string ct = getHeaderValue("Content-Type");

            if (string.IsNullOrEmpty(ct))
            {
                return "";
            }

            string keyword = "boundary=";
            int boundaryLength = keyword.Length;
            string boundary = "";
            string[] ct_array = ct.Split(';');

            for (int index = 0; index < ct_array.Length; index++)
            {
                if (ct_array[index].IndexOf(keyword) >= 0)
                {

                    boundary = ct_array[index].Substring(ct_array[index].IndexOf(keyword) + boundaryLength);
                    break;
                }
            }

            return boundary;
        }

        /// <summary>
        /// Returns the media type before the first ';', untrimmed and in its original case:
        /// "text/html; charset=utf-8" gives "text/html".
        /// </summary>
        public string getContentType()
        {
            string ct = getHeaderValue("Content-Type");

            if (string.IsNullOrEmpty(ct))
            {
                return "";
            }

            return ct.Split(';')[0];
        }

        /// <summary>
        /// Each ';' part is tested in upper case, and a later matching part overrides an earlier
        /// one. Within a part, H264 and H265 are checked before the plain ACVS they contain. For
        /// example, "video/acvs-h265; x" yields ACVS_H265, and a missing header or no match yields
        /// TEXT.
        /// </summary>
        public DHttpContentType getIndexOfContentType()
        {
            DHttpContentType hct = DHttpContentType.TEXT;
            string ct = getHeaderValue("Content-Type");

            if (!string.IsNullOrEmpty(ct))
            {
                foreach (var value in ct.Split(';'))
                {
                    string key = value.ToUpper();
                    if (key.IndexOf("JSON") >= 0)
                    {
                        hct = DHttpContentType.JSON;
                    }
                    else if (key.IndexOf("XML") >= 0)
                    {
                        hct = DHttpContentType.XML;
                    }
                    else if (key.IndexOf("AUDIO/ACAS") >= 0)
                    {
                        hct = DHttpContentType.ACAS;
                    }
                    else if (key.IndexOf("VIDEO/ACVS-H264") >= 0)
                    {
                        hct = DHttpContentType.ACVS_H264;
                    }
                    else if (key.IndexOf("VIDEO/ACVS-H265") >= 0)
                    {
                        hct = DHttpContentType.ACVS_H265;
                    }
                    else if (key.IndexOf("VIDEO/ACVS") >= 0)
                    {
                        hct = DHttpContentType.ACVS;
                    }
                }
            }

            return hct;
        }

        /// <summary>
        /// A missing or empty header gives 0. Otherwise the text goes to DUtil.StrToInt, and its
        /// success result is ignored.
        /// </summary>
        public int getContentLength()
        {
            int length = 0;

            string strLength = getHeaderValue("Content-Length");

            if (!string.IsNullOrEmpty(strLength))
            {
                DUtil.StrToInt(strLength, out length);
            }

            return length;
        }

        private string parserRefererFromUrl(string Url)
        {
            string Referer = "";

            if (Url.ToLower().IndexOf("http://") != -1)
            {
                int iPos = Url.IndexOf("/", 7, Url.Length - 7);
                Referer = Url.Substring(0, iPos + 1);
            }
            else if (Url.ToLower().IndexOf("https://") != -1)
            {
                int iPos = Url.IndexOf("/", 8, Url.Length - 8);
                Referer = Url.Substring(0, iPos + 1);
            }
            return Referer;

        }
    }
}

/*
 * Parses an HTTP response that arrives in pieces, such as successive socket reads, into a status
 * line, a header collection and a queue of body bytes. ParseResponse is called with each received
 * chunk and advances a three-step state machine, keeping incomplete text in a buffer between
 * calls. Reset, which the constructor also runs, returns it to the status step so the object can
 * read another response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Rennonor.Utilities.HttpResource
{
    class HttpResponse
    {
        /// <summary>
        /// Status text.
        /// </summary>
        public string HttpStatusText;

        /// <summary>
        /// Status code.
        /// </summary>
        public HttpStatusCode HttpStatusCode;

        /// <summary>
        /// Http Response Header
        /// </summary>
        public WebHeaderCollection  HttpHeader;

        /// <summary>
        /// Http Response content data
        /// </summary>
        public DDataQueue ContentQueue;

        #region ResponseParse
        public enum HttpResponseParseStep
        {
            STATUS = 0,
            HEADER = 1,
            CONTENT = 2
        };
        /// <summary>
        /// Current step; moves only forward, STATUS to HEADER to CONTENT, until Reset.
        /// </summary>
        private HttpResponseParseStep _responseParseStep;
        /// <summary>
        /// Text received but not yet consumed: a partial status line, or header lines still missing
        /// their CRLF.
        /// </summary>
        private StringBuilder _responseBuffer;
        /// <summary>
        /// One char per byte, so a body that arrives with the headers, or a character split
        /// across two reads, leaves the buffer unchanged.
        /// </summary>
        private static readonly Encoding _bufferEncoding = Encoding.GetEncoding("ISO-8859-1");
        /// <summary>
        /// Parse response.
        /// </summary>
        public void ParseResponse(byte[] data, int offset, int size)
        {
            switch (_responseParseStep)
            {
                case HttpResponseParseStep.STATUS:
                    _responseBuffer.Append(_bufferEncoding.GetString(data, offset, size));
                    string buffered = _responseBuffer.ToString();
                    // Waits for a whole line; a chunk without CRLF only grows the buffer.
                    int lineEnd = buffered.IndexOf("\r\n");
                    if (lineEnd >= 0)
                    {
                        HttpStatusText = buffered.Substring(0, lineEnd);
                        string[] statusParts = HttpStatusText.Split(' ');
                        int temp = -1;
                        // The code is the second space-separated token, e.g. "HTTP/1.1 404 Not
                        // Found" gives 404; a token that is not a number leaves 0.
                        DUtil.StrToInt(statusParts[1], out temp);
                        HttpStatusCode = (HttpStatusCode) temp;
                        // Drops the status line and its CRLF so the buffer starts at the first
                        // header.
                        _responseBuffer.Remove(0, lineEnd + 2);
                        _responseParseStep = HttpResponseParseStep.HEADER;

                        buffered = _responseBuffer.ToString();
                        if (!string.IsNullOrEmpty(buffered))
                        {
                            // Headers that came in the same chunk are parsed now by re-entering
                            // with size 0, which appends nothing and works on the buffer alone.
                            ParseResponse(data, 0, 0);
                        }
                    }
                    break;
                case HttpResponseParseStep.HEADER:
                    _responseBuffer.Append(_bufferEncoding.GetString(data, offset, size));
                    string[] tempHeader = _responseBuffer.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None);
                    // The last element has no line break yet, so it waits for the next read.
                    foreach(string item in tempHeader.Take(tempHeader.Length - 1)){
                        if (!string.IsNullOrEmpty(item))
                        {
                            // Splits on colon plus space; "Content-Type: text/html" gives two
                            // parts, while a line with no such separator or with a second one
                            // throws.
                            string[] headerPair = item.Split(new string[] { ": " }, StringSplitOptions.None);
                            if (headerPair.Length != 2)
                            {
                                throw new Exception("The response HTTP header can not be parsed.");
                            }
                            HttpHeader.Set(headerPair[0], headerPair[1]);
                            // Removes the parsed line from the front so the buffer stays in step
                            // with the lines still to handle.
                            _responseBuffer.Remove(0, item.Length + 2);
                        }
                        else
                        {
                            // An empty element is the blank line ending the headers; once the
                            // lines before it are removed, its CRLF sits at the start of the
                            // buffer.
                            if (_responseBuffer.ToString().IndexOf("\r\n") == 0)
                            {
                                _responseBuffer.Remove(0, 2);
                            }
                            if (_responseBuffer.Length > 0)
                            {
                                // Whatever follows is the start of the body; Latin-1 turns it back
                                // into the same bytes that arrived.
                                byte[] bodydata = _bufferEncoding.GetBytes(_responseBuffer.ToString());
                                ContentQueue.Enqueue(bodydata, 0, bodydata.Length);
                            }
                            _responseParseStep = HttpResponseParseStep.CONTENT;
                            // Leaves the foreach only; the remaining split elements are already
                            // body and are not read as headers.
                            break;
                        }
                    }                    
                    break;
                case HttpResponseParseStep.CONTENT:
                default:
                    // Every later chunk is queued as it came, with no reference to the headers.
                    ContentQueue.Enqueue(data, offset, size);
                    break;
            }
        }
        #endregion ResponseParse

        /// <summary>
        /// Construct
        /// </summary>
        public HttpResponse()
        {
            _responseBuffer = new StringBuilder();
            HttpHeader = new WebHeaderCollection();
            ContentQueue = new DDataQueue();
            Reset();
        }

        /// <summary>
        /// Reset Http Response
        /// </summary>
        public void Reset()
        {
            _responseParseStep = HttpResponseParseStep.STATUS;
            _responseBuffer.Clear();
            HttpStatusCode = 0;
            HttpHeader.Clear();
            ContentQueue.Clear();
        }

        /// <summary>
        /// Get header value
        /// </summary>
        /// <param name="headerName"></param>
        /// <returns></returns>
        public string GetHeaderValue(string headerName)
        {
            // Missing and empty headers both come back as an empty string, never null.
            string result = HttpHeader.Get(headerName);
            if (string.IsNullOrEmpty(result))
            {
                return "";
            }
            else
            {
                return result;
            }
        }
    }
}

/*
 * Sends one device command over HTTP, turns the reply into name/value pairs, and provides helpers
 * that check values and match parameter names containing "$", "#" and "<codec>" placeholders.
 * Every start overload ends in start(method, requestParams), which builds the CGI path with
 * _makeCgiCommand, forms the URL, logs the request, sends it through a new DHttpRequest and passes
 * the status to _processResponse. _processResponse fills responseText, responseXml and
 * responseParams. Each start call overwrites _url, _http, requestParams and ErrorMsgList, so read
 * the results of one call before making the next.
 */
using Rennonor.controller;
using Rennonor.Utilities;
using Rennonor.Utilities.HttpResource;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using System.Linq;

namespace Rennonor.checker
{
    public class BaseChecker
    {
        /// <summary>
        /// Value stored for XML elements whose first child is an element, so branch paths in
        /// responseParams can be told apart from leaf values.
        /// </summary>
        public static readonly string XML_NODE = "XmlNode";

        protected DDeviceInfo _deviceInfo;
        /// <summary>
        /// Key passed to NipcaCommand to look up this checker's command, its default request
        /// parameters and its response alias names.
        /// </summary>
        protected string _nipcaSectionIndex;
        /// <summary>
        /// Passed with the section index to getCommand to choose the command.
        /// </summary>
        protected int _id;
        protected LogTextBox _logBox;
        protected LogTextBox _logBoxStatus;
        protected string _url;
        protected string _cgi;
        protected DHttpRequest _http;
        /// <summary>
        /// Receives the message of a FormatException caught in _checkParamNameOutOfMaxHashtag.
        /// </summary>
        protected string _garbage;
        /// <summary>
        /// Set by _checkValueIsRange when one bound of a range fails to parse.
        /// </summary>
        protected string DetailErrorMsg;
        /// <summary>
        /// When true, start leaves both log boxes as they are instead of clearing them.
        /// startReadOnly sets it, and after the constructor nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool readOnly { get; set; }
        public string responseText { get; set; }
        public NameValueCollection responseParams { get; set; }
        public XmlDocument responseXml { get; set; }

        public NameValueCollection requestParams { get; set; }

        public NameValueCollection relativeParams { get; set; }
        public NameValueCollection oldParams { get; set; }

        /// <summary>
        /// Holds the errors from the current start call. start clears the list first, so it holds
        /// only the errors from the latest request.
        /// </summary>
        public List<string> ErrorMsgList = new List<string>();
        public string lastErrorMsg
        {
            // Enumerable.Last throws InvalidOperationException on an empty list, so read this only
            // after a failure has been recorded; the setter appends rather than replaces.
            get { return ErrorMsgList.Last(); }
            set { ErrorMsgList.Add(value); }
        }
        public int StatusCode { get; set; }

        public DHttpContentType ContentType { get; set; }

        // public function
        public BaseChecker(string nipcaSectionIndex, int id, DDeviceInfo deviceInfo, LogTextBox logBox, LogTextBox logBoxStatus)
        {
            _nipcaSectionIndex = nipcaSectionIndex;
            _id = id;
            _deviceInfo = deviceInfo;

            // A null log box is replaced with LogTextBox(null), so the rest of the class can call
            // the boxes without checking for null.
            if (logBox == null) _logBox = new LogTextBox(null);
            else _logBox = logBox;

            if (logBoxStatus == null) _logBoxStatus = new LogTextBox(null);
            else _logBoxStatus = logBoxStatus;

            requestParams = null;

            responseText = "";
            responseParams = null;
            responseXml = null;

            relativeParams = null;

            readOnly = false;
            ErrorMsgList.Clear();
            DetailErrorMsg = "";
        }

        public virtual bool start()
        {
            return start(DHttpRequest.HTTP_GET);
        }

        public virtual bool start(string method)
        {
            // With no parameters given, the section's parameters that have default values are
            // sent.
            NameValueCollection requestParams = _deviceInfo.NipcaCommand.getReqHaveParamsOfDefaultValue(_nipcaSectionIndex);

            return start(method, requestParams);
        }

        public virtual bool start(NameValueCollection requestParams)
        {
            return start(DHttpRequest.HTTP_GET, requestParams);
        }

        public virtual bool start(string method, NameValueCollection requestParams)
        {
            // Errors from an earlier request are dropped before the new one starts.
            ErrorMsgList.Clear();

            this.requestParams = requestParams;

            _cgi = _makeCgiCommand(requestParams);
            if (string.Equals(_deviceInfo.Port, "80"))
                _url = string.Format("http://{0}{1}", _deviceInfo.Host, _cgi);
            else
                _url = string.Format("http://{0}:{1}{2}", _deviceInfo.Host, _deviceInfo.Port, _cgi);

            // A read-only run appends to the existing logs instead of replacing them.
            if (!readOnly) _clearLog();

            var Url = new DUrl(_url);

            // Any method other than HTTP_GET is logged as POST, with the path and the query on
            // separate lines.
            if (string.Equals(method, DHttpRequest.HTTP_GET))
            {
                _logBox.addLineAndNewLine("GET " + Url.PathAndQueryPart());
            }
            else
            {
                _logBox.addLine("POST " + Url.PathPart());
                _logBox.addLineAndNewLine(Url.QueryPart());
            }
            _logBox.update();

            NameValueCollection dcsAuthHeader = null;
            // In DCS auth mode the request carries the DcsAuth cookie header. The last argument to
            // _http.start is the inverse of the same flag.
            if (_deviceInfo.ConfigFile.HttpAuthDcs) dcsAuthHeader = _deviceInfo.DcsAuth.getCookieHeader();


            _http = new DHttpRequest();
            // The returned int is kept in StatusCode and cast to HttpStatusCode for
            // _processResponse.
            StatusCode = _http.start(method, _url, dcsAuthHeader, _deviceInfo, !_deviceInfo.ConfigFile.HttpAuthDcs);

            return _processResponse(_http, (HttpStatusCode)StatusCode);
        }

        public bool startReadOnly(NameValueCollection requestParams)
        {
            // readOnly stays true after this call returns, so later plain start calls also keep
            // the logs.
            readOnly = true;

            if (requestParams == null)
            {
                return start();
            }
            else
            {
                return start(requestParams);
            }
        }
        public bool startReadOnly()
        {
            return startReadOnly(null);
        }

        /// <summary>
        /// Stops and drops the current request. It is safe to call before start or twice, because
        /// _http is checked for null.
        /// </summary>
        public virtual bool stop()
        {
            if (_http != null)
                _http.stop();

            _http = null;

            return true;
        }

        /// <summary>
        /// Reads from the _http field rather than the http parameter; start passes that same
        /// object. responseParams is not reset here, so when parsing fails it still holds the
        /// values from the previous reply.
        /// </summary>
        protected virtual bool _processResponse(DHttpRequest http, HttpStatusCode statuscode)
        {
            // Only 200 and 204 count as success; any other status sends control to the error
            // branch.
            if (statuscode == HttpStatusCode.OK || statuscode == HttpStatusCode.NoContent)
            {
                responseText = _http.getResponse().Trim();

                // In DCS mode, a body containing "resultcode=unauthorized" fails the call before
                // any parsing is done.
                if (_deviceInfo.ConfigFile.HttpAuthDcs && !string.IsNullOrEmpty(responseText) && responseText.IndexOf("resultcode=unauthorized") >= 0)
                {
                    _logBox.addLineAndNewLine(responseText);

                    lastErrorMsg = "[ERROR] Camera reply No certification, the certification may have expired, please re-login.";
                    _logBoxStatus.addLine(lastErrorMsg);

                    return false;
                }

                // The reply's content type decides the parser. XML is flattened into XPath keys,
                // and any other type goes to DUtil.ParseNameValue.
                ContentType = _http.getIndexOfContentType();

                if (ContentType == DHttpContentType.XML)
                {
                    try
                    {
                        responseXml = new XmlDocument();
                        responseXml.LoadXml(responseText);

                        _logBox.addLineAndNewLine(DUtil.XmlFormatting(responseXml));
                    }
                    catch (XmlException e)
                    {
                        _logBox.addLineAndNewLine(responseText);

                        // A body that is not well-formed XML is logged raw and fails the call.
                        lastErrorMsg = "[ERROR] XML error, " + e.Message;
                        _logBoxStatus.addLine(lastErrorMsg);

                        return false;
                    }

                    responseParams = _transXml2NameValue(responseXml);
                }
                else if (ContentType == DHttpContentType.JSON)
                {
                    responseParams = DUtil.ParseNameValue(responseText);

                    _logBox.addLineAndNewLine(responseText);
                }
                else
                {
                    responseParams = DUtil.ParseNameValue(responseText);

                    _logBox.addLineAndNewLine(responseText);
                }

                return true;
            }
            else
            {
                // Any other status takes its error text from the request object.
                lastErrorMsg = "[ERROR] " + _http.lastErrorMsg;

                _logBox.addLineAndNewLine(_http.lastErrorMsg);

                return false;
            }
        }

        /// <summary>
        /// Builds the command path plus query. Values are escaped with Uri.EscapeDataString, but
        /// keys are not.
        /// </summary>
        protected string _makeCgiCommand(NameValueCollection requestParams)
        {
            string cgiCmd = _deviceInfo.NipcaCommand.getCommand(_nipcaSectionIndex, _id);

            // In DCS mode each parameter, including the first, is joined with "&". Command
            // "/c.cgi" with hash "h=1&ts=2" and params a=1 gives "/c.cgi?h=1&ts=2&a=1". If the
            // hash is empty you get "/c.cgi?&a=1".
            if (_deviceInfo.ConfigFile.HttpAuthDcs) // hash code & ts
            {
                string tmp = _deviceInfo.DcsAuth.getHashCodeAndTs(cgiCmd);
                if (!string.IsNullOrEmpty(tmp))
                    cgiCmd = string.Format("{0}?{1}", cgiCmd, tmp);

                if (requestParams != null && requestParams.Count > 0)
                {
                    if (string.IsNullOrEmpty(tmp))
                        cgiCmd = string.Format("{0}?", cgiCmd);

                    for (int i = 0; i < requestParams.Count; i++)
                    {
                        string value = Uri.EscapeDataString(requestParams[i]);
                        cgiCmd = string.Format("{0}&{1}={2}", cgiCmd, requestParams.Keys[i], value);
                    }
                }
            }
            else
            {
                // Without DCS the first parameter follows "?" and the rest follow "&": a=1,b=2
                // gives "/c.cgi?a=1&b=2". A null or empty collection leaves the command bare.
                if (requestParams != null)
                {
                    for (int i = 0; i < requestParams.Count; i++)
                    {
                        string value = Uri.EscapeDataString(requestParams[i]);
                        if (i == 0)
                            cgiCmd = string.Format("{0}?{1}={2}", cgiCmd, requestParams.Keys[i], value);
                        else
                            cgiCmd = string.Format("{0}&{1}={2}", cgiCmd, requestParams.Keys[i], value);
                    }
                }
            }

            return cgiCmd;
        }

        protected void _clearLog()
        {
            if (_logBox != null)
                _logBox.clear();

            if (_logBoxStatus != null)
                _logBoxStatus.clear();
        }

        /// <summary>
        /// Two range forms. "from...to" is an inclusive integer range: "1...5" accepts "3". With
        /// invertOrder, "5...1" accepts "3". Any other string is a comma list matched exactly and
        /// case-sensitively: "on,off" accepts "off" but not "OFF".
        /// </summary>
        protected bool _checkValueMatchInRange(string range, string value, bool invertOrder = false)
        {
            int dotindex = range.IndexOf("...");
            if (dotindex >= 0)
            {
                string value1 = range.Substring(0, dotindex);
                string value2 = range.Substring(dotindex + 3, range.Length - dotindex - 3);
                try
                {
                    int from = DUtil.StrToInt(value1);
                    int to = DUtil.StrToInt(value2);
                    int value_int = DUtil.StrToInt(value);
                    if (invertOrder)
                    {
                        if (value_int <= from && value_int >= to)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (value_int >= from && value_int <= to)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                string[] values = range.Split(',');
                foreach (string item in values)
                {
                    if (string.Equals(item, value))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check the range rule is expected. ex. 1...3
        /// The beginning value and ending value are integer.
        /// </summary>
        /// <param name="range">range string.</param>
        /// <returns>True: is range , False: range error.</returns>
        protected bool _checkValueIsRange(string range)
        {
            // Rejects only a null or empty string, or a two-part "a...b" whose bound fails to
            // parse. Every other string returns true, including strings without "...".
            if (string.IsNullOrEmpty(range))
                return false;

            if ((range.IndexOf("...")) > 0)
            {
                int index;

                string[] tmp_list = range.Split(new string[] { "..." }, StringSplitOptions.None);
                if (tmp_list.Length == 2)
                {
                    try
                    {
                        index = DUtil.StrToInt(tmp_list[0]);
                        index = DUtil.StrToInt(tmp_list[1]);
                    }
                    catch (Exception e)
                    {
                        DetailErrorMsg = e.Message;

                        return false;
                    }
                }
            }
            return true;
        }

        protected bool _checkValueMatchInYesNo(string value)
        {
            // The match ignores case: "YES" and "No" both pass.
            if (string.Equals("yes", value.ToLower()) || string.Equals("no", value.ToLower()))
                return true;

            return false;
        }

        /// <summary>
        /// True if any entry of symbollist occurs anywhere in value; an empty list gives false.
        /// </summary>
        protected bool _checkValueIncludeSymbol(string value, string[] symbollist)
        {
            foreach (string item in symbollist)
            {
                if (value.IndexOf(item) >= 0)
                    return true;
            }

            return false;
        }

        protected bool _checkValueIsIpRange(string ipRange)
        {
            // Needs exactly one "~" with a valid IP on each side, as in "a~b" where
            // DUtil.IsValidIP accepts both a and b.
            if (ipRange.IndexOf("~", 0) >= 0)
            {
                string[] tmplist = ipRange.Split('~');
                if (tmplist.Length == 2 && DUtil.IsValidIP(tmplist[0]) && DUtil.IsValidIP(tmplist[1]))
                    return true;
            }
            return false;
        }

        protected bool _checkResolution(string resolution)
        {
            int width = 0;
            int height = 0;

            return checkResolution(resolution, ref width, ref height);
        }

        /// <summary>
        /// Splits only on lowercase 'x': "640x480" sets width 640 and height 480 and returns true,
        /// while "640X480" returns false.
        /// </summary>
        public bool checkResolution(string resolution, ref int width, ref int height)
        {
            string[] tmplist = resolution.Split('x');
            if (tmplist.Length == 2 && DUtil.StrToInt(tmplist[0], out width) && DUtil.StrToInt(tmplist[1], out height))
                return true;

            return false;
        }

        /// <summary>
        /// True when every '\n' comes right after '\r'. A lone '\r' is allowed and an empty string
        /// passes. c1 starts as '\0', so a leading '\n' fails.
        /// </summary>
        protected bool _checkNewLineChar(string str)
        {
            char c1 = '\0';

            foreach (char c in str)
            {
                if (object.Equals(c, '\n'))
                {
                    if (!object.Equals(c1, '\r'))
                        return false;
                }

                c1 = c;
            }

            return true;
        }

        /// <summary>
        /// Removes only the first '#' and returns null when there is none: "ch#" gives "ch".
        /// </summary>
        protected string _removeHashtagFromParamName(string cmdParam)
        {
            // is Hashtag in command parameter name ?
            int hashHit = cmdParam.IndexOf("#");

            if (hashHit >= 0)
            {
                return cmdParam.Remove(hashHit, 1);
            }

            return null;
        }

        /// <summary>
        /// Returns the command parameter name that matches ParamName. It tries an exact match, then
        /// a match after removing the '$' digit, then a match after removing the '#' suffix,
        /// applying these steps in turn to the same temporaries. For example, "ch$name#" matches
        /// "ch1name3": after the dollar step the pair is "chname#" and "chname3", and after the
        /// hash step it is "chname" and "chname". If nothing matches, ParamName comes back
        /// unchanged.
        /// </summary>
        protected string _getCmdParamNameIncludeDollarHashtag(List<string[]> cmdParams, string ParamName)
        {
            foreach (string[] list in cmdParams)
            {
                string tmpParamName = list[0];
                string tmpReqName = ParamName;

                if (string.Equals(tmpParamName, tmpReqName))
                    return list[0];

                _removeDollarFromParamName(ref tmpParamName, ref tmpReqName);
                if (string.Equals(tmpParamName, tmpReqName))
                    return list[0];

                _removeHashtagFromParamName(ref tmpParamName, ref tmpReqName);
                if (string.Equals(tmpParamName, tmpReqName))
                    return list[0];
            }

            return ParamName;
        }

        /// <summary>
        /// Same search, but here cmdParamName is the pattern, so the ref arguments are swapped, and
        /// the concrete response name is returned.
        /// </summary>
        protected string _getRespParamNameIncludeDollarHashtag(List<string[]> respParams, string cmdParamName)
        {
            foreach (string[] plist in respParams)
            {
                string tmpParamName = plist[0];
                string tmpReqName = cmdParamName;
                if (string.Equals(tmpParamName, tmpReqName))
                    return plist[0];

                _removeDollarFromParamName(ref tmpReqName, ref tmpParamName);
                if (string.Equals(tmpParamName, tmpReqName))
                    return plist[0];

                _removeHashtagFromParamName(ref tmpReqName, ref tmpParamName);
                if (string.Equals(tmpParamName, tmpReqName))
                    return plist[0];
            }

            return cmdParamName;
        }

        /// <summary>
        /// Matches a '#' pattern by prefix. Pattern "ch#" with ParamName "ch12" leaves "12", which
        /// is an integer, so "ch#" is returned; otherwise ParamName is returned.
        /// </summary>
        protected string _getParamNameIncludeHashtag(List<string[]> cmdParams, string ParamName)
        {
            foreach (string[] list in cmdParams)
            {
                string tmpParamName = _removeHashtagFromParamName(list[0]);

                int value;
                if (!string.IsNullOrEmpty(tmpParamName) &&
                    ParamName.IndexOf(tmpParamName) == 0 &&
                    DUtil.StrToInt(ParamName.Substring(tmpParamName.Length), out value))
                {
                    return list[0];
                }
            }

            return ParamName;
        }

        /// <summary>
        /// Pattern "ch#" with ParamName "ch7" and maxValue 4 gives true, as does a negative index.
        /// A non-numeric suffix raises FormatException, which is caught and gives false; other
        /// exception types are not caught.
        /// </summary>
        protected bool _checkParamNameOutOfMaxHashtag(string cmdParam, string ParamName, int maxValue)
        {
            string tmpParamName = _removeHashtagFromParamName(cmdParam);
            if (!string.IsNullOrEmpty(tmpParamName) && ParamName.IndexOf(tmpParamName) == 0)
            {
                string value = ParamName.Substring(tmpParamName.Length);

                try
                {
                    int intValue = DUtil.StrToInt(value);
                    return (intValue < 0 || intValue > maxValue);
                }
                catch (FormatException e)
                {
                    _garbage = e.Message;
                }
            }

            return false;
        }

        /// <summary>
        /// '$' stands for one digit at the same position. Command "in$rate" and response "in2rate"
        /// both become "inrate" and 2 is returned. On a mismatch both strings are left unchanged
        /// and -1 is returned.
        /// </summary>
        protected int _removeDollarFromParamName(ref string cmdParam, ref string respParam)
        {
            // is Dollar in command parameter name ?
            int dollarHit = cmdParam.IndexOf("$");

            if (dollarHit >= 0)
            {
                string tmp1 = cmdParam.Substring(0, dollarHit);
                int value;
                if (respParam.IndexOf(tmp1) == 0 && respParam.Length > dollarHit && DUtil.StrToInt(respParam.Substring(dollarHit, 1), out value))
                {
                    cmdParam = cmdParam.Remove(dollarHit, 1);
                    respParam = respParam.Remove(dollarHit, 1);

                    return dollarHit;
                }
            }

            return -1;
        }

        /// <summary>
        /// '#' stands for an integer running from its position to the end, and anything after '#'
        /// in the command is dropped. "ch#" and "ch10" both become "ch" and 2 is returned; -1 means
        /// no change.
        /// </summary>
        protected int _removeHashtagFromParamName(ref string cmdParam, ref string respParam)
        {
            // is Hashtag in command parameter name ?
            int hashHit = cmdParam.IndexOf("#");

            if (hashHit >= 0)
            {
                string tmp1 = cmdParam.Substring(0, hashHit);
                int value;
                if (respParam.IndexOf(tmp1) == 0 && DUtil.StrToInt(respParam.Substring(hashHit), out value))
                {
                    cmdParam = tmp1;
                    respParam = respParam.Substring(0, hashHit);
                    return hashHit;
                }
            }

            return -1;
        }

        /// <summary>
        /// "&lt;codec&gt;" matches any suffix except exactly "PCM". "audio&lt;codec&gt;" with
        /// "audioAAC" cuts both to "audio" and returns 5, while "audioPCM" returns -1 and leaves
        /// both unchanged.
        /// </summary>
        protected int _removeCodecFromParamName(ref string cmdParam, ref string respParam)
        {
            // is codec in command parameter name ?
            int codecHit = cmdParam.IndexOf(@"<codec>");

            if (codecHit >= 0)
            {
                string tmp1 = cmdParam.Substring(0, codecHit);
                if (respParam.IndexOf(tmp1) == 0)
                {
                    if (string.Equals(respParam.Substring(codecHit), "PCM"))
                    {
                        return -1;
                    }

                    cmdParam = tmp1;
                    respParam = respParam.Substring(0, codecHit);

                    return codecHit;
                }
            }

            return -1;
        }

        protected void _removeIndexHashtagFromParamName(ref string cmdName, ref string respName)
        {
            // The "<index#>" pattern takes on any integer response name.
            if (string.Equals(cmdName, "<index#>"))
            {
                int index;

                if (DUtil.StrToInt(respName, out index))
                    cmdName = respName;
            }
        }

        /// <summary>
        /// Reads the placeholder values from respName at the positions they hold in cmdName, so
        /// respName must reach those positions. Cmd "ch$" with resp "ch3" turns "Video$" into
        /// "Video3". A placeholder missing from cmdName is replaced by '0'.
        /// </summary>
        protected string _replaceHashtagAndDollar(string cmdName, string respName, string replaceCmdName)
        {
            char dollarVal = '0';
            string hashtagVal = "0";

            int dollarHit = cmdName.IndexOf("$");
            if (dollarHit >= 0)
            {
                dollarVal = respName.Substring(dollarHit, 1)[0];
            }

            int hashHit = cmdName.IndexOf("#");
            if (hashHit >= 0)
            {
                hashtagVal = respName.Substring(hashHit);
            }

            // "#" in replaceCmdName gets the whole index, which may have several digits.
            return replaceCmdName.Replace('$', dollarVal).Replace("#", hashtagVal);
        }

        /// <summary>
        /// The root gets the key "/" plus the root element name, marked XML_NODE, before its
        /// children are walked. A null document or a document with no root gives an empty
        /// collection.
        /// </summary>
        protected NameValueCollection _transXml2NameValue(XmlDocument xmldoc)
        {
            NameValueCollection output = new NameValueCollection();
            if (xmldoc == null || xmldoc.DocumentElement == null)
            {
                return output;
            }

            string path = "/";
            path += xmldoc.DocumentElement.Name;
            output.Add(path, XML_NODE); 
            _XmlNavigator(path, xmldoc.DocumentElement, output);

            return output;
        }

        /// <summary>
        /// Only the first child decides the kind of node: an element first child makes a branch,
        /// and anything else makes a leaf holding the trimmed InnerText. For
        /// &lt;r&gt;&lt;a&gt;&lt;b&gt;1&lt;/b&gt;&lt;/a&gt;&lt;c&gt; 2 &lt;/c&gt;&lt;/r&gt; the
        /// result is "/r" and "/r/a" as XmlNode, "/r/a/b"="1" and "/r/c"="2". Non-element children
        /// are skipped, and repeated sibling names are added under the same key.
        /// </summary>
        private void _XmlNavigator(string xPath, XmlElement xnTopNodes, NameValueCollection nameValue)
        {
            for (int i = 0; i < xnTopNodes.ChildNodes.Count; i++)
            {
                XmlNode xnNodes = xnTopNodes.ChildNodes[i];
                if (xnNodes.NodeType == XmlNodeType.Element)
                {
                    XmlElement xeElement = (XmlElement)xnNodes;
                    if (xeElement.HasChildNodes && xeElement.ChildNodes[0].NodeType == XmlNodeType.Element)
                    {
                        string xPath1 = xPath + "/" + xeElement.Name.Trim();
                        nameValue.Add(xPath1, XML_NODE);
                        _XmlNavigator(xPath1,xeElement,nameValue);
                    }
                    else
                    {
                        nameValue.Add(xPath + "/" + xeElement.Name.Trim(), xeElement.InnerText.Trim());
                    }
                }
            }
        }

        /// <summary>
        /// Renames XPath keys to the section's alias names. The first alias pattern that matches
        /// wins, and its "$" and "#" are filled in from the key. Keys with no match are kept as
        /// they are. Set overwrites, so if two keys map to one name the later value is kept.
        /// </summary>
        public NameValueCollection transXpathValue2AliasnameValue(NameValueCollection XpathValue)
        {
            NameValueCollection output = new NameValueCollection();
            if (XpathValue == null)
            {
                return output;
            }

            NameValueCollection XpathAliasNames = _deviceInfo.NipcaCommand.getRespParamsXpathAliasname(_nipcaSectionIndex);

            foreach (string rear_xPathName in XpathValue)
            {
                string xPathValue = XpathValue[rear_xPathName];
                bool hit=false;
                foreach (string front_xPathName in XpathAliasNames)
                {
                    string aliasName = XpathAliasNames[front_xPathName];
                    string hashtagVal;
                    string dollerVal;

                    // Pattern "/r/ch$/v#" matches "/r/ch1/v3" with dollar "1" and hashtag "3", so
                    // alias "Ch$Var#" becomes "Ch1Var3".
                    if (_checkRespNameAndCmdNameIsEquals(front_xPathName,rear_xPathName,out hashtagVal,out dollerVal))
                    {
                        aliasName = aliasName.Replace("$", dollerVal).Replace("#", hashtagVal);
                        output.Set(aliasName, xPathValue);
                        hit = true;
                        break;
                    }
                }
                if (!hit)
                {
                    output.Set(rear_xPathName, xPathValue);
                }
            }
            return output;
        }

        /// <summary>
        /// cmdName is the pattern and respName is the concrete name. The '$' value is the single
        /// character at the '$' position, and it must be an integer.
        /// </summary>
        protected bool _checkRespNameAndCmdNameIsEquals(string cmdName, string respName,out string hashtagVal,out string dollerVal)
        {
            string cmdHashtag = "";
            string respStrhead = "";
            string respHashtag = "";
            string respDoller = "";
            int dollerIndex = 0;
            int hashtagIndex = 0;
            hashtagVal = "";
            dollerVal = "";

            //doller
            dollerIndex = cmdName.IndexOf("$");
            if (dollerIndex >= 0)
            {
                respStrhead = cmdName.Substring(0, dollerIndex);
                if (respName.IndexOf(respStrhead) != 0)
                {
                    return false;
                }
                respDoller = respName.Substring(dollerIndex, 1);
                if (!DUtil.StrIsInt(respDoller))
                {
                    return false;
                }
                dollerVal = respDoller;
            }

            //hashtag
            hashtagIndex = cmdName.IndexOf("#");
            if (hashtagIndex >= 0)
            {
                // The text between '$' (or the start, when there is no '$') and '#' only has to
                // appear somewhere in respName, not at a fixed position.
                cmdHashtag = cmdName.Substring(dollerIndex + 1, hashtagIndex - dollerIndex - 1);
                if (respName.IndexOf(cmdHashtag) < 0)
                {
                    return false;
                }
                // The '#' value is everything from the '#' position to the end, so it must be a
                // whole integer such as "12".
                respHashtag = respName.Substring(hashtagIndex);
                if (!DUtil.StrIsInt(respHashtag))
                {
                    return false;
                }
                hashtagVal = respHashtag;
            }
            else if (dollerIndex >= 0)
            {
                // With '$' but no '#', everything after the '$' position must be equal.
                if (!cmdName.Substring(dollerIndex + 1).Equals(respName.Substring(dollerIndex + 1)))
                {
                    return false;
                }
            }
            else
            {
                // With neither placeholder, the names must be exactly equal.
                return cmdName.Equals(respName);
                
            }
            return true;
        }

        protected bool _checkRespNameAndCmdNameIsEquals(string cmdName, string respName)
        {
            string tmp1;
            string tmp2;
            return _checkRespNameAndCmdNameIsEquals(cmdName, respName, out tmp1, out tmp2);
        }

        /// <summary>
        /// This method and the two after it format the URL built by the last start, prefixed with a
        /// verb. They send nothing.
        /// </summary>
        public string GetRequestUrl()
        {
            var url = new DUrl(_url);
            return "GET " + url.PathAndQueryPart();
        }

        public string PostRequestUrl()
        {
            var url = new DUrl(_url);
            return "POST " + url.PathAndQueryPart();
        }

        public string HeadRequestUrl()
        {
            var url = new DUrl(_url);
            return "HEAD " + url.PathAndQueryPart();
        }
    }
}

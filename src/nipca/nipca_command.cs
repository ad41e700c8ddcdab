/*
 * Reads and edits a command description XML document that is picked by protocol version and loaded
 * from an embedded resource. open must run first: every lookup goes through the single xmldoc
 * field, and after close sets it to null, the getters and setters that read it will throw. A
 * three-part section index such as "1.2.3" is turned into an XPath. From that path the code
 * reaches a command (cgi) element, then its request or response child, then the individual param
 * elements. Params are matched by their name or aliasname attributes and filtered by their support
 * and optional attributes. Separate readers turn the time zone table (table1) and the DDNS table
 * (table2) into NameValueCollections.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml;
using System.Runtime;
using System.Collections.Specialized;
using Rennonor.Utilities;

namespace Rennonor.nipca
{
    public class nipca_command
    {
        /// <summary>
        /// The loaded command document; null before open and after close.
        /// </summary>
        XmlDocument xmldoc;
        public nipca_command()
        {
            xmldoc = null;
        }

        /// <summary>
        /// The finalizer calls close, which clears the document reference and forces a garbage
        /// collection.
        /// </summary>
        ~nipca_command()
        {
            close();
        }
        /// <summary>
        /// 開啟NIPCA命令字串XML檔
        /// </summary>
        /// <param name="nipca_version">NIPCA版本</param>
        /// <returns>成功開啟命令字串檔，回傳true都回false</returns>
        public bool open(string nipca_version)
        {
            // The new document is assigned before the stream is checked. If no resource is found,
            // xmldoc stays an empty document rather than null, so later queries find no nodes
            // instead of throwing.
            xmldoc = new XmlDocument();


            // The using block disposes the resource stream as soon as Load has read it. A null
            // stream means no resource exists for that version, and open returns false.
            using (Stream s = nipca_manager.getNipcaResourceStream(nipca_version)) 
            {
                if (s == null)
                {
                    return false;
                }
                xmldoc.Load(s);
            }
            return true;

        }
        /// <summary>
        /// 關閉NIPCA命令XML檔
        /// </summary>
        public bool close()
        {
            xmldoc = null;
            // Forces a full collection so the dropped document can be reclaimed right away.
            GC.Collect();    // release resource..
            return true;
        }

        /// <summary>
        /// Returns false when nothing is loaded, when the path is null or empty, or when Save
        /// throws XmlException. Other exceptions from Save, such as file system errors, are not
        /// caught here.
        /// </summary>
        public bool save(string filePath)
        {
            if ((xmldoc == null) || (string.IsNullOrEmpty(filePath)))
                return false;
            try
            {
                xmldoc.Save(filePath);

            }catch(XmlException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first node matching the XPath, or null when there is no match or when
        /// SelectSingleNode throws XPathException for a malformed path. Requires xmldoc to be
        /// loaded.
        /// </summary>
        private XmlNode _getXmlNode(string Xpath)
        {
            try
            {
                return xmldoc.SelectSingleNode(Xpath);
            }
            catch (XPathException)
            {
                return null;
            }
        }

        /// <summary>
        /// The cast assumes the matched node is an element; a null node passes through as null.
        /// </summary>
        private XmlElement _getXmlElement(string Xpath)
        {
            return (XmlElement)_getXmlNode(Xpath);
        }

        /// <summary>
        /// Returns "" both when the element is missing and when the attribute is absent, so callers
        /// cannot tell these two cases apart.
        /// </summary>
        private string _getElementAttribute(string Xpath, string attribute)
        {
            XmlElement xe = _getXmlElement(Xpath);
            if (xe != null)
            {
                return xe.GetAttribute(attribute);
            }
            return "";
        }

        /// <summary>
        /// Returns false when the element is not found or when SetAttribute throws XPathException,
        /// and true once the attribute is written.
        /// </summary>
        private bool _setElementAttribute(string Xpath, string attribute, string value)
        {
            XmlElement xe = _getXmlElement(Xpath);
            if (xe == null)
                return false;
            try
            {
                xe.SetAttribute(attribute, value);
                return true;
            }
            catch (XPathException)
            {
                return false;
            }
        }

        /// <summary>
        /// NIPCA Command Section XPath
        /// 取得NIPCA命令sections節點的XPath
        /// </summary>
        /// <param name="sectionIndex">命令sections的標號 0.0.0
        /// sectionIndex - 0 : set sections,1: get sections,2:do sections
        /// sectionIndex - 1 : sections 標號
        /// sectionIndex - 2 : sections 標號子項
        /// </param>
        private string _getSectionXpath(string sectionIndex)
        {
            // The index must have exactly three dot-separated parts. For example, "1.2.3" gives
            // "/nipca/_1/_1.2/_1.2.3", and "1.2" gives "". Parts are not checked to be numbers.
            string[] sec = sectionIndex.Split('.');
            if (sec.GetLength(0) == 3)
                return string.Format("/nipca/_{0}/_{0}.{1}/_{0}.{1}.{2}", sec[0], sec[1], sec[2]);
            else
                return "";
        }
        /// <summary>
        /// NIPCA Command CGI XPath
        /// 取得NIPCA命令CGI節點的XPath
        /// </summary>
        private string _getSectionCommandXPath(string sectionIndex)
        {
           
            // Appends "/cgi" to the section path, for example "/nipca/_1/_1.2/_1.2.3/cgi". An
            // invalid index stays "" instead of becoming "/cgi".
            string subPath = _getSectionXpath(sectionIndex);
            if (!string.IsNullOrEmpty(subPath))
                return subPath + "/cgi";
            else 
                return "";
            
        }
        /// <summary>
        /// 取得 CGI XPath Node
        /// </summary>
        /// <param name="sectionIndex">命令sections的標號</param>
        /// <param name="id">特殊命令id</param>
        private XmlNode _getSectionCommandNode(string sectionIndex, int id)
        {
            // Looks up the section node itself, not its cgi child, so the children searched below
            // are the section's command elements.
            string subPath = _getSectionXpath(sectionIndex);
            XmlNode secList = _getXmlNode(subPath);    // 取得sectionIndex的命令集
            
            
            // 搜尋含id
            if ((secList == null) || (!secList.HasChildNodes))
                return null;                    // 沒有該節點，就回傳null;
            // When the section has exactly one child, that child is returned without checking its
            // id attribute.
            if (secList.ChildNodes.Count == 1) 
                return (XmlElement)secList.FirstChild;   // 如果只有一個命令，就直接回傳那個命令
            // 有多個孩子要找出id
            foreach (XmlElement child in secList.ChildNodes)
            {
                
                // Compares the id attribute as text with the decimal form of id, so id 2 matches
                // id="2" but not id="02".
                if (String.Equals(child.GetAttribute("id"), id.ToString()))
                    return child;
            }

            return null;

        }
        /// <summary>
        /// 取得第一個 CGI xpath Node
        /// </summary>
        private XmlNode _getSectionCommandNode(string sectionIndex)
        {
            // Returns the first cgi element of the section. This is the path used when callers
            // pass id 0.
            string subPath = _getSectionCommandXPath(sectionIndex);
            return _getXmlNode(subPath);
        }

        /// <summary>
        /// Scans the direct children of the request or response node and returns the first element
        /// whose name attribute equals paramName exactly. Returns null when the node or the param
        /// is missing.
        /// </summary>
        private XmlElement _getCommandParamElement(string paramsXPath, string paramName)
        {
            XmlNode paramsNode = _getXmlNode(paramsXPath);

            if (paramsNode == null)
                return null;
            foreach (XmlElement child in paramsNode.ChildNodes)
            {
                if (String.Equals(child.GetAttribute("name"), paramName))
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Works the same as the name lookup, but matches the aliasname attribute. A param without
        /// an alias has an empty aliasname, so an empty aliasname argument matches the first such
        /// param.
        /// </summary>
        private XmlElement _getCommandParamElementByAliasname(string paramsXPath, string aliasname)
        {
            XmlNode paramsNode = _getXmlNode(paramsXPath);

            if (paramsNode == null)
                return null;
            foreach (XmlElement child in paramsNode.ChildNodes)
            {
                if (String.Equals(child.GetAttribute("aliasname"), aliasname))
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Returns the name attribute of the section's first cgi element, or "" when it is absent.
        /// </summary>
        private string _getCommand(string sectionIndex)
        {
            string subxpath = _getSectionCommandXPath(sectionIndex);
            return _getElementAttribute(subxpath, "name");
        }

        #region 上層應用程式用的函數，回傳命令、參數、優質，將動態節點及屬性抽象化
        //
        // 上層應用程式用的函數，回傳命令、參數、優質，將動態節點及屬性抽象化
        //
        public string getCommand(string sectionIndex, int id)
        {
            // A positive id is looked up among the supported commands from getCommands, and the
            // matching row's name (s[1]) is returned. For example, with rows {"1","a","get"} and
            // {"2","b","get"}, id 2 gives "b".
            if (id > 0)
            {
                foreach (string[] s in getCommands(sectionIndex))
                {
                    if (string.Equals(s[0], id.ToString()))
                        return s[1];
                }
            }
            // Reached for id 0 or below, or when no supported command carries that id. Falls back
            // to the first cgi element's name.
            return _getCommand(sectionIndex);
        }

        /// <summary>
        /// 取得某Section的指令
        /// </summary>
        /// <param name="sectionIndex">
        /// 命令sections的標號
        /// sectionIndex - 0 : set sections,1: get sections,2:do sections
        /// sectionIndex - 1 : sections 標號
        /// sectionIndex - 2 : sections 標號子項
        /// </param>
        /// <returns>命令陣列</returns>
        public List<string[]> getCommands(string sectionIndex)
        {
            // Reads the section node, so each child becomes one command row.
            string sectionPath = _getSectionXpath(sectionIndex);
            XmlNode cgiPath = _getXmlNode(sectionPath);
            // An unknown section or an invalid index yields an empty list, not null.
            List<string[]> commands = new List<string[]>();

            if (cgiPath == null)
                return commands;
            foreach (XmlElement cmdData in cgiPath.ChildNodes)
            {
                // Only commands marked support="no" are skipped; a command with no support
                // attribute is still listed.
                if (!string.Equals(cmdData.GetAttribute("support"), "no"))
                {
                    // Each row is {id, name, method}, taken from the attributes, with "" for any
                    // that are missing.
                    string[] cmd = new string[3];
                    cmd[0] = cmdData.GetAttribute("id");
                    cmd[1] = cmdData.GetAttribute("name");
                    cmd[2] = cmdData.GetAttribute("method");
                    commands.Add(cmd);
                }
            }
            return commands;
        }

        /// <summary>
        /// Lists the names of params whose support is exactly "yes", in document order. A missing
        /// node makes SelectSingleNode return null; the resulting NullReferenceException is caught,
        /// so the caller gets an empty or partial list instead of an error.
        /// </summary>
        private List<string> _getParamsName(string sectionIndex, string subXPath)
        {
            List<string> paramsName = new List<string>();
            string attName;
            // subXPath is "/request" or "/response". With an invalid index this becomes "/request"
            // alone, which is looked up from the document root.
            string cgiPath = _getSectionCommandXPath(sectionIndex) + subXPath;                  // 尋找該命令的XPath
            try
            {
                foreach (XmlElement param in xmldoc.SelectSingleNode(cgiPath).ChildNodes)
                {
                    // Here, and in the other readers below, a missing support attribute counts as
                    // unsupported.
                    if (string.Equals(param.GetAttribute("support"), "yes"))
                    {


                        attName = param.GetAttribute("name");
                        paramsName.Add(attName);

                    }
                }
            }
            catch (XPathException)
            {
            }
            catch (ArgumentException)
            { }
            catch (NullReferenceException)
            { }
            return paramsName;
        }

        public List<string> getReqParamsName(string sectionIndex)
        {
            return _getParamsName(sectionIndex, "/request");
        }

        public List<string> getRespParamsName(string sectionIndex)
        {
            return _getParamsName(sectionIndex, "/response");
        }

        /// <summary>
        /// Works like _getParamsName, but each entry is {name, aliasname}, with aliasname "" when
        /// the param has none.
        /// </summary>
        private List<string[]> _getParamsNameAndAliasname(string sectionIndex, string subXPath)
        {
            List<string[]> paramsName = new List<string[]>();
            string attName;
            string attAliasname;

            string cgiPath = _getSectionCommandXPath(sectionIndex) + subXPath;                  // 尋找該命令的XPath
            try
            {
                foreach (XmlElement param in xmldoc.SelectSingleNode(cgiPath).ChildNodes)
                {
                    if (string.Equals(param.GetAttribute("support"), "yes"))
                    {
                        attName = param.GetAttribute("name");
                        attAliasname = param.GetAttribute("aliasname");
                        string[] nameAndAlias = new string[2];
                        nameAndAlias[0] = attName;
                        nameAndAlias[1] = attAliasname;
                        paramsName.Add(nameAndAlias);
                    }
                }
            }
            catch (XPathException)
            {
            }
            catch (ArgumentException)
            { }
            catch (NullReferenceException)
            { }
            return paramsName;
        }

        public List<string[]> getReqParamsNameAndAliasname(string sectionIndex)
        {
            return _getParamsNameAndAliasname(sectionIndex, "/request");
        }

        public List<string[]> getRespParamsNameAndAliasname(string sectionIndex)
        {
            return _getParamsNameAndAliasname(sectionIndex, "/response");
        }

        /// <summary>
        /// Maps each supported response param's name to its aliasname. When there is no alias, the
        /// name maps to itself, so every key has a non-empty value whenever the name is non-empty.
        /// </summary>
        public NameValueCollection getRespParamsXpathAliasname(string sectionIndex)
        {
            NameValueCollection paramsXpathAliasname = new NameValueCollection();

            string cgiPath = _getSectionCommandXPath(sectionIndex) + "/response";                  // 尋找該命令的XPath
            try
            {
                foreach (XmlElement param in xmldoc.SelectSingleNode(cgiPath).ChildNodes)
                {
                    if (string.Equals(param.GetAttribute("support"), "yes"))
                    {
                        string name = param.GetAttribute("name");
                        string aliasname = param.GetAttribute("aliasname");
                        if (string.IsNullOrEmpty(aliasname))
                            aliasname = name;
                        // Set replaces any earlier value, so if two params share a name, the later
                        // one's alias wins.
                        paramsXpathAliasname.Set(name, aliasname);
                    }
                }
            }
            catch (XPathException)
            {
            }
            catch (ArgumentException)
            { }
            catch (NullReferenceException)
            { }
            return paramsXpathAliasname;
        }

        /// <summary>
        /// NIPCA Command Name & Value List (Request XPath or Response XPath)
        /// 回傳命令的<參數名稱,參數值限制>
        /// 回傳Request或Response參數<參數名稱,參數值>的陣列
        /// </summary>
        /// <param name="sectionIndex">
        /// 命令sections的標號
        /// sectionIndex - 0 : set sections,1: get sections,2:do sections
        /// sectionIndex - 1 : sections 標號
        /// sectionIndex - 2 : sections 標號子項
        /// </param>
        /// <param name="subXPath">
        /// request or response
        /// </param>
        /// <returns>參數<名稱,值>的陣列</returns>
        public NameValueCollection getParamsNameValue(string sectionIndex, string subXPath, bool ignoreOptional)
        {
            // Collects name to value pairs for supported params. With ignoreOptional true, params
            // marked optional="yes" are left out; otherwise optional params are kept. Add keeps
            // duplicate names, and NameValueCollection then joins their values with commas.
            NameValueCollection paramsPair = new NameValueCollection();
            string attName;
            string attValue;
            string attSupport;
            string attOptional;
            string cgiPath = _getSectionCommandXPath(sectionIndex) + subXPath;                  // 尋找該命令的XPath
            try
            {
                foreach (XmlElement param in xmldoc.SelectSingleNode(cgiPath).ChildNodes)
                {
                    attName = param.GetAttribute("name");
                    attValue = param.GetAttribute("value");
                    attSupport = param.GetAttribute("support");
                    attOptional = param.GetAttribute("optional");
                    // The condition reduces to: keep the param unless ignoreOptional is true and
                    // optional is exactly "yes".
                    if ((!ignoreOptional) || (string.IsNullOrEmpty(attOptional)) || (!string.Equals(attOptional, "yes")))
                    {
                        if (string.Equals(attSupport, "yes"))
                            paramsPair.Add(attName, attValue);
                    }
                }
            }
            catch (XPathException)
            {
            }
            catch (ArgumentException)
            { }
            catch (NullReferenceException)
            { }
            return paramsPair;
        }

        public NameValueCollection getReqParamsNameValue(string sectionIndex)
        {
            return getParamsNameValue(sectionIndex, "/request", false);
        }
        public NameValueCollection getReqParamsNameValue(string sectionIndex, bool ignoreOptional)
        {
            return getParamsNameValue(sectionIndex, "/request", ignoreOptional);
        }

        /// <summary>
        /// Returns only the supported request params whose value attribute is non-empty, so params
        /// without a default are not sent.
        /// </summary>
        public NameValueCollection getReqHaveParamsOfDefaultValue(string sectionIndex)
        {
            NameValueCollection parameter = new NameValueCollection();
            string attName;
            string attValue;

            string cgiPath = _getSectionCommandXPath(sectionIndex) + "/request";                  // 尋找該命令的XPath
            try
            {
                foreach (XmlElement param in xmldoc.SelectSingleNode(cgiPath).ChildNodes)
                {
                    attName = param.GetAttribute("name");
                    attValue = param.GetAttribute("value");
                    if (string.Equals(param.GetAttribute("support"), "yes"))
                    {

                        if (!string.IsNullOrEmpty(attValue))
                            parameter.Add(attName, attValue);
                    }
                }
            }
            catch (XPathException)
            {
            }
            catch (ArgumentException)
            { }
            catch (NullReferenceException)
            { }
            return parameter;
        }
        #endregion

        /// <summary>
        /// Builds the request or response path for the section's first cgi element and reads one
        /// attribute of the named param. Returns "" when the section, the param or the attribute is
        /// missing.
        /// </summary>
        private string _getParamAttribute(string sectionIndex, string subXPath, string paramName, string Attribute)
        {
            string cgiPath = _getSectionCommandXPath(sectionIndex) + subXPath;
            XmlElement paramElement = _getCommandParamElement(cgiPath, paramName);
            if (paramElement != null)
                return paramElement.GetAttribute(Attribute);
            return "";
        }

        /// <summary>
        /// Same as _getParamAttribute, but the param is found by its aliasname.
        /// </summary>
        private string _getParamAttributeByAliasname(string sectionIndex, string subXPath, string aliasname, string Attribute)
        {
            string cgiPath = _getSectionCommandXPath(sectionIndex) + subXPath;
            XmlElement paramElement = _getCommandParamElementByAliasname(cgiPath, aliasname);
            if (paramElement != null)
                return paramElement.GetAttribute(Attribute);
            return "";
        }

        public string getReqParamAttribute(string sectionIndex, string paramName, string Attribute)
        {
            return _getParamAttribute(sectionIndex, "/request", paramName, Attribute);
        }

        public string getRespParamAttribute(string sectionIndex, string paramName, string Attribute)
        {
            return _getParamAttribute(sectionIndex, "/response", paramName, Attribute);
        }

        public string getReqParamAttributeByAliasname(string sectionIndex, string aliasname, string Attribute)
        {
            return _getParamAttributeByAliasname(sectionIndex, "/request", aliasname, Attribute);
        }

        public string getRespParamAttributeByAliasname(string sectionIndex, string aliasname, string Attribute)
        {
            return _getParamAttributeByAliasname(sectionIndex, "/response", aliasname, Attribute);
        }


        /// <summary>
        /// Writes one attribute on a param of the section's first cgi element. Returns false when
        /// the param is missing or SetAttribute throws.
        /// </summary>
        private bool _setParamAttribute(string sectionIndex, string subXPath, string paramName, string Attribute, string value)
        {
            string cgiPath = _getSectionCommandXPath(sectionIndex) + subXPath;
            XmlElement paramElement = _getCommandParamElement(cgiPath, paramName);
            if (paramElement != null)
            {
                try
                {
                    paramElement.SetAttribute(Attribute, value);
                    return true;
                }
                catch (Exception)
                { }
            }
            return false;
        }

        public bool setReqParamAttribute(string sectionIndex, string paramName, string Attribute, string value)
        {
            return _setParamAttribute(sectionIndex, "/request", paramName, Attribute, value);
        }

        public bool setRespParamAttribute(string sectionIndex, string paramName, string Attribute, string value)
        {
            return _setParamAttribute(sectionIndex, "/response", paramName, Attribute, value);
        }

        public string getReqParamDataType(string sectionIndex, string paramName)
        {
            return getReqParamAttribute(sectionIndex, paramName, "datatype");
        }

        public string getRespParamDataType(string sectionIndex, string paramName)
        {
            return getRespParamAttribute(sectionIndex, paramName, "datatype");
        }

        /// <summary>
        /// Prefers the limitation attribute and falls back to deflimitation when limitation is
        /// absent or empty. The three variants below follow the same order.
        /// </summary>
        public string getReqParamLimitation(string sectionIndex, string paramName)
        {
            string limitaion = getReqParamAttribute(sectionIndex, paramName, "limitation");
            if (string.IsNullOrEmpty(limitaion))
                limitaion = getReqParamAttribute(sectionIndex, paramName, "deflimitation");
            return limitaion;
 
        }

        public string getRespParamLimitation(string sectionIndex, string paramName)
        {
            string limitaion = getRespParamAttribute(sectionIndex, paramName, "limitation");
            if (string.IsNullOrEmpty(limitaion))
                limitaion = getRespParamAttribute(sectionIndex, paramName, "deflimitation");
            return limitaion;
        }

        public string getReqParamLimitationByAliasname(string sectionIndex, string aliasname)
        {
            string limitaion = getReqParamAttributeByAliasname(sectionIndex, aliasname, "limitation");
            if (string.IsNullOrEmpty(limitaion))
                limitaion = getReqParamAttributeByAliasname(sectionIndex, aliasname, "deflimitation");
            return limitaion;

        }

        public string getRespParamLimitationByAliasname(string sectionIndex, string aliasname)
        {
            string limitaion = getRespParamAttributeByAliasname(sectionIndex, aliasname, "limitation");
            if (string.IsNullOrEmpty(limitaion))
                limitaion = getRespParamAttributeByAliasname(sectionIndex, aliasname, "deflimitation");
            return limitaion;
        }

        public bool setReqParamDefLimitation(string sectionIndex, string paramName, string value)
        {
            return setReqParamAttribute(sectionIndex, paramName, "deflimitation", value);
        }

        public bool setRespParamDefLimitation(string sectionIndex, string paramName, string value)
        {
            return setRespParamAttribute(sectionIndex, paramName, "deflimitation", value);
        }

        /// <summary>
        /// Sets deflimitation on both the request and response param of that name. The two results
        /// are ignored, so a param present on only one side is still updated there.
        /// </summary>
        public void setParamDefLimitation(string sectionIndex, string paramName, string value)
        {
            setReqParamDefLimitation(sectionIndex, paramName, value);
            setRespParamDefLimitation(sectionIndex, paramName, value);
        }

        public string getReqParamAliasName(string sectionIndex, string paramName)
        {
            return getReqParamAttribute(sectionIndex, paramName, "aliasname");
        }

        public string getRespParamAliasName(string sectionIndex, string paramName)
        {
            return getRespParamAttribute(sectionIndex, paramName, "aliasname");
        }



        /// <summary>
        /// The attribute getter returns "" when the param is missing, so a missing param reads as
        /// unsupported instead of throwing.
        /// </summary>
        public bool getReqParamSupport(string sectionIndex, string paramName)
        {
            return getReqParamAttribute(sectionIndex, paramName, "support").Equals("yes");
        }

        public bool getRespParamSupport(string sectionIndex, string paramName)
        {
            return getRespParamAttribute(sectionIndex, paramName, "support").Equals("yes");
        }

        public bool getReqParamSupportByAliasname(string sectionIndex, string aliasname)
        {
            return getReqParamAttributeByAliasname(sectionIndex, aliasname, "support").Equals("yes");
        }

        public bool getRespParamSupportByAliasname(string sectionIndex, string aliasname)
        {
            return getRespParamAttributeByAliasname(sectionIndex, aliasname, "support").Equals("yes");
        }

        /// <summary>
        /// Reads the support attribute of the section node itself, not of its cgi command.
        /// </summary>
        public bool getSectionSupport(string sectionIndex)
        {
            string subxpath = _getSectionXpath(sectionIndex);
            return string.Equals(_getElementAttribute(subxpath, "support"), "yes"); 
        }

        public bool setSectionSupport(string sectionIndex, string support)
        {
            string subxpath = _getSectionXpath(sectionIndex);
            return _setElementAttribute(subxpath, "support", support); 
        }


        /// <summary>
        /// An id of 0 picks the section's first cgi element. Any other id goes through the id
        /// search, which also returns the only child when the section has one.
        /// </summary>
        public bool getCommandSupport(string sectionIndex, int id)
        {
            XmlElement command = null;
            if (id == 0)
            {
                command = (XmlElement)_getSectionCommandNode(sectionIndex);

            }
            else
            {
                command = (XmlElement)_getSectionCommandNode(sectionIndex, id);
            }
            if (command == null)
                return false;
            return string.Equals(command.GetAttribute("support"), "yes");
        }

        /// <summary>
        /// After writing support, returns whether the stored value is now "yes" rather than whether
        /// the write happened. Setting "no" on an existing command therefore returns false.
        /// </summary>
        public bool setCommandSupport(string sectionIndex, int id, string support)
        {
            XmlElement command = null;
            if (id == 0)
            {
                command = (XmlElement)_getSectionCommandNode(sectionIndex);

            }
            else
            {
                command = (XmlElement)_getSectionCommandNode(sectionIndex, id);
            }
            if (command == null)
                return false;
            command.SetAttribute("support", support);
            return string.Equals(command.GetAttribute("support"), "yes");
        }

        /// <summary>
        /// method is compared with the element name of the command's children, for example
        /// "request". paramName is matched against each param's aliasname, or its name when there
        /// is no alias, after both go through the $ and # normalization. The first match gets
        /// limitation and support written, and the method returns true.
        /// </summary>
        public bool setCommandParamSupport(string sectionIndex, int id, string method, string paramName,string limitation, string support)
        {
            XmlNode command = null;
            if (id == 0)
            {
                command = _getSectionCommandNode(sectionIndex);
            }
            else
            {
                command = _getSectionCommandNode(sectionIndex, id);
            }
            if (command == null)
                return false;
            foreach (XmlElement methodNode in command.ChildNodes)
            {
                if (string.Equals(methodNode.Name, method))
                {
                    command = methodNode;
                    foreach (XmlElement param in command.ChildNodes)
                    {
                        // Reset from paramName on every param, because the normalization helpers
                        // rewrite both strings in place.
                        string nParamName = paramName;
                        string tParamName = param.GetAttribute("aliasname");
                        if (string.IsNullOrEmpty(tParamName))
                        {
                            // Params without an alias whose datatype is "XmlNode" are never
                            // matched here.
                            if (string.Equals(param.GetAttribute("datatype"), "XmlNode"))
                                continue;
                            tParamName = param.GetAttribute("name");
                        }
                        // The XML param name is passed as the first argument and the caller's name
                        // as the second. Dollar handling runs before hash handling.
                        _removeDollarFromParamName(ref tParamName, ref nParamName);
                        _removeSharpFromParamName(ref tParamName, ref nParamName);
                        if (string.Equals(nParamName, tParamName))
                        {
                            try
                            {
                             
                                param.SetAttribute("limitation", limitation);
                                param.SetAttribute("support", support);
                                return true;
                            }
                            catch (XmlException)
                            { }
                            catch (ArgumentException)
                            { }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 參數名稱後有加$的情形，去除它，cmdParam會去除$，suppParam也會去除相同index的地方
        /// </summary>
        /// <param name="cmdParam">網路命令中參數</param>
        /// <param name="suppParam">XML命令檔中參數</param>
        /// <returns>$所在位置的index，如果沒有$回傳-1</returns>
        private int _removeDollarFromParamName(ref string cmdParam, ref string suppParam)
        {

            // 設定來源cmd=48fps_mode$1, supp=48fps_mode
            // 處理參數有$的問題(48fps_mode$1)，當參數後有$就去除它。
            int index = cmdParam.IndexOf("$");
            // Acts only when cmdParam contains '$'. The first '$' is then removed from cmdParam,
            // and the character at the same position is removed from suppParam. This happens only
            // when suppParam begins with the text before '$' and has a character at that position
            // that DUtil.StrToInt accepts. Returns that position, or -1 when nothing is changed.
            if (index >= 0)
            {
                string orgStr = cmdParam.Substring(0, index);
                int outInt;
                // The length check keeps Substring(index, 1) inside suppParam.
                if ((suppParam.IndexOf(orgStr) == 0) && suppParam.Length > index && DUtil.StrToInt(suppParam.Substring(index, 1), out outInt))
                {
                    cmdParam = cmdParam.Remove(index, 1);   // remave cmdStr $ 
                    suppParam = suppParam.Remove(index, 1); // remave suppStr $ index
                    return index;
                }
            }
            return -1;
        }
        /// <summary>
        /// 參數名稱後有加#的情形，去除它，cmdParam會去除#，suppParam會去除#以後的字串，suppParam只會取#以前的字串
        /// </summary>
        /// <param name="cmdParam">網路命令中參數</param>
        /// <param name="suppParam">XML命令檔中參數</param>
        /// <returns>#所在位置的index，如果沒有#回傳-1</returns>
        private int _removeSharpFromParamName(ref string cmdParam, ref string suppParam)
        {
            // Acts only when cmdParam contains '#' and the rest of suppParam from the same
            // position is accepted by DUtil.StrToInt. Both strings are then cut to the text before
            // '#'. For example, "ch#" and "ch3" give index 2 and "3", so both become "ch" and
            // match.
            int index = cmdParam.IndexOf("#");
            if (index >= 0)
            {
                string orgStr = cmdParam.Substring(0, index);
                int outInt;
                if ((suppParam.IndexOf(orgStr) == 0) && DUtil.StrToInt(suppParam.Substring(index), out outInt))
                {
                    cmdParam = orgStr;
                    suppParam = suppParam.Substring(0, index);
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// 回傳event_handler setting page支援的觸發事件方法
        /// 設定宣告為 trigger=xxx表示
        /// 只要有設定就進行該方法
        /// </summary>
        /// <param name="sectionIndex">1.8新增事件處理器命令區段</param>
        /// <returns>字串以逗號","隔開</returns>
        public StringBuilder getEventTrigger(string sectionIndex)
        {
            // Builds a comma-separated list of the trigger params that are supported in the
            // section's request, in a fixed order. For example, if only continuous and byMotion
            // are supported, the result is "continuous,byMotion". If none are, it is empty.
            StringBuilder trigger = new StringBuilder();
            if (getReqParamSupport(sectionIndex, "continuous"))
                trigger.Append("continuous,");
            if (getReqParamSupport(sectionIndex, "schedule"))
                trigger.Append("schedule,");
            if (getReqParamSupport(sectionIndex, "byMotion"))
                trigger.Append("byMotion,");
            if (getReqParamSupport(sectionIndex, "bySound"))
                trigger.Append("bySound,");
            if (getReqParamSupport(sectionIndex, "byPeriodic"))
                trigger.Append("byPeriodic,");
            if (getReqParamSupport(sectionIndex, "bySystemBoot"))
                trigger.Append("bySystemBoot,");
            if (getReqParamSupport(sectionIndex, "byNetworkLost"))
                trigger.Append("byNetworkLost,");

            // Every entry ends with a comma, so dropping the last character removes only the final
            // one.
            if (trigger.Length > 0)
                trigger.Length -= 1;    // kill lastChar comma.
            return trigger;
        }

        /// <summary>
        /// 回傳event_handler setting page支援的觸發事件方法
        /// 設定宣告為 doTrigger=xxx
        /// true:表示亮燈
        /// false:表示不亮燈
        /// </summary>
        /// <param name="sectionIndex">1.8新增事件處理器命令區段</param>
        /// <returns>字串以逗號","隔開</returns>
        public StringBuilder getDoEventTrigger(string sectionIndex)
        {
            // The lookups use the literal names "out$ByMotion" and so on through an exact name
            // match, so '$' is not normalized here. The output uses the lower-case trigger names.
            StringBuilder doTrigger = new StringBuilder();
            #region 根據out$ ByMotion下是否有out變數，決定是否支援亮燈動作
            if (getReqParamSupport(sectionIndex, "out$ByMotion"))
                doTrigger.Append("byMotion,");
            if (getReqParamSupport(sectionIndex, "out$BySound"))
                doTrigger.Append("bySound,");
            if (getReqParamSupport(sectionIndex, "out$ByPeriodic"))
                doTrigger.Append("byPeriodic,");
            if (getReqParamSupport(sectionIndex, "out$BySystemBoot"))
                doTrigger.Append("bySystemBoot,");
            if (getReqParamSupport(sectionIndex, "out$ByNetworkLost"))
                doTrigger.Append("byNetworkLost,");

            #endregion
            if (doTrigger.Length > 0)
                doTrigger.Length -= 1;    // kill lastChar comma.
            return doTrigger;
        }

        /// <summary>
        /// 回傳event_handler setting page支援的觸發事件方法
        /// 設定宣告為 toStorage=xxx或sdrec=on
        /// 有用到的運作該方法
        /// </summary>
        /// <param name="sectionIndex">1.8新增事件處理器命令區段</param>
        /// <returns>字串以逗號","隔開</returns>
        public StringBuilder getEventStorage(string sectionIndex)
        {
            // Lists the supported storage targets among toUSB, toSamba and toSD, in that order,
            // joined by commas.
            StringBuilder storage = new StringBuilder();
            if (getReqParamSupport(sectionIndex, "toUSB"))
                storage.Append("toUSB,");
            if (getReqParamSupport(sectionIndex, "toSamba"))
                storage.Append("toSamba,");
            if (getReqParamSupport(sectionIndex, "toSD"))
                storage.Append("toSD,");

            if (storage.Length > 0)
                storage.Length -= 1;    // kill lastChar comma.
            return storage;
        }

        

        /// <summary>
        /// 取得時區對照表
        /// </summary>
        /// <returns>時區對照表字串陣列</returns>
        public NameValueCollection getTimeZoneTable()
        {
            // Returns id to label pairs for the children of /nipca/table1, ordered by numeric
            // offset. The table node must exist, or the lookup throws.
            NameValueCollection timezone = new NameValueCollection();
            XmlNode tablelist = xmldoc.SelectSingleNode("/nipca/table1"); // 尋找該命令的XPath
            string space_or_sign; // for gmt space or sign
            string[,] timeZoneTable = new string[tablelist.ChildNodes.Count, 3];
            int i = 0;
            foreach (XmlElement item in tablelist.ChildNodes)
            {
                timeZoneTable[i, 0] = item.GetAttribute("id");							// id
                // Column 1 holds the offset with colons removed, used only as the sort key. For
                // example, "+08:00" becomes "+0800".
                timeZoneTable[i, 1] = item.GetAttribute("gmt").Replace(":", "");		// gmt
                // An offset equal to "0000" after colon removal is labelled "(GMT) zone". Any
                // other offset keeps its original gmt text, for example "(GMT+08:00) zone".
                space_or_sign = (timeZoneTable[i, 1].Equals("0000")) ? "" : item.GetAttribute("gmt");	// gmt space or sign
                timeZoneTable[i, 2] = string.Format("(GMT{0}) {1}", space_or_sign, item.GetAttribute("zone"));  // zone
                i++;
            }
            // Sorts the rows in place before they are copied, so the collection keeps the sorted
            // order.
            _TimeZoneSort(timeZoneTable);
            for (int j = 0; j < timeZoneTable.GetLength(0); j++)
            {
                timezone.Add(timeZoneTable[j, 0], timeZoneTable[j, 2]);
            }
            return timezone;
        }

        /// <summary>
        /// Bubble sort on the integer that DUtil.StrToInt gives for column 1. All three columns
        /// move together so that each id stays with its label.
        /// </summary>
        private void _TimeZoneSort(string[,] array)
        {

            // Each pass pushes the largest remaining key to position outer, so the range still to
            // sort shrinks by one each time.
            for (int outer = array.GetLength(0) - 1; outer > 0; outer--)
            {
                bool swapped = false;

                for (int inner = 0; inner < outer; inner++)
                {
                    int indexInt = DUtil.StrToInt(array[inner, 1]);
                    int indexInt2 = DUtil.StrToInt(array[inner + 1, 1]);
                    // The strict comparison leaves rows with equal offsets in their table order.
                    if (indexInt > indexInt2)
                    {
                        _TimeZoneSwap(array, inner, inner + 1);
                        swapped = true;
                    }
                }
                // A pass with no swaps means the rows are already sorted, so the loop stops early.
                if (!swapped)
                    break;
            }
        }

        private void _TimeZoneSwap(string[,] array, int indexA, int indexB)
        {
            string tmp0 = array[indexA, 0];
            string tmp1 = array[indexA, 1];
            string tmp2 = array[indexA, 2];
            array[indexA, 0] = array[indexB, 0];
            array[indexA, 1] = array[indexB, 1];
            array[indexA, 2] = array[indexB, 2];
            array[indexB, 0] = tmp0;
            array[indexB, 1] = tmp1;
            array[indexB, 2] = tmp2;
        }
        
        /// <summary>
        /// Replaces every child of /nipca/table1 with one timezone element per row, taking id, gmt
        /// and zone from indexes 0 to 2. Returns false when table1 is missing. An empty list clears
        /// the table and returns true.
        /// </summary>
        public bool setTimezoneTable(List<string[]> timezone_table)
        {
            XmlNode table1 = _getXmlNode("/nipca/table1");
            if (table1 == null)
                return false;
            // The clone keeps the old children so they can be restored if a row fails.
            XmlNode clone_table1 = table1.Clone();
            table1.InnerXml = "";
            foreach (string[] zone in timezone_table)
            {
                XmlElement newTimezone = xmldoc.CreateElement("timezone");
                try
                {
                    newTimezone.SetAttribute("id", zone[0]);
                    newTimezone.SetAttribute("gmt", zone[1]);
                    newTimezone.SetAttribute("zone", zone[2]);
                    table1.AppendChild(newTimezone);
                }
                catch (Exception)
                {
                    // Restores the original children, which also discards the rows already added.
                    // A row with fewer than three entries fails here.
                    table1.InnerXml = clone_table1.InnerXml;
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// 取得DDNS對照表
        /// </summary>
        /// <returns>DDNS對照表字串陣列</returns>
        public NameValueCollection getDdnsTable()
        {
            // Maps each provider attribute of /nipca/table2's children to its id. Repeated
            // provider names are combined by Add.
            NameValueCollection provider = new NameValueCollection();
            XmlNode tablelist = xmldoc.SelectSingleNode("/nipca/table2"); // 尋找該命令的XPath
            foreach (XmlElement item in tablelist.ChildNodes)
            {
                provider.Add(item.GetAttribute("provider"), item.GetAttribute("id"));
            }
            return provider;
        }

    }
}

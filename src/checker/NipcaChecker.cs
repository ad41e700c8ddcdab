/*
 * Validates a device's HTTP reply to one NIPCA command section against that section's parameter
 * definitions. checkResponse drives it: it fetches the section's name/alias pairs and runs the
 * status-code, newline, not-supported, unknown, malformed, request-echo, per-value and LH checks
 * in that order. It combines their results with &= so every check runs and logs even after one
 * fails. Most checks record their text in lastErrorMsg and, unless readOnly, in the status log
 * box. Subclasses tune behaviour through the virtual hooks at the end, most of whose defaults
 * accept everything.
 */
using Rennonor;
using Rennonor.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using Rennonor.controller;

namespace Rennonor.checker {
    public abstract class NipcaChecker : BaseChecker {

        /// <summary>
        /// Tally written by the not-supported, unknown and malformed checks; each one overwrites
        /// it, so after checkResponse it holds the malformed-parameter count.
        /// </summary>
        protected Int32 count { get; set; }
        /// <summary>
        /// Message accumulators: each check resets its own prefix and then appends the offending
        /// names separated by ", ".
        /// </summary>
        protected String IncorrectParams { get; set; }
        protected String unknownParams { get; set; }
        protected String notSupportParams { get; set; }
        /// <summary>
        /// Reads and writes the base DetailErrorMsg, so detail text set by these checks or by
        /// subclass hooks lands in the base field and is embedded in the value-error messages
        /// below.
        /// </summary>
        protected String NipcaDetailErrorMsg { get { return DetailErrorMsg; } set { DetailErrorMsg = value; } }

        public NipcaChecker(String nipcaSectionIndex, Int32 id, DDeviceInfo deviceInfo, LogTextBox logBox, LogTextBox logBoxStatus):base(nipcaSectionIndex, id, deviceInfo, logBox, logBoxStatus){
        }

        ~NipcaChecker() {
        }

        /// <summary>
        /// Wraps the base newline test with an error message; checkResponse calls it only for TEXT
        /// content types.
        /// </summary>
        private Boolean _checkParamsNewLineChar(String text){
            if (!this._checkNewLineChar(text)){
                lastErrorMsg = "[ERROR] HTTP body's newline character must be <CRLF>.";
                if (!readOnly) { _logBoxStatus.addLine(lastErrorMsg); }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true when problems are found, the opposite sense of most checks, so
        /// checkResponse negates it. For each response key it walks the command templates,
        /// normalizes both names the same way, and counts the key as defined on the first match.
        /// Example: keys a and b with only a defined give a message ending in "b", count 1, and a
        /// return of true.
        /// </summary>
        private Boolean _checkUnknownParams(List<String[]> cmdParams, NameValueCollection responseParams){
            

            Int32 index = 0;
            unknownParams = "[ERROR] Contains undefined parameters:  ";
            //Check every respone parameter whether it is defined in nipca_command.xml.
            for(Int32 i =0; i< responseParams.Count; i++){
                Boolean defined = false;
                String name = responseParams.Keys[i];
                String value = responseParams[i];

                // Keys the hook filters out are neither matched nor reported.
                if (!doNeedToCheckUnknownParam(name, value)) continue;

                foreach(String[] cmdParam in cmdParams){
                    String paramName = cmdParam[0];
                    String paramKey = name;

                    // Both names go by ref so every strip step is applied to the template and the
                    // actual key alike before they are compared.
                    _removeDollarFromParamName(ref paramName, ref paramKey);

                    // A non-negative index is taken to mean the template carried a hashtag; when
                    // the hook then says the key is not out of that range, the key is accepted at
                    // once without the name comparison below. The base hook always answers false,
                    // so under it this accepts the key.
                    Int32 hashtagIndex = _removeHashtagFromParamName(ref paramName, ref paramKey);
                    
                    //Check param is in hashtag range or not
                    if (hashtagIndex >= 0){
                        if (!this.checkParamNameOutOfHashtagRange(cmdParam[0], name)){
                            defined = true;
                            break;
                        }
                    }
                    
                    _removeCodecFromParamName(ref paramName, ref paramKey);
                    _removeIndexHashtagFromParamName(ref paramName, ref paramKey);

                    // Exact, case-sensitive comparison of the fully stripped names.
                    if (String.Equals(paramName, paramKey)){
                        defined = true;
                        break;
                    } else if (_deviceInfo.ModelName.Contains("LH")) {
                        if (paramKey == "mydlinkreg") {
                            defined = true;
                            break;
                        }
                    }
                }
                if (!defined){
                    // The first name goes in bare and later ones get a ", " prefix, so two unknown
                    // keys x and y end the message with "x, y".
                    unknownParams += (index==0 ? name : ", "+ name);
                    index++;
                }
            }
            this.count = index;
            // True signals undefined keys; lastErrorMsg is set only in that case and otherwise
            // keeps the previous check's message.
            if (index > 0){
                if(!this.readOnly){ _logBoxStatus.addLine(unknownParams); }
                lastErrorMsg = unknownParams;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Enforces that LH-series models report a mydlinkreg key, but only for section 3.1.1;
        /// every other section returns true after the scan. On LH models defined turns true only
        /// when that key is present; on other models any key sets it, so a non-LH reply with no
        /// keys at all also fails in 3.1.1. It logs without consulting readOnly and leaves
        /// lastErrorMsg untouched.
        /// </summary>
        public Boolean _checkLHParams() {
            String name;
            Boolean defined = false;
            for (Int32 i = 0; i < responseParams.Count; i++) {
                name = responseParams.Keys[i];
                String value = responseParams[i];
                if (_deviceInfo.ModelName.Contains("LH")) {
                    if (name == "mydlinkreg") {
                        defined = true;
                    }
                } else {
                    defined = true;
                }
            }
            if (_nipcaSectionIndex != "3.1.1") return true;
            if (defined) {
                return true;
            }else{
                _logBoxStatus.addLine("[ERROR]LH Series cameras must support \"mydlinkreg\"parameter");
                return false;
            }
            
            
        }
        /// <summary>
        /// Checks the opposite direction from the unknown-key scan: every command template must
        /// appear among the response keys after the same name normalization. As with the unknown
        /// check, true means something was missing. Templates whose declared data type is XmlNode
        /// are never required, nor are those the hook excludes.
        /// </summary>
        private Boolean _checkNotSupportParams(List<String[]> cmdParams, NameValueCollection responseParams){
            Int32 index = 0;
            notSupportParams = "[ERROR] Not supported parameters:  ";
            //Check every command parameter whether it supported in camera or not.
            foreach(String[] cmdParam in cmdParams){
                Boolean found = false;
                if (!String.Equals(_deviceInfo.NipcaCommand.getRespParamDataType(_nipcaSectionIndex, cmdParam[0]), "XmlNode")){
                    if (doNeedToCheckNotSupportParam(cmdParam[0],cmdParam[1])){
                        for (Int32 i = 0; i < responseParams.Count; i++){
                            String name = responseParams.Keys[i];
                            String value = responseParams[i];
                            
                            String paramName = cmdParam[0];
                            String paramKey = name;

                            _removeDollarFromParamName(ref paramName, ref paramKey);
                            _removeHashtagFromParamName(ref paramName, ref paramKey);
                            _removeCodecFromParamName(ref paramName, ref paramKey);
                            _removeIndexHashtagFromParamName(ref paramName, ref paramKey);

                            if (String.Equals(paramName, paramKey)) {
                                found = true;
                                break;
                            }
                        }
                        if (!found){
                            String param = cmdParam[0];
                            // For XML replies with a non-empty alias, the alias from cmdParam[1]
                            // is listed instead of the template name.
                            if (_http != null && _http.getIndexOfContentType() == DHttpContentType.XML && !String.IsNullOrEmpty(cmdParam[1])) {
                                param = cmdParam[1];
                            }
                            notSupportParams += (index==0 ? param : ", "+param);
                            index++;
                        }
                    }
                }
            }

            this.count = index;
            if (index > 0){
                if(!this.readOnly){ _logBoxStatus.addLine(notSupportParams); }
                lastErrorMsg = notSupportParams;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Walks each response key, resolves its template name with _getParamNameIncludeHashtag,
        /// fetches that template's data type and limitation, and validates the value by type. A
        /// failing key is appended once. Many branches end with break, which leaves the outer loop
        /// and stops checking the remaining keys; breaks inside inner foreach loops only end that
        /// item scan. True means at least one key was flagged.
        /// </summary>
        private Boolean _checkMalformedParams(List<String[]> cmdParams, NameValueCollection responseParams){
            String name, value, _dataType;
            Int32 index = 0;

            IncorrectParams = "[ERROR] Incorrect parameter format:  ";
            // Check every command parameter whether it supported in camera or not.
            for(Int32 i = 0; i < responseParams.Count; i++){
                name = responseParams.Keys[i];
                value = responseParams[i];

                // Keys the hook skips are not validated at all.
                if (!doNeedToCheckMalformedParam(name, value)) continue;

                String paramName = _getParamNameIncludeHashtag(cmdParams, name);
                _dataType = _deviceInfo.NipcaCommand.getRespParamDataType(_nipcaSectionIndex, paramName);
                // Its meaning depends on the data type: an allowed-value list for Enum, WeekDay,
                // HybridList and untyped values, a range handed to _checkValueMatchInRange for
                // numbers, and the exact expected text for ptz and eptz. It may be empty.
                String _limitation = _deviceInfo.NipcaCommand.getRespParamLimitation(_nipcaSectionIndex, paramName);

                // MAC and IP must be valid addresses as judged by DUtil; the DNS and IpRange
                // branches below differ in letting an empty value pass.
                if (String.Equals(_dataType, "MAC")){
                    if (!DUtil.IsValidMAC(value)){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "IP")){
                    if (!DUtil.IsValidIP(value)){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "DNS")) {
                    if (!String.Equals(value, "") && !DUtil.IsValidIP(value)) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "IpRange")){
                    if (!String.Equals(value, "") && !_checkValueIsIpRange(value)){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "IpRangeList")) {
                    // Empty means no ranges; otherwise each comma item must be either an IP range
                    // or a single IP, and the first bad item flags the key.
                    if (!String.IsNullOrEmpty(value)) {
                        String[] ipRanges = value.Split(',');
                        foreach (String ipRange in ipRanges) {
                            if (!_checkValueIsIpRange(ipRange) && !DUtil.IsValidIP(ipRange)) {
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                                break;
                            }
                        }
                    }
                } else if (String.Equals(_dataType, "Port")){
                    // Valid ports are 1 through 65535: "8080" passes, while "0" and "70000" fail.
                    // A value StrToInt cannot convert is caught as an exception and flagged too,
                    // with its message discarded.
                    try {
                        Int32 portRange = DUtil.StrToInt(value);
                        if (portRange < 1 || portRange > 65535){
                            IncorrectParams += (index==0 ? name : ", "+name);
                            index++;
                        }
                    }catch(Exception e) { _garbage = e.Message;
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "Host")){
                    // Host values are not checked.
                } else if (String.Equals(_dataType, "YesNo")){
                    // This and the next two-word types compare after ToLower, so "YES" and "No"
                    // both pass for YesNo.
                    if (!String.Equals("yes", value.ToLower()) && !String.Equals("no", value.ToLower())){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "YesFail")) {
                    if (!String.Equals("yes", value.ToLower()) && !String.Equals("fail", value.ToLower())) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "OkFail")) {
                    if (!String.Equals("ok", value.ToLower()) && !String.Equals("fail", value.ToLower())) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "OnOff")){
                    if (!String.Equals("on", value.ToLower()) && !String.Equals("off", value.ToLower())){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "Date")){
                    // Date, Time and hh:mm each validate against a fixed format string through
                    // DUtil.IsValidDatetime.
                    if (!DUtil.IsValidDatetime(value, "yyyy-MM-dd")){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "Time")){
                    if (!DUtil.IsValidDatetime(value, "HH:mm:ss")){
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "hh:mm")) {
                    if (!DUtil.IsValidDatetime(value, "HH:mm")) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "NtpOffset")){
                    // Only a leading minus is removed before the HH:mm test, so "-08:00" is
                    // checked as "08:00"; any other sign stays in the value and fails.
                    if (value.IndexOf("-") == 0) {
                        value = value.Substring(1);
                    }
                    if (!DUtil.IsValidDatetime(value, "HH:mm")) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "Integer")){
                    // The value must convert with StrToInt, and a non-empty limitation must also
                    // accept the original string. Conversion errors put the exception text in the
                    // detail message, while range failures put a fixed one.
                    try {
                        Int32 integer = DUtil.StrToInt(value);
                        if (!String.IsNullOrEmpty(_limitation)) {
                            if (!_checkValueMatchInRange(_limitation, value, false)) {
                                NipcaDetailErrorMsg = "The value out of range.";
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                            }
                        }
                    } catch (Exception e) { NipcaDetailErrorMsg = e.Message;
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "#")) {
                    // Validated exactly like Integer.
                    try {
                        Int32 integer = DUtil.StrToInt(value);
                        if (!String.IsNullOrEmpty(_limitation)) {
                            if (!_checkValueMatchInRange(_limitation, value, false)) {
                                NipcaDetailErrorMsg = "The value out of range.";
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                            }
                        }
                    } catch (Exception e) { NipcaDetailErrorMsg = e.Message;
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "float")){
                    // Same scheme as Integer, with StrToFloat doing the conversion.
                    try {
                        Single singleNum = DUtil.StrToFloat(value);
                        if (!String.IsNullOrEmpty(_limitation)) {
                            if (!_checkValueMatchInRange(_limitation, value, false)) {
                                NipcaDetailErrorMsg = "The value out of range.";
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                            }
                        }
                    } catch (Exception e) {
                        NipcaDetailErrorMsg = e.Message;
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }

                } else if (String.Equals(_dataType, "m.w.d/hh:mm:ss")){
                    // Expects exactly one slash, with three dot-separated integers on the left and
                    // three colon-separated integers on the right. For example, "3.2.0/02:00:00"
                    // gives 3,2,0 and 02,00,00 and passes. Only integer form is checked, not
                    // ranges; check set to true means malformed.
                    Boolean check = false;
                    String []temparr = value.Split('/');

                    if(temparr.Length == 2){
                        String []left = temparr[0].Split('.');
                        String []right = temparr[1].Split(':');

                        if (left.Length == 3 && right.Length == 3){
                            Int32 tempNum = 0;

                            foreach(String str in left) {
                                // This StrToInt overload reports failure through its return value
                                // instead of throwing.
                                if(!DUtil.StrToInt(str, out tempNum)) {
                                    NipcaDetailErrorMsg = "Invalid format.";
                                    check = true;
                                    break;
                                }
                            }
                            if(!check) {
                                foreach(String str in right) {
                                    if(!DUtil.StrToInt(str, out tempNum)) {
                                        NipcaDetailErrorMsg = "Invalid format.";
                                        check = true;
                                        break;
                                    }
                                }
                            }
                        } else {
                            check = true;
                        }
                    } else {
                        check = true;
                    }

                    if (check){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "StartEndTime")){
                    // An empty value passes. Otherwise six comma integers form start day, hour,
                    // minute and end day, hour, minute. "1,8,0,5,18,30" passes, while
                    // "7,8,0,5,18,30" fails on the 0 to 6 day range; the loop stops at the first
                    // bad field.
                    Boolean check = false;

                    if (!"".Equals(value)){
                        String[] temparr = value.Split(',');
                        
                        if(temparr.Length == 6){
                            Int32 tempInt;

                            for(Int32 j = 0; j < temparr.Length; j++){
                                //If not integer, return false.
                                if(!DUtil.StrToInt(temparr[j], out tempInt)){
                                    NipcaDetailErrorMsg = "The value does not an Integer.";
                                    check = true;
                                    break;
                                }
                                //Check weekday
                                if ((j == 0) || (j == 3)){
                                    if ((tempInt < 0) || (tempInt > 6)){
                                        NipcaDetailErrorMsg = "Start-day or End-day is a number from 0 to 6.";
                                        check = true;
                                        break;
                                    }
                                }
                                //Check hour
                                if ((j == 1) || (j == 4)){
                                    if ((tempInt < 0) || (tempInt > 23)){
                                        NipcaDetailErrorMsg = "Start-hour or End-hour is a number from 0 to 23.";
                                        check = true;
                                        break;
                                    }
                                }
                                //Check minute
                                if ((j == 2) || (j == 5)){
                                    if ((tempInt < 0) || (tempInt > 59)){
                                        NipcaDetailErrorMsg = "Start-minute or End-minute is a number from 0 to 59.";
                                        check = true;
                                        break;
                                    }
                                }
                            }
                        } else {
                            check = true;
                        }
                    }

                    if (check){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "x,y,w,h")){
                    // Needs exactly four comma parts that StrToInt accepts; only FormatException
                    // is caught here, so any other exception from the conversion leaves this
                    // method.
                    Boolean check = false;
                    String[] temparr = value.Split(',');

                    if (temparr.Length == 4){
                        foreach(String str in temparr){
                            try {
                                Int32 tempInt = DUtil.StrToInt(str);
                            } catch (FormatException e){
                                NipcaDetailErrorMsg = e.Message;
                                check = true;
                                break;
                            }
                        }
                    } else {
                        check = true;
                    }

                    if (check){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "WeekDay")){
                    // An empty value passes. Otherwise each comma item must equal one limitation
                    // item exactly, so limitation "0,1,2" accepts "0,2" but not "0,3".
                    if (!String.IsNullOrEmpty(value)){
                        // Every day in the value must appear in the limitation list.
                        String[] limits = _limitation.Split(',');
                        String[] values = value.Split(',');
                        foreach(String value2 in values){
                            Boolean found = false;
                            foreach (String limit in limits){
                                if(String.Equals(value2, limit)){
                                    found = true;
                                    break;
                                }
                            }
                            if(!found){
                                IncorrectParams += (index==0 ? name : ", "+name);
                                index++;
                                break;
                            }
                        }
                    }
                } else if (String.Equals(_dataType, "Enum")){
                    // Same membership test as WeekDay but without the empty shortcut: an empty
                    // value splits into one empty item, which passes only if the limitation
                    // contains an empty item.
                    String[] limits = _limitation.Split(',');
                    String[] values = value.Split(',');
                    foreach(String value2 in values) {
                        Boolean found = false;
                        foreach(String limit in limits) {
                            if(String.Equals(value2, limit)) {
                                found = true;
                                break;
                            }
                        }
                        if(!found) {
                            IncorrectParams += (index==0 ? name : ", "+name);
                            index++;
                            break;
                        }
                    }
                } else if (String.Equals(_dataType, "List")){
                    // List and ColonList are only checked for the absence of a tilde.
                    String[] invalid_symbol = new String[1] { "~" };
                    if (_checkValueIncludeSymbol(value, invalid_symbol)){
                        IncorrectParams += (index==0 ? name : ", "+name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "ColonList")) {
                    String[] invalid_symbol2 = new String[1] { "~" };
                    if (_checkValueIncludeSymbol(value, invalid_symbol2)) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "ResolutionList")) {
                    // Each comma item must pass _checkResolution, and the item loop stops at the
                    // first bad one.
                    String[] widthHeights = value.Split(',');
                    foreach (String widthHeight in widthHeights) {
                        if (!_checkResolution(widthHeight)) {
                            IncorrectParams += (index == 0 ? name : ", " + name);
                            index++;
                            break;
                        }
                    }
                } else if (String.Equals(_dataType, "Resolution")) {
                    if (!_checkResolution(value)) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    }
                } else if (String.Equals(_dataType, "HybridList")) {
                    // Without a limitation, only items holding "..." after their first character
                    // must be valid ranges. With one, the value and the limitation must hold the
                    // same items in any order. Limitation "1,2,3...5" accepts "3...5,1,2" but
                    // rejects "1,2" because "3...5" is missing. The break after notFound leaves
                    // the outer loop.
                    Boolean notFound = false;
                    String[] valueList = value.Split(',');
                    if (String.IsNullOrEmpty(_limitation)) { //檢查有沒有範圍符號
                        foreach (String valueStr in valueList) {
                            if (valueStr.IndexOf("...") > 0 && !_checkValueIsRange(valueStr)) {
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                                notFound = true;
                                break;
                            }
                        }
                    } else { //檢查範圍符號和列表的值
                        String[] limitList = _limitation.Split(',');
                        foreach (String valueStr in valueList) {
                            if (Array.IndexOf(limitList, valueStr) < 0) {
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                                notFound = true;
                                break;
                            } else if (valueStr.IndexOf("...") > 0 && !_checkValueIsRange(valueStr)) {
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                                notFound = true;
                                break;
                            }
                        }
                        if (notFound) { break; }
                        foreach (String limitStr in limitList) {
                            if (Array.IndexOf(valueList, limitStr) < 0) {
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                                break;
                            } else if (limitStr.IndexOf("...") > 0 && !_checkValueIsRange(limitStr)) {
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                                break;
                            }
                        }
                    }
                } else if (String.Equals(_dataType, "Range")) {
                    // A tilde anywhere fails the key. Otherwise each comma item holding "..." is
                    // split on it, and when that gives exactly two ends both must convert with
                    // StrToInt: "1...10,20" passes and "a...5" fails. Items that split into more
                    // than two parts skip the integer test.
                    Boolean found = false;

                    String[] invalid_symbol = new String[1];
                    invalid_symbol[0] = "~";
                    if (_checkValueIncludeSymbol(value, invalid_symbol)) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                    } else {
                        String[] ranges = value.Split(',');
                        foreach (String range in ranges) {
                            if (range.IndexOf("...", 0) >= 0) {
                                String[] subRange = range.Split(new String[1] { "..." }, StringSplitOptions.None);
                                if (subRange.Length == 2) {
                                    try {
                                        DUtil.StrToInt(subRange[0]);
                                        DUtil.StrToInt(subRange[1]);
                                    } catch (Exception e) {
                                        NipcaDetailErrorMsg = e.Message;
                                        found = true;
                                    }
                                }
                                if (found) {
                                    IncorrectParams += (index == 0 ? name : ", " + name);
                                    index++;
                                    break;
                                }
                            }
                        }
                    }
                } else if ( String.Equals(_dataType, "ptz") || 
                            String.Equals(_dataType, "eptz")) {
                    // ptz and eptz values must equal the limitation text exactly; on mismatch the
                    // break ends the whole scan.
                    if(String.Equals(value, _limitation)) {
                        ;
                    } else {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                        break;
                    }
                } else if (String.Equals(_dataType, "p,t,z")) {
                    // An empty value passes; otherwise it needs exactly three comma parts, each
                    // non-empty and accepted by StrIsInt, such as "10,5,0". A wrong part count
                    // stops the whole scan, while a bad part only ends the part loop.
                    if(!String.IsNullOrEmpty(value)) {
                        String[] xyz = value.Split(',');
                        if (xyz.GetLength(0) != 3) {
                            IncorrectParams += (index == 0 ? name : ", " + name);
                            index++;
                            break;
                        } else {
                            foreach (String eachPart in xyz) {
                                if (String.IsNullOrEmpty(eachPart) || !DUtil.StrIsInt(eachPart)) {
                                    IncorrectParams += (index == 0 ? name : ", " + name);
                                    index++;
                                    break;
                                }
                            }
                        }
                    }
                } else if (String.Equals(_dataType, "MbMask")) {
                    // Empty values are skipped, and a value that is not hex is flagged and ends
                    // the scan. Valid hex must be 128 or 300 characters long: those lengths
                    // continue to the next key. Any other length is flagged, and the break after
                    // the switch then ends the scan.
                    if(String.IsNullOrEmpty(value)) { continue; }
                    if(!DUtil.IsValidHex(value)) {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                        break;
                    } else {
                        switch(value.Length) {
                            case 128:
                            case 300:
                                continue;
                            default:
                                IncorrectParams += (index == 0 ? name : ", " + name);
                                index++;
                                break;
                        }
                        break;
                    }
                } else if (String.Equals(_dataType, "HexString")) {
                    // Empty passes; non-hex flags the key and ends the scan.
                    if(String.IsNullOrEmpty(value)) { continue; } else {
                        if(!DUtil.IsValidHex(value)) {
                            IncorrectParams += (index == 0 ? name : ", " + name);
                            index++;
                            break;
                        }
                    }
                } else if (String.Equals(_dataType, XML_NODE)) {
                    // A non-empty value must be the XML_NODE marker text itself.
                    if(String.IsNullOrEmpty(value)) { continue; } else {
                        if(!value.Equals(XML_NODE)) {
                            IncorrectParams += (index == 0 ? name : ", " + name);
                            index++;
                            break;
                        }
                    }
                } else if (String.Equals(_dataType, "BanItems")) {
                    // Delegates to BanItems, which splits the value on colons; a pass moves to the
                    // next key and a failure ends the scan.
                    BanItems banItems = new BanItems(value);
                    if (banItems.CheckItems()) { continue; } else {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                        break;
                    }
                } else if (String.Equals(_dataType, "SdListItems")) {
                    // Empty values are skipped; otherwise SdListItems decides, with the same
                    // continue-or-stop pattern as BanItems.
                    if(String.IsNullOrEmpty(value)) { continue; }
                    SdListItems SdList = new SdListItems(value);
                    if (SdList.CheckItems())
                    { continue; }
                    else
                    {
                        IncorrectParams += (index == 0 ? name : ", " + name);
                        index++;
                        break;
                    }
                } else if (!String.IsNullOrEmpty(_limitation) && Array.IndexOf(_limitation.Split(','), value) == -1) {
                    // Reached for data types with no branch above, including a missing type. When
                    // a limitation exists, the value must match one comma item exactly, and a
                    // mismatch ends the scan.
                    IncorrectParams += (index==0 ? name : ", "+name);
                    index++;
                    break;
                }
            }

            // count is the number of flagged keys, which can be lower than the failures present
            // when a branch stopped the scan early.
            this.count = index;
            if (index > 0){
                if(!this.readOnly){ _logBoxStatus.addLine(IncorrectParams); }
                lastErrorMsg = IncorrectParams;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs only when requestParams is non-null and otherwise returns true. Each response key
        /// the hook allows is mapped back to a request key and, when the request carried it,
        /// compared through the overridable checkResponMatchRequestValue. Every mismatch is logged,
        /// and lastErrorMsg keeps the last one.
        /// </summary>
        private Boolean _checkResponMatchRequestValues(List<String[]> cmdParams, NameValueCollection responseParams){
            String name, value;
            Boolean isOk = true;

            NipcaDetailErrorMsg = "";
            if(requestParams!=null)
            { 
                for (Int32 i = 0; i < responseParams.Count; i++){
                    name = responseParams.Keys[i];
                    value = responseParams[i];

                    if (!doNeedToCheckResponMatchRequesParam(name, value)) continue;

                    string cmdParamName = name;
                    // The template form with its dollar and hashtag markers is what the command
                    // definition is keyed by, so the data type and alias lookups need it.
                    string cmdParamNameWithDollarHashtag = _getCmdParamNameIncludeDollarHashtag(cmdParams, name);
                    String _dataType = _deviceInfo.NipcaCommand.getRespParamDataType(_nipcaSectionIndex, cmdParamNameWithDollarHashtag);

					// XML requests use the alias name of the parameter
					if (_http.getIndexOfContentType() == DHttpContentType.XML)
					{
						cmdParamName = _deviceInfo.NipcaCommand.getRespParamAliasName(_nipcaSectionIndex, cmdParamNameWithDollarHashtag);
					}

                    // Builds the key looked up in requestParams from the template, the actual
                    // response name and the plain or alias name.
                    cmdParamName = _replaceHashtagAndDollar(cmdParamNameWithDollarHashtag, name, cmdParamName);

                    // Response keys the request did not carry are not compared.
                    if(requestParams.Get(cmdParamName) != null) {

                        // Float values are compared numerically, so a reply of "1.0" matches a
                        // request of "1".
                        if (String.Equals(_dataType, "float")) {
                            Single f1 = 0;
                            DUtil.StrToFloat(value, out f1);
                            if (!checkResponMatchRequestValue(cmdParamName, f1)) {
                                string errorMsg = String.Format("[ERROR] Incorrect parameter value, \"{0}={1}\":  {2}", name, value, NipcaDetailErrorMsg);
                                if (!this.readOnly) { _logBoxStatus.addLine(errorMsg); }
                                lastErrorMsg = errorMsg;
                                isOk = false;
                            }
                        } else
                        {
                            if (!checkResponMatchRequestValue(cmdParamName, value)) {
                                string errorMsg = String.Format("[ERROR] Incorrect parameter value, \"{0}={1}\":  {2}", name, value, NipcaDetailErrorMsg);
                                if (!this.readOnly) { _logBoxStatus.addLine(errorMsg); } 
                                lastErrorMsg = errorMsg;
                                isOk = false;
                            }
                        }
                    }
                }
            }
            return isOk;
        }
        /// <summary>
        /// Hands every response pair to the checkValueOfParam hook, which accepts all in the base
        /// class. It keeps going after a failure so every bad value is logged, with the hook's
        /// NipcaDetailErrorMsg text included in each line.
        /// </summary>
        private Boolean _checkValueOfParams(List<String[]> cmdParams, NameValueCollection responseParams){
            String name , value;
            Boolean isOk = true;

            NipcaDetailErrorMsg = "";

            for (Int32 i = 0; i < responseParams.Count; i++){
                name = responseParams.Keys[i];
                value = responseParams[i];

                if (!checkValueOfParam(name, value)){
                    String errorMsg = String.Format("[ERROR] Incorrect parameter value, \"{0}={1}\":  {2}", name, value, NipcaDetailErrorMsg);
                    if (!this.readOnly) { _logBoxStatus.addLine(errorMsg); }
                    lastErrorMsg = errorMsg;
                    isOk = false;
                }
            }
            return isOk;
        }
        /// <summary>
        /// On models whose name contains "LH", the listed sections must answer with status 498, and
        /// every other section passes without consulting the hook. Other models defer to
        /// checkHttpReturnCode, which accepts any code in the base class.
        /// </summary>
        private Boolean _checkHttpReturnCode(HttpStatusCode statusCode) {


            NipcaDetailErrorMsg = "";
            if (_deviceInfo.ModelName.Contains("LH")) {
                if (_nipcaSectionIndex == "3.3.7" || _nipcaSectionIndex == "3.3.10" || _nipcaSectionIndex == "3.3.12" || _nipcaSectionIndex == "3.3.14" || _nipcaSectionIndex == "3.3.16" || _nipcaSectionIndex == "3.5.2") {
                    // Compares the StatusCode property rather than the argument; checkResponse
                    // passes that same property cast to HttpStatusCode, so they agree there.
                    if (StatusCode == 498) { // 498 mydlink actived
                        _logBoxStatus.addLine("[PASS]");
                        return true;
                    } else {
                        String errorMsg = String.Format("[ERROR] Incorrect HTTP status code, must return the HTTP code \"498 mydlink activated \",not HTTP {0} {1}\":  {2}", (Int32)statusCode, statusCode.ToString(), NipcaDetailErrorMsg);
                        if (!this.readOnly) { _logBoxStatus.addLine(errorMsg); }
                        lastErrorMsg = errorMsg;
                        return false;
                    }
                }
            }
            else if (!checkHttpReturnCode(statusCode))
            {
                String errorMsg = String.Format("[ERROR] Incorrect HTTP status code, \"{0} {1}\":  {2}", (Int32)statusCode, statusCode.ToString(), NipcaDetailErrorMsg);
                if (!this.readOnly) { _logBoxStatus.addLine(errorMsg); }
                lastErrorMsg = errorMsg;
                return false;
            }
            return true;
        }
        /// <summary>
        /// ErrorMsgList is cleared at the start of each run. Each check is combined with &amp;=
        /// rather than &amp;&amp;, so all of them run and log; the three list checks return true on
        /// problems, hence the negation. Order matters because count and lastErrorMsg are
        /// overwritten by each check, leaving the values of the last one that set them.
        /// </summary>
        public Boolean checkResponse(){
            var cmdParams = _deviceInfo.NipcaCommand.getRespParamsNameAndAliasname(_nipcaSectionIndex);
            Boolean result = true;

            ErrorMsgList.Clear();
            result &= this._checkHttpReturnCode((HttpStatusCode)StatusCode);

            // The CRLF rule is applied only to TEXT bodies.
            if (ContentType == DHttpContentType.TEXT) { result &= this._checkParamsNewLineChar(responseText); }
            result &= !this._checkNotSupportParams(cmdParams, responseParams);
            result &= !this._checkUnknownParams(cmdParams, responseParams);
            result &= !this._checkMalformedParams(cmdParams, responseParams);
            result &= this._checkResponMatchRequestValues(cmdParams, responseParams);
            result &= this._checkValueOfParams(cmdParams, responseParams);
            result &= _checkLHParams();
            // [PASS] is logged only when every check succeeded and logging is enabled.
            if ((!this.readOnly) & result) {this._logBoxStatus.addLine("[PASS]"); }


            return result;
        }

        /// <summary>
        /// Base status check accepts every code; the hooks that follow let subclasses narrow which
        /// parameters each check examines.
        /// </summary>
        public virtual Boolean checkHttpReturnCode(HttpStatusCode statusCode) {
            return true;
        }
        public virtual Boolean doNeedToCheckNotSupportParam(String cmdParamName, String cmdParamAliasname) {
            return true;
        }
        public virtual Boolean doNeedToCheckUnknownParam(String respParamName, String respParamValue) {
            return true;
        }
        public virtual Boolean doNeedToCheckMalformedParam(String respParamName, String respParamValue) {
            return true;
        }
        public virtual Boolean doNeedToCheckResponMatchRequesParam(String respParamName, String respParamValue) {
            return true;
        }
        /// <summary>
        /// Ordinal, case-sensitive equality with the request value; on mismatch the detail message
        /// is set for the caller's log line.
        /// </summary>
        public virtual Boolean checkResponMatchRequestValue(String respParamName, String respParamValue){
            if (!String.Equals(this.requestParams.Get(respParamName), respParamValue)) {
                NipcaDetailErrorMsg = "The reply value differs from the set value.";
                return false;
            }
            return true;
        }
        /// <summary>
        /// Parses the request value with StrToFloat and compares it as a Single, exactly, with the
        /// already parsed reply value.
        /// </summary>
        public virtual Boolean checkResponMatchRequestValue(String respParamName, Single respParamValue){
            String strRequreParamValue = this.requestParams.Get(respParamName);
            Single fRequreParamValue = 0;
            DUtil.StrToFloat(strRequreParamValue, out fRequreParamValue);
            if (fRequreParamValue != respParamValue)
            {
                NipcaDetailErrorMsg = "The reply value differs from the set value.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Base value check accepts anything; subclasses override it to apply section-specific
        /// rules and may set NipcaDetailErrorMsg for the log line.
        /// </summary>
        public virtual Boolean checkValueOfParam(String respParamName, String respParamValue){ return true; }
        /// <summary>
        /// Returning false means the response key lies within the hashtag range, which
        /// _checkUnknownParams treats as defined.
        /// </summary>
        public virtual Boolean checkParamNameOutOfHashtagRange(String cmdParam, String respParam){ return false; }
        public virtual Boolean checkParamNameOutOfDollerRange(String cmdParam, String respParam){ return false; }
    }
}

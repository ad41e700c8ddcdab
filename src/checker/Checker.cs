/*
 * Maps section indices such as "3.1.5" to the name of the checker class that handles them, runs a
 * batch of checkers in sequence, and defines two checkers with extra reply rules.
 * CheckerCollection builds its table once, in its constructor. The table depends on the version
 * number passed in, so the same index can resolve to a different class, or to nothing, for another
 * version. CheckerPool keeps checkers in the order they are added. On startReadOnly, each checker
 * sends its request, has its reply checked and is stopped before the next one starts.
 * Checker_3_1_2 and Checker_3_1_5 override NipcaChecker hooks to check group membership, reply
 * times and offset formats.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;

using Rennonor;
using Rennonor.Utilities;
using Rennonor.controller;
using Rennonor.nipca;

namespace Rennonor.checker
{
    /// <summary>
    /// Resolves a section index to a checker class name, or to a namespace-qualified type name,
    /// from a table fixed at construction.
    /// </summary>
    class CheckerCollection
    {
        /// <summary>
        /// Keyed by section index, with a short class name as the value. NameValueCollection.Get
        /// returns null for a key that was never added, and returns comma-joined values for a key
        /// added twice, so each index must be added at most once per build.
        /// </summary>
        NameValueCollection _pools;
        /// <summary>
        /// The version is read only here, so looking up sections for another version needs a new
        /// collection.
        /// </summary>
        public CheckerCollection(int nipca_version) { _buildCheckerPool(nipca_version); }
        /// <summary>
        /// Several indices share one class: "3.3.9" and "3.3.10" both map to Checker_3_3_9, and
        /// many indices map to Checker_normal. Indices that are not listed, such as "4.1.3",
        /// "4.1.9" and "4.1.16", have no entry.
        /// </summary>
        private void _buildCheckerPool(int nipca_version)
        {
            _pools = new NameValueCollection();
            _pools.Add("3.1.1", "Checker_3_1_1");
            _pools.Add("3.1.2", "Checker_3_1_2");
            _pools.Add("3.1.3", "Checker_normal");
            _pools.Add("3.1.4", "Checker_3_1_4");
            _pools.Add("3.1.5", "Checker_3_1_5");
            _pools.Add("3.1.6", "Checker_3_1_5");
            _pools.Add("3.1.7", "Checker_3_1_7");
            _pools.Add("3.2.1", "Checker_3_2_1");
            _pools.Add("3.2.2", "Checker_3_2_2");
            _pools.Add("3.2.3", "Checker_normal");
            _pools.Add("3.2.4", "Checker_3_2_4");
            _pools.Add("3.3.1", "Checker_3_3_1");
            _pools.Add("3.3.2", "Checker_3_3_2");
            _pools.Add("3.3.3", "Checker_3_3_2");
            _pools.Add("3.3.4", "Checker_normal");
            _pools.Add("3.3.5", "Checker_normal");
            _pools.Add("3.3.6", "Checker_3_3_6");
            _pools.Add("3.3.7", "Checker_3_3_6");
            _pools.Add("3.3.8", "Checker_normal");
            _pools.Add("3.3.9", "Checker_3_3_9");
            _pools.Add("3.3.10", "Checker_3_3_9");
            _pools.Add("3.3.11", "Checker_3_3_11");
            _pools.Add("3.3.12", "Checker_3_3_11");
            _pools.Add("3.3.13", "Checker_3_3_13");
            _pools.Add("3.3.14", "Checker_3_3_13");
            _pools.Add("3.3.15", "Checker_3_3_15");
            _pools.Add("3.3.16", "Checker_3_3_15");
            _pools.Add("3.3.17", "Checker_3_3_17");
            _pools.Add("3.3.18", "Checker_normal");
            _pools.Add("3.3.19", "Checker_3_3_19");
            _pools.Add("3.3.20", "Checker_3_3_19");
            _pools.Add("3.3.21", "Checker_3_3_21");
            _pools.Add("3.3.22", "Checker_3_3_21");
            _pools.Add("3.3.23", "Checker_normal");
            _pools.Add("3.3.24", "Checker_3_3_24");
            _pools.Add("3.3.25", "Checker_3_3_24");
            _pools.Add("3.3.26", "Checker_normal");
            _pools.Add("3.3.27", "Checker_normal");
            _pools.Add("3.3.28", "Checker_normal");
            _pools.Add("3.3.29", "Checker_normal");
            _pools.Add("3.3.30", "Checker_3_3_30");
            _pools.Add("3.3.31", "Checker_normal");
            _pools.Add("3.3.32", "Checker_3_3_32");
            _pools.Add("3.3.33", "Checker_normal");
            _pools.Add("3.4.1", "Checker_3_4_1");
            _pools.Add("3.4.2", "Checker_3_4_1");
            _pools.Add("3.4.3", "Checker_normal");
            _pools.Add("3.4.4", "Checker_normal");
            _pools.Add("3.4.5", "Checker_3_4_5");
            _pools.Add("3.4.6", "Checker_3_4_5");
            _pools.Add("3.4.7", "Checker_normal");
            _pools.Add("3.4.8", "Checker_normal");
            _pools.Add("3.4.9", "Checker_normal");
            _pools.Add("3.4.10", "Checker_normal");
            _pools.Add("3.4.11", "Checker_3_4_11");
            _pools.Add("3.4.12", "Checker_3_4_11");
            _pools.Add("3.4.13", "Checker_normal");
            _pools.Add("3.4.14", "Checker_3_4_14");
            _pools.Add("3.4.15", "Checker_3_4_15");
            _pools.Add("3.4.16", "Checker_3_4_15");
            _pools.Add("3.4.17", "Checker_normal");
            _pools.Add("3.4.18", "Checker_3_4_18");
            _pools.Add("3.4.19", "Checker_normal");
            _pools.Add("3.4.20", "Checker_normal");
            _pools.Add("3.4.21", "Checker_normal");
            _pools.Add("3.4.22", "Checker_normal");
            _pools.Add("3.4.23", "Checker_normal");
            _pools.Add("3.4.24", "Checker_3_4_24");
            _pools.Add("3.4.25", "Checker_3_4_24");
            _pools.Add("3.4.26", "Checker_normal");
            _pools.Add("3.4.27", "Checker_normal");
            _pools.Add("3.5.1", "Checker_3_5_1");
            _pools.Add("3.5.2", "Checker_3_5_1");
            _pools.Add("3.5.3", "Checker_3_5_3");
            _pools.Add("3.5.4", "Checker_3_5_3");
            _pools.Add("3.5.5", "Checker_3_5_5");
            _pools.Add("3.5.6", "Checker_3_5_5");
            _pools.Add("3.5.7", "Checker_3_5_7");
            _pools.Add("3.5.8", "Checker_3_5_7");
            _pools.Add("3.5.9", "Checker_normal");
            _pools.Add("3.5.10", "Checker_normal");
            _pools.Add("3.5.11", "Checker_normal");
            _pools.Add("3.5.12", "Checker_3_5_12");
            _pools.Add("3.5.13", "Checker_3_5_12");
            _pools.Add("3.5.14", "Checker_normal");
            _pools.Add("3.5.15", "Checker_normal");
            _pools.Add("3.6.1", "Checker_normal");
            _pools.Add("3.6.2", "Checker_normal");
            _pools.Add("3.6.3", "Checker_normal");
            _pools.Add("3.6.4", "Checker_normal");
            // Versions up to NIPCA_1_9_5 use a 3.6 layout in which each special checker sits two
            // indices earlier than in the newer layout. UploadChecker is 3.6.5 here but 3.6.7
            // below, and Checker_3_6_16 is 3.6.14 here but 3.6.16 below. This branch stops at
            // 3.6.17, so 3.6.18 and 3.6.19 have no entry for these versions.
            if (nipca_version <= nipca_manager.NIPCA_1_9_5)
            {
                _pools.Add("3.6.5", "UploadChecker");
                _pools.Add("3.6.6", "Checker_3_6_8");
                _pools.Add("3.6.7", "Checker_3_6_9");
                _pools.Add("3.6.8", "Checker_normal");
                _pools.Add("3.6.9", "Checker_normal");
                _pools.Add("3.6.10", "Checker_normal");
                _pools.Add("3.6.11", "Checker_normal");
                _pools.Add("3.6.12", "Checker_normal");
                _pools.Add("3.6.13", "Checker_normal");
                _pools.Add("3.6.14", "Checker_3_6_16");
                _pools.Add("3.6.15", "Checker_3_6_16");
                _pools.Add("3.6.16", "Checker_3_6_18");
                _pools.Add("3.6.17", "Checker_3_6_18");
            }
            else
            {
                // In this layout each numbered 3.6 checker starts at the index in its own name,
                // for example 3.6.8 maps to Checker_3_6_8, and the run goes on to 3.6.19.
                _pools.Add("3.6.5", "Checker_normal");
                _pools.Add("3.6.6", "Checker_normal");
                _pools.Add("3.6.7", "UploadChecker");
                _pools.Add("3.6.8", "Checker_3_6_8");
                _pools.Add("3.6.9", "Checker_3_6_9");
                _pools.Add("3.6.10", "Checker_normal");
                _pools.Add("3.6.11", "Checker_normal");
                _pools.Add("3.6.12", "Checker_normal");
                _pools.Add("3.6.13", "Checker_normal");
                _pools.Add("3.6.14", "Checker_normal");
                _pools.Add("3.6.15", "Checker_normal");
                _pools.Add("3.6.16", "Checker_3_6_16");
                _pools.Add("3.6.17", "Checker_3_6_16");
                _pools.Add("3.6.18", "Checker_3_6_18");
                _pools.Add("3.6.19", "Checker_3_6_18");
            }
            // Neither branch goes past 3.6.19, so these two indices are added exactly once,
            // whichever branch ran.
            _pools.Add("3.6.20", "Checker_normal");
            _pools.Add("3.6.21", "Checker_normal");
            _pools.Add("3.7.1", "Checker_normal");
            _pools.Add("3.7.2", "Checker_3_7_2");
            _pools.Add("3.7.3", "Checker_normal");
            _pools.Add("3.7.4", "BaseDownloadChecker");
            _pools.Add("3.7.5", "Checker_normal");
            _pools.Add("3.7.6", "UploadChecker");
            _pools.Add("3.7.7", "Checker_normal");
            _pools.Add("3.7.8", "Checker_normal");
            _pools.Add("3.8.1", "Checker_normal");
            _pools.Add("3.8.2", "Checker_normal");
            _pools.Add("3.8.3", "Checker_3_8_3");
            // 3.8.4 is added only from NIPCA_1_9_8 on. For any lower version,
            // getCheckerName("3.8.4") returns null.
            if (nipca_version >= nipca_manager.NIPCA_1_9_8)
            {
                _pools.Add("3.8.4", "Checker_3_8_4");
            }
            _pools.Add("3.9.1", "Checker_normal");
            _pools.Add("3.9.2", "Checker_normal");
            _pools.Add("3.9.3", "Checker_normal");
            _pools.Add("3.9.4", "Checker_normal");
            _pools.Add("3.9.5", "Checker_normal");
            _pools.Add("3.9.6", "Checker_normal");
            _pools.Add("3.9.7", "Checker_normal");
            _pools.Add("3.9.8", "Checker_normal");
            _pools.Add("3.9.9", "Checker_normal");
            // Section 4 uses stream, download and talk checkers rather than numbered ones, and
            // several audio and video indices share one class.
            _pools.Add("4.1.1", "DownloadJpegChecker");
            _pools.Add("4.1.2", "StreamMultipartChecker");
            _pools.Add("4.1.4", "StreamAcsVideoChecker");
            _pools.Add("4.1.5", "StreamAcsAudioChecker");
            _pools.Add("4.1.6", "StreamAcsVideoChecker");
            _pools.Add("4.1.7", "TalkChecker");
            _pools.Add("4.1.8", "StreamAcsVideoChecker");
            _pools.Add("4.1.10", "StreamAcsAudioChecker");
            _pools.Add("4.1.11", "StreamAcsAudioChecker");
            _pools.Add("4.1.12", "StreamAcsAudioChecker");
            _pools.Add("4.1.13", "StreamAcsAudioChecker");
            _pools.Add("4.1.14", "StreamAcsAudioChecker");
            _pools.Add("4.1.15", "Checker_normal");
            _pools.Add("4.1.17", "StreamAcsAudioChecker");
            _pools.Add("4.1.18", "StreamAcsAudioChecker");
            _pools.Add("5.1.1", "Checker_normal");
            _pools.Add("5.1.2", "Checker_normal");
            _pools.Add("5.1.3", "Checker_normal");
            _pools.Add("5.1.4", "Checker_normal");
            _pools.Add("5.1.5", "Checker_5_1_5");
            _pools.Add("5.1.6", "Checker_5_1_6");
            _pools.Add("5.1.7", "Checker_normal");
            _pools.Add("5.1.8", "Checker_5_1_8");
            _pools.Add("5.1.9", "Checker_normal");
            _pools.Add("5.1.10", "Checker_normal");
            _pools.Add("5.1.11", "Checker_normal");
            _pools.Add("5.1.12", "Checker_5_1_12");
            _pools.Add("5.1.13", "Checker_normal");
            _pools.Add("5.1.14", "Checker_5_1_14");
            _pools.Add("5.1.15", "Checker_5_1_15");
            _pools.Add("5.1.16", "Checker_5_1_15");
            _pools.Add("5.1.17", "Checker_normal");
            _pools.Add("5.1.18", "Checker_5_1_18");
            _pools.Add("5.1.19", "Checker_normal");
            _pools.Add("5.1.20", "Checker_normal");
            _pools.Add("5.1.21", "Checker_normal");
            _pools.Add("5.2.1", "Checker_normal");
            _pools.Add("5.3.1", "Checker_normal");
            _pools.Add("5.3.2", "Checker_normal");
            _pools.Add("5.3.3", "Checker_normal");
            _pools.Add("5.3.4", "Checker_normal");
            _pools.Add("5.3.5", "Checker_normal");
            _pools.Add("5.3.6", "Checker_normal");
            _pools.Add("5.3.7", "Checker_normal");
            _pools.Add("5.3.8", "Checker_normal");
            _pools.Add("5.3.9", "Checker_normal");
            _pools.Add("5.3.10", "Checker_normal");
            _pools.Add("5.3.11", "Checker_normal");
            _pools.Add("5.3.12", "Checker_normal");
            _pools.Add("5.3.13", "Checker_normal");
            // Checker_ptdc covers 5.4.1 to 5.4.4, 5.4.7, 5.4.8 and all of 5.7.1 to 5.7.7, while
            // 5.4.5 and 5.4.6 use Checker_normal.
            _pools.Add("5.4.1", "Checker_ptdc");
            _pools.Add("5.4.2", "Checker_ptdc");
            _pools.Add("5.4.3", "Checker_ptdc");
            _pools.Add("5.4.4", "Checker_ptdc");
            _pools.Add("5.4.5", "Checker_normal");
            _pools.Add("5.4.6", "Checker_normal");
            _pools.Add("5.4.7", "Checker_ptdc");
            _pools.Add("5.4.8", "Checker_ptdc");
            _pools.Add("5.5.1", "Checker_normal");
            _pools.Add("5.5.2", "Checker_normal");
            _pools.Add("5.5.3", "Checker_normal");
            _pools.Add("5.5.4", "Checker_normal");
            _pools.Add("5.5.5", "Checker_normal");
            _pools.Add("5.5.6", "Checker_normal");
            _pools.Add("5.5.7", "Checker_normal");
            _pools.Add("5.5.8", "Checker_normal");
            _pools.Add("5.5.9", "Checker_5_5_9");
            _pools.Add("5.6.1", "Checker_normal");
            _pools.Add("5.6.2", "Checker_normal");
            _pools.Add("5.6.3", "Checker_normal");
            _pools.Add("5.6.4", "Checker_normal");
            _pools.Add("5.6.5", "Checker_normal");
            _pools.Add("5.6.6", "Checker_normal");
            _pools.Add("5.6.7", "Checker_normal");
            _pools.Add("5.6.8", "Checker_normal");
            _pools.Add("5.6.9", "Checker_normal");
            _pools.Add("5.6.10", "Checker_normal");
            _pools.Add("5.6.11", "Checker_normal");
            _pools.Add("5.6.12", "Checker_normal");
            _pools.Add("5.6.13", "Checker_normal");
            _pools.Add("5.6.14", "Checker_normal");
            _pools.Add("5.7.1", "Checker_ptdc");
            _pools.Add("5.7.2", "Checker_ptdc");
            _pools.Add("5.7.3", "Checker_ptdc");
            _pools.Add("5.7.4", "Checker_ptdc");
            _pools.Add("5.7.5", "Checker_ptdc");
            _pools.Add("5.7.6", "Checker_ptdc");
            _pools.Add("5.7.7", "Checker_ptdc");
            _pools.Add("5.8.1", "Checker_5_8_1");
            _pools.Add("5.8.2", "Checker_5_8_2");
            _pools.Add("5.8.3", "Checker_normal");
            _pools.Add("5.8.4", "Checker_normal");
            _pools.Add("5.8.5", "Checker_5_8_5");
            _pools.Add("5.8.6", "Checker_5_8_6");
            _pools.Add("5.8.7", "Checker_5_8_7");
            _pools.Add("5.8.8", "Checker_normal");
            _pools.Add("5.8.9", "Checker_normal");
            _pools.Add("6.1.1", "Checker_normal");
            _pools.Add("6.1.2", "Checker_6_1_2");
            _pools.Add("7.1.1", "Checker_normal");
            _pools.Add("7.1.2", "Checker_normal");
        }

        /// <summary>
        /// Returns the bare class name. It returns null when the index was not added for this
        /// collection's version, which includes an index written in another form, for example with
        /// spaces or a trailing dot.
        /// </summary>
        public string getCheckerName(string sectionIndex)
        {
            return _pools.Get(sectionIndex);
        }

        /// <summary>
        /// Builds the namespace-qualified type name, for example "3.3.7" gives
        /// "Rennonor.checker.Checker_3_3_6". A null or empty name is returned unchanged so callers
        /// can detect an unmapped section.
        /// </summary>
        public string getCheckerPath(string sectionIndex)
        {
            string checkerName = getCheckerName(sectionIndex);
            // Without this check, string.Format would turn a null name into "Rennonor.checker.",
            // which looks like a real path, so an unmapped index would no longer show up as null.
            if (!string.IsNullOrEmpty(checkerName))
            {
                checkerName = string.Format("Rennonor.checker.{0}", checkerName);
            }
            return checkerName;
        }
    }
    /// <summary>
    /// Holds the checkers for one read-only pass, in insertion order. Pool is public, so callers
    /// can also read or change the list directly.
    /// </summary>
    class CheckerPool
    {
        private LogTextBox _logBox;
        public List<NipcaChecker> Pool;

        public CheckerPool(LogTextBox logBox)
        {
            _logBox = logBox;
            Pool = new List<NipcaChecker>();
        }

        /// <summary>
        /// Pool is public and is set to null here, which is why add and startReadOnly both guard
        /// against a null list.
        /// </summary>
        ~CheckerPool()
        {
            if (Pool != null) { Pool.Clear(); }
            Pool = null;
        }

        public void add(NipcaChecker checker)
        {
            if(Pool != null) { Pool.Add(checker); }
        }
        /// <summary>
        /// Returns true when every checker's request succeeds or the pool is empty. An empty pool
        /// also writes no log lines.
        /// </summary>
        public Boolean startReadOnly()
        {
            if(Pool == null) { return false; }
            if (Pool.Count > 0) { _logBox.addLineAndNewLine("Start to read current value of parameters..."); }
            foreach (NipcaChecker checker in Pool)
            {
                // checkResponse runs only when startReadOnly returns true, and its own result is
                // not read here, so a failed check does not end the pass.
                if (checker.startReadOnly(checker.requestParams))
                {
                    checker.checkResponse();
                }
                else
                {
                    // The first checker whose startReadOnly returns false ends the pass: its stop
                    // call, the remaining checkers and the closing log line are all skipped. For
                    // example, with three checkers and the second one failing, only the first is
                    // checked and stopped.
                    return false;
                }
                checker.stop();
            }
            if(Pool.Count > 0) { _logBox.addLine("End read parameters."); }
            return true;
        }
    }
    /// <summary>
    /// Requires that the group named in a reply lists the user name stored in the device info.
    /// </summary>
    class Checker_3_1_2 : NipcaChecker
    {
        public Checker_3_1_2(string sectionIndex, int id, DDeviceInfo deviceInfo, LogTextBox logBox, LogTextBox logBoxStatus) : base(sectionIndex, id, deviceInfo, logBox, logBoxStatus) { }
        public override bool checkValueOfParam(string respParamName, string respParamValue)
        {
            // relativeParams must already hold the group-to-user-list data, and the message points
            // the user to section 3.2.4. Without that data, every parameter fails, not just group.
            if(relativeParams == null)
            {
                NipcaDetailErrorMsg = "Can not get group list, please checking NIPCA 3.2.4.";
                return false;
            }
            // Only the group parameter is checked, and every other parameter passes.
            if (string.Equals(respParamName, "group"))
            {
                // relativeParams maps a group name to a comma-separated user list. A missing group
                // yields null and an empty list yields an empty string, and each of these fails
                // with its own message.
                string relativeValue = relativeParams.Get(respParamValue);

                if (relativeValue == null)
                {
                    NipcaDetailErrorMsg = string.Format("The returned group name({0}) can not find the user list.", respParamValue);
                    return false;
                }
                else if (string.Equals(relativeValue, string.Empty))
                {
                    NipcaDetailErrorMsg = string.Format("The group's({0}) user list is empty.", respParamValue);
                    return false;
                }
                bool isExist = false;
                // Users are matched exactly and case-sensitively, with no trimming, so "user1,
                // user2" holds " user2", which does not match "user2". For example, group "admin"
                // with the list "user1,user2" and device user "user2" passes, while device user
                // "user3" fails.
                foreach (string user in relativeValue.Split(','))
                {
                    if (string.Equals(user, _deviceInfo.UserName))
                    {
                        isExist = true;
                        break;
                    }
                }

                if (!isExist)
                {
                    NipcaDetailErrorMsg = string.Format("User ({0}) group error.", _deviceInfo.UserName);
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Compares reply times against the requested time without requiring an exact match, and checks
    /// the format of offset values.
    /// </summary>
    class Checker_3_1_5 : NipcaChecker
    {
        /// <summary>
        /// These are public static ints rather than constants, so they can be reassigned at run
        /// time. They give off, on and manual the values 0, 1 and 2.
        /// </summary>
        public static int METHOD_OFF = 0;
        public static int METHOD_ON = 1;
        public static int METHOD_MANUAL = 2;
        public Checker_3_1_5(string sectionIndex, int id, DDeviceInfo deviceInfo, LogTextBox logBox, LogTextBox logBoxStatus) : base(sectionIndex, id, deviceInfo, logBox, logBoxStatus) { }
        /// <summary>
        /// For time, the reply may be later than the value that was set, because both sides are
        /// parsed as dates and compared. Every other parameter must match the requested string
        /// exactly.
        /// </summary>
        public override Boolean checkResponMatchRequestValue(string respParamName, string respParamValue)
        {
            // This is null when the parameter was not in the request, and in the exact comparison
            // below a null request value matches only a null reply.
            string equalValue = requestParams.Get(respParamName);

            // The date rule applies only when both sides are non-empty. If either side is empty,
            // the exact string comparison below decides.
            if (string.Equals(respParamName, "time") && !string.IsNullOrEmpty(respParamValue) && !string.IsNullOrEmpty(equalValue))
            {
                DateTime date;
                // DateTime.TryParse uses the current culture, so which time formats are accepted
                // depends on the machine's settings.
                if (!DateTime.TryParse(respParamValue, out date))
                {
                    NipcaDetailErrorMsg = "The reply time format is invalid.";
                    return false;
                }

                DateTime requestDate;
                if (!DateTime.TryParse(equalValue, out requestDate))
                {
                    NipcaDetailErrorMsg = "The request time format is invalid.";
                    return false;
                }

                // This is the reply minus the request, in ticks. For example, a request of
                // 10:00:00 with a reply of 10:00:05 gives 5 seconds and passes, while a reply of
                // 09:59:59 gives -1 second and fails. There is no upper limit, so any later reply
                // time passes.
                long ticks = date.Ticks - requestDate.Ticks;
                TimeSpan ts = new TimeSpan(ticks);

                if (ts.TotalSeconds < 0)
                {
                    NipcaDetailErrorMsg = "The reply value differs from the set value.";
                    return false;
                }
            }
            else
            {

                if (!string.Equals(equalValue, respParamValue))
                {
                    NipcaDetailErrorMsg = "The reply value differs from the set value.";
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Checks only the format of the offset parameter. Other parameters and an empty offset
        /// pass.
        /// </summary>
        public override bool checkValueOfParam(string respParamName, string respParamValue)
        {
            if(string.Equals(respParamName, "offset") && !string.IsNullOrEmpty(respParamValue))
            {
                // IndexOf returning 0 means '+' is the first character, so only a leading '+' is
                // rejected.
                if (respParamValue.IndexOf("+") == 0)
                {
                    NipcaDetailErrorMsg = "Can not include '+' symbol."; return false;
                }
                string tempTimeVal = respParamValue;
                // One leading '-' is removed so that a negative offset parses as a time: "-05:00"
                // is checked as "05:00" and passes, while "+05:00" has already failed above.
                if (respParamValue.IndexOf("-") == 0)
                {
                    tempTimeVal = respParamValue.Substring(1);
                }
                
                DateTime tempTime;

                // Any text that DateTime.TryParse accepts passes, so the value need not be a bare
                // hh:mm. Text it rejects, such as "abc", fails.
                if (!DateTime.TryParse(tempTimeVal, out tempTime))
                {
                    NipcaDetailErrorMsg = "Invalid offset format."; return false;
                }

                return true;
            }
            return true;
        }
    }
}

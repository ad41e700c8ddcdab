/*
 * Tests the reply checks of Checker_3_1_5 on canned 200 replies, with no device or network. Check
 * builds a checker over a minimal device and puts a new DHttpRequest into BaseChecker's private
 * _http field. It sets the request and the parsed reply as they would be after a request, then
 * runs checkResponse. It returns the checker so that tests can read lastErrorMsg or ErrorMsgList.
 */
using System.Collections.Specialized;
using System.Reflection;
using Rennonor.checker;
using Rennonor.Utilities;
using Xunit;

namespace Rennonor.Tests
{
    public class CheckerTests
    {
        /// <summary>
        /// A valid reply body with CRLF line ends; tests derive faulty replies from it by replacing
        /// single lines.
        /// </summary>
        private const string Reply = "method=2\r\ndate=2026-12-14\r\ntime=10:00:00\r\noffset=00:00\r\nstarttime=3.2.0/02:00:00\r\nstoptime=11.1.0/02:00:00\r\n";

        /// <summary>
        /// Checks a 200 reply as the camera sends it, the way the panel does after a request.
        /// </summary>
        private static Checker_3_1_5 Check(string section, string reply, NameValueCollection request = null)
        {
            DDeviceInfo deviceInfo = new DDeviceInfo { ModelName = "CAM-100", ConfigFile = new DNT() };
            Checker_3_1_5 checker = new Checker_3_1_5(section, 0, deviceInfo, null, null);
            // _http is private in BaseChecker, so it is set by reflection; renaming that field
            // breaks every test here.
            typeof(BaseChecker).GetField("_http", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(checker, new DHttpRequest());
            checker.requestParams = request ?? new NameValueCollection();
            checker.StatusCode = 200;
            // Trimmed before parsing, so the body ends without its last CRLF.
            checker.responseText = reply.Trim();
            checker.responseParams = DUtil.ParseNameValue(checker.responseText);
            bool passed = checker.checkResponse();
            // Guards that the boolean result and the error list never disagree.
            Assert.Equal(checker.ErrorMsgList.Count == 0, passed);
            return checker;
        }

        [Fact]
        public void ReplyTimeMayRunOnButNotBehindTheSetTime()
        {
            // Worked case: with time=10:00:00 set in the request, a reply of 10:00:03 passes. A
            // reply of 09:59:59, one second behind, fails with the set-value error.
            NameValueCollection request = new NameValueCollection { { "method", "2" }, { "date", "2026-12-14" }, { "time", "10:00:00" } };
            Assert.Empty(Check("3.1.6", Reply.Replace("time=10:00:00", "time=10:00:03"), request).ErrorMsgList);
            Checker_3_1_5 behind = Check("3.1.6", Reply.Replace("time=10:00:00", "time=09:59:59"), request);
            Assert.Equal("[ERROR] Incorrect parameter value, \"time=09:59:59\":  The reply value differs from the set value.", behind.lastErrorMsg);
        }

        [Fact]
        public void OffsetIsASignedTimeWithoutPlus()
        {
            // A signed offset such as -05:30 passes, a leading + fails, and text that is no time
            // fails on format.
            Assert.Empty(Check("3.1.5", Reply.Replace("offset=00:00", "offset=-05:30")).ErrorMsgList);
            Assert.EndsWith("Can not include '+' symbol.", Check("3.1.5", Reply.Replace("offset=00:00", "offset=+05:30")).lastErrorMsg);
            Assert.EndsWith("\"offset={later}\":  Invalid offset format.", Check("3.1.5", Reply.Replace("offset=00:00", "offset={later}")).lastErrorMsg);
        }

        [Fact]
        public void PlaceholderNamesTakeTheWholeIndexAndAShortName()
        {
            Checker_3_1_5 checker = new Checker_3_1_5("3.1.5", 0, new DDeviceInfo { ModelName = "CAM-100", ConfigFile = new DNT() }, null, null);
            // Ui.Call invokes the private method by name. With template in$_out# and name
            // in2_out12, the expected result is the name itself, the # covering both digits of 12.
            Assert.Equal("in2_out12", Ui.Call(checker, "_replaceHashtagAndDollar", "in$_out#", "in2_out12", "in$_out#"));
            // A name of out, shorter than the template out$, is expected to give -1.
            Assert.Equal(-1, Ui.Call(checker, "_removeDollarFromParamName", "out$", "out"));
        }

        [Fact]
        public void RepliesAreCheckedAgainstTheDefinitions()
        {
            // Three bad values in one reply give a single message that lists the names in reply
            // order.
            Checker_3_1_5 malformed = Check("3.1.5", Reply.Replace("date=2026-12-14", "date=14.12.2026").Replace("time=10:00:00", "time=25:00:00").Replace("method=2", "method=3"));
            Assert.Equal("[ERROR] Incorrect parameter format:  method, date, time", malformed.lastErrorMsg);
            // An extra key is reported as undefined and a missing key as not supported, each by
            // name.
            Checker_3_1_5 unknown = Check("3.1.5", Reply + "zone=9\r\n");
            Assert.Equal("[ERROR] Contains undefined parameters:  zone", unknown.lastErrorMsg);
            Checker_3_1_5 missing = Check("3.1.5", Reply.Replace("offset=00:00\r\n", ""));
            Assert.Equal("[ERROR] Not supported parameters:  offset", missing.lastErrorMsg);
            // With LF-only line ends, the CRLF error is expected first in the list.
            Checker_3_1_5 newline = Check("3.1.5", Reply.Replace("\r\n", "\n"));
            Assert.Equal("[ERROR] HTTP body's newline character must be <CRLF>.", newline.ErrorMsgList[0]);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Windows.Forms;
using Rennonor.panel;
using Rennonor.Utilities;
using Xunit;

namespace Rennonor.Tests
{
    public class TimePanelTests
    {
        public TimePanelTests()
        {
            // xUnit builds a new instance for each test, so these settings are applied before
            // every fact.
            ConnectTests.Settings(true, true, false);
        }

        private static string CameraClock(CameraStandIn camera, string query = "")
        {
            using (WebClient client = new WebClient())
            {
                client.Credentials = new NetworkCredential("admin", "secret");
                return client.DownloadString($"http://127.0.0.1:{camera.Port}/config/datetime.cgi{query}");
            }
        }

        private static PanelControl OpenPanel(FormMain main, CameraStandIn camera)
        {
            // An empty result from Connect counts as success. The wait for "End read parameters."
            // keeps later assertions from reading the panel before its fields are filled, and a
            // timeout fails with the whole log as the message.
            Assert.Empty(ConnectTests.Connect(main, camera.Port));
            PanelControl panel = ConnectTests.DockedPanel(main);
            RichTextBox log = Ui.Get<RichTextBox>(main, "rtb_manualLog");
            Assert.True(Ui.Pump(() => log.Text.Contains("End read parameters.")), log.Text);
            return panel;
        }

        [Fact]
        public void OpeningThePanelShowsTheCameraClock()
        {
            using (CameraStandIn camera = new CameraStandIn())
            using (FormMain main = new FormMain())
            {
                // The clock is seeded before connecting so that the panel's first read returns
                // this date and time.
                CameraClock(camera, "?method=2&date=2020-01-02&time=03:04:05");
                PanelControl panel = OpenPanel(main, camera);
                string log = Ui.Get<RichTextBox>(main, "rtb_manualLog").Text;
                Assert.Contains("GET /config/datetime.cgi", log);
                Assert.Contains("date=2020-01-02", log);
                Assert.Equal("2020-01-02", Ui.Get<DateTimePicker>(panel, "dateTimePicker_date").Text);
                // Only hour and minute are fixed, since the seconds may have moved on by the time
                // the panel reads the clock.
                Assert.StartsWith("03:04:", Ui.Get<DateTimePicker>(panel, "dateTimePicker_time").Text);
                Label systemTime = Ui.Get<Label>(panel, "time_txt");
                string shown = systemTime.Text;
                Assert.StartsWith("System Time: ", shown);
                // The system-time label must change within 3000 ms, which proves it keeps updating
                // rather than being set once.
                Assert.True(Ui.Pump(() => systemTime.Text != shown, 3000));
            }
        }

        [Fact]
        public void SyncSetsTheCameraToThePcTime()
        {
            using (CameraStandIn camera = new CameraStandIn())
            using (FormMain main = new FormMain())
            {
                CameraClock(camera, "?method=2&date=2020-01-02&time=03:04:05");
                PanelControl panel = OpenPanel(main, camera);
                List<string> messages;
                // The click shows a modal message box; this timer records its text and closes it
                // so the click can return.
                using (Ui.MessageBoxes boxes = new Ui.MessageBoxes())
                {
                    Ui.Click(panel, "sync_btn");
                    messages = boxes.Texts;
                }
                Assert.Equal(new[] { "Success." }, messages);
                Assert.Contains("[PASS]", Ui.Get<RichTextBox>(main, "rtb_manualStatus").Text);
                NameValueCollection clock = DUtil.ParseNameValue(CameraClock(camera));
                Assert.Equal("2", clock["method"]);
                // The camera clock must lie between 2 seconds ahead of and 5 seconds behind the PC
                // time at the moment of checking.
                Assert.InRange((DateTime.Now - DateTime.Parse(clock["date"] + " " + clock["time"])).TotalSeconds, -2, 5);
            }
        }
    
        [Fact]
        public void SyncFallsBackToMethodZeroAndReportsFail()
        {
            using (CameraStandIn camera = new CameraStandIn("--stuck-clock"))
            using (FormMain main = new FormMain())
            {
                PanelControl panel = OpenPanel(main, camera);
                using (Ui.MessageBoxes boxes = new Ui.MessageBoxes())
                {
                    Ui.Click(panel, "sync_btn");
                    Assert.Equal(new[] { "Fail." }, boxes.Texts);
                }
                Assert.Contains("method=0", Ui.Get<RichTextBox>(main, "rtb_manualLog").Text);
            }
        }
    
        [Fact]
        public void ComponentPoolSkipsAMissingControlAndReadsOnAsChecked()
        {
            UserControl owner = new UserControl();
            owner.Controls.Add(new CheckBox { Name = "checkBox_led" });
            owner.Controls.Add(new RadioButton { Name = "radio_ir" });
            ComponentPool pool = new ComponentPool(owner, new DDeviceInfo(), "3.1.6");
            pool.add("date", "comboBox_missing", "ComboBox");
            pool.add("led", "checkBox_led", "CheckBox", ComponentPool.CHK_ONOFF);
            pool.add("ir", "radio_ir", "RadioButton", ComponentPool.CHK_ONOFF);
            pool.setComponentValue(new NameValueCollection { { "date", "2026-12-14" }, { "led", "on" }, { "ir", "on" } });
            pool.buildAllComboBoxItems(new NameValueCollection { { "date", "1...3" } });
            pool.buildAllComboBoxItemsFromCommand();
            NameValueCollection request = pool.getComponentValue(new NameValueCollection());
            // A checked CheckBox and a checked RadioButton both read back as "on".
            Assert.Equal(new[] { "on", "on" }, new[] { request["led"], request["ir"] });
            pool.setComponentSupportStatus();
            Assert.False(owner.Controls["checkBox_led"].Enabled);
        }

        [Fact]
        public void EditRequestOkSendsTheEditedPairsAndCancelTheOriginal()
        {
            using (CameraStandIn camera = new CameraStandIn())
            using (FormMain main = new FormMain())
            {
                PanelControl panel = OpenPanel(main, camera);
                Button edit = Ui.Get<Button>(panel, "bt_Edit");
                string shown = null;
                // The dialog is modal, so the handler is registered before the click and runs from
                // the dialog's own message loop.
                Ui.WhenShown<FormEditRequest>(f =>
                {
                    TextBox box = Ui.Get<TextBox>(f, "textBox_request");
                    shown = box.Text;
                    box.Text = "method=2\r\ndate=2020-01-02\r\ntime=03:04:05";
                    Ui.Click(f, "bt_ok");
                });
                Ui.Call(edit, "OnClick", EventArgs.Empty);
                // The dialog first shows the current request: date, time and method=1, each line
                // ending in CRLF.
                Assert.Matches(@"^date=\d{4}-\d\d-\d\d\r\ntime=\d\d:\d\d:\d\d\r\nmethod=1\r\n$", shown);
                Assert.Contains("date=2020-01-02", CameraClock(camera));

                Ui.WhenShown<FormEditRequest>(f =>
                {
                    Ui.Get<TextBox>(f, "textBox_request").Text = "method=1";
                    Ui.Click(f, "bt_cancel");
                });
                Ui.Call(edit, "OnClick", EventArgs.Empty);
                Assert.Matches(@"GET /config/datetime\.cgi\?date=2020-01-02&time=03%3A04%3A\d\d&method=2 ", camera.Log);
                Assert.Contains("date=2020-01-02", CameraClock(camera));
            }
        }
    }
}

/*
 * Tests the Open Web button and the settings switches against a connected camera. The constructor
 * stores the same settings before each test. OpenWeb clicks the button and collects any message
 * box texts, and Options opens the settings dialog with its handler registered first. The browser
 * test swaps PATH so the launch finds the programs under stubs or nothing at all, and it restores
 * PATH in finally.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Rennonor.Utilities;
using Xunit;

namespace Rennonor.Tests
{
    public class OpenWebAndSettingsTests
    {
        public OpenWebAndSettingsTests()
        {
            ConnectTests.Settings(true, true, false);
        }

        private static List<string> OpenWeb(FormMain main)
        {
            // For the life of the using block, MessageBoxes records box texts in its Texts list.
            using (Ui.MessageBoxes boxes = new Ui.MessageBoxes())
            {
                Ui.Click(main, "bt_openweb");
                // Waits up to half a second for a box to appear; an empty list means no box was
                // shown.
                Ui.Pump(() => boxes.Texts.Count > 0, 500);
                return boxes.Texts;
            }
        }

        [Fact]
        public void OpenDeviceWebStartsTheBrowserOnlyWhenConnected()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            try
            {
                using (CameraStandIn camera = new CameraStandIn())
                using (FormMain main = new FormMain())
                {
                    main.Show();
                    // The stubs directory is placed first, so the browser launch finds a program
                    // there that requests the camera's root page.
                    Environment.SetEnvironmentVariable("PATH", CameraStandIn.Root + "/stubs:" + path);
                    // Before any connection exists, the button only shows a warning.
                    Assert.Equal(new[] { "Please connect to device first." }, OpenWeb(main));

                    Assert.Empty(ConnectTests.Connect(main, camera.Port));
                    Assert.Empty(OpenWeb(main));
                    // The 404 for GET / in the camera log shows that the launched program reached
                    // the device.
                    Assert.True(Ui.Pump(() => camera.Log.Contains("\"GET / HTTP/1.1\" 404")), camera.Log);

                    // With only system directories on PATH, the launch fails with this message.
                    Environment.SetEnvironmentVariable("PATH", "/usr/bin:/bin");
                    Assert.Equal(new[] { "Cannot find the specified file" }, OpenWeb(main));
                }
            }
            finally
            {
                // PATH applies to the whole process, so it is restored even if an assert fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        private static void Options(FormMain main, Action<FormSettings> action)
        {
            Ui.WhenShown(action);
            Ui.Get<ToolStripMenuItem>(main, "MainMenu_options").PerformClick();
        }

        [Fact]
        public void ChangingTheSessionSwitchDropsTheConnection()
        {
            using (CameraStandIn camera = new CameraStandIn())
            using (FormMain main = new FormMain())
            {
                Assert.Empty(ConnectTests.Connect(main, camera.Port));
                // A change left through bt_exit is discarded, so this does not affect the session.
                Options(main, f => { Ui.Get<CheckBox>(f, "checkBox_dcsauth").Checked = true; Ui.Click(f, "bt_exit"); });
                // Unchecking digest and saving keeps the device info and the docked panel.
                Options(main, f => { Ui.Get<CheckBox>(f, "checkBox_digest").Checked = false; Ui.Click(f, "bt_ok"); });
                Assert.NotNull(Ui.Get<DDeviceInfo>(main, "_deviceInfo"));
                Assert.NotNull(ConnectTests.DockedPanel(main));

                // Saving with dcsauth switched on clears the device info, the docked panel and the
                // model and version fields.
                Options(main, f => { Ui.Get<CheckBox>(f, "checkBox_dcsauth").Checked = true; Ui.Click(f, "bt_ok"); });
                Assert.Null(Ui.Get<DDeviceInfo>(main, "_deviceInfo"));
                Assert.Null(ConnectTests.DockedPanel(main));
                Assert.Equal("", Ui.Get<TextBox>(main, "textBox_model").Text);
                Assert.Equal("", Ui.Get<TextBox>(main, "textBox_version").Text);

                Options(main, f =>
                {
                    Ui.Get<CheckBox>(f, "checkBox_dcsauth").Checked = false;
                    Ui.Get<CheckBox>(f, "checkBox_basic").Checked = false;
                    Ui.Click(f, "bt_ok");
                });
                // With basic, digest and dcsauth all off, the connect fails with the account
                // password message.
                Assert.Equal(new[] { "Please check the account password!" }, ConnectTests.Connect(main, camera.Port));
            }
        }
    }
}

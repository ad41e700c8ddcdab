/*
 * End-to-end tests of the main form's connect path against the camera stub process. Each test
 * first writes the settings file with chosen authentication switches. It then types host, port and
 * account into FormMain through the Ui helpers and clicks Connect. Finally it checks the filled
 * text boxes, the panel docked in panel_dock, the saved settings and the stub's request log.
 * Message boxes are captured instead of shown, so failures come back as texts. The last test
 * builds a checker directly to check its request URL without any process.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using Rennonor.checker;
using Rennonor.panel;
using Rennonor.Utilities;
using Xunit;

namespace Rennonor.Tests
{
    public class ConnectTests
    {
        /// <summary>
        /// Deletes the settings file so LoadConfigFile falls back to defaults, then saves with only
        /// the three authentication switches changed. Every test here calls it before building
        /// FormMain.
        /// </summary>
        internal static void Settings(bool basic, bool digest, bool dcs)
        {
            File.Delete(DialogTests.ConfigPath);
            DNT dnt = new DNT();
            dnt.LoadConfigFile();
            dnt.HttpAuthBasic = basic;
            dnt.HttpAuthDigest = digest;
            dnt.HttpAuthDcs = dcs;
            dnt.SaveConfigFile();
        }

        /// <summary>
        /// Types host, port and account into the main form and clicks Connect; returns the texts of
        /// the message boxes shown meanwhile.
        /// </summary>
        internal static List<string> Connect(FormMain main, int port, string user = "admin", string password = "secret")
        {
            // A form that is already visible is not shown again, which matters when a test
            // connects several times.
            if (!main.Visible)
            {
                main.Show();
            }
            Ui.Get<TextBox>(main, "textBox_host").Text = "127.0.0.1";
            Ui.Get<TextBox>(main, "textBox_port").Text = port.ToString();
            Ui.Get<TextBox>(main, "textBox_username").Text = user;
            Ui.Get<TextBox>(main, "textBox_password").Text = password;
            // Message boxes raised during the click are captured in boxes rather than shown;
            // capturing ends with the using block.
            using (Ui.MessageBoxes boxes = new Ui.MessageBoxes())
            {
                Ui.Click(main, "bt_contact");
                // Pumps the messages queued by the click before the captured texts are read.
                Application.DoEvents();
                return boxes.Texts;
            }
        }

        internal static PanelControl DockedPanel(FormMain main)
        {
            Panel dock = Ui.Get<Panel>(main, "panel_dock");
            // Null unless panel_dock holds exactly one control, which is then taken as the docked
            // panel.
            return dock.Controls.Count == 1 ? (PanelControl)dock.Controls[0] : null;
        }

        [Fact]
        public void ConnectShowsTheCameraAndDocksTheTimePanel()
        {
            // Basic and Digest on and session authentication off, matching a stub started without
            // session mode.
            Settings(true, true, false);
            using (CameraStandIn camera = new CameraStandIn("--nipca 1.9.8"))
            using (FormMain main = new FormMain())
            {
                List<string> messages = Connect(main, camera.Port);
                Assert.Empty(messages);
                Assert.Equal("CAM-100 camera", Ui.Get<TextBox>(main, "textBox_name").Text);
                Assert.Equal("CAM-100", Ui.Get<TextBox>(main, "textBox_model").Text);
                Assert.Equal("A", Ui.Get<TextBox>(main, "textBox_hw_version").Text);
                Assert.Equal("1.00.01", Ui.Get<TextBox>(main, "textBox_version").Text);
                Assert.Equal("1.9.8", Ui.Get<TextBox>(main, "textBox_nipca").Text);
                DDeviceInfo deviceInfo = Ui.Get<DDeviceInfo>(main, "_deviceInfo");
                // The reported version 1.9.8 is expected as the integer 10908.
                Assert.Equal(10908, deviceInfo.NipcaVer);
                Assert.IsType<Rennonor.panel.pn_3_1.pn_3_1_6>(DockedPanel(main));
                // A fresh DNT reads the file back, showing that Connect saved the typed port and
                // password.
                DNT saved = new DNT();
                saved.LoadConfigFile();
                Assert.Equal(camera.Port.ToString(), saved.Port);
                Assert.Equal("secret", saved.Password);
            }
        }
    
        /// <summary>
        /// A dropped device means no device info, nothing docked and an empty name box.
        /// </summary>
        private static void AssertDisconnected(FormMain main)
        {
            Assert.Null(Ui.Get<DDeviceInfo>(main, "_deviceInfo"));
            Assert.Null(DockedPanel(main));
            Assert.Equal("", Ui.Get<TextBox>(main, "textBox_name").Text);
        }

        [Fact]
        public void ConnectReportsEachFailingBranch()
        {
            Settings(true, true, false);
            using (CameraStandIn camera = new CameraStandIn("--user admin:secret:Administrator --user guest:guest:Users"))
            using (FormMain main = new FormMain())
            {
                // A wrong password gives the message ending in '!' and leaves nothing connected.
                Assert.Equal(new[] { "Please check the account password!" }, Connect(main, camera.Port, "admin", "wrong"));
                AssertDisconnected(main);

                // A Users-group account connects with one warning, and the panel is still docked.
                List<string> messages = Connect(main, camera.Port, "guest", "guest");
                Assert.Single(messages);
                Assert.StartsWith("The device returned the user who belongs to the Users group", messages[0]);
                Assert.NotNull(DockedPanel(main));

                // A freshly freed port has no listener, so the connect fails and the panel docked
                // earlier is gone.
                Assert.Equal(new[] { "Connection to device failed!" }, Connect(main, CameraStandIn.FreePort()));
                Assert.Null(DockedPanel(main));
            }
        }

        [Fact]
        public void SessionAuthenticationLogsInAndSignsEveryRequest()
        {
            Settings(true, true, true);
            using (CameraStandIn camera = new CameraStandIn("--session-auth"))
            using (FormMain main = new FormMain())
            {
                Assert.Empty(Connect(main, camera.Port));
                Assert.Equal("CAM-100", Ui.Get<TextBox>(main, "textBox_model").Text);
                Assert.NotNull(DockedPanel(main));
                // The stub logs each request line, so this shows that a verify.cgi call carried a
                // hash.
                Assert.Contains("/users/verify.cgi?hash=", camera.Log);

                // In session mode the wrong-password text ends with a full stop rather than '!',
                // which tells this branch apart from the one above.
                Assert.Equal(new[] { "Please check the account password." }, Connect(main, camera.Port, "admin", "wrong"));
                AssertDisconnected(main);
            }
        }

        [Fact]
        public void SessionSwitchAndCameraMustAgree()
        {
            Settings(true, true, true);
            using (CameraStandIn camera = new CameraStandIn())
            using (FormMain main = new FormMain())
            {
                // Switch on but stub without session mode: one message pointing to the menu entry
                // and the Readme, and no connection.
                List<string> messages = Connect(main, camera.Port);
                Assert.Single(messages);
                Assert.Contains("(Options > HTTP Authentication)", messages[0]);
                Assert.Contains("Please refer to \"Readme\"", messages[0]);
                AssertDisconnected(main);
            }
            Settings(true, true, false);
            using (CameraStandIn camera = new CameraStandIn("--session-auth"))
            using (FormMain main = new FormMain())
            {
                // Switch off but stub in session mode: one message asking to enable it, and no
                // connection.
                List<string> messages = Connect(main, camera.Port);
                Assert.Single(messages);
                Assert.EndsWith("Please enable it in the main menu (Options > HTTP Authentication).", messages[0]);
                AssertDisconnected(main);
            }
        }

        [Fact]
        public void DigestConnectsToADigestCamera()
        {
            // Only Digest is enabled, so the connect has to succeed through the stub's digest
            // mode.
            Settings(false, true, false);
            using (CameraStandIn camera = new CameraStandIn("--digest"))
            using (FormMain main = new FormMain())
            {
                Assert.Empty(Connect(main, camera.Port));
                Assert.Equal("CAM-100", Ui.Get<TextBox>(main, "textBox_model").Text);
                Assert.NotNull(DockedPanel(main));
            }
        }

        [Fact]
        public void HttpsConnectsOnPort443AndKeepsAnotherHttpsPort()
        {
            Settings(true, true, false);
            using (CameraStandIn camera = new CameraStandIn("--tls", 443))
            using (FormMain main = new FormMain())
            {
                main.Show();
                ComboBox scheme = Ui.Get<ComboBox>(main, "switchHTTP");
                // Choosing the second scheme entry sets the port box to 443, and choosing the
                // first sets it back to 80.
                scheme.SelectedIndex = 1;
                Assert.Equal("443", Ui.Get<TextBox>(main, "textBox_port").Text);
                Assert.Empty(Connect(main, 443));
                Assert.Equal("CAM-100", Ui.Get<TextBox>(main, "textBox_model").Text);
                Assert.Contains("GET /users/verify.cgi", camera.Log);
                scheme.SelectedIndex = 0;
                Assert.Equal("80", Ui.Get<TextBox>(main, "textBox_port").Text);
            }
            // A TLS stub on 8446, reached without touching the scheme box, is expected to connect
            // as well.
            using (CameraStandIn camera = new CameraStandIn("--tls", 8446))
            using (FormMain main = new FormMain())
            {
                Assert.Empty(Connect(main, 8446));
                Assert.Equal("CAM-100", Ui.Get<TextBox>(main, "textBox_model").Text);
            }
        }

        [Fact]
        public void ChangingHostOrPortDropsTheDevice()
        {
            Settings(true, true, false);
            using (CameraStandIn camera = new CameraStandIn())
            using (FormMain main = new FormMain())
            {
                Assert.Empty(Connect(main, camera.Port));
                // Editing the port after a connect is enough to drop the device; no click is
                // needed. Editing the host below does the same.
                Ui.Get<TextBox>(main, "textBox_port").Text = "8081";
                AssertDisconnected(main);
                Assert.Empty(Connect(main, camera.Port));
                Ui.Get<TextBox>(main, "textBox_host").Text = "localhost";
                AssertDisconnected(main);
            }
        }
    
        [Fact]
        public void CheckerUrlLeavesOutPort80AndPutsTheSessionHashFirst()
        {
            // No stub process here; device info with the session switch and a DcsAuth is built
            // directly.
            DDeviceInfo deviceInfo = new DDeviceInfo
            {
                Host = "127.0.0.1", Port = "80", ModelName = "", ConfigFile = new DNT { HttpAuthDcs = true },
                DcsAuth = new DAuthentication("challenge", "cookie", "key", "secret"),
            };
            Checker_normal checker = new Checker_normal("3.1.6", 0, deviceInfo, null, null);
            checker.start(new NameValueCollection { { "date", "2026-12-14" }, { "time", "10:00:00" } });
            // The URL must leave out :80 and put hash (32 hex digits) and ts before the request
            // parameters. It must also percent-encode the colons of the time, so 10:00:00 becomes
            // 10%3A00%3A00.
            Assert.Matches(@"^http://127\.0\.0\.1/config/datetime\.cgi\?hash=[0-9a-f]{32}&ts=\d+&date=2026-12-14&time=10%3A00%3A00$", Ui.Get<string>(checker, "_url"));
        }
    }
}

/*
 * Drives the main window and its settings, readme and about dialogs through their controls, and
 * checks what each one shows and what gets written to the config file next to the test binary.
 * Tests that depend on saved state first delete that file, so the form starts from its built-in
 * defaults. A second FormMain or a fresh DNT then reloads the file to show that the values were
 * kept. A dialog is handled by registering a callback with Ui.WhenShown before the click that
 * opens it, so the callback can work the dialog's controls and close it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Rennonor.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// The config file the application reads and writes next to the running assembly; deleting
        /// it resets every saved field.
        /// </summary>
        public static readonly string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dnt.cfg");

        [Fact]
        public void StartShowsSavedFieldsAndClosingSavesThem()
        {
            // With no file present, the host, port and username asserted below are the values a
            // fresh form falls back to.
            File.Delete(ConfigPath);
            using (FormMain main = new FormMain())
            {
                Assert.Equal("192.168.0.100", Ui.Get<TextBox>(main, "textBox_host").Text);
                Assert.Equal("80", Ui.Get<TextBox>(main, "textBox_port").Text);
                Assert.Equal("admin", Ui.Get<TextBox>(main, "textBox_username").Text);
                // The form is shown before editing, because Close on a form that was never shown
                // does nothing, and the file check below relies on the close having run.
                main.Show();
                Ui.Get<TextBox>(main, "textBox_host").Text = "127.0.0.1";
                Ui.Get<TextBox>(main, "textBox_port").Text = "443";
                Ui.Get<TextBox>(main, "textBox_username").Text = "guest";
                // A password that holds '=' checks that the value survives the save and reload
                // intact and is not split at that character.
                Ui.Get<TextBox>(main, "textBox_password").Text = "p=w";
                main.Close();
            }
            // The saved file is line based with CRLF endings and holds Key=value pairs.
            Assert.Contains("Host=127.0.0.1\r\n", File.ReadAllText(ConfigPath));
            using (FormMain main = new FormMain())
            {
                Assert.Equal("127.0.0.1", Ui.Get<TextBox>(main, "textBox_host").Text);
                Assert.Equal("443", Ui.Get<TextBox>(main, "textBox_port").Text);
                // After the reload the scheme combo shows https, although only the port was edited
                // before saving.
                Assert.Equal("https", Ui.Get<ComboBox>(main, "switchHTTP").Text);
                Assert.Equal("guest", Ui.Get<TextBox>(main, "textBox_username").Text);
                Assert.Equal("p=w", Ui.Get<TextBox>(main, "textBox_password").Text);
            }
        }

        [Fact]
        public void SettingsOkSavesTheSwitchesAndExitLeaves()
        {
            File.Delete(ConfigPath);
            using (FormMain main = new FormMain())
            {
                main.Show();
                // The handler has to be registered before the menu click that opens the dialog.
                Ui.WhenShown<FormSettings>(f =>
                {
                    Ui.Get<CheckBox>(f, "checkBox_basic").Checked = false;
                    Ui.Get<CheckBox>(f, "checkBox_dcsauth").Checked = true;
                    // Once checkBox_dcsauth is checked, checkBox_digest is disabled in this pass.
                    Assert.False(Ui.Get<CheckBox>(f, "checkBox_digest").Enabled);
                    Ui.Click(f, "bt_ok");
                });
                Ui.Get<ToolStripMenuItem>(main, "MainMenu_options").PerformClick();
                // The second pass unchecks digest but leaves through bt_exit, so the reload below
                // must still find digest on.
                Ui.WhenShown<FormSettings>(f =>
                {
                    Ui.Get<CheckBox>(f, "checkBox_digest").Checked = false;
                    Ui.Click(f, "bt_exit");
                });
                Ui.Get<ToolStripMenuItem>(main, "MainMenu_options").PerformClick();
            }
            // A fresh DNT that reads the file confirms that only the pass ended with bt_ok was
            // saved.
            DNT dnt = new DNT();
            dnt.LoadConfigFile();
            Assert.False(dnt.HttpAuthBasic);
            Assert.True(dnt.HttpAuthDigest);
            Assert.True(dnt.HttpAuthDcs);
        }

        [Fact]
        public void ReadmeShowsTheShippedText()
        {
            string text = null;
            using (FormMain main = new FormMain())
            {
                main.Show();
                Ui.WhenShown<FormReadme>(f =>
                {
                    text = Ui.Get<TextBox>(f, "textBox_readme").Text;
                    f.Close();
                });
                Ui.Get<ToolStripMenuItem>(main, "readmeToolStripMenuItem").PerformClick();
            }
            // The readme dialog must show the source tree's Readme.txt exactly, character for
            // character.
            string shipped = File.ReadAllText(Path.Combine(CameraStandIn.Root, "src/Readme.txt"));
            Assert.Equal(shipped, text);
        }

        [Fact]
        public void AboutShowsNameAndVersion()
        {
            string product = null, version = null;
            using (FormMain main = new FormMain())
            {
                main.Show();
                Ui.WhenShown<FormAbout>(f =>
                {
                    product = Ui.Get<Label>(f, "label_product").Text;
                    version = Ui.Get<Label>(f, "label_version").Text;
                    Ui.Click(f, "bt_ok");
                });
                Ui.Get<ToolStripMenuItem>(main, "SubMenu_about").PerformClick();
            }
            Assert.Equal("Rennonor", product);
            Assert.Equal("Version 1.0.0", version);
        }
    }
}

/*
 * Edits three HTTP authentication flags held by a DNT instance: the constructor loads them into
 * the check boxes, OK writes them back and saves before closing, and Exit closes without saving.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Rennonor
{
    public partial class FormSettings : Form
    {

        DNT dnt;

        public FormSettings()
        {
            InitializeComponent();

            _loadSettings();
        }

        private void bt_exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            _saveSettings();

            Close();
        }

        private void _loadSettings()
        {
            dnt = new DNT();

            dnt.LoadConfigFile();

            checkBox_basic.Checked = dnt.HttpAuthBasic;
            checkBox_digest.Checked = dnt.HttpAuthDigest;
            // Setting this box fires its CheckedChanged handler whenever the value changes, so
            // Basic and Digest open already disabled when DCS is on.
            checkBox_dcsauth.Checked = dnt.HttpAuthDcs;
        }

        private void _saveSettings()
        {
            if (dnt == null)
            {
                return;
            }

            dnt.HttpAuthBasic = checkBox_basic.Checked;
            dnt.HttpAuthDigest = checkBox_digest.Checked;
            dnt.HttpAuthDcs = checkBox_dcsauth.Checked;

            dnt.SaveConfigFile();
        }

        private void checkBox_rennonor_CheckedChanged(object sender, EventArgs e)
        {
            // Disabled boxes keep their Checked state, so _saveSettings still stores their values.
            checkBox_basic.Enabled = !checkBox_dcsauth.Checked;
            checkBox_digest.Enabled = !checkBox_dcsauth.Checked;
        }

    }
}

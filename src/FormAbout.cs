/*
 * Dialog that replaces its placeholder label texts with the application's product name and version
 * once the designer controls exist; OK closes it.
 */
using System;
using System.Windows.Forms;

namespace Rennonor
{
    public partial class FormAbout : Form
    {
        public FormAbout()
        {
            InitializeComponent();

            label_product.Text = Application.ProductName;
            label_version.Text = "Version " + Application.ProductVersion;
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

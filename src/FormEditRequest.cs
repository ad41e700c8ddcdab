/*
 * Dialog for editing a request as name=value lines. Setting Request stores the collection and
 * writes one CRLF-ended line per key. OK parses the edited lines with DUtil.ParseNameValue into a
 * new collection, which Request then returns. Cancel keeps the collection last set.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Rennonor.Utilities;

namespace Rennonor
{
    /// <summary>
    /// Lets the user edit a request's parameters, one name=value per line, before it is sent.
    /// </summary>
    public partial class FormEditRequest : Form
    {
        private NameValueCollection _request;

        public FormEditRequest()
        {
            InitializeComponent();
        }

        public NameValueCollection Request
        {
            get { return _request; }
            set
            {
                _request = value;
                textBox_request.Clear();
                for (int i = 0; i < value.Count; i++)
                {
                    // The indexer joins several values under one key with commas, so they appear
                    // together on one line.
                    textBox_request.AppendText(value.Keys[i] + "=" + value[i] + "\r\n");
                }
            }
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            _request = DUtil.ParseNameValue(string.Join("\r\n", textBox_request.Lines));
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bt_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}

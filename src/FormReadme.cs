/*
 * Fills a read-only text box with the embedded Readme.txt resource, read in full through DResource
 * when the form is constructed.
 */
using System.IO;
using System.Windows.Forms;
using Rennonor.Utilities;

namespace Rennonor
{
    public partial class FormReadme : Form
    {
        public FormReadme()
        {
            InitializeComponent();

            using (StreamReader reader = new StreamReader(new DResource().getResourceStream("Rennonor.Readme.txt")))
            {
                textBox_readme.Text = reader.ReadToEnd();
            }
        }
    }
}

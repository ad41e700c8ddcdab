/*
 * Lists the cameras that answer a discovery broadcast and passes the chosen one on. Load starts a
 * DLandap with this form as its delegate. Each answer becomes a list row that carries its packet
 * in Tag. OK or double-click reports the first selected row to the delegate and closes the dialog,
 * and closing stops the DLandap.
 */
using System;
using System.Windows.Forms;
using Rennonor.Utilities;

namespace Rennonor
{
    /// <summary>
    /// Broadcasts the discovery request on opening and lists the cameras that answer. Picking one
    /// hands it to the delegate and closes the dialog.
    /// </summary>
    public partial class FormDiscovery : Form, ILandapDelegate
    {
        private IFormDiscoveryDelegate _formDiscoveryDelegate;
        private DLandap _landap;

        public FormDiscovery(IFormDiscoveryDelegate formDiscoveryDelegate)
        {
            InitializeComponent();
            _formDiscoveryDelegate = formDiscoveryDelegate;
        }

        private void FormDiscovery_Load(object sender, EventArgs e)
        {
            // Discovery starts on Load rather than in the constructor, so replies arrive only
            // after the window handle exists, which BeginInvoke needs.
            _landap = new DLandap(this);
            _landap.startDiscovery();
        }

        private void FormDiscovery_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_landap != null)
            {
                _landap.stop();
            }
            // Clearing the field means a repeated closing event calls stop no more than once.
            _landap = null;
        }

        /// <summary>
        /// Called on a socket thread, so the row is added on the UI thread.
        /// </summary>
        public void Landap_OnDiscovery(String remoteHost, DDiscoveryPacket data)
        {
            BeginInvoke(new MethodInvoker(delegate
            {
                ListViewItem item = new ListViewItem(new string[] {
                    data.cameraName, data.modelName, DUtil.BytesToIP(data.ip), data.webPort.ToString(), DUtil.BytesToMac(data.mac) });
                // _selectDevice reads this packet back to get the IP and port.
                item.Tag = data;
                listView_devices.Items.Add(item);
            }));
        }

        private void _selectDevice()
        {
            // With nothing selected, OK and double-click do nothing and the dialog stays open.
            if (listView_devices.SelectedItems.Count == 0)
            {
                return;
            }
            DDiscoveryPacket packet = (DDiscoveryPacket)listView_devices.SelectedItems[0].Tag;
            _formDiscoveryDelegate.FormDiscovery_OnSelected(DUtil.BytesToIP(packet.ip), packet.webPort.ToString(), packet);
            Close();
        }

        private void listView_devices_DoubleClick(object sender, EventArgs e)
        {
            _selectDevice();
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            _selectDevice();
        }
    }
}

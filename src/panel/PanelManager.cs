/*
 * Creates a panel for a section. A PanelPool built for the device's NipcaVer maps panelIndex to a
 * class name, which is resolved and constructed by reflection with the five PanelControl
 * constructor arguments, then docked to fill. Null comes back if no name or type is found.
 */
using System;
using Rennonor.controller;

namespace Rennonor.panel
{
    class PanelManager
    {

        public PanelManager()
        {
        }

        public static PanelControl getPanel(String panelIndex, string title, Rennonor.Utilities.DDeviceInfo deviceInfo,
            Rennonor.controller.LogTextBox logBox, Rennonor.controller.LogTextBox logBoxStatus)
        {
            PanelControl panel = null;

            PanelPool pool = new PanelPool(deviceInfo.NipcaVer);

            String classStr = pool.getPanelClassName(panelIndex);

            if (!String.IsNullOrEmpty(classStr)) {
                // load classname
                Type type = Type.GetType(classStr, false);
                if (type != null) {
                    Object[] args = {deviceInfo, logBox, logBoxStatus, title, panelIndex};
                    // The type needs a matching public constructor and must derive from
                    // PanelControl, or this throws.
                    panel = (PanelControl)Activator.CreateInstance(type, args);
                }
            }
            
            if (panel != null) {
                panel.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            return panel;
        }
    }
}

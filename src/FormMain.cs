/*
 * Loads the saved host, port and credentials into the text boxes, lets the user pick a device
 * through the discovery dialog, and connects when Connect is pressed. Connecting builds a
 * DDeviceInfo from the text boxes, runs a two-step DCS login if that option is enabled, then runs
 * checker 3.1.1 (basic device info) and checker 3.1.2 (user verification). Only after those
 * succeed does it dock the 3.1.6 date and time panel. A null _deviceInfo means "not connected",
 * and any edit to host or port wipes the connection through _ClearConnectedDeviceInfo. The
 * configuration is written back on a successful connect, on a discovery selection and on close.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using System.ServiceModel.Discovery;
using Newtonsoft.Json;
using System.Net;
using System.ComponentModel;

using Rennonor.controller;
using Rennonor.panel;
using Rennonor.nipca;
using Rennonor.checker;
using Rennonor.Utilities;

namespace Rennonor
{
    public partial class FormMain : Form, IFormDiscoveryDelegate
    {
        /// <summary>
        /// Loaded once in the constructor, then reloaded before every save and after the settings
        /// dialog closes, so the HttpAuthDcs flag read by bt_contact_Click follows the saved
        /// settings.
        /// </summary>
        private DNT              _configFile;
        /// <summary>
        /// At most one panel is docked in panel_dock at a time; null when nothing is docked.
        /// </summary>
        private PanelControl     _currentManualPanel;
        private LogTextBox       _logBoxManualLog;
        private LogTextBox       _logBoxManualStatus;
        private LogTextBox       _logBoxAutoLog_output;
        private LogTextBox       _logBoxAutoLog_details;
        /// <summary>
        /// Null whenever no device is connected; bt_openweb_Click and _UpdateDeviceInfo both rely
        /// on this.
        /// </summary>
        private DDeviceInfo      _deviceInfo;
        /// <summary>
        /// Set only by FormDiscovery_OnSelected and copied into every DDeviceInfo built from the
        /// form.
        /// </summary>
        private DDiscoveryPacket _discoveryPacket;
        
        public FormMain()
        {
            // The controls must exist before the configuration values are written into them.
            InitializeComponent();
            _configFile = new DNT();
            _configFile.LoadConfigFile();
            // Writing the host and port boxes fires their TextChanged handler when the value
            // changes, which runs _ClearConnectedDeviceInfo; nothing is connected yet, so this
            // only resets empty state.
            _LoadConfiguration();
            // Runs after loading so that a saved port of 443 is reflected as https in the protocol
            // combo.
            if (textBox_port.Text == "443") {
                switchHTTP.Text = "https";
            }
        }

        ~FormMain()
        {
            _configFile = null;
        }

        private void _LoadConfiguration()
        {
            textBox_host.Text     = _configFile.Host;
            textBox_port.Text     = _configFile.Port;
            textBox_username.Text = _configFile.UserName;
            textBox_password.Text = _configFile.Password;
        }

        private void _SaveConfiguration()
        {
            // Reloads first, so only these four fields overwrite the file and any other values
            // saved by the settings dialog are kept.
            _configFile.LoadConfigFile();
            _configFile.Host = textBox_host.Text;
            _configFile.Port = textBox_port.Text;
            _configFile.UserName = textBox_username.Text;
            _configFile.Password = textBox_password.Text;
            _configFile.SaveConfigFile();
        }
        
        /// <summary>
        /// Takes a snapshot of the current form fields as a fresh DDeviceInfo, before any device
        /// response has filled the info boxes.
        /// </summary>
        private DDeviceInfo _CreateDeviceInfo()
        {
            DDeviceInfo deviceInfo = new DDeviceInfo();
            _UpdateDeviceInfo(ref deviceInfo, false, false);
            /*DDeviceInfoに今の現在の情報を格納*/
            return deviceInfo;
        }

        /// <summary>
        /// A null target is ignored, so credential edits made while disconnected change nothing.
        /// Otherwise every field is copied again from the current controls, including the shared
        /// _configFile reference and the last discovery packet.
        /// </summary>
        private void _UpdateDeviceInfo(ref DDeviceInfo deviceInfo, bool loadSupportTable = true, bool showMessageBox = true)
        {
            if (deviceInfo == null) {
                return;
            }
            deviceInfo.Host          = textBox_host.Text;
            deviceInfo.Port          = textBox_port.Text;
            deviceInfo.UserName      = textBox_username.Text; 
            deviceInfo.Password      = textBox_password.Text;
            deviceInfo.NipcaVersion  = textBox_nipca.Text;
            deviceInfo.ConfigFile    = _configFile;
            deviceInfo.ModelName     = textBox_model.Text;
            deviceInfo.HwVersion     = textBox_hw_version.Text;
            deviceInfo.FwVersion     = textBox_version.Text;
            deviceInfo.DiscoveryPacket = _discoveryPacket;
        }
        
        /// <summary>
        /// Lets another caller refresh a DDeviceInfo it holds from the current form fields.
        /// </summary>
        public void UpdateDeviceInfo(ref DDeviceInfo deviceInfo)
        {
            _UpdateDeviceInfo(ref deviceInfo, true, false);
        }

        private void _RemoveOldPanel()
        {
            // removing() is called on the panel before it is taken out of panel_dock.
            if (_currentManualPanel != null) {
                _currentManualPanel.removing();
                panel_dock.Controls.Remove(_currentManualPanel);
            }
            _currentManualPanel = null;
            // The log boxes are cleared but kept, because the docked panel was given these same
            // instances.
            if (_logBoxManualLog != null) {
                _logBoxManualLog.clear();
            }
            if (_logBoxManualStatus != null) {
                _logBoxManualStatus.clear();
            }
        }

        private void _SetupNewPanel(PanelControl panelControl)
        {
            if (panelControl != null) {
                panel_dock.Controls.Add(panelControl);
            }
            _currentManualPanel = panelControl;
        }
        
        /// <summary>
        /// Resets the form to its unconnected state: it empties the info boxes, drops _deviceInfo,
        /// undocks the panel and clears the logs and the status text.
        /// </summary>
        private void _ClearConnectedDeviceInfo()
        {
            textBox_name.Text     = "";
            textBox_model.Text    = "";
            textBox_hw_version.Text    = "";
            textBox_version.Text  = "";
            textBox_nipca.Text    = "";
            
            _deviceInfo = null;
            
            _RemoveOldPanel();
            
            if (_logBoxManualLog != null) {
                _logBoxManualLog.clear();
            }
            if (_logBoxManualStatus != null) {
                _logBoxManualStatus.clear();
            }
            
            if (_logBoxAutoLog_output != null) {
                _logBoxAutoLog_output.clear();
            }
            if (_logBoxAutoLog_details != null) {
                _logBoxAutoLog_details.clear();
            }
            
            _showStatusMessage("");
            // Repaints the form at once, so the cleared fields show before any blocking connect
            // work that follows.
            Update();
        }

        private void _showStatusMessage(string msg)
        {
            StatusLabel_message.Text = msg;
        }

        private void Main_Load(object sender, EventArgs e)
        {
            
        }
        
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Same teardown as _RemoveOldPanel but without clearing the logs, followed by a save
            // of the current fields.
            if (_currentManualPanel != null) {
                _currentManualPanel.removing();
                panel_dock.Controls.Remove(_currentManualPanel);
            }
            _SaveConfiguration();
        }
        
        private void SubMenu_settings_Click(object sender, EventArgs e)
        {
            DNT curConf = new DNT();
            curConf.LoadConfigFile();
            FormSettings Gui_config = new FormSettings();
            Gui_config.ShowDialog();
            _configFile.LoadConfigFile();
            if (curConf.HttpAuthDcs != _configFile.HttpAuthDcs) {
                _ClearConnectedDeviceInfo();
            }
        }

        private void SubMenu_about_Click(object sender, EventArgs e)
        {
            FormAbout gui_about = new FormAbout();
            gui_about.ShowDialog();
        }
        
        private void bt_discovery_Click(object sender, EventArgs e)
        {
            // The form passes itself as the discovery delegate; a chosen device comes back through
            // FormDiscovery_OnSelected.
            FormDiscovery fd = new FormDiscovery(this);
            fd.ShowDialog();
        }

        private void bt_contact_Click(object sender, EventArgs e)
        {
            // Starts from a clean state, so a failure at any step below leaves no partial device
            // info behind.
            _ClearConnectedDeviceInfo();
            _deviceInfo = _CreateDeviceInfo();
            
            // ServicePointManager.SecurityProtocol is process-wide, so this applies to every later
            // request made by the tool.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            /*Authentication*/
            if (_configFile.HttpAuthDcs) {
                // DCS step one asks the device for a login challenge for the user name.
                String uri = $"http://{_deviceInfo.Host}:{_deviceInfo.Port}/common/authentication.cgi?act=request&username={_deviceInfo.UserName}";
                DHttpRequest httpReq = new DHttpRequest();
                int statusCode = httpReq.start(DHttpRequest.HTTP_GET, uri, null, _deviceInfo, true);
                // A 200 response is parsed into name/value pairs. An empty LoginResult means the
                // device lacks DCS support, and any value other than "OK" means a bad account;
                // both stop the request, show a message, clear the form and return.
                if (statusCode == 200) {
                    String response_text = httpReq.getResponse().Trim();
                    NameValueCollection nv = DUtil.ParseNameValue(response_text);

                    String loginResult = nv.Get("LoginResult");
                    if (String.IsNullOrEmpty(loginResult)) {
                        httpReq.stop();
                        MessageBox.Show("Please make sure the device has supported DCS authentication mechanism.", "Login request failed");
                        _ClearConnectedDeviceInfo();
                        return;
                    }
                    if (!String.Equals(loginResult, "OK")) {
                        httpReq.stop();
                        MessageBox.Show("Please check the account password.", "Login request failed");
                        _ClearConnectedDeviceInfo();
                        return;
                    }
                    String challenge = nv.Get("Challenge");
                    String cookie    = nv.Get("Cookie");
                    String publicKey = nv.Get("PublicKey");
                    // Challenge, Cookie and PublicKey, together with the typed password, build the
                    // DAuthentication that produces the login password and the cookie header for
                    // step two.
                    _deviceInfo.DcsAuth = new DAuthentication(challenge, cookie, publicKey, _deviceInfo.Password);
                }
                else if (statusCode == 404) {
                    httpReq.stop();
                    MessageBox.Show("The tool is set up using the DCS authentication mechanism.\nPlease make sure the device supports or select another authentication mechanism in the main menu (Options > HTTP Authentication).\n\nPlease refer to \"Readme\" for details (Help > Readme).", "Login request failed");
                    _ClearConnectedDeviceInfo();
                    return;
                }
                else {
                    httpReq.stop();
                    MessageBox.Show("Connection to device failed!", "Login request failed");
                    _ClearConnectedDeviceInfo();
                    return;
                }
                httpReq.stop();
                
                // 認証01
                uri = $"http://{_deviceInfo.Host}:{_deviceInfo.Port}/common/authentication.cgi?act=login&username={_deviceInfo.UserName}&loginpassword={_deviceInfo.DcsAuth.getLoginPassword()}";
                // Step two sends the derived login password with the cookie from step one; this
                // reply must say "success" rather than "OK".
                NameValueCollection hs = _deviceInfo.DcsAuth.getCookieHeader();
                statusCode = httpReq.start(DHttpRequest.HTTP_GET, uri, hs, _deviceInfo, true);
                if (statusCode == 200) {
                    // 認証02
                    String response_text = httpReq.getResponse().Trim();
                    NameValueCollection nv = DUtil.ParseNameValue(response_text);
                    String loginResult = nv.Get("LoginResult");
                    if (String.IsNullOrEmpty(loginResult)) {
                        httpReq.stop();
                        MessageBox.Show("Please make sure the device supports DCS authentication mechanism.", "Login failed");
                        _ClearConnectedDeviceInfo();
                        return;
                    }
                    if (!String.Equals(loginResult, "success")) {
                        httpReq.stop();
                        MessageBox.Show("Please check the account password.", "Login failed");
                        _ClearConnectedDeviceInfo();
                        return;
                    }
                }
                else if (statusCode == 404) {
                    httpReq.stop();
                    MessageBox.Show("The tool is set up using the DCS authentication mechanism.\nPlease make sure the device supports or select another authentication mechanism in the main menu (Options > HTTP Authentication).", "Login request failed");
                    _ClearConnectedDeviceInfo();
                    return;
                }
                else {
                    httpReq.stop();
                    MessageBox.Show("Connection to device failed!", "Login failed");
                    _ClearConnectedDeviceInfo();
                    return;
                }
                httpReq.stop();
            }
            
            // Checker 3.1.1 fetches the device's basic information; its name/value reply fills the
            // info boxes.
            Checker_normal checker_3_1_1 = new Checker_normal("3.1.1", 0, _deviceInfo, null, null);
                
            if (checker_3_1_1.start()) {
                NameValueCollection response_params = checker_3_1_1.responseParams;
                textBox_name.Text    = response_params.Get("name");
                textBox_model.Text   = response_params.Get("model");
                String hwversion = response_params.Get("hw_version");
                // A missing hw_version becomes an empty string instead of null.
                if (string.IsNullOrEmpty(hwversion)) {
                    hwversion = "";
                }
                textBox_hw_version.Text   = hwversion;
                // Firmware is shown as version and build joined by a dot, for example version
                // "1.00" and build "05" give "1.00.05".
                textBox_version.Text = response_params.Get("version") + "." + response_params.Get("build");
                textBox_nipca.Text   = response_params.Get("nipca");
                // Copies the values just shown into _deviceInfo, so later checks see the model,
                // versions and NIPCA string.
                _UpdateDeviceInfo(ref _deviceInfo);
                _deviceInfo.NipcaDeviceBasicInfo = new NameValueCollection(response_params);
            }
            else {
                // The info boxes are already empty from the clear at the start of the method, so
                // this path only reports and stops the checker.
                MessageBox.Show("Connection to device failed!");
                checker_3_1_1.stop();
                return;
            }
            
            checker_3_1_1.stop();

            // Checker 3.1.2 verifies the user; its status code and reply decide whether the
            // connect goes on.
            Checker_3_1_2 checker_3_1_2 = new Checker_3_1_2("3.1.2", 0, _deviceInfo, null, null);

            bool success = checker_3_1_2.start();
            if (!success) {
                if (checker_3_1_2.StatusCode == 401) { /*もしステータスコードが401だったら*/
                    MessageBox.Show("Please check the account password!", "Verify the user failed");
                    _ClearConnectedDeviceInfo();
                    checker_3_1_2.stop();
                    return;
                }
                else if (checker_3_1_2.StatusCode == 404) { /*もしステータスコードが404だったら*/
                    String confirmMsg = "The device returned a HTTP 404 NotFound when verifying the user.\n" +
                                        "Please make sure the device supports this CGI (/users/verify.cgi).";
                    // From NIPCA 1.9.7 on a missing verify CGI is treated as fatal and the connect
                    // is dropped; older firmware only warns and lets the connect go on.
                    if (_deviceInfo.NipcaVer >= nipca_manager.NIPCA_1_9_7) {/* 1.09.7以上ならdevice info をnull*/
                        MessageBox.Show(confirmMsg, "Verify the user failed");
                        _ClearConnectedDeviceInfo();
                        checker_3_1_2.stop();
                        return;
                    }
                    else {/*1.09.7より小さかったら　*/
                        MessageBox.Show(confirmMsg + "\n\nClick \"OK\" to continue.", "Verify the user failed");
                    }
               }
                else {
                    // Any failure other than 401 or 404 aborts the connect.
                    MessageBox.Show("Connection to device failed!", "Verify the user failed");
                    _ClearConnectedDeviceInfo();
                    checker_3_1_2.stop();
                    return;
                }
            }
            else {
                NameValueCollection response_params = checker_3_1_2.responseParams;
                String ResultCode = response_params.Get("ResultCode");
                // An "unauthorized" ResultCode on a successful request means the device expects
                // DCS authentication while it is turned off in the options.
                if (!String.IsNullOrEmpty(ResultCode) && String.Equals(ResultCode, "unauthorized")) {
                    MessageBox.Show("The device supports DCS authentication mechanism.\nPlease enable it in the main menu (Options > HTTP Authentication).", "Verify the user failed");
                    _ClearConnectedDeviceInfo();
                    checker_3_1_2.stop();
                    return;
                }
                
                String group = response_params.Get("group");/*remoteがgroupのパラメータを返してきているかどうか確認する*/
                // Only the groups "Administrator" and "Users" are accepted. A missing or other
                // value aborts on NIPCA 1.9.7 and later and only warns on older versions.
                if (string.IsNullOrEmpty(group) || (!String.Equals(group, "Administrator") && !String.Equals(group, "Users"))) {
                    String confirmMsg = "The device returned an incorrect parameter when verifying the user.\nPlease make sure the device return the right parameter (/users/verify.cgi).";
                    if (_deviceInfo.NipcaVer >= nipca_manager.NIPCA_1_9_7) {
                        MessageBox.Show(confirmMsg, "Verify the user failed");
                        _ClearConnectedDeviceInfo();
                        checker_3_1_2.stop();
                        return;
                    }
                    else {
                        MessageBox.Show(confirmMsg + "\n\nClick \"OK\" to continue.", "Verify the user failed");
                    }
                   
                }
                else if (String.Equals(group, "Users")) {
                    // The Users group goes on with a warning instead of aborting.
                    MessageBox.Show("The device returned the user who belongs to the Users group, so some CGI will not be available. Please log in using the administrator account." + "\n\nClick \"OK\" to continue.", "Verify the user completed");
                }
            }
            
            checker_3_1_2.stop();
            // The log boxes are first created here, so before the first successful connect they
            // are null; this is why every clear path checks for null.
            _logBoxManualLog    = new LogTextBox(rtb_manualLog);
            _logBoxManualLog.clear();
            _logBoxManualStatus = new LogTextBox(rtb_manualStatus);
            _logBoxManualStatus.clear();

            //nipca 3.1.6 Set Date and time?
            PanelControl panel_3_1_6 = PanelManager.getPanel("3.1.6", "Set System Date and Time", _deviceInfo, _logBoxManualLog, _logBoxManualStatus);
            // The 3.1.6 panel receives the device info and both log boxes, and becomes the single
            // docked panel.
            _SetupNewPanel(panel_3_1_6);
            
            // Settings are saved only after a successful connect, as well as on discovery and on
            // close.
            _SaveConfiguration();
        }

        public void FormDiscovery_OnSelected(String ip, String port,DDiscoveryPacket discoveryPacket)
        {
            // Setting host and port fires their TextChanged handler, which clears any current
            // connection.
            textBox_host.Text = ip;
            textBox_port.Text = port;
            _discoveryPacket = discoveryPacket;
            // model_txt is hidden in the layout, so the model name is stored but not shown.
            model_txt.Text = _discoveryPacket.modelName;
            _SaveConfiguration();
            _ClearConnectedDeviceInfo();
        }
        
        private void textBox_host_TextChanged(object sender, EventArgs e)
        {
            // Also wired to the port box, so any edit to host or port drops the connection and the
            // docked panel.
            _ClearConnectedDeviceInfo();
        }
        
        private void bt_openweb_Click(object sender, EventArgs e)
        {
            // Requires a completed connect; the address comes from the device info captured at
            // connect time, not from the current text boxes.
            if(_deviceInfo == null) { MessageBox.Show("Please connect to device first."); return; }
            string url = $"http://" + _deviceInfo.Host + ":" + _deviceInfo.Port;

            try
            {
                // Process.Start throws Win32Exception when the executable cannot be started, and
                // the message is shown to the user.
                Process.Start("IExplore.exe", url);
            }
            catch (Win32Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
            
        }
        private void MainMenu_options_Click(object sender, EventArgs e)
        {
            // Captures the saved settings before the dialog, so the authentication mode can be
            // compared after it closes.
            DNT curConf = new DNT();
            curConf.LoadConfigFile();
            FormSettings FS = new FormSettings();
            FS.ShowDialog();
            _configFile.LoadConfigFile();
            // Changing the HTTP authentication mode invalidates the current connection, because
            // the connect flow depends on it.
            if (curConf.HttpAuthDcs != _configFile.HttpAuthDcs) {
                _ClearConnectedDeviceInfo();
            }
        }
        private void readmeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormReadme FR = new FormReadme();
            FR.ShowDialog();
        }
        private void textBox_username_TextChanged(object sender, EventArgs e)
        {
            // Also wired to the password box; a credential edit updates the connected device info
            // in place without disconnecting.
            _UpdateDeviceInfo(ref _deviceInfo, true, false);
        }
        private void switchHTTP_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Index 0 (http) and any unexpected index give port 80, and index 1 (https) gives 443;
            // the port change then clears the connection through its TextChanged handler.
            switch (switchHTTP.SelectedIndex)
            {
                case 0:
                    textBox_port.Text = "80";
                    break;
                case 1:
                    textBox_port.Text = "443";
                    break;
                default:
                    textBox_port.Text = "80";
                    break;
            }
        }
    }
}

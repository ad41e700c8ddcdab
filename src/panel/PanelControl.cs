/*
 * Base user control for device panels, plus static helpers for filling form controls. The full
 * constructor loads the section's command list from the device info into cbb_cgi, and picking a
 * cgi fills cbb_method from that entry's comma-separated methods. On Load, a one-shot thread-pool
 * timer using timer_startup's interval marshals back to the UI thread. There it clears both logs,
 * disables the panel and runs the onPanelStartUp hook. Subclasses override the onPanel hooks and
 * EditRequestBeforeSend, while updating and removing drive the update and removal hooks from
 * outside. The static helpers build choices from "min...max" or comma-separated strings and gate
 * Enabled on a "True" Tag.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

using Rennonor.controller;
using Rennonor.panel;
using Rennonor.Utilities;

namespace Rennonor.panel {
    public class PanelControl : UserControl {
        protected DDeviceInfo _deviceInfo;
        protected LogTextBox _logBox;
        protected LogTextBox _logBoxStatus;
        /// <summary>
        /// Key for this panel's section; it is passed to ComponentPool and to getCommands to pick
        /// the command list.
        /// </summary>
        protected string _sectionIndex;
        protected NameValueCollection _relativeParams;
        protected NameValueCollection _respParams;
        protected NameValueCollection _oldParams;
        protected ComponentPool _componentPool;
        /// <summary>
        /// Each entry holds the cgi name at index 1 and a comma-separated method list at index 2.
        /// Entries are added to cbb_cgi in list order, so cbb_cgi.SelectedIndex indexes straight
        /// into this list.
        /// </summary>
        protected List<string[]> _cgis;
        /// <summary>
        /// Set by removing; updating checks it and skips the update hook once the panel is being
        /// removed.
        /// </summary>
        protected bool _removingPanel;

        private delegate void PanelUpdateDelegate();
        /// <summary>
        /// Created in PanelControl_Load; being a System.Timers timer it fires off the UI thread,
        /// which is why startup_tick goes through Invoke.
        /// </summary>
        private System.Timers.Timer timer;
        private delegate void TimerDelegate();

        private IContainer components;
        public Label lb_title;
        private System.Windows.Forms.Timer timer_startup;
        protected Button bt_send;
        protected ComboBox cbb_method;
        protected ComboBox cbb_cgi;
        protected Button bt_Edit;
        protected Button bt_reloadpage;
        private Label label1;

        /// <summary>
        /// Leaves device data, log box and section unset, so only the designer layout exists; _cgis
        /// stays null and cbb_cgi stays empty.
        /// </summary>
        public PanelControl() {
            InitializeComponent();
            _deviceInfo = null;
            _logBox = null;
            _sectionIndex = null;
            _removingPanel = false;
        }
        /// <summary>
        /// Runs InitializeComponent first through this(), then stores the arguments before anything
        /// reads them.
        /// </summary>
        public PanelControl(DDeviceInfo deviceInfo, LogTextBox logBox, LogTextBox logBoxStatus,
            String title, String sectionIndex)
            : this() {

            _deviceInfo = deviceInfo;
            _logBox = logBox;
            _logBoxStatus = logBoxStatus;
            _sectionIndex = sectionIndex;

            _componentPool = new ComponentPool(this, _deviceInfo, _sectionIndex);

            setTitle(title);

            // _cgis has to be set before cbb_cgi is filled, since the selection change handler
            // reads it. A null deviceInfo throws a NullReferenceException here if nothing earlier
            // did.
            _cgis = _deviceInfo.NipcaCommand.getCommands(_sectionIndex);

            if (_cgis.Count > 0) {
                // Method and cgi
                foreach (string[] c in _cgis) {
                    cbb_cgi.Items.Add(c[1]); //listbox only access cgi name
                }
                // Raises SelectedIndexChanged, so cbb_method is filled with the first cgi's
                // methods and its first method is selected. With an empty command list both combo
                // boxes stay empty.
                cbb_cgi.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Only drops the pool reference; no other cleanup happens at finalization.
        /// </summary>
        ~PanelControl() {
            _componentPool = null;
        }
        private void PanelControl_Load(
            System.Object sender, System.EventArgs e) {
            // This one-shot timer fires after the startup interval (100 ms unless set), on a
            // thread-pool thread. It delays reading values until the control is shown.
            this.timer = new System.Timers.Timer(timer_startup.Interval);
            this.timer.Elapsed += this.startup_tick;
            // AutoReset false makes the timer fire once.
            this.timer.AutoReset = false;
            this.timer.Enabled = true;
        }
        private void startup_tick(Object source, System.Timers.ElapsedEventArgs e) {
            // Invoke blocks the thread-pool thread until startupfunction has finished on the UI
            // thread.
            this.Invoke(new TimerDelegate(startupfunction));
        }
        /// <summary>
        /// Clears both logs, then disables the whole panel while the subclass reads values in
        /// onPanelStartUp, and re-enables it afterwards. It calls the parameterless hook, not the
        /// showlog overload.
        /// </summary>
        private void startupfunction() {
            _clearLogBox();
            _setPanelWorking(true);
            onPanelStartUp();
            _setPanelWorking(false);
        }

        /// <summary>
        /// Refresh repeats the startup read but, unlike startupfunction, does not disable the panel
        /// while it runs.
        /// </summary>
        protected virtual void bt_reloadpage_Click(object sender, EventArgs e) {
            _clearLogBox();
            onPanelStartUp();
        }
        private void cbb_cgi_SelectedIndexChanged(object sender, EventArgs e) {
            // Takes the method list of the chosen entry, e.g. "GET,POST" gives the items GET and
            // POST with GET selected. An empty method string still yields one empty item, so
            // selecting index 0 does not throw.
            string[] temp = _cgis[cbb_cgi.SelectedIndex][2].Split(','); //get method
            cbb_method.Items.Clear();
            foreach (string m in temp) {
                cbb_method.Items.Add(m);
            }
            cbb_method.SelectedIndex = 0;
        }

        /// <summary>
        /// Setting Enabled on the user control also disables every child control, so true blocks
        /// all input to the panel.
        /// </summary>
        protected void _setPanelWorking(bool working) {
            // set panel status
            this.Enabled = !working;
        }
        public void setTitle(string title) {
            lb_title.Text = title;
        }
        /// <summary>
        /// Only affects a later Load, since PanelControl_Load reads the interval when it creates
        /// the startup timer.
        /// </summary>
        public void setStartUpTimerInteval(int inteval) {
            timer_startup.Interval = inteval;
        }
        protected void _clearLogBox() {
            if (_logBox != null) {
                _logBox.clear();
            }
            if (_logBoxStatus != null) {
                _logBoxStatus.clear();
            }
        }
        /// <summary>
        /// Clears the references and sets the flag before calling onPanelRemoved. An override
        /// therefore sees _deviceInfo, _logBox and _sectionIndex as null, and any later updating
        /// call does nothing.
        /// </summary>
        public void removing() {
            _deviceInfo = null;
            _logBox = null;
            _sectionIndex = null;
            _removingPanel = true;

            onPanelRemoved();
        }
        /// <summary>
        /// May be called from another thread; Invoke runs onPanelUpdate on the UI thread and waits
        /// for it.
        /// </summary>
        public void updating() {
            if (_removingPanel) {
                // update will be canceled
                return;
            }
            this.Invoke(new PanelUpdateDelegate(onPanelUpdate));
        }

        /// <summary>
        /// With showlog true this writes to _logBox, which must not be null. startupfunction and
        /// the refresh button call the parameterless overload, not this one.
        /// </summary>
        protected virtual void onPanelStartUp(bool showlog) {
            if (showlog) {
                _logBox.addLineAndNewLine("Start to read current value of parameters...");
            }
        }
        /// <summary>
        /// Hook for subclasses to read current values; empty here.
        /// </summary>
        protected virtual void onPanelStartUp() {
        }
        protected virtual void onPanelRemoved() {
        }
        protected virtual void onPanelUpdate() {
        }

        /// <summary>
        /// Returns the request unchanged unless the sender is bt_Edit. For bt_Edit it shows
        /// FormEditRequest modally and uses the edited request only when the dialog ends with OK;
        /// cancelling keeps the original.
        /// </summary>
        protected virtual NameValueCollection EditRequestBeforeSend(Object sender, NameValueCollection request) {
            // bt_Edit_Clicked
            if (!Object.Equals(sender, bt_Edit)) {
                // edit handled in sub class
                return request;
            }
            
            using (FormEditRequest form = new FormEditRequest()) {
                form.Request = request;
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK) {
                    request = form.Request;
                }
            }
            
            return request;
        }
        #region Helper function for combobox or NumericUpDown
        // Build Combobox Range UI
        public static void buildComboboxRange(ComboBox cb,
          String Range, int defaultIndex) {
            // Sets DropDownList even when the range is empty, so the box never accepts typed text.
            // A range "0...3" gives items 0 to 3, "5...2" is swapped to 2 to 5, and a side that
            // fails to parse leaves the box empty. Each number is added one by one, so "0...65535"
            // creates 65536 items.
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            if (String.IsNullOrEmpty(Range)) {
                // clear combo box
                cb.Items.Clear();
                return;
            }
            cb.Items.Clear();
            int pos = Range.IndexOf("...");

            if (pos >= 0) {
                //type="range" name="mdns" range="0...65535" default="5353">
                String minStr = Range.Substring(0, pos);
                // Takes the text after the three dots: for "0...65535" pos is 1, so it reads from
                // index 4 with length 9 - 1 - 3 = 5, giving "65535".
                String maxStr = Range.Substring(pos + 3, Range.Length - pos - 3);
                int min = 0, max = 0;
                if (DUtil.StrToInt(minStr, out min) && DUtil.StrToInt(maxStr, out max)) {
                    // min...max
                    if (min > max) {
                        // swap
                        DUtil.Swap(ref min, ref max);
                    }
                    for (int i = min; i <= max; i++) {
                        cb.Items.Add(i.ToString());
                    }
                }
            } else {
                //enumeration values deliiter is ","
                //parent.cgi?action=get&name=RTPPAT_SetAC_SPEED_LEVEL&views=L0...L7
                foreach (string s in Range.Split(',')) {
                    cb.Items.Add(s);
                }
            }

            // A negative defaultIndex leaves nothing selected, while an index past the last item
            // makes SelectedIndex throw ArgumentOutOfRangeException. The same holds for each
            // builder below.
            if (defaultIndex >= 0 && cb.Items.Count > 0) {
                cb.SelectedIndex = defaultIndex;
            }
        }
        public static void buildComboboxRange(ComboBox cb, string Range) {
            buildComboboxRange(cb, Range, 0);
        }
        // build range
        public static void buildComboboxList(ComboBox cb, System.Collections.Specialized.NameValueCollection list, int defaultIndex) {
            cb.Items.Clear();
            for (int i = 0; i < list.Count; i++) {
                cb.Items.Add(list[i]);
            }

            if (defaultIndex >= 0 && cb.Items.Count > 0) {
                cb.SelectedIndex = defaultIndex;
            }
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public static void buildComboboxList(ComboBox cb, System.Collections.Specialized.NameValueCollection list) {
            buildComboboxList(cb, list, 0);
        }
        public static void buildComboboxList(ComboBox cb, String list, int defaultIndex) {
            // Null or empty clears the items and returns before DropDownStyle is set, so the style
            // is left as it was.
            if (String.IsNullOrEmpty(list)) {
                // clear combo box
                cb.Items.Clear();
                return;
            }
            // For "a,b,,c" the empty part becomes an empty item too.
            String[] array = list.Split(',');

            cb.Items.Clear();
            foreach (String s in array) {
                cb.Items.Add(s);
            }

            if (defaultIndex >= 0 && cb.Items.Count > 0) {
                cb.SelectedIndex = defaultIndex;
            }
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public static void buildComboboxList(ComboBox cb, String list) {
            buildComboboxList(cb, list, 0);
        }
        public static void buildComboboxList(ComboBox cb, String[] list, int defaultIndex) {
            cb.Items.Clear();
            // The items are cleared before this check, so a null array empties the box but leaves
            // DropDownStyle unchanged.
            if (list == null) {
                // clear combo box
                return;
            }
            foreach (String s in list) {
                cb.Items.Add(s);
            }

            if (defaultIndex >= 0 && cb.Items.Count > 0) {
                cb.SelectedIndex = defaultIndex;
            }
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public static void buildComboboxList(ComboBox cb, String[] list) {
            buildComboboxList(cb, list, 0);
        }
        /// <summary>
        /// BeginUpdate and EndUpdate hold off repainting while items are added. The range 1 to 3
        /// gives "1", "2", "3"; a start above the end gives an empty list.
        /// </summary>
        public static void buildComboboxNumList(ComboBox cb, int startValue, int endValue, int defaultIndex) {
            cb.BeginUpdate();
            cb.Items.Clear();

            for (int i = startValue; i <= endValue; i++) {
                cb.Items.Add(i.ToString());
            }
            cb.EndUpdate();

            if (defaultIndex >= 0 && cb.Items.Count > 0) {
                cb.SelectedIndex = defaultIndex;
            }
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public static void buildComboboxNumList(ComboBox cb, int startValue, int endValue) {
            buildComboboxNumList(cb, startValue, endValue, 0);
        }
        /// <summary>
        /// Index 0 is "no" and index 1 is "yes", so a false/true flag maps directly to
        /// defaultIndex.
        /// </summary>
        public static void buildComboboxYesNo(ComboBox cb, int defaultIndex) {
            cb.Items.Clear();
            cb.Items.Add("no");
            cb.Items.Add("yes");
            if (defaultIndex >= 0 && cb.Items.Count > 0) {
                cb.SelectedIndex = defaultIndex;
            }
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public static void buildComboboxYesNo(ComboBox cb) {
            buildComboboxYesNo(cb, 0);
        }
        /// <summary>
        /// Same layout as the yes/no builder: "off" at 0 and "on" at 1.
        /// </summary>
        public static void buildComboboxOnOff(ComboBox cb, int defaultIndex) {
            cb.Items.Clear();
            cb.Items.Add("off");
            cb.Items.Add("on");
            if (defaultIndex >= 0 && cb.Items.Count > 0) {
                cb.SelectedIndex = defaultIndex;
            }
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public static void buildComboboxOnOff(ComboBox cb) {
            buildComboboxOnOff(cb, 0);
        }
        /// <summary>
        /// A min that fails to parse gives Minimum 0, and a max that fails gives Maximum 100. On
        /// success Value starts at the minimum. Setting Minimum above the current Maximum makes
        /// NumericUpDown raise Maximum to match before Maximum is assigned.
        /// </summary>
        public static void buildNumUpDownRange(NumericUpDown numud, String smin,
            String smax, int increment) {
            int value = 0;
            int max = 0;

            if (DUtil.StrToInt(smin, out value)) {
                numud.Minimum = value;
            } else {
                numud.Minimum = 0;
            }
            if (DUtil.StrToInt(smax, out max)) {
                numud.Maximum = max;
            } else {
                numud.Maximum = 100;
            }
            numud.Increment = increment;
            numud.Value = value;
        }
        public static void buildNumUpDownRange(NumericUpDown numud, String smin,
            String smax) {
            buildNumUpDownRange(numud, smin, smax, 1);
        }
        /// <summary>
        /// Only a "min...max" string changes the control; null, empty or a string without "..."
        /// leaves it as it was. For "1...10" it sets Minimum 1, Maximum 10 and Value 1.
        /// </summary>
        public static void buildNumUpDownRange(NumericUpDown numud, String Range, int increment) {

            if (String.IsNullOrEmpty(Range)) {
                return;
            }
            int pos = Range.IndexOf("...");

            if (pos >= 0) {
                //type="range" name="mdns" range="0...65535" default="5353">
                String minStr = Range.Substring(0, pos);
                String maxStr = Range.Substring(pos + 3, Range.Length - pos - 3);
                buildNumUpDownRange(numud, minStr, maxStr, increment);
            }
        }
        public static void buildNumUpDownRange(NumericUpDown numud, String Range) {
            buildNumUpDownRange(numud, Range, 1);
        }
        #endregion
        #region Helper function for component
        /// <summary>
        /// set component status enabled/disabled, de;pend on component tag
        /// </summary>
        /// <param name="component"></param>
        /// <param name="enable"></param>
        public static void setComponent(Control component, bool enable) {
            // The Tag must be the string "True". Any other Tag, including null or the bool true,
            // keeps the control disabled whatever enable is.
            bool tagval = getComponentSupport(component);
            component.Enabled = tagval & enable;
        }
        /// <summary>
        /// Force set component enable/disable. This will ignore tag
        /// </summary>
        /// <param name="component"></param>
        /// <param name="enable"></param>
        public static void setComponentForce(Control component, bool enable) {
            // Also writes the "True" Tag, so later setComponent calls follow enable again.
            component.Enabled = enable;
            component.Tag = true.ToString();
        }
        /// <summary>
        /// Get component support tag
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool getComponentSupport(Control component) {
            return object.Equals(component.Tag, true.ToString());
        }
        /// <summary>
        /// find Control by name
        /// </summary>
        /// <param name="componentName"></param>
        /// <returns></returns>
        public Control getControlByName(String componentName) {
            // Find searches all descendants by Name and returns an empty array when nothing
            // matches; with several matches only the first is returned.
            Control[] result = this.Controls.Find(componentName, true/*Include descendants*/);
            if (result != null && result.Length > 0 && result[0] != null) {
                return result[0];
            }
            return null;
        }
        #endregion


        /// <summary>
        /// The components container owns timer_startup, so disposing it disposes that timer as
        /// well.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also wires the Load, cgi selection and Refresh click handlers that
        /// drive the startup and method list logic above.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lb_title = new System.Windows.Forms.Label();
            this.timer_startup = new System.Windows.Forms.Timer(this.components);
            this.cbb_method = new System.Windows.Forms.ComboBox();
            this.cbb_cgi = new System.Windows.Forms.ComboBox();
            this.bt_send = new System.Windows.Forms.Button();
            this.bt_Edit = new System.Windows.Forms.Button();
            this.bt_reloadpage = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.AutoSize = true;
            this.lb_title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lb_title.Location = new System.Drawing.Point(20, 5);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new System.Drawing.Size(36, 16);
            this.lb_title.TabIndex = 4;
            this.lb_title.Text = "Title";
            // 
            // cbb_method
            // 
            this.cbb_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_method.FormattingEnabled = true;
            this.cbb_method.Location = new System.Drawing.Point(23, 29);
            this.cbb_method.Name = "cbb_method";
            this.cbb_method.Size = new System.Drawing.Size(59, 20);
            this.cbb_method.TabIndex = 5;
            // 
            // cbb_cgi
            // 
            this.cbb_cgi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_cgi.FormattingEnabled = true;
            this.cbb_cgi.Location = new System.Drawing.Point(88, 29);
            this.cbb_cgi.Name = "cbb_cgi";
            this.cbb_cgi.Size = new System.Drawing.Size(193, 20);
            this.cbb_cgi.TabIndex = 6;
            this.cbb_cgi.SelectedIndexChanged += new System.EventHandler(this.cbb_cgi_SelectedIndexChanged);
            // 
            // bt_send
            // 
            this.bt_send.Location = new System.Drawing.Point(287, 27);
            this.bt_send.Name = "bt_send";
            this.bt_send.Size = new System.Drawing.Size(89, 23);
            this.bt_send.TabIndex = 7;
            this.bt_send.Text = "Send Request";
            this.bt_send.UseVisualStyleBackColor = true;
            // 
            // bt_Edit
            // 
            this.bt_Edit.Location = new System.Drawing.Point(382, 27);
            this.bt_Edit.Name = "bt_Edit";
            this.bt_Edit.Size = new System.Drawing.Size(75, 23);
            this.bt_Edit.TabIndex = 8;
            this.bt_Edit.Text = "Edit Request";
            this.bt_Edit.UseVisualStyleBackColor = true;
            // 
            // bt_reloadpage
            // 
            this.bt_reloadpage.Location = new System.Drawing.Point(463, 27);
            this.bt_reloadpage.Name = "bt_reloadpage";
            this.bt_reloadpage.Size = new System.Drawing.Size(52, 23);
            this.bt_reloadpage.TabIndex = 9;
            this.bt_reloadpage.Text = "Refresh";
            this.bt_reloadpage.UseVisualStyleBackColor = true;
            this.bt_reloadpage.Click += new System.EventHandler(this.bt_reloadpage_Click);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(23, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(492, 3);
            this.label1.TabIndex = 10;
            // 
            // PanelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(20, 20);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bt_reloadpage);
            this.Controls.Add(this.bt_Edit);
            this.Controls.Add(this.bt_send);
            this.Controls.Add(this.cbb_cgi);
            this.Controls.Add(this.cbb_method);
            this.Controls.Add(this.lb_title);
            this.Name = "PanelControl";
            this.Size = new System.Drawing.Size(551, 499);
            this.Load += new System.EventHandler(this.PanelControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Builds a panel that shows the host clock and pushes it to a device through section 3.1.5
 * requests. The constructor registers the date, time and method controls with _componentPool; each
 * request is then built from those controls and each response is written back to them. On startup
 * the panel reads the current settings once in read-only mode. The sync button sends method "2"
 * first and, if the reply text lacks the sent date and time, resends with method "0". A one-second
 * timer keeps the host time label current.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Rennonor.checker;
using Rennonor.controller;
using Rennonor.nipca;
using Rennonor.panel;
using Rennonor.Utilities;
using Newtonsoft.Json;

namespace Rennonor.panel.pn_3_1
{
    public class pn_3_1_6 : PanelControl
    {
        /// <summary>
        /// Owns timer1 and contextMenuStrip1, so disposing it also stops the timer.
        /// </summary>
        private IContainer components;
        private Label label_time;
        private Label label_date;
        private DateTimePicker dateTimePicker_date;
        private DateTimePicker dateTimePicker_time;
        private Button sync_btn;
        private Timer timer1;
        private Label time_txt;
        private TextBox text_method;
        private ContextMenuStrip contextMenuStrip1;

        /// <summary>
        /// Creates the controls only, with no device info and no component registrations.
        /// </summary>
        public pn_3_1_6()
        {
            this.InitializeComponent();
        }

        public pn_3_1_6(DDeviceInfo deviceInfo, LogTextBox logBox, LogTextBox logBoxStatus, string title, string sectionIndex) : base(deviceInfo, logBox, logBoxStatus, title, sectionIndex)
        {
            this.InitializeComponent();
            // 設定 Auto-setting 的內容
            this._componentPool.add("date", "dateTimePicker_date", "DateTimePicker");
            this._componentPool.add("time", "dateTimePicker_time", "DateTimePicker");
            this._componentPool.add("method", "text_method", "TextBox");
            // These registrations must come after InitializeComponent, because the registered
            // names refer to controls that method creates.
            this._componentPool.setComponentSupportStatus();
            this._componentPool.buildAllComboBoxItemsFromCommand();
        }

        protected override void onPanelStartUp()
        {
            //讀取 Time assignment、system time 狀態
            DateTime dateValue = DateTime.Now;
            // Shown once here; timer1_Tick then refreshes the label every second.
            this.time_txt.Text = "System Time: " + dateValue.ToString();
            CheckerPool pool = new CheckerPool(this._logBox);
            // This always reads section "3.1.5", whatever index the panel was opened with. On
            // success, Pool[0] is the single checker added here.
            pool.add(new Checker_3_1_5("3.1.5", 0, this._deviceInfo, this._logBox, this._logBoxStatus));
            if (pool.startReadOnly())
            {
                this._respParams = pool.Pool[0].responseParams;
                this._showResponseValue(this._respParams);
            }
        }

        private void _showResponseValue(NameValueCollection responseParams)
        {
            this._componentPool.setComponentValue(responseParams);

            // The start and stop values share these arrays. The date part before '/' is split on
            // '.', the time part after it on ':'.
            string[] tdate = { "1", "1", "0" }, ttime = { "0", "0" };
            string timeString = responseParams.Get("starttime");
            if (!string.IsNullOrEmpty(timeString))
            {
                string[] dtString = timeString.Split('/');
                tdate = dtString[0].Split('.');
                ttime = dtString[1].Split(':');
            }
            else
            {
                tdate[0] = "1";
                tdate[1] = "1";
                tdate[2] = "0";
                ttime[0] = "0";
                ttime[1] = "0";
            }

            // The stop time is parsed into the same arrays, replacing whatever the start time put
            // there.
            timeString = responseParams.Get("stoptime");
            if (!string.IsNullOrEmpty(timeString))
            {
                string[] dtString = timeString.Split('/');
                tdate = dtString[0].Split('.');
                ttime = dtString[1].Split(':');
            }
            else
            {
                tdate[0] = "1";
                tdate[1] = "1";
                tdate[2] = "0";
                ttime[0] = "0";
                ttime[1] = "0";
            }
            // Always passes METHOD_MANUAL regardless of the response, so the date and time pickers
            // are enabled wherever the section supports them.
            this._enableNTP(Checker_3_1_5.METHOD_MANUAL);
        }


        private void _enableNTP(int method)
        {
            // Both pickers are enabled only when the method equals METHOD_MANUAL.
            setComponent(dateTimePicker_date, (method == Checker_3_1_5.METHOD_MANUAL));
            setComponent(dateTimePicker_time, (method == Checker_3_1_5.METHOD_MANUAL));
        }

        // --------------------------
        // UI event handler
        // --------------------------
        private void bt_send_Click(object sender, EventArgs e)
        {
            // This handler serves both bt_send and bt_Edit, which are hidden. The request comes
            // from the registered controls, passes through EditRequestBeforeSend, and is sent with
            // the verb in cbb_method.
            NameValueCollection valueNV = this._componentPool.getComponentValue();

            valueNV = EditRequestBeforeSend(sender, valueNV);

            Checker_3_1_5 chk = new Checker_3_1_5(this._sectionIndex, 0, this._deviceInfo, this._logBox, this._logBoxStatus);
            if (chk.start(cbb_method.Text, valueNV))
            {
                chk.checkResponse();
                this._showResponseValue(chk.responseParams);
            }
            // stop runs whether or not start succeeded.
            chk.stop();
        }

        // --------------------------
        // UI event handler
        // --------------------------
        private void sync_btn_Click(object sender, EventArgs e)
        {
            // Writing "2" into the registered method box makes it part of the first request.
            text_method.Text = "2";
            string str = "";
            // The time is captured once, so the pickers and the later text check use the same
            // instant.
            DateTime stime = DateTime.Now;
            this.dateTimePicker_date.Value = stime;
            this.dateTimePicker_time.Value = stime;
            //-------------------
            // 先使用 manaul
            //-------------------
            NameValueCollection valueNV = this._componentPool.getComponentValue();
            valueNV = EditRequestBeforeSend(sender, valueNV);
            Checker_3_1_5 chk = new Checker_3_1_5(this._sectionIndex, 0, this._deviceInfo, this._logBox, this._logBoxStatus);
            if (chk.start(cbb_method.Text, valueNV))
            {
                chk.checkResponse();
                this._showResponseValue(chk.responseParams);
                // If start fails, str stays "", the check below fails, and the method "0" retry
                // runs.
                str = chk.responseText;

            }

            // Counts as success only if the response text contains the sent hour:minute, or the
            // one at the reply, and the year, month and day. The non-short-circuit & evaluates
            // every test.
            if ((str.Contains(stime.ToString("HH:mm")) | str.Contains(DateTime.Now.ToString("HH:mm"))) & str.Contains(stime.ToString("yyyy")) &
                str.Contains(stime.ToString("MM")) & str.Contains(stime.ToString("dd")))
            {
                MessageBox.Show("Success.");
            }
            else
            {
                // 沒有成功，再使用 NTP
                text_method.Text = "0";
                // The first checker is stopped before the second one is created.
                chk.stop();
                // The controls are read again so the retry carries method "0" with the same picker
                // values.
                valueNV = this._componentPool.getComponentValue();
                valueNV = EditRequestBeforeSend(sender, valueNV);
                chk = new Checker_3_1_5(this._sectionIndex, 0, this._deviceInfo, this._logBox, this._logBoxStatus);
                if (chk.start(cbb_method.Text, valueNV))
                {
                    chk.checkResponse();
                    this._showResponseValue(chk.responseParams);
                    str = chk.responseText;

                }

                // If the retry's start fails, str still holds the first reply, which already
                // failed this test, so "Fail." is shown.
                if ((str.Contains(stime.ToString("HH:mm")) | str.Contains(DateTime.Now.ToString("HH:mm"))) & str.Contains(stime.ToString("yyyy")) &
                str.Contains(stime.ToString("MM")) & str.Contains(stime.ToString("dd")))
                {
                    MessageBox.Show("Success.");
                }
                else
                {
                    MessageBox.Show("Fail.");

                }


            }

            // The first checker was stopped before the fallback, so this stops the last one.
            chk.stop();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            DateTime dateValue = DateTime.Now;
            // Timer1 is enabled at startup with a 1000 ms interval, so this runs every second.
            this.time_txt.Text = "System Time: " + dateValue.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Moves and hides the inherited send, edit, reload, verb and CGI controls. It also wires
        /// both bt_send and bt_Edit to bt_send_Click and starts text_method at "2".
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label_time = new System.Windows.Forms.Label();
            this.label_date = new System.Windows.Forms.Label();
            this.dateTimePicker_date = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker_time = new System.Windows.Forms.DateTimePicker();
            this.sync_btn = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.time_txt = new System.Windows.Forms.Label();
            this.text_method = new System.Windows.Forms.TextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.Location = new System.Drawing.Point(19, 30);
            // 
            // bt_send
            // 
            this.bt_send.Location = new System.Drawing.Point(287, 411);
            this.bt_send.Visible = false;
            this.bt_send.Click += new System.EventHandler(this.bt_send_Click);
            // 
            // cbb_method
            // 
            this.cbb_method.Location = new System.Drawing.Point(22, 414);
            this.cbb_method.Visible = false;
            // 
            // cbb_cgi
            // 
            this.cbb_cgi.Location = new System.Drawing.Point(88, 413);
            this.cbb_cgi.Visible = false;
            // 
            // bt_Edit
            // 
            this.bt_Edit.Location = new System.Drawing.Point(382, 411);
            this.bt_Edit.Visible = false;
            this.bt_Edit.Click += new System.EventHandler(this.bt_send_Click);
            // 
            // bt_reloadpage
            // 
            this.bt_reloadpage.Location = new System.Drawing.Point(463, 411);
            this.bt_reloadpage.Visible = false;
            // 
            // label_time
            // 
            this.label_time.AutoSize = true;
            this.label_time.Location = new System.Drawing.Point(255, 473);
            this.label_time.Name = "label_time";
            this.label_time.Size = new System.Drawing.Size(29, 12);
            this.label_time.TabIndex = 47;
            this.label_time.Text = "Time";
            this.label_time.Visible = false;
            // 
            // label_date
            // 
            this.label_date.AutoSize = true;
            this.label_date.Location = new System.Drawing.Point(83, 473);
            this.label_date.Name = "label_date";
            this.label_date.Size = new System.Drawing.Size(26, 12);
            this.label_date.TabIndex = 45;
            this.label_date.Text = "Date";
            this.label_date.Visible = false;
            // 
            // dateTimePicker_date
            // 
            this.dateTimePicker_date.CustomFormat = "yyyy-MM-dd";
            this.dateTimePicker_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_date.Location = new System.Drawing.Point(140, 125);
            this.dateTimePicker_date.Name = "dateTimePicker_date";
            this.dateTimePicker_date.ShowUpDown = true;
            this.dateTimePicker_date.Size = new System.Drawing.Size(121, 22);
            this.dateTimePicker_date.TabIndex = 73;
            // 
            // dateTimePicker_time
            // 
            this.dateTimePicker_time.CustomFormat = "HH:mm:ss";
            this.dateTimePicker_time.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_time.Location = new System.Drawing.Point(140, 153);
            this.dateTimePicker_time.Name = "dateTimePicker_time";
            this.dateTimePicker_time.ShowUpDown = true;
            this.dateTimePicker_time.Size = new System.Drawing.Size(121, 22);
            this.dateTimePicker_time.TabIndex = 74;
            // 
            // sync_btn
            // 
            this.sync_btn.Location = new System.Drawing.Point(128, 125);
            this.sync_btn.Name = "sync_btn";
            this.sync_btn.Size = new System.Drawing.Size(260, 64);
            this.sync_btn.TabIndex = 75;
            this.sync_btn.Text = "Sync system time to camera";
            this.sync_btn.UseVisualStyleBackColor = true;
            this.sync_btn.Click += new System.EventHandler(this.sync_btn_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // time_txt
            // 
            this.time_txt.AutoSize = true;
            this.time_txt.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.time_txt.Location = new System.Drawing.Point(125, 92);
            this.time_txt.Name = "time_txt";
            this.time_txt.Size = new System.Drawing.Size(93, 16);
            this.time_txt.TabIndex = 76;
            this.time_txt.Text = "System Time:";
            // 
            // text_method
            // 
            this.text_method.Location = new System.Drawing.Point(267, 129);
            this.text_method.Name = "text_method";
            this.text_method.Size = new System.Drawing.Size(100, 22);
            this.text_method.TabIndex = 78;
            this.text_method.Text = "2";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // pn_3_1_6
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.time_txt);
            this.Controls.Add(this.sync_btn);
            this.Controls.Add(this.dateTimePicker_time);
            this.Controls.Add(this.dateTimePicker_date);
            this.Controls.Add(this.label_time);
            this.Controls.Add(this.label_date);
            this.Controls.Add(this.text_method);
            this.Name = "pn_3_1_6";
            this.Size = new System.Drawing.Size(572, 546);
            this.Controls.SetChildIndex(this.text_method, 0);
            this.Controls.SetChildIndex(this.cbb_method, 0);
            this.Controls.SetChildIndex(this.cbb_cgi, 0);
            this.Controls.SetChildIndex(this.bt_send, 0);
            this.Controls.SetChildIndex(this.bt_Edit, 0);
            this.Controls.SetChildIndex(this.bt_reloadpage, 0);
            this.Controls.SetChildIndex(this.lb_title, 0);
            this.Controls.SetChildIndex(this.label_date, 0);
            this.Controls.SetChildIndex(this.label_time, 0);
            this.Controls.SetChildIndex(this.dateTimePicker_date, 0);
            this.Controls.SetChildIndex(this.dateTimePicker_time, 0);
            this.Controls.SetChildIndex(this.sync_btn, 0);
            this.Controls.SetChildIndex(this.time_txt, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

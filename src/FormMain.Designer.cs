namespace Rennonor
{
    partial class FormMain
    {
        /// <summary>
        /// 必要なデザイン変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.MainMenu_options = new System.Windows.Forms.ToolStripMenuItem();
            this.MainMenu_help = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_about = new System.Windows.Forms.ToolStripMenuItem();
            this.label_host = new System.Windows.Forms.Label();
            this.textBox_host = new System.Windows.Forms.TextBox();
            this.label_username = new System.Windows.Forms.Label();
            this.textBox_username = new System.Windows.Forms.TextBox();
            this.label_password = new System.Windows.Forms.Label();
            this.textBox_password = new System.Windows.Forms.TextBox();
            this.label_port = new System.Windows.Forms.Label();
            this.textBox_port = new System.Windows.Forms.TextBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel_message = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel_device = new System.Windows.Forms.Panel();
            this.bt_openweb = new System.Windows.Forms.Button();
            this.switchHTTP = new System.Windows.Forms.ComboBox();
            this.bt_discovery = new System.Windows.Forms.Button();
            this.bt_contact = new System.Windows.Forms.Button();
            this.textBox_nipca = new System.Windows.Forms.TextBox();
            this.label_nipca = new System.Windows.Forms.Label();
            this.panel_info = new System.Windows.Forms.Panel();
            this.textBox_hw_version = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_version = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_model = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer_manual3 = new System.Windows.Forms.SplitContainer();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rtb_manualStatus = new System.Windows.Forms.RichTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rtb_manualLog = new System.Windows.Forms.RichTextBox();
            this.panel_dock = new System.Windows.Forms.Panel();
            this.model_txt = new System.Windows.Forms.Label();
            this.readmeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panel_device.SuspendLayout();
            this.panel_info.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_manual3)).BeginInit();
            this.splitContainer_manual3.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MainMenu_options,
            this.MainMenu_help});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(541, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip";
            // 
            // MainMenu_options
            // 
            this.MainMenu_options.Name = "MainMenu_options";
            this.MainMenu_options.Size = new System.Drawing.Size(64, 20);
            this.MainMenu_options.Text = "Options";
            this.MainMenu_options.Click += new System.EventHandler(this.MainMenu_options_Click);
            // 
            // MainMenu_help
            // 
            this.MainMenu_help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readmeToolStripMenuItem,
            this.SubMenu_about});
            this.MainMenu_help.Name = "MainMenu_help";
            this.MainMenu_help.Size = new System.Drawing.Size(46, 20);
            this.MainMenu_help.Text = "Help";
            // 
            // SubMenu_about
            // 
            this.SubMenu_about.Name = "SubMenu_about";
            this.SubMenu_about.Size = new System.Drawing.Size(180, 22);
            this.SubMenu_about.Text = "About";
            this.SubMenu_about.Click += new System.EventHandler(this.SubMenu_about_Click);
            // 
            // label_host
            // 
            this.label_host.AutoSize = true;
            this.label_host.Location = new System.Drawing.Point(16, 18);
            this.label_host.Name = "label_host";
            this.label_host.Size = new System.Drawing.Size(26, 12);
            this.label_host.TabIndex = 0;
            this.label_host.Text = "Host";
            // 
            // textBox_host
            // 
            this.textBox_host.Location = new System.Drawing.Point(119, 14);
            this.textBox_host.Name = "textBox_host";
            this.textBox_host.Size = new System.Drawing.Size(129, 22);
            this.textBox_host.TabIndex = 1;
            this.textBox_host.Text = "192.168.0.100";
            this.textBox_host.TextChanged += new System.EventHandler(this.textBox_host_TextChanged);
            // 
            // label_username
            // 
            this.label_username.AutoSize = true;
            this.label_username.Location = new System.Drawing.Point(16, 52);
            this.label_username.Name = "label_username";
            this.label_username.Size = new System.Drawing.Size(56, 12);
            this.label_username.TabIndex = 2;
            this.label_username.Text = "User Name";
            // 
            // textBox_username
            // 
            this.textBox_username.Location = new System.Drawing.Point(78, 49);
            this.textBox_username.MaxLength = 128;
            this.textBox_username.Name = "textBox_username";
            this.textBox_username.Size = new System.Drawing.Size(114, 22);
            this.textBox_username.TabIndex = 3;
            this.textBox_username.Text = "admin";
            this.textBox_username.TextChanged += new System.EventHandler(this.textBox_username_TextChanged);
            // 
            // label_password
            // 
            this.label_password.AutoSize = true;
            this.label_password.Location = new System.Drawing.Point(200, 52);
            this.label_password.Name = "label_password";
            this.label_password.Size = new System.Drawing.Size(48, 12);
            this.label_password.TabIndex = 4;
            this.label_password.Text = "Password";
            // 
            // textBox_password
            // 
            this.textBox_password.Location = new System.Drawing.Point(264, 49);
            this.textBox_password.MaxLength = 128;
            this.textBox_password.Name = "textBox_password";
            this.textBox_password.PasswordChar = '*';
            this.textBox_password.Size = new System.Drawing.Size(76, 22);
            this.textBox_password.TabIndex = 4;
            this.textBox_password.TextChanged += new System.EventHandler(this.textBox_username_TextChanged);
            // 
            // label_port
            // 
            this.label_port.AutoSize = true;
            this.label_port.Location = new System.Drawing.Point(254, 20);
            this.label_port.Name = "label_port";
            this.label_port.Size = new System.Drawing.Size(24, 12);
            this.label_port.TabIndex = 6;
            this.label_port.Text = "Port";
            // 
            // textBox_port
            // 
            this.textBox_port.Location = new System.Drawing.Point(284, 14);
            this.textBox_port.MaxLength = 5;
            this.textBox_port.Name = "textBox_port";
            this.textBox_port.Size = new System.Drawing.Size(56, 22);
            this.textBox_port.TabIndex = 2;
            this.textBox_port.Text = "80";
            this.textBox_port.TextChanged += new System.EventHandler(this.textBox_host_TextChanged);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel,
            this.StatusLabel_message});
            this.statusStrip.Location = new System.Drawing.Point(0, 375);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(541, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // StatusLabel_message
            // 
            this.StatusLabel_message.Name = "StatusLabel_message";
            this.StatusLabel_message.Size = new System.Drawing.Size(0, 17);
            // 
            // panel_device
            // 
            this.panel_device.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel_device.Controls.Add(this.bt_openweb);
            this.panel_device.Controls.Add(this.switchHTTP);
            this.panel_device.Controls.Add(this.bt_discovery);
            this.panel_device.Controls.Add(this.textBox_port);
            this.panel_device.Controls.Add(this.bt_contact);
            this.panel_device.Controls.Add(this.textBox_password);
            this.panel_device.Controls.Add(this.textBox_username);
            this.panel_device.Controls.Add(this.label_username);
            this.panel_device.Controls.Add(this.textBox_nipca);
            this.panel_device.Controls.Add(this.label_nipca);
            this.panel_device.Controls.Add(this.label_port);
            this.panel_device.Controls.Add(this.label_password);
            this.panel_device.Controls.Add(this.label_host);
            this.panel_device.Controls.Add(this.textBox_host);
            this.panel_device.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_device.Location = new System.Drawing.Point(0, 24);
            this.panel_device.Name = "panel_device";
            this.panel_device.Size = new System.Drawing.Size(541, 83);
            this.panel_device.TabIndex = 5;
            // 
            // bt_openweb
            // 
            this.bt_openweb.Location = new System.Drawing.Point(449, 12);
            this.bt_openweb.Name = "bt_openweb";
            this.bt_openweb.Size = new System.Drawing.Size(69, 58);
            this.bt_openweb.TabIndex = 12;
            this.bt_openweb.Text = "Open Device Web";
            this.bt_openweb.UseVisualStyleBackColor = true;
            this.bt_openweb.Click += new System.EventHandler(this.bt_openweb_Click);
            // 
            // switchHTTP
            // 
            this.switchHTTP.BackColor = System.Drawing.SystemColors.Window;
            this.switchHTTP.FormattingEnabled = true;
            this.switchHTTP.Items.AddRange(new object[] {
            "http",
            "https"});
            this.switchHTTP.Location = new System.Drawing.Point(54, 16);
            this.switchHTTP.Name = "switchHTTP";
            this.switchHTTP.Size = new System.Drawing.Size(59, 20);
            this.switchHTTP.TabIndex = 9;
            this.switchHTTP.Tag = "";
            this.switchHTTP.Text = "http";
            this.switchHTTP.SelectedIndexChanged += new System.EventHandler(this.switchHTTP_SelectedIndexChanged);
            // 
            // bt_discovery
            // 
            this.bt_discovery.Location = new System.Drawing.Point(355, 12);
            this.bt_discovery.Name = "bt_discovery";
            this.bt_discovery.Size = new System.Drawing.Size(88, 23);
            this.bt_discovery.TabIndex = 7;
            this.bt_discovery.Text = "Discovery";
            this.bt_discovery.UseVisualStyleBackColor = true;
            this.bt_discovery.Click += new System.EventHandler(this.bt_discovery_Click);
            // 
            // bt_contact
            // 
            this.bt_contact.Location = new System.Drawing.Point(355, 47);
            this.bt_contact.Name = "bt_contact";
            this.bt_contact.Size = new System.Drawing.Size(88, 23);
            this.bt_contact.TabIndex = 8;
            this.bt_contact.Text = "Connect";
            this.bt_contact.UseVisualStyleBackColor = true;
            this.bt_contact.Click += new System.EventHandler(this.bt_contact_Click);
            // 
            // textBox_nipca
            // 
            this.textBox_nipca.Location = new System.Drawing.Point(956, 10);
            this.textBox_nipca.Name = "textBox_nipca";
            this.textBox_nipca.ReadOnly = true;
            this.textBox_nipca.Size = new System.Drawing.Size(105, 22);
            this.textBox_nipca.TabIndex = 5;
            this.textBox_nipca.Visible = false;
            // 
            // label_nipca
            // 
            this.label_nipca.AutoSize = true;
            this.label_nipca.Location = new System.Drawing.Point(911, 15);
            this.label_nipca.Name = "label_nipca";
            this.label_nipca.Size = new System.Drawing.Size(39, 12);
            this.label_nipca.TabIndex = 4;
            this.label_nipca.Text = "NIPCA";
            this.label_nipca.Visible = false;
            // 
            // panel_info
            // 
            this.panel_info.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel_info.Controls.Add(this.textBox_hw_version);
            this.panel_info.Controls.Add(this.label4);
            this.panel_info.Controls.Add(this.textBox_name);
            this.panel_info.Controls.Add(this.label3);
            this.panel_info.Controls.Add(this.textBox_version);
            this.panel_info.Controls.Add(this.label2);
            this.panel_info.Controls.Add(this.textBox_model);
            this.panel_info.Controls.Add(this.label1);
            this.panel_info.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_info.Location = new System.Drawing.Point(0, 107);
            this.panel_info.Name = "panel_info";
            this.panel_info.Size = new System.Drawing.Size(541, 38);
            this.panel_info.TabIndex = 6;
            // 
            // textBox_hw_version
            // 
            this.textBox_hw_version.Location = new System.Drawing.Point(355, 6);
            this.textBox_hw_version.Name = "textBox_hw_version";
            this.textBox_hw_version.ReadOnly = true;
            this.textBox_hw_version.Size = new System.Drawing.Size(44, 22);
            this.textBox_hw_version.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(322, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(27, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "Rev.";
            // 
            // textBox_name
            // 
            this.textBox_name.Location = new System.Drawing.Point(55, 6);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.ReadOnly = true;
            this.textBox_name.Size = new System.Drawing.Size(111, 22);
            this.textBox_name.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "Name";
            // 
            // textBox_version
            // 
            this.textBox_version.Location = new System.Drawing.Point(433, 6);
            this.textBox_version.Name = "textBox_version";
            this.textBox_version.ReadOnly = true;
            this.textBox_version.Size = new System.Drawing.Size(85, 22);
            this.textBox_version.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(405, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(22, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "FW";
            // 
            // textBox_model
            // 
            this.textBox_model.Location = new System.Drawing.Point(213, 6);
            this.textBox_model.Name = "textBox_model";
            this.textBox_model.ReadOnly = true;
            this.textBox_model.Size = new System.Drawing.Size(103, 22);
            this.textBox_model.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(172, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Model";
            // 
            // splitContainer_manual3
            // 
            this.splitContainer_manual3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer_manual3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer_manual3.Name = "splitContainer_manual3";
            this.splitContainer_manual3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer_manual3.Size = new System.Drawing.Size(37, 440);
            this.splitContainer_manual3.SplitterDistance = 333;
            this.splitContainer_manual3.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(37, 103);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            // 
            // rtb_manualStatus
            // 
            this.rtb_manualStatus.DetectUrls = false;
            this.rtb_manualStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_manualStatus.Location = new System.Drawing.Point(3, 18);
            this.rtb_manualStatus.Name = "rtb_manualStatus";
            this.rtb_manualStatus.Size = new System.Drawing.Size(31, 82);
            this.rtb_manualStatus.TabIndex = 3;
            this.rtb_manualStatus.Text = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(37, 333);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // rtb_manualLog
            // 
            this.rtb_manualLog.DetectUrls = false;
            this.rtb_manualLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_manualLog.Location = new System.Drawing.Point(3, 18);
            this.rtb_manualLog.Name = "rtb_manualLog";
            this.rtb_manualLog.Size = new System.Drawing.Size(31, 312);
            this.rtb_manualLog.TabIndex = 2;
            this.rtb_manualLog.Text = "";
            // 
            // panel_dock
            // 
            this.panel_dock.BackColor = System.Drawing.SystemColors.Control;
            this.panel_dock.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_dock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_dock.Location = new System.Drawing.Point(0, 145);
            this.panel_dock.Name = "panel_dock";
            this.panel_dock.Size = new System.Drawing.Size(541, 230);
            this.panel_dock.TabIndex = 0;
            // 
            // model_txt
            // 
            this.model_txt.AutoSize = true;
            this.model_txt.Location = new System.Drawing.Point(464, 9);
            this.model_txt.Name = "model_txt";
            this.model_txt.Size = new System.Drawing.Size(34, 12);
            this.model_txt.TabIndex = 13;
            this.model_txt.Text = "model";
            this.model_txt.Visible = false;
            // 
            // readmeToolStripMenuItem
            // 
            this.readmeToolStripMenuItem.Name = "readmeToolStripMenuItem";
            this.readmeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.readmeToolStripMenuItem.Text = "Readme";
            this.readmeToolStripMenuItem.Click += new System.EventHandler(this.readmeToolStripMenuItem_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(541, 397);
            this.Controls.Add(this.model_txt);
            this.Controls.Add(this.panel_dock);
            this.Controls.Add(this.panel_info);
            this.Controls.Add(this.panel_device);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FormMain";
            this.Text = "D-Link Time Sync Tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.Load += new System.EventHandler(this.Main_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel_device.ResumeLayout(false);
            this.panel_device.PerformLayout();
            this.panel_info.ResumeLayout(false);
            this.panel_info.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_manual3)).EndInit();
            this.splitContainer_manual3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.Label label_host;
        private System.Windows.Forms.TextBox textBox_port;
        private System.Windows.Forms.Label label_port;
        private System.Windows.Forms.TextBox textBox_password;
        private System.Windows.Forms.Label label_password;
        private System.Windows.Forms.TextBox textBox_username;
        private System.Windows.Forms.Label label_username;
        private System.Windows.Forms.TextBox textBox_host;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.Panel panel_device;
        private System.Windows.Forms.Panel panel_info;
        private System.Windows.Forms.Button bt_discovery;
        private System.Windows.Forms.Button bt_contact;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_model;
        private System.Windows.Forms.TextBox textBox_version;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripMenuItem MainMenu_options;
        private System.Windows.Forms.TextBox textBox_hw_version;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolStripMenuItem MainMenu_help;
        private System.Windows.Forms.ToolStripMenuItem SubMenu_about;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel_message;
        private System.Windows.Forms.ComboBox switchHTTP;
        private System.Windows.Forms.TextBox textBox_nipca;
        private System.Windows.Forms.Label label_nipca;
        private System.Windows.Forms.SplitContainer splitContainer_manual3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RichTextBox rtb_manualStatus;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RichTextBox rtb_manualLog;
        private System.Windows.Forms.Panel panel_dock;
        private System.Windows.Forms.Button bt_openweb;
        private System.Windows.Forms.ToolStripMenuItem readmeToolStripMenuItem;
        private System.Windows.Forms.Label model_txt;
    }
}

namespace Rennonor {
    partial class FormDiscovery {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.listView_devices = new System.Windows.Forms.ListView();
            this.columnHeader_name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_model = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_ip = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_port = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_mac = new System.Windows.Forms.ColumnHeader();
            this.bt_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView_devices
            // 
            this.listView_devices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_name,
            this.columnHeader_model,
            this.columnHeader_ip,
            this.columnHeader_port,
            this.columnHeader_mac});
            this.listView_devices.FullRowSelect = true;
            this.listView_devices.HideSelection = false;
            this.listView_devices.Location = new System.Drawing.Point(12, 12);
            this.listView_devices.MultiSelect = false;
            this.listView_devices.Name = "listView_devices";
            this.listView_devices.Size = new System.Drawing.Size(460, 200);
            this.listView_devices.TabIndex = 0;
            this.listView_devices.UseCompatibleStateImageBehavior = false;
            this.listView_devices.View = System.Windows.Forms.View.Details;
            this.listView_devices.DoubleClick += new System.EventHandler(this.listView_devices_DoubleClick);
            // 
            // columnHeader_name
            // 
            this.columnHeader_name.Text = "Name";
            this.columnHeader_name.Width = 100;
            // 
            // columnHeader_model
            // 
            this.columnHeader_model.Text = "Model";
            this.columnHeader_model.Width = 80;
            // 
            // columnHeader_ip
            // 
            this.columnHeader_ip.Text = "IP";
            this.columnHeader_ip.Width = 100;
            // 
            // columnHeader_port
            // 
            this.columnHeader_port.Text = "Port";
            this.columnHeader_port.Width = 50;
            // 
            // columnHeader_mac
            // 
            this.columnHeader_mac.Text = "MAC";
            this.columnHeader_mac.Width = 120;
            // 
            // bt_ok
            // 
            this.bt_ok.Location = new System.Drawing.Point(397, 222);
            this.bt_ok.Name = "bt_ok";
            this.bt_ok.Size = new System.Drawing.Size(75, 23);
            this.bt_ok.TabIndex = 1;
            this.bt_ok.Text = "OK";
            this.bt_ok.UseVisualStyleBackColor = true;
            this.bt_ok.Click += new System.EventHandler(this.bt_ok_Click);
            // 
            // FormDiscovery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 257);
            this.Controls.Add(this.bt_ok);
            this.Controls.Add(this.listView_devices);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDiscovery";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Discovery";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDiscovery_FormClosing);
            this.Load += new System.EventHandler(this.FormDiscovery_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView listView_devices;
        private System.Windows.Forms.ColumnHeader columnHeader_name;
        private System.Windows.Forms.ColumnHeader columnHeader_model;
        private System.Windows.Forms.ColumnHeader columnHeader_ip;
        private System.Windows.Forms.ColumnHeader columnHeader_port;
        private System.Windows.Forms.ColumnHeader columnHeader_mac;
        private System.Windows.Forms.Button bt_ok;
    }
}

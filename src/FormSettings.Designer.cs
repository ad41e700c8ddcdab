namespace Rennonor {
    partial class FormSettings {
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox_dcsauth = new System.Windows.Forms.CheckBox();
            this.checkBox_digest = new System.Windows.Forms.CheckBox();
            this.checkBox_basic = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bt_ok = new System.Windows.Forms.Button();
            this.bt_exit = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox_dcsauth);
            this.groupBox1.Controls.Add(this.checkBox_digest);
            this.groupBox1.Controls.Add(this.checkBox_basic);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(465, 84);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "HTTP settings";
            // 
            // checkBox_dcsauth
            // 
            this.checkBox_dcsauth.AutoSize = true;
            this.checkBox_dcsauth.Location = new System.Drawing.Point(220, 40);
            this.checkBox_dcsauth.Name = "checkBox_dcsauth";
            this.checkBox_dcsauth.Size = new System.Drawing.Size(117, 16);
            this.checkBox_dcsauth.TabIndex = 3;
            this.checkBox_dcsauth.Text = "DCS Authentication";
            this.checkBox_dcsauth.UseVisualStyleBackColor = true;
            this.checkBox_dcsauth.CheckedChanged += new System.EventHandler(this.checkBox_rennonor_CheckedChanged);
            // 
            // checkBox_digest
            // 
            this.checkBox_digest.AutoSize = true;
            this.checkBox_digest.Location = new System.Drawing.Point(161, 40);
            this.checkBox_digest.Name = "checkBox_digest";
            this.checkBox_digest.Size = new System.Drawing.Size(53, 16);
            this.checkBox_digest.TabIndex = 2;
            this.checkBox_digest.Text = "Digest";
            this.checkBox_digest.UseVisualStyleBackColor = true;
            // 
            // checkBox_basic
            // 
            this.checkBox_basic.AutoSize = true;
            this.checkBox_basic.Location = new System.Drawing.Point(106, 40);
            this.checkBox_basic.Name = "checkBox_basic";
            this.checkBox_basic.Size = new System.Drawing.Size(49, 16);
            this.checkBox_basic.TabIndex = 1;
            this.checkBox_basic.Text = "Basic";
            this.checkBox_basic.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Authentication:";
            // 
            // bt_ok
            // 
            this.bt_ok.Location = new System.Drawing.Point(321, 124);
            this.bt_ok.Name = "bt_ok";
            this.bt_ok.Size = new System.Drawing.Size(75, 23);
            this.bt_ok.TabIndex = 1;
            this.bt_ok.Text = "OK";
            this.bt_ok.UseVisualStyleBackColor = true;
            this.bt_ok.Click += new System.EventHandler(this.bt_ok_Click);
            // 
            // bt_exit
            // 
            this.bt_exit.Location = new System.Drawing.Point(402, 124);
            this.bt_exit.Name = "bt_exit";
            this.bt_exit.Size = new System.Drawing.Size(75, 23);
            this.bt_exit.TabIndex = 2;
            this.bt_exit.Text = "Exit";
            this.bt_exit.UseVisualStyleBackColor = true;
            this.bt_exit.Click += new System.EventHandler(this.bt_exit_Click);
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 159);
            this.Controls.Add(this.bt_exit);
            this.Controls.Add(this.bt_ok);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "HTTP Authentication";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBox_digest;
        private System.Windows.Forms.CheckBox checkBox_basic;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bt_ok;
        private System.Windows.Forms.Button bt_exit;
        private System.Windows.Forms.CheckBox checkBox_dcsauth;

        #endregion
    }
}

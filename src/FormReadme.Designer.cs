namespace Rennonor {
    partial class FormReadme {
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
            this.textBox_readme = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox_readme
            // 
            this.textBox_readme.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_readme.Location = new System.Drawing.Point(0, 0);
            this.textBox_readme.Multiline = true;
            this.textBox_readme.Name = "textBox_readme";
            this.textBox_readme.ReadOnly = true;
            this.textBox_readme.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_readme.Size = new System.Drawing.Size(484, 361);
            this.textBox_readme.TabIndex = 0;
            // 
            // FormReadme
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.textBox_readme);
            this.Name = "FormReadme";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Readme";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBox_readme;
    }
}

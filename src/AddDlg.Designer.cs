namespace HKeyUI
{
    partial class AddDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lbPath = new System.Windows.Forms.Label();
            this.cbPath = new System.Windows.Forms.ComboBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lbDescription = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.lbHotkey = new System.Windows.Forms.Label();
            this.cbVKey = new System.Windows.Forms.ComboBox();
            this.lbPlus = new System.Windows.Forms.Label();
            this.cbFKey = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbPath
            // 
            this.lbPath.Location = new System.Drawing.Point(12, 15);
            this.lbPath.Name = "lbPath";
            this.lbPath.Size = new System.Drawing.Size(110, 20);
            this.lbPath.TabIndex = 0;
            // 
            // cbPath
            // 
            this.cbPath.Location = new System.Drawing.Point(125, 12);
            this.cbPath.Name = "cbPath";
            this.cbPath.Size = new System.Drawing.Size(200, 21);
            this.cbPath.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(333, 11);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lbDescription
            // 
            this.lbDescription.Location = new System.Drawing.Point(12, 48);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(110, 20);
            this.lbDescription.TabIndex = 3;
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(125, 45);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(283, 20);
            this.tbDescription.TabIndex = 4;
            // 
            // lbHotkey
            // 
            this.lbHotkey.Location = new System.Drawing.Point(12, 81);
            this.lbHotkey.Name = "lbHotkey";
            this.lbHotkey.Size = new System.Drawing.Size(110, 20);
            this.lbHotkey.TabIndex = 5;
            // 
            // cbVKey
            // 
            this.cbVKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVKey.Items.AddRange(new object[] { "CTRL", "ALT", "SHIFT" });
            this.cbVKey.Location = new System.Drawing.Point(125, 78);
            this.cbVKey.Name = "cbVKey";
            this.cbVKey.Size = new System.Drawing.Size(80, 21);
            this.cbVKey.TabIndex = 6;
            // 
            // lbPlus
            // 
            this.lbPlus.Location = new System.Drawing.Point(210, 81);
            this.lbPlus.Name = "lbPlus";
            this.lbPlus.Size = new System.Drawing.Size(15, 20);
            this.lbPlus.TabIndex = 7;
            this.lbPlus.Text = "+";
            // 
            // cbFKey
            // 
            this.cbFKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFKey.Items.AddRange(new object[] { "F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12" });
            this.cbFKey.Location = new System.Drawing.Point(228, 78);
            this.cbFKey.Name = "cbFKey";
            this.cbFKey.Size = new System.Drawing.Size(80, 21);
            this.cbFKey.TabIndex = 8;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(252, 125);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(333, 125);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // AddDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(420, 160);
            this.Controls.Add(this.lbPath);
            this.Controls.Add(this.cbPath);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lbDescription);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.lbHotkey);
            this.Controls.Add(this.cbVKey);
            this.Controls.Add(this.lbPlus);
            this.Controls.Add(this.cbFKey);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.Label lbPath;
        public System.Windows.Forms.ComboBox cbPath;
        public System.Windows.Forms.Button btnBrowse;
        public System.Windows.Forms.Label lbDescription;
        public System.Windows.Forms.TextBox tbDescription;
        public System.Windows.Forms.Label lbHotkey;
        public System.Windows.Forms.ComboBox cbVKey;
        public System.Windows.Forms.Label lbPlus;
        public System.Windows.Forms.ComboBox cbFKey;
        public System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.Button btnCancel;
    }
}

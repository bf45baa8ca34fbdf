namespace HKeyUI
{
    partial class CbEntry
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbFD = new System.Windows.Forms.Label();
            this.lbHotkey = new System.Windows.Forms.Label();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.pbAdd = new System.Windows.Forms.PictureBox();
            this.lbFkey = new System.Windows.Forms.Label();
            this.lbVkey = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lbFD
            // 
            this.lbFD.AutoEllipsis = true;
            this.lbFD.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lbFD.Location = new System.Drawing.Point(60, 5);
            this.lbFD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbFD.Name = "lbFD";
            this.lbFD.Size = new System.Drawing.Size(274, 21);
            this.lbFD.TabIndex = 1;
            this.lbFD.Text = "Hotkey Utility";
            this.lbFD.Click += new System.EventHandler(this.lbFD_Click);
            // 
            // lbHotkey
            // 
            this.lbHotkey.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbHotkey.Location = new System.Drawing.Point(60, 26);
            this.lbHotkey.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbHotkey.Name = "lbHotkey";
            this.lbHotkey.Size = new System.Drawing.Size(85, 32);
            this.lbHotkey.TabIndex = 2;
            this.lbHotkey.Text = "Hot key :";
            this.lbHotkey.Click += new System.EventHandler(this.lbHotkey_Click);
            // 
            // btnModify
            // 
            this.btnModify.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnModify.Location = new System.Drawing.Point(338, 4);
            this.btnModify.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(110, 24);
            this.btnModify.TabIndex = 6;
            this.btnModify.Text = "Modify";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Visible = false;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDelete.Location = new System.Drawing.Point(338, 29);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(110, 24);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Visible = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // pbAdd
            // 
            this.pbAdd.Image = global::HKeyUI.Properties.Resources.add;
            this.pbAdd.Location = new System.Drawing.Point(213, 32);
            this.pbAdd.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.pbAdd.Name = "pbAdd";
            this.pbAdd.Size = new System.Drawing.Size(10, 13);
            this.pbAdd.TabIndex = 8;
            this.pbAdd.TabStop = false;
            this.pbAdd.Click += new System.EventHandler(this.pbAdd_Click);
            // 
            // lbFkey
            // 
            this.lbFkey.BackColor = System.Drawing.Color.Transparent;
            this.lbFkey.Image = global::HKeyUI.Properties.Resources.Hotkey_bg;
            this.lbFkey.Location = new System.Drawing.Point(229, 29);
            this.lbFkey.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbFkey.Name = "lbFkey";
            this.lbFkey.Size = new System.Drawing.Size(52, 15);
            this.lbFkey.TabIndex = 4;
            this.lbFkey.Text = "F12";
            this.lbFkey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbFkey.Click += new System.EventHandler(this.lbFkey_Click);
            // 
            // lbVkey
            // 
            this.lbVkey.BackColor = System.Drawing.Color.Transparent;
            this.lbVkey.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbVkey.Image = global::HKeyUI.Properties.Resources.Hotkey_bg;
            this.lbVkey.Location = new System.Drawing.Point(155, 29);
            this.lbVkey.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbVkey.Name = "lbVkey";
            this.lbVkey.Size = new System.Drawing.Size(52, 15);
            this.lbVkey.TabIndex = 3;
            this.lbVkey.Text = "CTRL";
            this.lbVkey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbVkey.Click += new System.EventHandler(this.lbVkey_Click);
            // 
            // pbIcon
            // 
            this.pbIcon.Image = global::HKeyUI.Properties.Resources.MediaPlayer_icon_48X48;
            this.pbIcon.Location = new System.Drawing.Point(6, 4);
            this.pbIcon.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(48, 48);
            this.pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbIcon.TabIndex = 0;
            this.pbIcon.TabStop = false;
            this.pbIcon.Click += new System.EventHandler(this.pbIcon_Click);
            // 
            // CbEntry
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lbHotkey);
            this.Controls.Add(this.pbAdd);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.lbFkey);
            this.Controls.Add(this.lbVkey);
            this.Controls.Add(this.lbFD);
            this.Controls.Add(this.pbIcon);
            this.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "CbEntry";
            this.Size = new System.Drawing.Size(481, 60);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.CbEntry_DragEnter);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CbEntry_KeyPress);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CbEntry_MouseClick);
            this.MouseEnter += new System.EventHandler(this.CbEntry_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.pbAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.PictureBox pbIcon;
        public System.Windows.Forms.Label lbFD;
        public System.Windows.Forms.Label lbHotkey;
        public System.Windows.Forms.Label lbVkey;
        public System.Windows.Forms.Label lbFkey;
        public System.Windows.Forms.Button btnModify;
        public System.Windows.Forms.Button btnDelete;
        public System.Windows.Forms.PictureBox pbAdd;


    }
}

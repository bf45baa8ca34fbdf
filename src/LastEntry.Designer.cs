namespace HKeyUI
{
    partial class LastEntry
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lbDrop = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbDrop
            // 
            this.lbDrop.AllowDrop = true;
            this.lbDrop.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbDrop.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lbDrop.Location = new System.Drawing.Point(60, 5);
            this.lbDrop.Name = "lbDrop";
            this.lbDrop.Size = new System.Drawing.Size(388, 48);
            this.lbDrop.TabIndex = 0;
            this.lbDrop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbDrop.DragDrop += new System.Windows.Forms.DragEventHandler(this.LastEntry_DragDrop);
            this.lbDrop.DragEnter += new System.Windows.Forms.DragEventHandler(this.LastEntry_DragEnter);
            this.lbDrop.DragLeave += new System.EventHandler(this.LastEntry_DragLeave);
            // 
            // LastEntry
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lbDrop);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "LastEntry";
            this.Size = new System.Drawing.Size(481, 60);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.LastEntry_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.LastEntry_DragEnter);
            this.DragLeave += new System.EventHandler(this.LastEntry_DragLeave);
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.Label lbDrop;
    }
}

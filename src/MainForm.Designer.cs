namespace HKeyUI
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbTop;
        private System.Windows.Forms.Panel pnHK;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel pnelEntries;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel pnelDefault;
        private System.Windows.Forms.Timer TimerUpdateODD;
        private System.Windows.Forms.Timer timer_scan;
        private ScrollablePanel scrollablePanel1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.lbTop = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.TimerUpdateODD = new System.Windows.Forms.Timer(this.components);
            this.timer_scan = new System.Windows.Forms.Timer(this.components);
            this.scrollablePanel1 = new ScrollablePanel();
            this.pnHK = new System.Windows.Forms.Panel();
            this.pnelEntries = new System.Windows.Forms.Panel();
            this.pnelDefault = new System.Windows.Forms.Panel();
            this.scrollablePanel1.SuspendLayout();
            this.pnHK.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbTop
            // 
            resources.ApplyResources(this.lbTop, "lbTop");
            this.lbTop.Name = "lbTop";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // TimerUpdateODD
            // 
            this.TimerUpdateODD.Enabled = true;
            this.TimerUpdateODD.Tick += new System.EventHandler(this.TimerUpdateODD_Tick);
            // 
            // timer_scan
            // 
            this.timer_scan.Interval = 1000;
            this.timer_scan.Tick += new System.EventHandler(this.timer_scan_Tick);
            // 
            // scrollablePanel1
            // 
            resources.ApplyResources(this.scrollablePanel1, "scrollablePanel1");
            this.scrollablePanel1.AutoScrollHorizontalMaximum = 100;
            this.scrollablePanel1.AutoScrollHorizontalMinimum = 0;
            this.scrollablePanel1.AutoScrollHPos = 0;
            this.scrollablePanel1.AutoScrollVerticalMaximum = 100;
            this.scrollablePanel1.AutoScrollVerticalMinimum = 0;
            this.scrollablePanel1.AutoScrollVPos = 0;
            this.scrollablePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.scrollablePanel1.Controls.Add(this.pnHK);
            this.scrollablePanel1.EnableAutoScrollHorizontal = true;
            this.scrollablePanel1.EnableAutoScrollVertical = true;
            this.scrollablePanel1.Name = "scrollablePanel1";
            this.scrollablePanel1.VisibleAutoScrollHorizontal = true;
            this.scrollablePanel1.VisibleAutoScrollVertical = true;
            // 
            // pnHK
            // 
            this.pnHK.AllowDrop = true;
            this.pnHK.Controls.Add(this.pnelEntries);
            this.pnHK.Controls.Add(this.pnelDefault);
            resources.ApplyResources(this.pnHK, "pnHK");
            this.pnHK.Name = "pnHK";
            this.pnHK.DragEnter += new System.Windows.Forms.DragEventHandler(this.pnHK_DragEnter);
            // 
            // pnelEntries
            // 
            this.pnelEntries.AllowDrop = true;
            resources.ApplyResources(this.pnelEntries, "pnelEntries");
            this.pnelEntries.Name = "pnelEntries";
            // 
            // pnelDefault
            // 
            resources.ApplyResources(this.pnelDefault, "pnelDefault");
            this.pnelDefault.Name = "pnelDefault";
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.scrollablePanel1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lbTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseClick);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.scrollablePanel1.ResumeLayout(false);
            this.pnHK.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

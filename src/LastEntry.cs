using System;
using System.Drawing;
using System.Windows.Forms;

namespace HKeyUI
{
    /// <summary>
    /// The last row of the list: a file dropped on it is added as a hotkey.
    /// </summary>
    public partial class LastEntry : UserControl
    {
        /// <summary>
        /// Designer sizes are 96-DPI pixel values, scaled here as CbEntry scales its own.
        /// </summary>
        public LastEntry()
        {
            InitializeComponent();

            lbDrop.Text = GlobalVar.GetInstance().GetString("MSG_DROP_FILE");

            // DPI setting
            if (SUtil.GetInstance().getDPI() != 96)
            {
                this.Size = SUtil.GetInstance().GetDPISize(this.Size.Width, this.Size.Height);
                this.lbDrop.Size = SUtil.GetInstance().GetDPISize(this.lbDrop.Size.Width, this.lbDrop.Size.Height);
                this.lbDrop.Location = SUtil.GetInstance().GetDPIPoint(this.lbDrop.Location.X, this.lbDrop.Location.Y);
                this.lbDrop.Font = new System.Drawing.Font("Segoe UI", SUtil.GetInstance().TransDPI(12), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            }
        }

        public void HighLight(bool bHighLight)
        {
            this.BackColor = bHighLight ? GlobalVar.GetInstance().THIN_BLUE : Color.White;
        }

        /// <summary>
        /// Resets the font as CbEntry.ReScaled does: with bScaled false it returns to 12 px.
        /// </summary>
        public void ReScaled(bool bScaled)
        {
            int iFontSize = 12;
            if (bScaled == true)
                iFontSize = SUtil.GetInstance().TransDPI(iFontSize);
            this.lbDrop.Font = new System.Drawing.Font("Segoe UI", iFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
        }

        private void LastEntry_DragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;
            e.Effect = DragDropEffects.Copy;
            HighLight(true);
            MainForm.GetInstance().SetButtonScroll();
        }

        private void LastEntry_DragLeave(object sender, EventArgs e)
        {
            HighLight(false);
        }

        /// <summary>
        /// Only the first of several dropped files is taken.
        /// </summary>
        private void LastEntry_DragDrop(object sender, DragEventArgs e)
        {
            string[] sFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (sFiles != null && sFiles.Length > 0)
                MainForm.GetInstance().HandleDropFile(sFiles[0]);
        }
    }
}

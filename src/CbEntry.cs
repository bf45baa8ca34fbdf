/*
 * A user control showing one hotkey row: an icon, a description, a modifier and key label pair,
 * and Modify and Delete buttons that are visible only while the row is highlighted. Clicks on the
 * row body or any of its labels or pictures go to SetSelected, which toggles the highlight and
 * reports the row to MainForm's singleton. The flags bRC, bRevo, bDefault, bRotation and bFlip
 * send fixed codes 50 to 54 in place of iIndex, and they are tested in a fixed priority order.
 * bValid greys the row through ChangeByValid. When the display is not at 96 DPI, layout and fonts
 * are rescaled from the designer values, and ReScaled rebuilds fonts and key backgrounds later.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace HKeyUI
{
    public partial class CbEntry : UserControl
    {
        /// <summary>
        /// Starts empty; SetFilePath makes it the row's tooltip, and SetFileIcon reads it to pick
        /// the icon, so SetFilePath must come first.
        /// </summary>
        public string sFilePath;
        /// <summary>
        /// Sent to MainForm for select, modify and delete on ordinary rows; it stays -1 until the
        /// caller assigns it.
        /// </summary>
        public int iIndex;
        /// <summary>
        /// bDefault, bRotation and bFlip each keep btnDelete hidden on selection; SetRC also sets
        /// bDefault, so RC rows get no Delete either.
        /// </summary>
        public bool bDefault;
        public bool bRC;
        public bool bRevo;
        public bool bRotation;
        public bool bFlip;
        /// <summary>
        /// Cleared by SetInvalid and set by SetValid; ChangeByValid and ReScaled read it to choose
        /// colours and the add image.
        /// </summary>
        private bool bValid;
        /// <summary>
        /// One tooltip per row, so SetFilePath can clear the old path's tip with RemoveAll before
        /// adding the new one.
        /// </summary>
        private ToolTip toolTip1 = new ToolTip();

        public CbEntry()
        {
            // Must run first, because every later line reads or replaces controls that the
            // designer code creates.
            InitializeComponent();

            // The designer's English captions are replaced with text from GlobalVar's string
            // table.
            btnModify.Text = GlobalVar.GetInstance().GetString("Modify");
            btnDelete.Text = GlobalVar.GetInstance().GetString("Delete");

            iIndex = -1;
            sFilePath = "";
            bDefault=false;
            bRC=false;
            bRevo = false;
            bRotation = false;
            bFlip = false;
            bValid = true;

            // DPI setting
            if( SUtil.GetInstance().getDPI()!=96)
            {
                // Each size and location is recomputed from its 96-DPI designer value. The key
                // background below is built afterwards from lbFkey's scaled size, so it matches
                // both key labels.
                this.Size = SUtil.GetInstance().GetDPISize(this.Size.Width, this.Size.Height);
                this.pbIcon.Size = SUtil.GetInstance().GetDPISize(this.pbIcon.Size.Width, this.pbIcon.Size.Height);
                this.pbIcon.Location = SUtil.GetInstance().GetDPIPoint(this.pbIcon.Location.X, this.pbIcon.Location.Y);

                this.lbFD.Size = SUtil.GetInstance().GetDPISize(this.lbFD.Size.Width , this.lbFD.Size.Height );
                this.lbFD.Location = SUtil.GetInstance().GetDPIPoint(this.lbFD.Location.X, this.lbFD.Location.Y);

                this.lbHotkey.Size = SUtil.GetInstance().GetDPISize(this.lbHotkey.Size.Width, this.lbHotkey.Size.Height);
                this.lbHotkey.Location = SUtil.GetInstance().GetDPIPoint(this.lbHotkey.Location.X, this.lbHotkey.Location.Y);

                this.pbAdd.Size = SUtil.GetInstance().GetDPISize(this.pbAdd.Size.Width , this.pbAdd.Size.Height );
                this.pbAdd.Location = SUtil.GetInstance().GetDPIPoint(this.pbAdd.Location.X, this.pbAdd.Location.Y);

                this.btnModify.Size = SUtil.GetInstance().GetDPISize(this.btnModify.Size.Width, this.btnModify.Size.Height);
                this.btnModify.Location = SUtil.GetInstance().GetDPIPoint(this.btnModify.Location.X, this.btnModify.Location.Y);

                this.btnDelete.Size = SUtil.GetInstance().GetDPISize(this.btnDelete.Size.Width , this.btnDelete.Size.Height);
                this.btnDelete.Location = SUtil.GetInstance().GetDPIPoint(this.btnDelete.Location.X, this.btnDelete.Location.Y);

                // At non-96 DPI, lbHotkey also switches from the designer's Microsoft Sans Serif
                // to Segoe UI.
                this.lbFD.Font = new System.Drawing.Font("Segoe UI", SUtil.GetInstance().TransDPI(12), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
                this.lbHotkey.Font = new System.Drawing.Font("Segoe UI", SUtil.GetInstance().TransDPI(12), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
                this.btnModify.Font = new System.Drawing.Font("Segoe UI", SUtil.GetInstance().TransDPI(12), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
                this.btnDelete.Font = new System.Drawing.Font("Segoe UI", SUtil.GetInstance().TransDPI(12), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);

                this.lbVkey.Font = new System.Drawing.Font("Segoe UI", SUtil.GetInstance().TransDPI(12), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
                this.lbVkey.Size = SUtil.GetInstance().GetDPISize(this.lbVkey.Size.Width , this.lbVkey.Size.Height );
                this.lbVkey.Location = SUtil.GetInstance().GetDPIPoint(this.lbVkey.Location.X, this.lbVkey.Location.Y);

                this.lbFkey.Font = new System.Drawing.Font("Segoe UI", SUtil.GetInstance().TransDPI(12), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
                this.lbFkey.Size = SUtil.GetInstance().GetDPISize(this.lbFkey.Size.Width , this.lbFkey.Size.Height );
                this.lbFkey.Location = SUtil.GetInstance().GetDPIPoint(this.lbFkey.Location.X, this.lbFkey.Location.Y);
            }

            // A single stretched bitmap is shared by both key labels; both have the same 52 by 15
            // designer size, so sizing it from lbFkey also fits lbVkey.
            Bitmap btmBg = new Bitmap(HotkeyInfo.GetInstance().GetHotkeyBGImage(), lbFkey.Size.Width, lbFkey.Size.Height);
            lbVkey.Image = btmBg;
            lbFkey.Image = btmBg;

            pbAdd.Image = HotkeyInfo.GetInstance().GetADDImage();

            // The RC image is only the starting icon; SetDefaultImage or SetFileIcon can replace
            // it.
            pbIcon.Image = HotkeyInfo.GetInstance().GetRCImage();
            lbHotkey.Text = GlobalVar.GetInstance().GetString("Hotkey") + " :";
            // At 144 DPI or more, a translated caption longer than 14 characters gets a fixed 15
            // px font in place of the one set above. The default "Hot key :" has 9 characters and
            // is left alone.
            if(lbHotkey.Text.Length>14 && SUtil.GetInstance().getDPI()>= 144)
                lbHotkey.Font = new System.Drawing.Font ("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
        }

        /// <summary>
        /// Selection is read from the highlight colour that SetSelected sets and SetUnSelected
        /// clears, since btnModify stays hidden on a selected Revo, Rotation or Flip row.
        /// </summary>
        public bool isSelected()
        {
            return this.BackColor == GlobalVar.GetInstance().THIN_BLUE;
        }

        public void SetDefault()
        {
            bDefault = true;
        }

        public void SetRotation()
        {
            bRotation = true;
        }

        public void SetFlip()
        {
            bFlip = true;
        }

        /// <summary>
        /// SetRC also counts the row as default, so it hides the key widgets and centres the
        /// description vertically. At designer size this gives 60 / 2 - 21 / 2 = 30 - 10 = 20,
        /// using integer division.
        /// </summary>
        public void SetRC()
        {
            bDefault = true;
            bRC = true;
            lbHotkey.Visible = false;
            lbVkey.Visible = false;
            pbAdd.Visible = false;
            lbFkey.Visible = false;
            lbFD.Location = new Point(lbFD.Location.X, (this.Height / 2) - (lbFD.Height / 2));
        }

        public void SetSelected()
        {

            // Acts as a toggle: selecting an already highlighted row clears it and reports -1,
            // with no code sent.
            if( isSelected() == true)
            {
                SetUnSelected();
                MainForm.GetInstance().SetEntrySelIndex(-1); //none

                return;
            }

            // RC must be tested before default because SetRC sets both flags; otherwise RC rows
            // would report 50.
            if (bRC == true)
                MainForm.GetInstance().HandleHotkeySelected(51); //rc
            else if (bRevo == true)
                MainForm.GetInstance().HandleHotkeySelected(52); //revo
            else if (bDefault == true)
                MainForm.GetInstance().HandleHotkeySelected(50); //default
            else if (bRotation == true)
                MainForm.GetInstance().HandleHotkeySelected(53); //Rotation
            else if (bFlip == true)
                MainForm.GetInstance().HandleHotkeySelected(54);  //Flip
            else
                MainForm.GetInstance().HandleHotkeySelected(iIndex);

            // The highlight is applied after MainForm is notified; isSelected reads this exact
            // colour, so the toggle depends on it.
            this.BackColor = GlobalVar.GetInstance().THIN_BLUE;

            // Only ordinary rows and Revo rows show Delete.
            if(bDefault==false && bRotation==false && bFlip==false)
                btnDelete.Visible = true;

            if(bRevo == true)
            {
                btnModify.Visible = false;
                lbHotkey.Visible = false;
                lbVkey.Visible = false;
                lbFkey.Visible = false;
                pbAdd.Visible = false;
            }
            else
                btnModify.Visible = true;

            // Rotation and Flip undo the btnModify that the else branch above just showed, so
            // these rows end up with neither button.
            if(bRotation == true || bFlip==true)
            {
                btnModify.Visible = false;
            }
                

            this.Focus();
        }
        /// <summary>
        /// Lays the row out the same way SetRC does but sets no flag, so bRevo must also be set for
        /// SetSelected to send code 52.
        /// </summary>
        public void SetRevoState()
        {
            btnModify.Visible = false;
            lbHotkey.Visible = false;
            lbVkey.Visible = false;
            lbFkey.Visible = false;
            pbAdd.Visible = false;
            lbFD.Location = new Point(lbFD.Location.X, (this.Height / 2) - (lbFD.Height / 2));
        }
        /// <summary>
        /// Does not notify MainForm; callers such as SetSelected report the change themselves.
        /// </summary>
        public void SetUnSelected()
        {
            this.BackColor = Color.White;
            btnDelete.Visible = false;
            btnModify.Visible = false;
        }

        public void SetInvalid()
        {
            bValid = false;
            ChangeByValid();
        }

        /// <summary>
        /// The invalid branch disables only btnModify and swaps in the disabled add image, while
        /// the valid branch re-enables both pbAdd and btnModify.
        /// </summary>
        private void ChangeByValid()
        {
            if (bValid == false)
            {
                pbIcon.ForeColor = SystemColors.ControlDark;
                lbFD.ForeColor = SystemColors.ControlDark;
                lbHotkey.ForeColor = SystemColors.ControlDark;
                lbVkey.ForeColor = SystemColors.ControlDark;
                lbFkey.ForeColor = SystemColors.ControlDark;
                pbAdd.ForeColor = SystemColors.ControlDark;
                btnModify.ForeColor = SystemColors.ControlDark;

                pbAdd.Image = HotkeyInfo.GetInstance().GetADDDisableImage();

                btnModify.Enabled = false;
            } else
            {
                pbIcon.ForeColor = SystemColors.ControlText;
                lbFD.ForeColor = SystemColors.ControlText;
                lbHotkey.ForeColor = SystemColors.ControlText;
                lbVkey.ForeColor = SystemColors.ControlText;
                lbFkey.ForeColor = SystemColors.ControlText;
                pbAdd.ForeColor = SystemColors.ControlText;
                btnModify.ForeColor = SystemColors.ControlText;

                pbAdd.Image = HotkeyInfo.GetInstance().GetADDImage();

                pbAdd.Enabled = true;
                btnModify.Enabled = true;
            }
        }

        /// <summary>
        /// Besides restoring the colours, this also drops any highlight and hides both buttons.
        /// </summary>
        public void SetValid()
        {
            bValid = true;
            ChangeByValid();

            SetUnSelected();
        }

        public bool IsValid()
        {
            return bValid;
        }

        /// <summary>
        /// Codes 1 to 4 cover RC, default, rotation and flip; RC comes first because SetRC also
        /// sets bDefault, and any other row passes iIndex.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            if (bRC == true)
                MainForm.GetInstance().HandleSpecialHKModify(2); //rc modify
            else if (bDefault == true)
                MainForm.GetInstance().HandleSpecialHKModify(1); //default hotkey modify
            else if (bRotation == true)
                MainForm.GetInstance().HandleSpecialHKModify(3); //rotation modify
            else if (bFlip == true)
                MainForm.GetInstance().HandleSpecialHKModify(4); //flip modify
            else
                MainForm.GetInstance().HandleHotkeyModify(iIndex);
        }

        /// <summary>
        /// With a count of 4 or less, the buttons sit 10 designer pixels further right (348 instead
        /// of 338). Both positions go through GetDPIPoint, so they stay scaled.
        /// </summary>
        public void AdjustLocationOfButton(int iCount)
        {
            if(iCount<=4)
            {
                btnModify.Location = SUtil.GetInstance().GetDPIPoint(348, 4);
                btnDelete.Location = SUtil.GetInstance().GetDPIPoint(348, 29);
            } else
            {
                btnModify.Location = SUtil.GetInstance().GetDPIPoint(338, 4);
                btnDelete.Location = SUtil.GetInstance().GetDPIPoint(338, 29);
            }
        }

        private void btnDelete_Click( object sender, EventArgs e)
        {
            // Only OK deletes; Cancel or closing the box leaves the row unchanged.
            DialogResult ret = MessageBox.Show(GlobalVar.GetInstance().GetString("MSG_DELETE_WARNING"), "Hotkey Utility", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if(ret == DialogResult.OK)
            {
                MainForm.GetInstance().HandleHotkeyDelete(iIndex);
            }
        }

        public string GetFilePath() { return sFilePath; }

        public void SetFilePath(string _sFilePath)
        {
            sFilePath = _sFilePath;

            //提示text
            toolTip1.RemoveAll();
            toolTip1.AutoPopDelay = 2000;
            toolTip1.InitialDelay = 200;
            toolTip1.ReshowDelay = 200;
            toolTip1.ShowAlways = true;//设置是否显示提示框
            toolTip1.SetToolTip(this, sFilePath);
        }

        public string GetFileDescription() { return lbFD.Text; }

        public void SetFileDescription(string sFD)
        {
            lbFD.Text = sFD;
        }

        public string GetVKey() { return lbVkey.Text; }

        public void SetVKey(string sVKey) { lbVkey.Text = sVKey; }


        public string GetFKey() { return lbFkey.Text; }

        public void SetFKey(string sFKey) { lbFkey.Text = sFKey; }

        public void SetDefaultImage()
        {
            pbIcon.Image = HotkeyInfo.GetInstance().GetAPPImage();
        }

        public void SetFileIcon()
        {
            //check for skip icon for one-touch
            if( sFilePath.IndexOf(":)") != -1)
            {
                pbIcon.Image = HotkeyInfo.GetInstance().GetODDImage();
                return;
            }

           pbIcon.Image = SUtil.GetInstance().GetFileIcon(sFilePath).ToBitmap();
        }


        private void CbEntry_MouseEnter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// WinForms does not pass child clicks up to the parent, so each label and picture calls
        /// SetSelected directly; clicking anywhere on the row then acts like clicking the control.
        /// </summary>
        private void pbIcon_Click(object sender, EventArgs e)
        {
            SetSelected();
        }

        private void CbEntry_MouseClick(object sender, MouseEventArgs e)
        {
            SetSelected();
        }

        private void lbFD_Click(object sender, EventArgs e)
        {
            SetSelected();
        }

        private void lbHotkey_Click(object sender, EventArgs e)
        {
            SetSelected();
        }

        private void lbVkey_Click(object sender, EventArgs e)
        {
            SetSelected();
        }

        private void lbFkey_Click(object sender, EventArgs e)
        {
            SetSelected();
        }

        private void pbAdd_Click(object sender, EventArgs e)
        {
            SetSelected();
        }

        private void CbEntry_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Fires because the designer sets AllowDrop on the row.
        /// </summary>
        private void CbEntry_DragEnter(object sender, DragEventArgs e)
        {
            MainForm.GetInstance().SetButtonScroll();
        }

        /// <summary>
        /// Only fonts and images are rebuilt here, using 12 px or TransDPI(12) when scaled; sizes
        /// and locations are left as they are.
        /// </summary>
        public void ReScaled(bool bScaled)
        {
            int iFontSize = 12;

            if (bScaled == true)
            {
                iFontSize = SUtil.GetInstance().TransDPI(iFontSize);


            }

            
            this.lbFD.Font = new System.Drawing.Font("Segoe UI", iFontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lbHotkey.Font = new System.Drawing.Font("Segoe UI", iFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.btnModify.Font = new System.Drawing.Font("Segoe UI", iFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.btnDelete.Font = new System.Drawing.Font("Segoe UI", iFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lbVkey.Font = new System.Drawing.Font("Segoe UI", iFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lbFkey.Font = new System.Drawing.Font("Segoe UI", iFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);

            // Unlike the constructor, the background is sized from the source image through
            // GetDPISize rather than from lbFkey, whatever the value of bScaled.
            Bitmap btmBg = new Bitmap(HotkeyInfo.GetInstance().GetHotkeyBGImage(), 
                SUtil.GetInstance().GetDPISize(HotkeyInfo.GetInstance().GetHotkeyBGImage().Width, 
                                                        HotkeyInfo.GetInstance().GetHotkeyBGImage().Height));

            lbVkey.Image = btmBg;
            lbFkey.Image = btmBg;

            // Uses bValid so that a greyed row keeps its disabled add image after rescaling.
            pbAdd.Image = bValid ? HotkeyInfo.GetInstance().GetADDImage() : HotkeyInfo.GetInstance().GetADDDisableImage();

            if (lbHotkey.Text.Length > 14 && SUtil.GetInstance().getDPI()>= 144)
                lbHotkey.Font = new System.Drawing.Font ("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
        }
    }
}

using System;
using System.Windows.Forms;

namespace HKeyUI
{
    /// <summary>
    /// The dialog behind Add, a dropped file and Modify: a program or file, its description and
    /// a modifier plus function key. IsValid is true only after an accepted OK.
    /// </summary>
    public partial class AddDlg : Form
    {
        private MainForm mainForm;
        private bool bValid;
        // The keys of the row being modified, which count as free.
        private string sOwnVKey = "";
        private string sOwnFKey = "";

        public AddDlg(MainForm _mainForm)
        {
            InitializeComponent();
            mainForm = _mainForm;
            bValid = false;

            Text = GlobalVar.GetInstance().GetString("AddTitle");
            lbPath.Text = GlobalVar.GetInstance().GetString("PathLabel");
            lbDescription.Text = GlobalVar.GetInstance().GetString("DescriptionLabel");
            lbHotkey.Text = GlobalVar.GetInstance().GetString("Hotkey") + " :";
            btnBrowse.Text = GlobalVar.GetInstance().GetString("Browse");
            btnOK.Text = GlobalVar.GetInstance().GetString("OK");
            btnCancel.Text = GlobalVar.GetInstance().GetString("Cancel");
            // The optical drives can be chosen as well as files.
            foreach (string sODD in mainForm.GetArODDs())
                cbPath.Items.Add(sODD);

            // DPI setting
            if (SUtil.GetInstance().getDPI() != 96)
            {
                SUtil.GetInstance().ScaleControl(this);
                SUtil.GetInstance().ScaleControlFont(this);
            }
        }

        /// <summary>
        /// Selects the first CTRL/ALT/SHIFT and F1..F12 pair that no hotkey holds.
        /// </summary>
        public void SetUnUsedHotkeyCombination()
        {
            foreach (string sVKey in cbVKey.Items)
            {
                foreach (string sFKey in cbFKey.Items)
                {
                    if (!IsHotkeyUsed(sVKey, sFKey))
                    {
                        cbVKey.SelectedItem = sVKey;
                        cbFKey.SelectedItem = sFKey;
                        return;
                    }
                }
            }
        }

        // Whether a stored hotkey or a fixed one, other than the row being modified, holds the pair.
        private bool IsHotkeyUsed(string sVKey, string sFKey)
        {
            if (sVKey == sOwnVKey && sFKey == sOwnFKey)
                return false;
            HotkeyInfo hkInfo = HotkeyInfo.GetInstance();
            int iHotkeyID = hkInfo.GetHotkeyID(sVKey, sFKey);
            foreach (HotkeyItem hkItem in hkInfo.GetHotkeyArray())
            {
                if (hkItem.iHotkeyID == iHotkeyID)
                    return true;
            }
            return hkInfo.GetSettingOfDefault().iHotkeyID == iHotkeyID ||
                hkInfo.GetSettingOfRotation().iHotkeyID == iHotkeyID ||
                hkInfo.GetSettingOfFlip().iHotkeyID == iHotkeyID;
        }

        public void SetFilePath(string sPath)
        {
            cbPath.Text = sPath;
            tbDescription.Text = HotkeyInfo.GetInstance().GetAppName(sPath);
        }

        public void SetModifyProperty()
        {
            Text = GlobalVar.GetInstance().GetString("ModifyTitle");
        }

        public void SetForModify(CbEntry cbEntry)
        {
            cbPath.Text = cbEntry.GetFilePath();
            tbDescription.Text = cbEntry.GetFileDescription();
            sOwnVKey = cbEntry.GetVKey();
            sOwnFKey = cbEntry.GetFKey();
            cbVKey.SelectedItem = sOwnVKey;
            cbFKey.SelectedItem = sOwnFKey;
        }

        public bool IsValid() { return bValid; }

        public string GetFilePath() { return cbPath.Text; }

        public string GetFileDescription() { return tbDescription.Text; }

        public string GetVKey() { return cbVKey.Text; }

        public string GetFKey() { return cbFKey.Text; }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgOpen = new OpenFileDialog();
            mainForm.SetFileDialogOpen(true);
            if (dlgOpen.ShowDialog(this) == DialogResult.OK)
                SetFilePath(dlgOpen.FileName);
            mainForm.SetFileDialogOpen(false);
        }

        /// <summary>
        /// An empty path, or a pair another hotkey holds, is refused with a message and the dialog
        /// stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string sMessage = null;
            if (GetFilePath().Trim() == "")
                sMessage = GlobalVar.GetInstance().GetString("MSG_EMPTY_PATH");
            else if (IsHotkeyUsed(GetVKey(), GetFKey()))
                sMessage = GlobalVar.GetInstance().GetString("MSG_HOTKEY_IN_USE");
            if (sMessage != null)
            {
                MessageBox.Show(sMessage, "Hotkey Utility", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A typed path gets its name as SetFilePath gives it.
            if (tbDescription.Text == "")
                tbDescription.Text = HotkeyInfo.GetInstance().GetAppName(GetFilePath());
            bValid = true;
            Close();
        }
    }
}

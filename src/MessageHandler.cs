/*
 * Handles two jobs for the main window: editing the three fixed hotkeys (default, rotation, flip)
 * or choosing the remote control's program, and refreshing the optical-drive list. An edit reads
 * the current keys from HotkeyInfo and shows them in an AddDlg in modify mode. On a valid answer
 * it writes VKey, FKey and HotkeyID to the matching subkey of the current user's registry. The
 * drive refresh turns SUtil's drives into "Label (E:)" strings and hands the list to MainForm. It
 * then renames stored entries whose drive letter now carries another label, through
 * HotkeyInfo.UpdateItem and MainForm.SilentUpdateEntryODD.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;

namespace HKeyUI
{
    /// <summary>
    /// Changes of the fixed hotkeys, and the optical-drive list.
    /// </summary>
    internal class MessageHandler
    {
        /// <summary>
        /// Registry path under HKEY_CURRENT_USER; DefaultKey, RotationKey, FlipKey and RemoteKey
        /// are its subkeys.
        /// </summary>
        private const string REG_HotKeyUtility = @"Software\OEM\Hotkey Utility";
        private static MessageHandler instance = null;

        public MessageHandler()
        {
            // Every construction replaces the stored instance, so getInstance returns the most
            // recently constructed object, not necessarily the first.
            instance = this;
        }

        public static MessageHandler getInstance()
        {
            if (instance == null)
                instance = new MessageHandler();
            return instance;
        }

        /// <summary>
        /// iType 1 is the default hotkey, 3 rotation and 4 flip: the dialog's new keys go into
        /// DefaultKey, RotationKey or FlipKey. iType 2 chooses the remote control's media program
        /// into RemoteKey\Path.
        /// </summary>
        public void HotkeySpecialModify(int iType)
        {
            MainForm mainForm = MainForm.GetInstance();
            if (iType == 2)
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                // The flag is set before the modal dialog and cleared afterwards on both OK and
                // cancel, and the return keeps iType 2 out of the key-dialog code below.
                mainForm.SetFileDialogOpen(true);
                if (dlgOpen.ShowDialog() == DialogResult.OK)
                {
                    // CreateSubKey opens RemoteKey or creates it; only Path is written, and
                    // cancelling leaves any earlier Path as it was.
                    RegistryKey rkCU = Registry.CurrentUser.CreateSubKey(REG_HotKeyUtility + "\\RemoteKey");
                    rkCU.SetValue("Path", dlgOpen.FileName);
                    rkCU.Close();
                }
                mainForm.SetFileDialogOpen(false);
                return;
            }
            HotkeyInfo hkInfo = HotkeyInfo.GetInstance();
            HotkeyItem hkItem;
            string sKey;
            if (iType == 1)
            {
                hkItem = hkInfo.GetSettingOfDefault();
                sKey = "DefaultKey";
            }
            else if (iType == 3)
            {
                hkItem = hkInfo.GetSettingOfRotation();
                sKey = "RotationKey";
            }
            else if (iType == 4)
            {
                hkItem = hkInfo.GetSettingOfFlip();
                sKey = "FlipKey";
            }
            else
                return;

            CbEntry cbEntry = new CbEntry();
            // The dialog is filled from the stored item so that it opens on the current keys; only
            // the keys are written back.
            cbEntry.SetFilePath(hkItem.sPath);
            cbEntry.SetFileDescription(hkItem.sDes);
            cbEntry.SetVKey(hkItem.sVKey);
            cbEntry.SetFKey(hkItem.sFKey);
            AddDlg AddDialog = new AddDlg(mainForm);
            AddDialog.SetModifyProperty();
            AddDialog.SetForModify(cbEntry);
            AddDialog.ShowDialog();
            // A cancelled or rejected dialog leaves the registry untouched.
            if (AddDialog.IsValid())
            {
                try
                {
                    RegistryKey rkCU = Registry.CurrentUser.CreateSubKey(REG_HotKeyUtility + "\\" + sKey);
                    rkCU.SetValue("VKey", AddDialog.GetVKey());
                    rkCU.SetValue("FKey", AddDialog.GetFKey());
                    // The ID is stored as a decimal string computed from the new keys; for
                    // example, ALT+F5 gives "105", the value ModifyDefaultRowToAltF5 expects.
                    rkCU.SetValue("HotkeyID", Convert.ToString(hkInfo.GetHotkeyID(AddDialog.GetVKey(), AddDialog.GetFKey())));
                    rkCU.Close();
                }
                catch (System.Exception ex)
                {
                    // The failure is logged and not rethrown; values already set before the
                    // failing call stay written.
                    HKLogger.GetInstance().WriteLog("[MessageHandler.HotkeySpecialModify]" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Hands the drives, as "Label (E:)", to MainForm.
        /// </summary>
        public void UpdateODDInfo()
        {
            ArrayList arODDs = new ArrayList();
            foreach (ODDItem odd in SUtil.GetInstance().GetCurrentODDs())
                arODDs.Add(odd.sName + " (" + odd.sLetter + ")");
            UpdateODDInfo(arODDs);
        }

        /// <summary>
        /// A stored drive entry whose drive now shows another name takes that name.
        /// </summary>
        public void UpdateODDInfo(ArrayList arODDs)
        {
            MainForm.GetInstance().SetArODDs(arODDs);
            // The loop walks a copy of the array, so UpdateItem calls inside it don't change the
            // collection being enumerated.
            foreach (HotkeyItem hkItem in HotkeyInfo.GetInstance().GetHotkeyArray().ToArray())
            {
                int iLetter = hkItem.sPath.LastIndexOf('(');
                // Entries without ":)" or '(' are ordinary program paths and are skipped, as are
                // drive entries whose exact text is still listed.
                if (hkItem.sPath.IndexOf(":)") == -1 || iLetter == -1 || arODDs.Contains(hkItem.sPath))
                    continue;
                foreach (string sODD in arODDs)
                {
                    // For a stored "Disc (E:)", iLetter is 5 and the suffix is "(E:)", so a listed
                    // "Music (E:)" matches; the first match wins, and an entry whose letter is no
                    // longer listed stays unchanged.
                    if (sODD.EndsWith(hkItem.sPath.Substring(iLetter)))
                    {
                        // The copy keeps keys and arguments, while path and description both take
                        // the new drive text; the old iHotkeyID tells UpdateItem which entry to
                        // replace.
                        HotkeyItem hkNew = new HotkeyItem();
                        hkNew.sVKey = hkItem.sVKey;
                        hkNew.sFKey = hkItem.sFKey;
                        hkNew.sArgv = hkItem.sArgv;
                        hkNew.sPath = sODD;
                        hkNew.sDes = sODD;
                        HotkeyInfo.GetInstance().UpdateItem(hkNew, hkItem.iHotkeyID);
                        MainForm.GetInstance().SilentUpdateEntryODD(hkNew);
                        break;
                    }
                }
            }
        }
    }
}

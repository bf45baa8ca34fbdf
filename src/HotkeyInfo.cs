/*
 * Keeps the user's hotkey list in memory and in the current user's registry, works out a numeric
 * ID for each modifier and function-key pair, registers those IDs with Windows and carries out a
 * press. LoadHotkeyConfig fills arHotkeys from numbered subkeys; every add, update or delete
 * changes the list and then rewrites all the subkeys through SaveHotkeyConfig. The ID from
 * GetHotkeyID is the shared link: it is the value passed to RegisterHotKey, the value a press
 * reports to OnHotkey, and the value AddDlg compares when it refuses a pair. The three fixed
 * settings are rebuilt from the registry on each call rather than kept in the list.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace HKeyUI
{
    /// <summary>
    /// The hotkeys: the user's list as stored under Key\0..n, the fixed settings, their IDs,
    /// their registration with Windows and what a hotkey press runs.
    /// </summary>
    internal class HotkeyInfo
    {
        private const string REG_HotKeyUtility = @"Software\OEM\Hotkey Utility";
        private const int VK_F1 = 0x70;
        /// <summary>
        /// One shared instance, created on first use, so the dialogs and the main window all work
        /// on the same list.
        /// </summary>
        private static HotkeyInfo instance = null;
        // The user's hotkeys, in the order of the rows.
        private ArrayList arHotkeys = new ArrayList();

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);
        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        public static HotkeyInfo GetInstance()
        {
            if (instance == null)
                instance = new HotkeyInfo();
            return instance;
        }

        #region images by DPI
        // The plain image below 120 DPI, the _120_ one from 120, the _144_ one from 144.
        private Bitmap GetImageByDPI(string s96, string s120, string s144)
        {
            int iDPI = SUtil.GetInstance().getDPI();
            // For example, 120 DPI picks s120, 110 picks s96, and 150 picks s144.
            string sName = iDPI >= 144 ? s144 : (iDPI >= 120 ? s120 : s96);
            return (Bitmap)Properties.Resources.ResourceManager.GetObject(sName, Properties.Resources.Culture);
        }

        public Bitmap GetHotkeyBGImage() { return GetImageByDPI("Hotkey_bg", "_120_Hotkey_bg", "_144_Hotkey_bg"); }
        public Bitmap GetADDImage() { return GetImageByDPI("add", "_120_add", "_144_add"); }
        public Bitmap GetADDDisableImage() { return GetImageByDPI("add_D", "_120_add_D", "_144_add_D"); }
        public Bitmap GetRCImage() { return GetImageByDPI("MediaPlayer_icon_48X48", "MediaPlayer_icon_60X60", "MediaPlayer_icon_72x72"); }
        public Bitmap GetAPPImage() { return GetImageByDPI("AlririoHotkeyUtility_icon_48X48", "AlririoHotkeyUtility_icon_60x60", "AlririoHotkeyUtility_icon_72x72"); }
        public Bitmap GetODDImage() { return GetImageByDPI("ODD_icon_48X48", "ODD_icon_60X60", "ODD_icon_72x72"); }
        #endregion

        #region store
        /// <summary>
        /// Reads Key\0, Key\1, ... until the first missing index.
        /// </summary>
        public void LoadHotkeyConfig()
        {
            arHotkeys.Clear();
            for (int i = 0; ; i++)
            {
                // Each index is opened read-only and closed once it has been read; a gap in the
                // numbering ends the load, and any keys after the gap are ignored.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(REG_HotKeyUtility + "\\Key\\" + i, false);
                if (rk == null)
                    break;
                HotkeyItem hkItem = ReadItem(rk, new HotkeyItem());
                rk.Close();
                arHotkeys.Add(hkItem);
            }
        }

        /// <summary>
        /// Writes the list anew, so Key\n always holds the n-th row.
        /// </summary>
        public void SaveHotkeyConfig()
        {
            try
            {
                // The whole Key tree is removed first, so a list that has shrunk leaves no stale
                // higher indices for LoadHotkeyConfig to read back. The false argument makes a
                // missing tree no error.
                Registry.CurrentUser.DeleteSubKeyTree(REG_HotKeyUtility + "\\Key", false);
                for (int i = 0; i < arHotkeys.Count; i++)
                {
                    RegistryKey rk = Registry.CurrentUser.CreateSubKey(REG_HotKeyUtility + "\\Key\\" + i);
                    WriteItem(rk, (HotkeyItem)arHotkeys[i]);
                    rk.Close();
                }
            }
            catch (System.Exception ex)
            {
                // A registry failure is logged and not thrown, so the in-memory list can differ
                // from what was stored.
                HKLogger.GetInstance().WriteLog("[HotkeyInfo.SaveHotkeyConfig]" + ex.ToString());
            }
        }

        // The item a key holds, each missing value taken from hkDefault.
        private HotkeyItem ReadItem(RegistryKey rk, HotkeyItem hkDefault)
        {
            HotkeyItem hkItem = new HotkeyItem();
            hkItem.sDes = Convert.ToString(rk.GetValue("Description", hkDefault.sDes));
            hkItem.sPath = Convert.ToString(rk.GetValue("Path", hkDefault.sPath));
            hkItem.sVKey = Convert.ToString(rk.GetValue("VKey", hkDefault.sVKey));
            hkItem.sFKey = Convert.ToString(rk.GetValue("FKey", hkDefault.sFKey));
            hkItem.sArgv = Convert.ToString(rk.GetValue("Argv", hkDefault.sArgv));
            // The ID is always recomputed from the two key names, so the HotkeyID value that
            // WriteItem stores is never read back here.
            hkItem.iHotkeyID = GetHotkeyID(hkItem.sVKey, hkItem.sFKey);
            return hkItem;
        }

        private void WriteItem(RegistryKey rk, HotkeyItem hkItem)
        {
            rk.SetValue("Description", hkItem.sDes);
            rk.SetValue("Path", hkItem.sPath);
            rk.SetValue("VKey", hkItem.sVKey);
            rk.SetValue("FKey", hkItem.sFKey);
            rk.SetValue("HotkeyID", Convert.ToString(GetHotkeyID(hkItem.sVKey, hkItem.sFKey)));
            rk.SetValue("Argv", hkItem.sArgv);
        }

        public ArrayList GetHotkeyArray()
        {
            return arHotkeys;
        }

        public int GetHotkeyEntryAmount()
        {
            return arHotkeys.Count;
        }

        public void AddHotkeyItem(HotkeyItem hkItem)
        {
            // The ID is set before the item is stored, because IsHotkeyUsed and OnHotkey compare
            // stored IDs.
            hkItem.iHotkeyID = GetHotkeyID(hkItem.sVKey, hkItem.sFKey);
            arHotkeys.Add(hkItem);
            SaveHotkeyConfig();
        }

        /// <summary>
        /// Puts hkItem in the place of the item that holds iHotkeyID.
        /// </summary>
        public void UpdateItem(HotkeyItem hkItem, int iHotkeyID)
        {
            // iHotkeyID is the old pair's ID, so a modified item can change its keys; hkItem gets
            // the ID of its new pair before it replaces the old one.
            hkItem.iHotkeyID = GetHotkeyID(hkItem.sVKey, hkItem.sFKey);
            for (int i = 0; i < arHotkeys.Count; i++)
            {
                if (((HotkeyItem)arHotkeys[i]).iHotkeyID == iHotkeyID)
                {
                    // Only the first match is replaced. If no item holds the old ID, the list is
                    // unchanged but is still written.
                    arHotkeys[i] = hkItem;
                    break;
                }
            }
            SaveHotkeyConfig();
        }

        /// <summary>
        /// Removes the item with the same keys.
        /// </summary>
        public void DeleteHotkey(HotkeyItem hkItem)
        {
            for (int i = 0; i < arHotkeys.Count; i++)
            {
                HotkeyItem hkStored = (HotkeyItem)arHotkeys[i];
                // Matching is by key names, not by ID, and it stops at the first match, so only
                // one item is removed.
                if (hkStored.sVKey == hkItem.sVKey && hkStored.sFKey == hkItem.sFKey)
                {
                    arHotkeys.RemoveAt(i);
                    break;
                }
            }
            SaveHotkeyConfig();
        }

        /// <summary>
        /// How many stored hotkeys run sPath.
        /// </summary>
        public int GetSameActionCount(string sPath)
        {
            int iCount = 0;
            foreach (HotkeyItem hkItem in arHotkeys)
            {
                // This is an exact, case-sensitive string comparison.
                if (hkItem.sPath == sPath)
                    iCount++;
            }
            return iCount;
        }
        #endregion

        /// <summary>
        /// Modifier * 100 + function-key number, with ALT 1, CTRL 2 and SHIFT 4 as Windows counts
        /// them: CTRL+F12 is 212. Without both keys the ID is 0.
        /// </summary>
        public int GetHotkeyID(string sVKey, string sFKey)
        {
            int iModifier;
            switch (sVKey)
            {
                case "ALT": iModifier = 1; break;
                case "CTRL": iModifier = 2; break;
                case "SHIFT": iModifier = 4; break;
                // The match is case-sensitive, so "ctrl" or an empty string gives 0 as well.
                default: return 0;
            }
            int iFKey;
            // "F10" parses to 10, while "F0", "F13", "G1" and null all give 0. So SHIFT with F3 is
            // 403, and ALT with F1 is 101.
            if (sFKey == null || !sFKey.StartsWith("F") || !Int32.TryParse(sFKey.Substring(1), out iFKey) || iFKey < 1 || iFKey > 12)
                return 0;
            return iModifier * 100 + iFKey;
        }

        /// <summary>
        /// The file's description from its version info, else its name without the extension. A
        /// drive entry, "Label (E:)", keeps its name.
        /// </summary>
        public string GetAppName(string sPath)
        {
            // This check comes before File.Exists because a drive label is not a file path.
            if (sPath.IndexOf(":)") != -1)
                return sPath;
            try
            {
                if (File.Exists(sPath))
                {
                    string sDes = FileVersionInfo.GetVersionInfo(sPath).FileDescription;
                    if (!String.IsNullOrEmpty(sDes))
                        return sDes;
                }
            }
            catch (System.Exception ex)
            {
                HKLogger.GetInstance().WriteLog("[HotkeyInfo.GetAppName]" + ex.ToString());
            }
            // For example, "C:\Tools\app.exe" with no description in its version info gives "app".
            return Path.GetFileNameWithoutExtension(sPath);
        }

        #region fixed hotkeys
        public HotkeyItem GetSettingOfDefault()
        {
            // Without a DefaultKey in the registry this is CTRL with F12, ID 212, which runs this
            // program itself.
            return GetSetting("DefaultKey", "Hotkey Utility", "CTRL", "F12", Application.ExecutablePath);
        }

        public HotkeyItem GetSettingOfRotation()
        {
            // Rotation and flip have no keys by default, so their ID stays 0 unless the registry
            // supplies keys.
            return GetSetting("RotationKey", GlobalVar.GetInstance().GetString("Rotation"), "", "", "");
        }

        public HotkeyItem GetSettingOfFlip()
        {
            return GetSetting("FlipKey", GlobalVar.GetInstance().GetString("Flip"), "", "", "");
        }

        // The values of the key, each falling back to the given one where it is missing.
        private HotkeyItem GetSetting(string sKey, string sDes, string sVKey, string sFKey, string sPath)
        {
            HotkeyItem hkItem = new HotkeyItem();
            hkItem.sDes = sDes;
            hkItem.sVKey = sVKey;
            hkItem.sFKey = sFKey;
            hkItem.sPath = sPath;
            // The ID of the fallback keys is used when the key is absent; ReadItem recomputes it
            // from whatever keys it reads.
            hkItem.iHotkeyID = GetHotkeyID(sVKey, sFKey);
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(REG_HotKeyUtility + "\\" + sKey, false);
            if (rk != null)
            {
                // hkItem acts as the source of defaults, so any value missing from the key keeps
                // the value passed in.
                hkItem = ReadItem(rk, hkItem);
                rk.Close();
            }
            return hkItem;
        }

        /// <summary>
        /// The remote control's media program, as RemoteKey\Path holds it.
        /// </summary>
        public string GetDefaultMediaSoftware()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(REG_HotKeyUtility + "\\RemoteKey", false);
            if (rk == null)
                return "";
            // A missing key or value gives "", never null.
            string sPath = Convert.ToString(rk.GetValue("Path", ""));
            rk.Close();
            return sPath;
        }

        /// <summary>
        /// A missing key or value makes the path "", and File.Exists returns false for it.
        /// </summary>
        public bool ExistClearFiTV() { return File.Exists(GetClearFiTVPath()); }
        public bool ExistClearFiMedia() { return File.Exists(GetClearFiMediaPath()); }
        public bool ExistClearFi() { return File.Exists(GetClearFiPath()); }
        public string GetClearFiTVPath() { return GetMachineValue("ClearFiTV"); }
        public string GetClearFiMediaPath() { return GetMachineValue("ClearFiMedia"); }
        public string GetClearFiPath() { return GetMachineValue("ClearFi"); }

        // A value of HKLM\SOFTWARE\OEM\Hotkey Utility, read as SUtil.GetBrandName reads it.
        private string GetMachineValue(string sName)
        {
            // When SUtil reports a 64-bit system, the path is read under Wow6432Node instead.
            string strKEY = SUtil.GetInstance().Is64Bit() ? "SOFTWARE\\Wow6432Node\\OEM\\Hotkey Utility" : "SOFTWARE\\OEM\\Hotkey Utility";
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(strKEY, false);
            if (rk == null)
                return "";
            string sValue = Convert.ToString(rk.GetValue(sName, ""));
            rk.Close();
            return sValue;
        }
        #endregion

        #region Windows
        public void HKRegisterHotkey(IntPtr hWnd, HotkeyItem hkItem)
        {
            hkItem.iHotkeyID = GetHotkeyID(hkItem.sVKey, hkItem.sFKey);
            // An ID of 0 means the keys are not a valid pair, so nothing is registered.
            if (hkItem.iHotkeyID == 0)
                return;
            // The ID is split back into its parts: 212 gives modifier 2, which is the Windows
            // Control flag, and virtual key 0x70 + 12 - 1 = 0x7B, which is F12. A failure, for
            // example when another program already holds the pair, is only logged.
            if (!RegisterHotKey(hWnd, hkItem.iHotkeyID, hkItem.iHotkeyID / 100, VK_F1 + hkItem.iHotkeyID % 100 - 1))
                HKLogger.GetInstance().WriteLog("[HotkeyInfo.HKRegisterHotkey] failed: " + hkItem.sVKey + "+" + hkItem.sFKey);
        }

        public void HKUnregisterHotKey(IntPtr hWnd, HotkeyItem hkItem)
        {
            // The ID is recomputed from the item's current keys. An item whose keys have since
            // changed should be unregistered through the ID overload instead.
            HKUnregisterHotKey(hWnd, GetHotkeyID(hkItem.sVKey, hkItem.sFKey));
        }

        public void HKUnregisterHotKey(IntPtr hWnd, int iHotkeyID)
        {
            // Zero is skipped because GetHotkeyID returns it for pairs that were never registered.
            if (iHotkeyID != 0)
                UnregisterHotKey(hWnd, iHotkeyID);
        }

        /// <summary>
        /// A hotkey press: the default hotkey opens the settings window; another runs the program
        /// of the stored item, or of the rotation or flip setting, with that ID. A drive entry,
        /// "Label (E:)", opens the drive's root.
        /// </summary>
        public void OnHotkey(int iHotkeyID)
        {
            // The default setting is checked first, so it takes precedence over any stored item
            // that has the same ID.
            if (iHotkeyID == GetSettingOfDefault().iHotkeyID)
            {
                MainForm.GetInstance().ShowSettingWindow();
                return;
            }
            // A copy is made so that adding the two fixed settings leaves arHotkeys unchanged.
            // Stored items are searched before rotation and flip, and the first match wins.
            ArrayList arCandidates = new ArrayList(arHotkeys);
            arCandidates.Add(GetSettingOfRotation());
            arCandidates.Add(GetSettingOfFlip());
            HotkeyItem hkRun = null;
            foreach (HotkeyItem hkItem in arCandidates)
            {
                if (hkItem.iHotkeyID == iHotkeyID)
                {
                    hkRun = hkItem;
                    break;
                }
            }
            if (hkRun == null)
            {
                HKLogger.GetInstance().WriteLog("[HotkeyInfo.OnHotkey] no hotkey " + iHotkeyID);
                return;
            }
            try
            {
                string sPath = hkRun.sPath;
                if (sPath.IndexOf(":)") != -1)
                    sPath = sPath.Substring(sPath.LastIndexOf('(') + 1, 2) + "\\";
                // Any failure to start, such as a file that has been moved, is logged and not
                // shown to the user.
                Process.Start(sPath, hkRun.sArgv);
            }
            catch (System.Exception ex)
            {
                HKLogger.GetInstance().WriteLog("[HotkeyInfo.OnHotkey]" + ex.ToString());
            }
        }
        #endregion
    }
}

/*
 * Checks the rules the jobs rest on, calling HotkeyInfo, AddDlg and MainForm directly where it
 * can. Store tests read the registry back after each call, to show which entry an update or delete
 * reaches and how the others shift. Dialog tests answer each window through UI.Run handlers and
 * then check both the messages shown and whether a row was added.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HKeyUI.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void HotkeyIdIsModifierTimesHundredPlusFunctionKey()
        {
            HotkeyInfo hkInfo = HotkeyInfo.GetInstance();
            // Modifier digit ×100 + F number: CTRL 2 gives 212, ALT 1 gives 101 and SHIFT 4 gives
            // 410; a missing modifier, a missing key or F13 gives 0.
            Assert.Equal(212, hkInfo.GetHotkeyID("CTRL", "F12"));
            Assert.Equal(101, hkInfo.GetHotkeyID("ALT", "F1"));
            Assert.Equal(410, hkInfo.GetHotkeyID("SHIFT", "F10"));
            Assert.Equal(0, hkInfo.GetHotkeyID("", "F1"));
            Assert.Equal(0, hkInfo.GetHotkeyID("CTRL", ""));
            Assert.Equal(0, hkInfo.GetHotkeyID("CTRL", "F13"));
            HotkeyItem noKeys = new HotkeyItem();
            // An item with no keys gets ID 0 when registered.
            hkInfo.HKRegisterHotkey(UI.Start().Handle, noKeys);
            Assert.Equal(0, noKeys.iHotkeyID);
        }

        [Fact]
        public void StoreUpdatesByIdDeletesByKeysAndCountsSameProgram()
        {
            HotkeyInfo hkInfo = HotkeyInfo.GetInstance();
            hkInfo.AddHotkeyItem(new HotkeyItem { sDes = "x", sPath = "/x", sVKey = "CTRL", sFKey = "F1" });
            hkInfo.AddHotkeyItem(new HotkeyItem { sDes = "y", sPath = "/y", sVKey = "CTRL", sFKey = "F2" });
            hkInfo.AddHotkeyItem(new HotkeyItem { sDes = "x", sPath = "/x", sVKey = "CTRL", sFKey = "F3", sArgv = "-a" });
            // The three adds fill Key\0 to Key\2; the count goes by path alone, so both "/x"
            // entries count despite different keys and arguments.
            Assert.Equal(2, hkInfo.GetSameActionCount("/x"));
            // 202 is CTRL+F2, the entry in Key\1, which takes /z with ALT+F9, ID 109.
            hkInfo.UpdateItem(new HotkeyItem { sDes = "z", sPath = "/z", sVKey = "ALT", sFKey = "F9" }, 202);
            Assert.Equal("/z", UI.Value(@"Key\1", "Path"));
            Assert.Equal("109", UI.Value(@"Key\1", "HotkeyID"));
            // The entry is matched by its keys CTRL+F1 even though the path differs, so Key\0
            // goes, the others shift down and Key\2 is emptied.
            hkInfo.DeleteHotkey(new HotkeyItem { sPath = "/other", sVKey = "CTRL", sFKey = "F1" });
            Assert.Equal("/z", UI.Value(@"Key\0", "Path"));
            Assert.Equal("-a", UI.Value(@"Key\1", "Argv"));
            Assert.Null(UI.Value(@"Key\2", "Path"));
            hkInfo.LoadHotkeyConfig();
            // Reloading gives the two remaining IDs in stored order.
            Assert.Equal(new[] { 109, 203 }, hkInfo.GetHotkeyArray().Cast<HotkeyItem>().Select(h => h.iHotkeyID));
        }

        [Fact]
        public void AddDialogRefusesEmptyPathAndHeldKeys()
        {
            UI.Store(0, "a", "/a", "CTRL", "F1");
            MainForm form = UI.Start();
            List<string> messages = new List<string>();
            AddDlg dlg = null;
            UI.Run(() => UI.Click(form, "btnAdd"), UI.Dialog(d =>
            {
                dlg = d;
                // With CTRL+F1 stored, the dialog proposes CTRL+F2, where AddButtonAddsHotkey,
                // with nothing stored, gets F1.
                Assert.Equal("CTRL", d.GetVKey());
                Assert.Equal("F2", d.GetFKey());
                // OK with an empty path brings the first message; the next handler then tries
                // CTRL+F12, held by the default row, which brings the second; the last one
                // cancels.
                d.btnOK.PerformClick();
            }), f =>
            {
                UI.Answer(messages)(f);
                // BeginInvoke posts the edits to the dialog's thread instead of running them
                // inside the message-box handler.
                dlg.BeginInvoke((MethodInvoker)delegate
                {
                    dlg.SetFilePath("/b");
                    dlg.cbFKey.SelectedItem = "F12";
                    dlg.btnOK.PerformClick();
                });
            }, f =>
            {
                UI.Answer(messages)(f);
                dlg.BeginInvoke((MethodInvoker)delegate { dlg.btnCancel.PerformClick(); });
            });
            Assert.Equal(new[] { "Choose a program or file for the hotkey.", "This key combination is already in use. Choose another one." }, messages);
            // After the cancel, the dialog is invalid and no row is added.
            Assert.False(dlg.IsValid());
            Assert.Single(UI.Rows(form));
            // Mono's finalizer of a dialog with an owner lays out the owner's freed fonts.
            dlg.Dispose();
        }

        [Fact]
        public void ModifyDialogCountsOwnKeysAsFree()
        {
            AddDlg dlg = new AddDlg(UI.Start());
            CbEntry row = new CbEntry();
            row.SetFilePath("/a");
            row.SetVKey("CTRL");
            row.SetFKey("F12");
            dlg.SetModifyProperty();
            dlg.SetForModify(row);
            UI.Run(() => dlg.ShowDialog(), f => dlg.btnOK.PerformClick());
            // CTRL+F12 belongs to the default row, but modifying an entry that already holds those
            // keys counts them as free, so OK is accepted.
            Assert.True(dlg.IsValid());
        }

        [Fact]
        public void NoHotkeyIsAddedPastThirty()
        {
            // Thirty entries fill the store, all on CTRL+F1.
            for (int i = 0; i < 30; i++)
                UI.Store(i, "n" + i, "/n" + i, "CTRL", "F1");
            MainForm form = UI.Start();
            List<string> messages = new List<string>();
            UI.Run(() => UI.Click(form, "btnAdd"), UI.Answer(messages));
            UI.Run(() => form.HandleDropFile("/tmp/tool.sh"), UI.Answer(messages));
            // Both the button and a drop are refused; the message names Hotkey Utility for the
            // button and the file name for the drop, and nothing reaches Key\30.
            Assert.StartsWith("No hotkey can be added for Hotkey Utility:", messages[0]);
            Assert.StartsWith("No hotkey can be added for tool:", messages[1]);
            Assert.Equal(30, UI.Rows(form).Length);
            Assert.Null(UI.Value(@"Key\30", "Path"));
        }

        [Fact]
        public void ArrowKeysStopAtEndsOfOrder()
        {
            MainForm form = UI.Start();
            UI.Get<CbEntry>(form, "CbDefault").SetSelected();
            // With no stored rows and the remote-control row hidden, Down from the default row
            // stays at 50.
            UI.Press(form, Keys.Down);
            Assert.Equal(50, UI.Get<int>(form, "iEntrySelIndex"));
            Assert.True(UI.Get<CbEntry>(form, "CbDefault").isSelected());
            UI.Send(form, 1044, 1);
            UI.Press(form, Keys.Down);
            UI.Press(form, Keys.Down);
            // Once 1044 with 1 adds row 51, Down stops there and Up returns to 50.
            Assert.Equal(51, UI.Get<int>(form, "iEntrySelIndex"));
            UI.Press(form, Keys.Up);
            Assert.Equal(50, UI.Get<int>(form, "iEntrySelIndex"));
        }

        [Fact]
        public void FailedHotkeyPressIsLogged()
        {
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(UI.REG).SetValue("DBGLEVEL", "1");
            UI.Store(0, "gone", "/no/such/program", "CTRL", "F1");
            MainForm form = UI.Start();
            // 201 is CTRL+F1, whose program does not exist; the failure is expected in the log
            // under [HotkeyInfo.OnHotkey].
            UI.Send(form, 786, 201);
            Assert.Contains("[HotkeyInfo.OnHotkey]", File.ReadAllText(HKLogger.GetInstance().strLogFileName));
        }

        [Fact]
        public void EveryStringTheCodeAsksForHasText()
        {
            foreach (string key in new[] { "Modify", "Delete", "Hotkey", "Add", "MSG_TOP_LABEL", "MSG_DELETE_WARNING", "RemoteEntry",
                "MSG_RUN_OUT_OF_HOTKEY_APP", "DuplicatedHotkey", "Rotation", "Flip", "AddTitle", "ModifyTitle", "PathLabel",
                "DescriptionLabel", "Browse", "OK", "Cancel", "MSG_EMPTY_PATH", "MSG_HOTKEY_IN_USE", "MSG_DROP_FILE" })
                Assert.False(string.IsNullOrEmpty(GlobalVar.GetInstance().GetString(key)), key);
        }
    }
}

/*
 * Drives the application through MainForm, one test per user job, from start-up to logging. Each
 * test sets registry values under UI.REG, often through UI.Store, then starts the form. It acts
 * through clicks, key presses, window messages sent with UI.Send, or direct calls. It then checks
 * both the visible rows and what lands in the registry. Dialogs and message boxes that an action
 * opens are answered by the handlers passed to UI.Run. Hotkey IDs in the assertions follow the
 * rule RuleTests checks: a modifier digit (ALT 1, CTRL 2, SHIFT 4) times 100, plus the
 * function-key number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace HKeyUI.Tests
{
    /// <summary>
    /// One test a job, through MainForm as the program joins it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartRegistersDefaultHotkeyAndShowsWindowOnce()
        {
            // "Show" is set before the form is first created; the form is then expected to be
            // visible and the value removed.
            Registry.CurrentUser.CreateSubKey(UI.REG).SetValue("Show", "true");
            MainForm form = MainForm.GetInstance();
            Assert.True(form.Visible);
            Assert.Null(UI.Value("", "Show"));
            CbEntry cbDefault = UI.Get<CbEntry>(form, "CbDefault");
            Assert.Equal("Hotkey Utility", cbDefault.GetFileDescription());
            Assert.Equal("CTRL", cbDefault.GetVKey());
            Assert.Equal("F12", cbDefault.GetFKey());
            // 212 is CTRL+F12, the default row's keys.
            Assert.True(UI.IsRegistered(212));
            form.Hide();
            // With the window hidden, message 1042 is expected to show it again.
            UI.Send(form, 1042, 0);
            Assert.True(form.Visible);
        }

        [Fact]
        public void AddButtonAddsHotkey()
        {
            MainForm form = UI.Start();
            string script = UI.Script("tool.sh");
            // With no stored rows the dialog proposes CTRL+F1.
            UI.Run(() => UI.Click(form, "btnAdd"), UI.Dialog(d =>
            {
                Assert.Equal("CTRL", d.GetVKey());
                Assert.Equal("F1", d.GetFKey());
                d.SetFilePath(script);
                d.cbFKey.SelectedItem = "F3";
                d.btnOK.PerformClick();
            }));
            CbEntry row = UI.Rows(form).Single();
            // The description is the file name without its extension, and the row goes to Key\0
            // with ID 203, that is CTRL 2×100 + F3.
            Assert.Equal("tool", row.GetFileDescription());
            Assert.Equal("F3", row.GetFKey());
            Assert.Equal(script, UI.Value(@"Key\0", "Path"));
            Assert.Equal("203", UI.Value(@"Key\0", "HotkeyID"));
            Assert.True(UI.IsRegistered(203));
        }

        [Fact]
        public void DropOnLastRowAddsHotkey()
        {
            MainForm form = UI.Start();
            string script = UI.Script("dropped.sh");
            LastEntry last = UI.Get<LastEntry>(form, "lEntry");
            // Two files are dropped, but only the first is expected in the dialog and in the
            // single new row.
            DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { script, "/other" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
            // OnDragDrop is protected on Control, so it is reached through reflection.
            UI.Run(() => typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(last, new object[] { drop }),
                UI.Dialog(d =>
                {
                    Assert.Equal(script, d.GetFilePath());
                    Assert.Equal("dropped", d.GetFileDescription());
                    d.btnOK.PerformClick();
                }));
            Assert.Equal(script, UI.Rows(form).Single().GetFilePath());
            Assert.Equal(script, UI.Value(@"Key\0", "Path"));
        }

        [Fact]
        public void ArrowKeysMoveSelection()
        {
            UI.Store(0, "a", "/a", "CTRL", "F1");
            UI.Store(1, "b", "/b", "CTRL", "F2");
            MainForm form = UI.Start();
            CbEntry[] rows = UI.Rows(form);
            rows[0].SetSelected();
            UI.Press(form, Keys.Down);
            Assert.Equal(1, UI.Get<int>(form, "iEntrySelIndex"));
            Assert.True(rows[1].isSelected());
            Assert.False(rows[0].isSelected());
            // Down on the last row keeps the selection at 1.
            UI.Press(form, Keys.Down);
            Assert.Equal(1, UI.Get<int>(form, "iEntrySelIndex"));
            UI.Press(form, Keys.Up);
            UI.Press(form, Keys.Up);
            // Up from row 0 reaches the default row, index 50, which sits above the stored rows;
            // Up from there stays put.
            Assert.Equal(50, UI.Get<int>(form, "iEntrySelIndex"));
            Assert.True(UI.Get<CbEntry>(form, "CbDefault").isSelected());
            UI.Press(form, Keys.Up);
            Assert.Equal(50, UI.Get<int>(form, "iEntrySelIndex"));
            // After 1044 with 1, which shows the remote-control row, Down goes 50 → 51 → 0.
            UI.Send(form, 1044, 1);
            UI.Press(form, Keys.Down);
            Assert.Equal(51, UI.Get<int>(form, "iEntrySelIndex"));
            UI.Press(form, Keys.Down);
            Assert.Equal(0, UI.Get<int>(form, "iEntrySelIndex"));
            Assert.True(rows[0].isSelected());
        }

        [Fact]
        public void ModifyRowChangesKeysAndProgramAndWarnsOfDuplicate()
        {
            string first = UI.Script("first.sh");
            string second = UI.Script("second.sh");
            UI.Store(0, "first", first, "CTRL", "F1");
            UI.Store(1, "second", second, "CTRL", "F2");
            MainForm form = UI.Start();
            CbEntry row = UI.Rows(form)[1];
            row.SetSelected();
            List<string> messages = new List<string>();
            UI.Run(() => UI.Click(row, "btnModify"), UI.Dialog(d =>
            {
                Assert.Equal(second, d.GetFilePath());
                Assert.Equal("F2", d.GetFKey());
                d.SetFilePath(first);
                d.cbVKey.SelectedItem = "SHIFT";
                d.cbFKey.SelectedItem = "F7";
                d.btnOK.PerformClick();
            }), UI.Answer(messages));
            // Giving the row a program another row already runs brings a warning, yet the change
            // is still saved.
            Assert.Equal("first already has a hotkey.", messages.Single());
            Assert.Equal("SHIFT", row.GetVKey());
            Assert.Equal("F7", row.GetFKey());
            Assert.Equal(first, row.GetFilePath());
            Assert.Equal(first, UI.Value(@"Key\1", "Path"));
            // 407 is SHIFT 4×100 + F7, and the old CTRL+F2 ID 202 is released.
            Assert.Equal("407", UI.Value(@"Key\1", "HotkeyID"));
            Assert.True(UI.IsRegistered(407));
            Assert.False(UI.IsRegistered(202));
        }

        [Fact]
        public void DeleteRowRemovesHotkey()
        {
            UI.Store(0, "a", "/a", "CTRL", "F1");
            UI.Store(1, "b", "/b", "ALT", "F2");
            MainForm form = UI.Start();
            CbEntry row = UI.Rows(form)[0];
            row.SetSelected();
            List<string> messages = new List<string>();
            UI.Run(() => UI.Click(row, "btnDelete"), UI.Answer(messages));
            Assert.Equal("Do you want to delete this hotkey?", messages.Single());
            CbEntry left = UI.Rows(form).Single();
            Assert.Equal("b", left.GetFileDescription());
            // Once the delete is confirmed, the remaining row moves up to index 0 and its values
            // move from Key\1 to Key\0.
            Assert.Equal(0, left.iIndex);
            Assert.Equal("/b", UI.Value(@"Key\0", "Path"));
            Assert.Null(UI.Value(@"Key\1", "Path"));
            // 201 (CTRL+F1) is released while 102 (ALT+F2) stays registered.
            Assert.False(UI.IsRegistered(201));
            Assert.True(UI.IsRegistered(102));
        }

        [Fact]
        public void ModifyDefaultRowToAltF5()
        {
            MainForm form = UI.Start();
            CbEntry cbDefault = UI.Get<CbEntry>(form, "CbDefault");
            cbDefault.SetSelected();
            UI.Run(() => UI.Click(cbDefault, "btnModify"), UI.Dialog(d =>
            {
                Assert.Equal("CTRL", d.GetVKey());
                Assert.Equal("F12", d.GetFKey());
                d.cbVKey.SelectedItem = "ALT";
                d.cbFKey.SelectedItem = "F5";
                d.btnOK.PerformClick();
            }));
            Assert.Equal("ALT", cbDefault.GetVKey());
            Assert.Equal("F5", cbDefault.GetFKey());
            // These are the three values HotkeySpecialModify writes under DefaultKey; 105 is
            // ALT+F5, and the old 212 is released.
            Assert.Equal("ALT", UI.Value("DefaultKey", "VKey"));
            Assert.Equal("F5", UI.Value("DefaultKey", "FKey"));
            Assert.Equal("105", UI.Value("DefaultKey", "HotkeyID"));
            Assert.True(UI.IsRegistered(105));
            Assert.False(UI.IsRegistered(212));
        }

        [Fact]
        public void HotkeyPressRunsProgramOrOpensWindow()
        {
            MainForm form = UI.Start();
            string script = UI.Script("run.sh");
            // The second argument of HandleDropFile becomes the program's arguments, checked
            // through the script's output file.
            UI.Run(() => form.HandleDropFile(script, "one two"), UI.Dialog(d =>
            {
                d.cbVKey.SelectedItem = "SHIFT";
                d.cbFKey.SelectedItem = "F9";
                d.btnOK.PerformClick();
            }));
            // Message 786 carrying 409, the ID of the SHIFT+F9 just chosen, is expected to run the
            // program.
            UI.Send(form, 786, 409);
            Assert.Equal("one two", UI.WaitForFile(script + ".out"));

            string rotation = UI.Script("rotate.sh");
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(UI.REG + @"\RotationKey"))
            {
                rk.SetValue("VKey", "ALT");
                rk.SetValue("FKey", "F8");
                rk.SetValue("Path", rotation);
            }
            // 108 is ALT+F8, the keys written under RotationKey; the empty output means the
            // rotation program ran with no arguments.
            UI.Send(form, 1049, 108);
            Assert.Equal("", UI.WaitForFile(rotation + ".out"));

            form.Hide();
            // Pressing the default hotkey 212 while hidden brings the window back.
            UI.Send(form, 786, 212);
            Assert.True(form.Visible);
        }

        [Fact]
        public void RemoteControlRowShowsAndHides()
        {
            MainForm form = UI.Start();
            Panel pnelDefault = UI.Get<Panel>(form, "pnelDefault");
            CbEntry cbRC = UI.Get<CbEntry>(form, "cbRC");
            Assert.Contains(cbRC, pnelDefault.Controls.Cast<Control>());
            Assert.Equal("Remote Control", cbRC.GetFileDescription());
            Assert.False(cbRC.lbVkey.Visible);
            // The remote-control row starts below the panel's visible height; 1044 with 1 brings
            // it into view and 1044 with 2 moves it out again.
            Assert.True(cbRC.Bottom > pnelDefault.Height);
            UI.Send(form, 1044, 1);
            Assert.True(cbRC.Bottom <= pnelDefault.Height);
            cbRC.SetSelected();
            Assert.True(cbRC.btnModify.Visible);
            UI.Send(form, 1044, 2);
            Assert.True(cbRC.Bottom > pnelDefault.Height);
        }

        [Fact]
        public void ScanGreysRowOfMissingFileAndRestoresIt()
        {
            // The file is absent at first, yet the row still has an image; the first scan disables
            // the row, and writing the file then scanning again enables it.
            string path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "gone.txt");
            UI.Store(0, "gone", path, "CTRL", "F1");
            MainForm form = UI.Start();
            CbEntry row = UI.Rows(form).Single();
            Assert.NotNull(row.pbIcon.Image);
            form.ScanEntries();
            Assert.False(row.IsValid());
            Assert.False(row.btnModify.Enabled);
            File.WriteAllText(path, "back");
            form.ScanEntries();
            Assert.True(row.IsValid());
            Assert.True(row.btnModify.Enabled);
        }

        [Fact]
        public void DriveRowIsValidWhileListedAndTakesNewName()
        {
            UI.Store(0, "Disc (E:)", "Disc (E:)", "CTRL", "F1");
            MainForm form = UI.Start();
            CbEntry row = UI.Rows(form).Single();
            // The stored entry is valid while its exact text is listed and invalid once the list
            // is empty.
            MessageHandler.getInstance().UpdateODDInfo(new ArrayList { "Disc (E:)" });
            form.ScanEntries();
            Assert.True(row.IsValid());
            MessageHandler.getInstance().UpdateODDInfo(new ArrayList());
            form.ScanEntries();
            Assert.False(row.IsValid());
            // "Music (E:)" shares the "(E:)" suffix, so the entry and its registry Path take the
            // new name.
            MessageHandler.getInstance().UpdateODDInfo(new ArrayList { "Music (E:)" });
            form.ScanEntries();
            Assert.True(row.IsValid());
            Assert.Equal("Music (E:)", row.GetFileDescription());
            Assert.Equal("Music (E:)", UI.Value(@"Key\0", "Path"));
        }

        [Fact]
        public void CameraSupportShowsRotationAndFlipRows()
        {
            // CameraSupport "1" under the local machine's metadata key makes the rotation and flip
            // rows appear; flip's bottom may reach 2 pixels past the panel.
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"Software\OEM\Metadata"))
                rk.SetValue("CameraSupport", "1");
            MainForm form = UI.Start();
            Panel pnelDefault = UI.Get<Panel>(form, "pnelDefault");
            CbEntry rotation = UI.Get<CbEntry>(form, "CbRotation");
            CbEntry flip = UI.Get<CbEntry>(form, "CbFlip");
            Assert.Equal("Screen Rotation", rotation.GetFileDescription());
            Assert.Equal("Screen Flip", flip.GetFileDescription());
            Assert.Contains(flip, pnelDefault.Controls.Cast<Control>());
            Assert.True(flip.Bottom <= pnelDefault.Height + 2);
        }

        [Fact]
        public void StoredHotkeysAreReadBackInOrder()
        {
            UI.Store(0, "c", "/c", "SHIFT", "F3");
            UI.Store(1, "a", "/a", "ALT", "F1");
            UI.Store(2, "b", "/b", "CTRL", "F2");
            MainForm form = UI.Start();
            Assert.Equal(new[] { "c", "a", "b" }, UI.Rows(form).Select(r => r.GetFileDescription()));
            // Rows keep the Key\ order, not an order by description or ID; the IDs are SHIFT+F3,
            // ALT+F1 and CTRL+F2.
            Assert.True(UI.IsRegistered(403) && UI.IsRegistered(101) && UI.IsRegistered(202));
        }

        [Fact]
        public void ImagesAndRowsFollowScreenDpi()
        {
            MainForm form = UI.Start();
            SUtil.GetInstance().SetDpi(144);
            // The expected widths 72, 60 and 48 are each 48 × dpi/96, for example 48 × 144/96 =
            // 72.
            Assert.Equal(72, HotkeyInfo.GetInstance().GetAPPImage().Width);
            CbEntry row = new CbEntry();
            Assert.Equal(90, row.Height);
            Assert.Equal(18, (int)row.lbFD.Font.Size);
            // A CbEntry built after SetDpi already has the scaled sizes, while the existing drop
            // row is checked only after form.MyScaled(true).
            form.MyScaled(true);
            Assert.Equal(18, (int)UI.Get<LastEntry>(form, "lEntry").lbDrop.Font.Size);
            SUtil.GetInstance().SetDpi(120);
            Assert.Equal(60, HotkeyInfo.GetInstance().GetODDImage().Width);
            SUtil.GetInstance().SetDpi(96);
            Assert.Equal(48, HotkeyInfo.GetInstance().GetRCImage().Width);
        }

        [Fact]
        public void LogLinesWhenDbgLevelSet()
        {
            // DBGLEVEL is set before start-up, and the log is then expected to mention
            // InitializeComponent.
            Registry.CurrentUser.CreateSubKey(UI.REG).SetValue("DBGLEVEL", "1");
            UI.Start();
            string log = HKLogger.GetInstance().strLogFileName;
            Assert.Contains("InitializeComponent", File.ReadAllText(log));
        }
    }
}

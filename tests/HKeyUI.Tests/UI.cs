using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace HKeyUI.Tests
{
    /// <summary>
    /// Drives the program as a user would: each test runs in a process of its own, with its own
    /// empty registry (tests/run.sh).
    /// </summary>
    internal static class UI
    {
        public const string REG = @"Software\OEM\Hotkey Utility";
        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [DllImport("libuser32.so")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);
        [DllImport("libuser32.so")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// Whether the stand-in's table holds the key pair of the ID: then it refuses the pair.
        /// </summary>
        public static bool IsRegistered(int id)
        {
            if (!RegisterHotKey(new IntPtr(-1), id, id / 100, 0x70 + id % 100 - 1))
                return true;
            UnregisterHotKey(new IntPtr(-1), id);
            return false;
        }

        /// <summary>
        /// Starts the program and shows its window, as Application.Run does.
        /// </summary>
        public static MainForm Start()
        {
            MainForm form = MainForm.GetInstance();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, ANY).GetValue(o);
        }

        public static CbEntry[] Rows(MainForm form)
        {
            return (CbEntry[])Get<ArrayList>(form, "arItems").ToArray(typeof(CbEntry));
        }

        public static void Send(MainForm form, int msg, int wParam)
        {
            System.Windows.Forms.Message m = System.Windows.Forms.Message.Create(form.Handle, msg, new IntPtr(wParam), IntPtr.Zero);
            typeof(MainForm).GetMethod("WndProc", ANY).Invoke(form, new object[] { m });
        }

        public static void Press(MainForm form, Keys key)
        {
            System.Windows.Forms.Message m = System.Windows.Forms.Message.Create(form.Handle, 0x0100, new IntPtr((int)key), IntPtr.Zero);
            form.PreProcessMessage(ref m);
        }

        public static void Click(Control parent, string name)
        {
            ((Button)parent.Controls.Find(name, true)[0]).PerformClick();
        }

        /// <summary>
        /// Runs action, and answers the windows it opens with steps, one a window in order. A
        /// failure inside a step fails the test.
        /// </summary>
        public static void Run(Action action, params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            HashSet<Form> seen = new HashSet<Form>();
            Exception error = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f is MainForm || !f.Visible || !seen.Add(f))
                        continue;
                    Action<Form> step = queue.Count > 0 ? queue.Dequeue() : g => { throw new Exception("unexpected window: " + Text(g)); };
                    // Run after the tick, so that a window the step opens is answered too.
                    f.BeginInvoke((Action)delegate
                    {
                        try
                        {
                            step(f);
                        }
                        catch (Exception ex)
                        {
                            error = error ?? ex;
                            f.Close();
                        }
                    });
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            Assert.Empty(queue);
        }

        /// <summary>
        /// A message box's text, or another window's title.
        /// </summary>
        public static string Text(Form f)
        {
            FieldInfo text = f.GetType().GetField("msgbox_text", ANY);
            return text != null ? (string)text.GetValue(f) : f.Text;
        }

        public static Action<Form> Dialog(Action<AddDlg> act)
        {
            return f => act((AddDlg)f);
        }

        /// <summary>
        /// Answers a message box with OK, keeping its text.
        /// </summary>
        public static Action<Form> Answer(List<string> texts)
        {
            return f => { texts.Add(Text(f)); f.DialogResult = DialogResult.OK; };
        }

        public static void Store(int i, string des, string path, string vkey, string fkey)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(REG + @"\Key\" + i))
            {
                rk.SetValue("Description", des);
                rk.SetValue("Path", path);
                rk.SetValue("VKey", vkey);
                rk.SetValue("FKey", fkey);
            }
        }

        public static string Value(string key, string name)
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(REG + @"\" + key))
                return rk == null ? null : (string)rk.GetValue(name);
        }

        /// <summary>
        /// An executable script that writes its arguments into name.out.
        /// </summary>
        public static string Script(string name)
        {
            string path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), name);
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > \"$0.out\"\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        /// <summary>
        /// The text the file gets within a few seconds, or null.
        /// </summary>
        public static string WaitForFile(string path)
        {
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                System.Threading.Thread.Sleep(50);
            System.Threading.Thread.Sleep(100);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }
    }
}

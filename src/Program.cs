/*
 * Runs the Windows Forms message loop on MainForm's shared instance.
 */
using System;
using System.Windows.Forms;

namespace HKeyUI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(MainForm.GetInstance());
        }
    }
}

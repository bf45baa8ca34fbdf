using System;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;

namespace HKeyUI
{
    /// <summary>
    /// Shared values: the UI strings and the selection colour. The strings stand in
    /// Properties/Strings.resx, apart from the images, since a resource file's names may not
    /// differ only in case (the string "Add" and the image "add").
    /// </summary>
    internal class GlobalVar
    {
        private static GlobalVar instance = null;
        private ResourceManager rmStrings = new ResourceManager("HKeyUI.Properties.Strings", typeof(GlobalVar).Assembly);
        // Background of the selected row.
        public Color THIN_BLUE = Color.FromArgb(204, 232, 255);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        public static GlobalVar GetInstance()
        {
            if (instance == null)
                instance = new GlobalVar();
            return instance;
        }

        public string GetString(string sKey)
        {
            return rmStrings.GetString(sKey);
        }
    }
}

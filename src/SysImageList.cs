using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace HKeyUI
{
    public enum SysImageListSize
    {
        extraLargeIcons
    }

    /// <summary>
    /// The icons of files, by index: IconIndex finds or loads a file's associated icon, and Icon
    /// returns it. A path that is no existing file gets the generic application icon.
    /// </summary>
    public class SysImageList
    {
        private List<Icon> icons = new List<Icon>();
        private Dictionary<string, int> indexOfFile = new Dictionary<string, int>();

        public SysImageList(SysImageListSize size)
        {
            icons.Add(SystemIcons.Application);  // index 0
        }

        public int IconIndex(string sFileName)
        {
            if (!File.Exists(sFileName))
                return 0;
            // A file seen before keeps its index, with its icon read again.
            int iIndex;
            if (!indexOfFile.TryGetValue(sFileName, out iIndex))
            {
                iIndex = icons.Count;
                icons.Add(null);
                indexOfFile[sFileName] = iIndex;
            }
            icons[iIndex] = System.Drawing.Icon.ExtractAssociatedIcon(sFileName);
            return iIndex;
        }

        public Icon Icon(int iIndex)
        {
            return icons[iIndex];
        }
    }
}

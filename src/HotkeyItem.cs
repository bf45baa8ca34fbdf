/*
 * A plain record for one hotkey: an integer id and string fields, all of which start empty.
 */
namespace HKeyUI
{
    public class HotkeyItem
    {
        public int iHotkeyID;
        public string sFKey = "";
        public string sVKey = "";
        public string sDes = "";
        public string sPath = "";
        public string sSpecialCmd = "";
        public string sArgv = "";
        public HotkeyItem()
        {}
    }


}

using System.Windows.Forms;

namespace HKeyUI
{
    //-----------------------------------------------------------------------------
    // Item data holder: it stores the text to be displayed and the drive letter
    //-----------------------------------------------------------------------------
    internal class ODDItem
    {
        /// <summary>
        /// Both fields are public and unset by the constructor, so each stays null until the caller
        /// assigns it.
        /// </summary>
        public string sName;		  // the caption to draw
        /// <summary>
        /// Holds the drive letter for this entry, kept apart from the caption text.
        /// </summary>
        public string sLetter;

        // ctor
        public ODDItem()
        { }
    }
}

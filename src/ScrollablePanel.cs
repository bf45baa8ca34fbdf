/*
 * A Panel with AutoScroll switched on, whose extra properties read and write the panel's
 * HorizontalScroll and VerticalScroll settings directly. Through them a designer or caller can set
 * each bar's enablement, visibility, range and position.
 */
using System.Windows.Forms;

namespace HKeyUI
{
    /// <summary>
    /// A Panel that scrolls its content. The designer's properties map onto its horizontal and
    /// vertical scroll bars.
    /// </summary>
    public class ScrollablePanel : Panel
    {
        public ScrollablePanel()
        {
            AutoScroll = true;
        }

        public bool EnableAutoScrollHorizontal
        {
            get { return HorizontalScroll.Enabled; }
            set { HorizontalScroll.Enabled = value; }
        }

        public bool EnableAutoScrollVertical
        {
            get { return VerticalScroll.Enabled; }
            set { VerticalScroll.Enabled = value; }
        }

        public bool VisibleAutoScrollHorizontal
        {
            get { return HorizontalScroll.Visible; }
            set { HorizontalScroll.Visible = value; }
        }

        public bool VisibleAutoScrollVertical
        {
            get { return VerticalScroll.Visible; }
            set { VerticalScroll.Visible = value; }
        }

        public int AutoScrollHorizontalMinimum
        {
            get { return HorizontalScroll.Minimum; }
            set { HorizontalScroll.Minimum = value; }
        }

        public int AutoScrollHorizontalMaximum
        {
            get { return HorizontalScroll.Maximum; }
            set { HorizontalScroll.Maximum = value; }
        }

        public int AutoScrollVerticalMinimum
        {
            get { return VerticalScroll.Minimum; }
            set { VerticalScroll.Minimum = value; }
        }

        public int AutoScrollVerticalMaximum
        {
            get { return VerticalScroll.Maximum; }
            set { VerticalScroll.Maximum = value; }
        }

        public int AutoScrollHPos
        {
            get { return HorizontalScroll.Value; }
            // ScrollProperties.Value throws ArgumentOutOfRangeException for a value outside
            // Minimum..Maximum, so set the range before the position.
            set { HorizontalScroll.Value = value; }
        }

        public int AutoScrollVPos
        {
            get { return VerticalScroll.Value; }
            // The same range rule applies here against AutoScrollVerticalMinimum and
            // AutoScrollVerticalMaximum.
            set { VerticalScroll.Value = value; }
        }
    }
}

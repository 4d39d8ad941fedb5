using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Places its controls top to bottom and starts a new column to the right when the next one
    /// would pass the bottom edge.
    /// </summary>
    public class ColumnsFlowLayoutCtrl : FlowLayoutPanel
    {
        public ColumnsFlowLayoutCtrl()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = true;
        }

        /// <summary>
        /// The width the columns take at the current height. Hidden controls take no room.
        /// </summary>
        public int CalculateWidth()
        {
            return GetPreferredSize(new Size(0, ClientSize.Height)).Width;
        }

        /// <summary>
        /// The width to give the control: its columns' width, and no less than the client width
        /// of its parent, so that it still fills the parent when the columns are narrow.
        /// </summary>
        public int GetPreferedWidth()
        {
            int width = CalculateWidth();
            if (Parent != null)
            {
                width = Math.Max(width, Parent.ClientSize.Width - Left);
            }
            return width;
        }
    }
}

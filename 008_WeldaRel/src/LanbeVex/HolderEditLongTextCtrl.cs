using System.ComponentModel;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Edits text of several lines in the whole height of the holder. Enter starts a new line;
    /// Ctrl+Enter posts.
    /// </summary>
    [ToolboxItem(false)]
    public class HolderEditLongTextCtrl : HolderEditTextLineCtrl
    {
        public HolderEditLongTextCtrl() : base(new DMTextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical })
        {
            Height = 80;
        }

        protected override bool hostedAcceptsReturn
        {
            get { return true; }
        }

        protected override bool hostedFillsHeight
        {
            get { return true; }
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// A text line with a link after it; clicking the link raises OnLinkClick, for the owner to run
    /// Script.
    /// </summary>
    [ToolboxItem(false)]
    public class HolderEditScriptTextLineCtrl : HolderEditTextLineCtrl
    {
        private readonly LinkLabel _link;
        private string _script = string.Empty;

        public event EventHandler OnLinkClick;

        public HolderEditScriptTextLineCtrl()
        {
            _link = new LinkLabel();
            _link.Text = "»";
            _link.AutoSize = true;
            _link.LinkClicked += link_LinkClicked;
            Controls.Add(_link);
            PerformLayout();
        }

        public string Script
        {
            get { return _script; }
            set { _script = value ?? string.Empty; }
        }

        /// <summary>
        /// The link takes its own width at the right end, and the text box the rest.
        /// </summary>
        protected override void layoutControls()
        {
            base.layoutControls();
            if (_link == null)
            {
                return;
            }
            int linkWidth = _link.PreferredWidth;
            TextBox.Width = Math.Max(TextBox.Width - linkWidth, 0);
            _link.Location = new Point(TextBox.Right, (ClientSize.Height - _link.Height) / 2);
        }

        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnLinkClick?.Invoke(this, EventArgs.Empty);
        }
    }
}

/*
 * Keeps the controls it is given in pnlControls and gives every InputValueCtrl among them one
 * caption width. It sets each control's width to the panel's inner width, less a scroll bar's
 * width whenever RequiedHeight exceeds the panel's height. Subclasses fill it with AddControls and
 * empty it with ClearControls, and pnlControls_Resize reapplies the widths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// A form of input controls one under another, as wide as the container; the captions of the
    /// value inputs get one common width. Scrolls when the controls don't fit.
    /// </summary>
    public partial class AutoFormContainer : UserControl
    {
        /// <summary>
        /// The controls held, in the order they were added; ClearControls disposes each of them, so
        /// none may be used after that call.
        /// </summary>
        private readonly List<Control> _controls = new List<Control>();

        public AutoFormContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The height that shows every control without scrolling.
        /// </summary>
        public int RequiedHeight
        {
            get
            {
                // Worked example: paddings of 4 and 6, plus the fixed 2, plus two controls 20 high
                // with the 1-pixel top and bottom margins AddControls sets, give
                // 4+6+2+2×(20+2)=56.
                int height = Padding.Vertical + pnlControls.Padding.Vertical + 2;
                foreach (Control c in _controls)
                {
                    height += c.Height + c.Margin.Vertical;
                }
                return height;
            }
        }

        public Control[] GetControls()
        {
            return _controls.ToArray();
        }

        public void SetFocusToFirst()
        {
            foreach (Control c in _controls)
            {
                if (c.Enabled && c.Visible)
                {
                    c.Focus();
                    // Moves focus on to c's own first selectable child, searching nested children
                    // without wrapping; if c has none, c keeps the focus it just got.
                    c.SelectNextControl(c, true, true, true, false);
                    return;
                }
            }
        }

        protected void ClearControls()
        {
            // Layout is suspended so the panel lays out once, not after each removal.
            pnlControls.SuspendLayout();
            foreach (Control c in _controls)
            {
                pnlControls.Controls.Remove(c);
                c.Dispose();
            }
            _controls.Clear();
            pnlControls.ResumeLayout();
        }

        protected void AddControls(Control[] controls)
        {
            pnlControls.SuspendLayout();
            int captionWidth = 0;
            foreach (Control c in controls)
            {
                // Null entries are skipped, so the array may have gaps.
                if (c == null)
                {
                    continue;
                }
                InputValueCtrl input = c as InputValueCtrl;
                if (input != null)
                {
                    captionWidth = Math.Max(captionWidth, input.MeasureCaptionString());
                }
                c.Margin = new Padding(0, 1, 0, 1);
                _controls.Add(c);
                pnlControls.Controls.Add(c);
            }
            // The caption width is capped at half the panel's width, but that cap is never below
            // 80. A widest caption of 150 in a 200-wide panel gives min(150, max(80,100))=100; in
            // a 120-wide panel it gives 80.
            captionWidth = Math.Min(captionWidth, Math.Max(80, pnlControls.ClientSize.Width / 2));
            // This applies the width measured from this call's controls to every held control,
            // including ones added by earlier calls.
            foreach (Control c in _controls)
            {
                InputValueCtrl input = c as InputValueCtrl;
                // With no InputValueCtrl in this call the width stays 0 and captions keep their
                // width.
                if (input != null && captionWidth > 0)
                {
                    input.SetCaptionWidth(captionWidth);
                }
            }
            ResetWidths();
            pnlControls.ResumeLayout();
        }

        private void ResetWidths()
        {
            int width = pnlControls.ClientSize.Width - pnlControls.Padding.Horizontal;
            // The scroll-bar width is taken off when the controls will not fit, so they do not
            // slide under the bar.
            if (RequiedHeight - Padding.Vertical > pnlControls.ClientSize.Height)
            {
                width -= SystemInformation.VerticalScrollBarWidth;
            }
            foreach (Control c in _controls)
            {
                // Widths never drop below 100, even in a very narrow panel.
                c.Width = Math.Max(100, width);
            }
        }

        private void pnlControls_Resize(object sender, EventArgs e)
        {
            ResetWidths();
        }
    }
}

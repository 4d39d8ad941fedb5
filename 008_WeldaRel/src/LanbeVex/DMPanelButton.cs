/*
 * A Panel that paints itself as a system push button through ButtonRenderer, with its text centred
 * on top. The button state follows the mouse and a private Enabled flag. The panel itself is not
 * disabled; while the flag is false, clicks are swallowed in OnClick.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace LanbeVex
{
    public class DMPanelButton : Panel
    {
        private PushButtonState _pushState = PushButtonState.Normal;
        private bool _enabled = true;
        private System.ComponentModel.IContainer components = null;

        public DMPanelButton()
        {
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // The button face is drawn in the current _pushState; the text is centred by halving
            // the size from MeasureString.
            ButtonRenderer.DrawButton(pe.Graphics, new Rectangle(0, 0, Width, Height), this._pushState);

            if (!string.IsNullOrEmpty(_text))
            {
                var textSize = pe.Graphics.MeasureString(Text, this.Font);
                pe.Graphics.DrawString(Text, this.Font, Brushes.Black, this.Width / 2f - textSize.Width / 2f, this.Height / 2f - textSize.Height / 2f);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (_enabled)
            {
                // Refresh repaints at once, so the pressed look appears while the button is held.
                _pushState = PushButtonState.Pressed;
                base.Refresh();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // MouseUp subscribers are raised through base.OnMouseUp.
            base.OnMouseUp(e);

            if (_enabled)
            {
                _pushState = PushButtonState.Normal;
                base.Refresh();
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);

            if (_enabled)
            {
                // The hot state is only recorded here and shows on the next repaint.
                _pushState = PushButtonState.Hot;
            }
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);

            if (_enabled)
            {
                _pushState = PushButtonState.Normal;
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            // Both real clicks and RaiseClick pass through here, so Click handlers never run while
            // the flag is false.
            if (!_enabled) return;
            base.OnClick(e);
        }

        #region properties

        /// <summary>
        /// Disabling switches the face to the disabled state; enabling again always resets it to
        /// Normal.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { setEnabled(value); }
        }

        private void setEnabled(bool value)
        {
            _enabled = value;
            if (_enabled)
            {
                _pushState = PushButtonState.Normal;
            }
            else
            {
                _pushState = PushButtonState.Disabled;
            }
            base.Refresh();
        }

        private string _text;

        public override string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                // Refresh repaints immediately with the new text; a null or empty text draws the
                // button face only.
                Refresh();
            }
        }

        #endregion

        /// <summary>
        /// Runs the normal click path, including the enabled check.
        /// </summary>
        public void RaiseClick()
        {
            OnClick(new System.EventArgs());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}

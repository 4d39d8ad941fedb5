/*
 * Base for the custom buttons: it tracks hovered, selected and pressed flags from mouse and focus
 * events and paints the button background from them. Without a GradientColorSet it draws a
 * standard Windows push button; with one, it lets the set paint a gradient, solid or disabled
 * face. Selection and hover are linked: selecting clears hover, and while the button is selected
 * neither the mouse nor the HighLighted setter can turn hover on. Derived classes read the
 * protected flags to pick their own colors, and SelectedStateChanged fires only when the selection
 * actually changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public class BitButtonBase : UserControl
    {
        public event EventHandler SelectedStateChanged;

        /// <summary>
        /// Assigning the current value returns early, so the event fires and hover resets only on a
        /// real change.
        /// </summary>
        private void setSelected(bool value)
        {
            if (this._selected == value)
            {
                // nothing to do
                return;
            }
            this._selected = value;
            // Hover is cleared on any selection change, so a deselected button stays unhovered
            // until the mouse enters it again.
            this._hovered = false;
            if (SelectedStateChanged != null)
            {
                SelectedStateChanged(this, new EventArgs());
            }
            this.Invalidate();
        }

        /// <summary>
        /// Ignored while the button is selected, so a selected button can't be marked hovered from
        /// outside.
        /// </summary>
        private void setHighLighted(bool value)
        {
            if (Selected)
            {
                return;
            }
            if (this._hovered != value)
            {
                this._hovered = value;
                this.Invalidate();
            }
        }

        private GradientColorSet _colorSet;
        protected bool _hovered;
        protected bool _selected;
        protected bool _down;
        private IContainer components;

        internal bool DisableEnterLeaveEvents
        {
            get { return _disableEnterLeaveEvents; }
            set { _disableEnterLeaveEvents = value; }
        }

        public bool PaintSolid
        {
            get { return this._paintSolid; }
            set { this._paintSolid = value; }
        }
        /// <summary>
        /// Select this value when when used as tab control
        /// </summary>
        protected bool PaintAsTab
        {
            get { return this._paintAsTab; }
            set { this._paintAsTab = value; }
        }
        private bool _paintAsTab;
        private bool _disableEnterLeaveEvents;
        private bool _paintSolid;
        protected virtual void setColorSet(GradientColorSet value)
        {
            this._colorSet = value;
            this.Invalidate();
        }

        private void _colorSet_SchemaChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        public BitButtonBase()
        {
            InitializeComponent();
            // Double buffering avoids flicker, since every state change repaints the whole control
            // through Invalidate.
            this.DoubleBuffered = true;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_colorSet == null)
            {
                //Windows paint mode
                base.OnPaintBackground(e);
                // Hover is checked before selection, so a hovered button draws as Hot even when it
                // is selected.
                if (_hovered)
                {
                    ButtonRenderer.DrawButton(e.Graphics, this.ClientRectangle, System.Windows.Forms.VisualStyles.PushButtonState.Hot);
                }
                else
                {
                    if (_selected)
                    {
                        ButtonRenderer.DrawButton(e.Graphics, this.ClientRectangle, System.Windows.Forms.VisualStyles.PushButtonState.Pressed);
                    }
                    else
                    {
                        ButtonRenderer.DrawButton(e.Graphics, this.ClientRectangle, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                    }
                }
            }
            else
            {
                // Colored buttons get a rectangle one pixel smaller than the control so the
                // painted border fits in the client area; a disabled button ignores all of the
                // state flags.
                if (this.Enabled)
                {
                    if (PaintSolid)
                    {
                        // PaintSolid switches to the solid style, passing 2 as its last argument.
                        _colorSet.PaintSolidButton(e.Graphics, new Rectangle(0, 0, this.Width - 1, this.Height - 1), _selected, _hovered, _down, 2);
                    }
                    else
                    {
                        _colorSet.PaintButton(e.Graphics, new Rectangle(0, 0, this.Width - 1, this.Height - 1), _selected, _hovered, _down);
                    }
                }
                else
                {
                    _colorSet.PaintDisabled(e.Graphics, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
                }
            }
        }

        //Handling the mouse
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Only the left mouse button sets the pressed flag, but a press of any button
                // triggers a repaint.
                _down = true;
                //Should nt be pusherd when tabe control
                if (_selected && _paintAsTab)
                {
                    _down = false;
                }
            }
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the left button clears the pressed flag even if it was never set.
                _down = false;
            }
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Hover starts on entry only when the button is not selected, the same rule that
            // setHighLighted applies.
            if (!_selected && !_hovered)
            {
                _hovered = true;
                Invalidate();
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!_selected)
            {
                if (_hovered)
                {
                    _hovered = false;
                    this.Invalidate();
                }
            }
            base.OnMouseLeave(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            // With DisableEnterLeaveEvents set, the method returns before base.OnEnter, so Enter
            // listeners are not raised either.
            if (DisableEnterLeaveEvents)
            {
                return;
            }
            // Keyboard focus marks the button as hovered the way the mouse does; here only the
            // flag is set, and Invalidate is not called.
            if (!_selected)
            {
                if (!_hovered)
                {
                    _hovered = true;
                }
            }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (DisableEnterLeaveEvents)
            {
                return;
            }
            // Losing focus clears hover unless the button is selected; as in OnEnter, base.OnLeave
            // is skipped while enter and leave handling is disabled.
            if (!_selected)
            {
                if (_hovered)
                {
                    _hovered = false;
                }
            }
            base.OnLeave(e);
        }
        //end mouse handling


        //public properties
        public GradientColorSet ColorSet
        {
            get { return this._colorSet; }
            // Goes through the virtual setColorSet so derived buttons can react to a new color
            // set.
            set { setColorSet(value); }
        }

        public bool Selected
        {
            get { return this._selected; }
            set { this.setSelected(value); }
        }

        public bool HighLighted
        {
            get { return this._hovered; }
            set { this.setHighLighted(value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}

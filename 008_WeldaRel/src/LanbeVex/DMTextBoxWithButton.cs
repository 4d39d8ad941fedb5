/*
 * A TextBox with a "..." browse button and a hidden "+" add button docked inside its right edge.
 * F4, Space in a read-only box, and double-click while the browse button is enabled all call
 * raiseClick. Insert calls raiseAddClick while the add button is shown. Derived classes override
 * these two methods to run their own actions.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanbeVex
{
    public class DMTextBoxWithButton : TextBox
    {
        DMPanelButton _button;
        DMPanelButton _addButton;        
        IContainer components;

        public DMTextBoxWithButton()
        {
            _button = new DMPanelButton();
            _button.Text = "...";
            _button.Width = 25;
            _button.Cursor = Cursors.Default;
            _addButton = new DMPanelButton();
            _addButton.Text = "+";
            _addButton.Width = 25;
            _addButton.Cursor = Cursors.Default;
            _addButton.Visible = false;
            InitializeComponent();
            // Both buttons dock right, and the one added last, the browse button, takes the outer
            // edge, so a visible "+" sits to its left.
            _addButton.Dock = DockStyle.Right;
            this.Controls.Add(_addButton);
            _button.Dock = DockStyle.Right;
            this.Controls.Add(_button);
        }

        public DMPanelButton Button
        {
            get
            {
                return _button;
            }
        }

        protected DMPanelButton AddButton
        {
            get
            {
                return _addButton;
            }
        }

        /// <summary>
        /// Reads and sets the add button's visibility, which also gates the Insert shortcut in
        /// OnKeyDown.
        /// </summary>
        public bool EnableAdd
        {
            get
            {
                return _addButton.Visible;
            }
            set
            {
                _addButton.Visible = value;
            }
        }

        protected virtual void raiseClick()
        {
            _button.RaiseClick();
        }

        protected virtual void raiseAddClick()
        {
            _addButton.RaiseClick();
        }

        /// <summary>
        /// F4 always triggers the browse action and skips base processing, so KeyDown subscribers
        /// never see it. Space and Insert are suppressed only when they trigger an action, and they
        /// still reach base.OnKeyDown. ReadOnly here is TextBox's own property, not the
        /// button-based ReadOnly that derived classes declare with new.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                raiseClick();
                return;
            }
            else if (e.KeyCode == Keys.Space)
            {
                if (ReadOnly)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    raiseClick();
                }
            }
            else if (( e.KeyCode == Keys.Insert) && (EnableAdd))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                raiseAddClick();
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// A double-click raises the browse action in place of the DoubleClick event; with the
        /// button disabled, the normal event is raised.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (Button.Enabled)
            {
                raiseClick();
            }
            else
            {
                base.OnDoubleClick(e);
            }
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
            components = new System.ComponentModel.Container();
        }
    }
}

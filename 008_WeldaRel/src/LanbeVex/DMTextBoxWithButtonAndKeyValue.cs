/*
 * A read-only text box with browse and add buttons that hands both actions to subscribers of
 * OnButtonClick and OnAddButtonClick, and carries an arbitrary KeyValue beside the shown text.
 * Clicking a button focuses the box, raises the event and selects all text. The raise methods
 * lower the owning form's TopMost while the event runs. ReadOnly enables or disables both buttons
 * together.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanbeVex
{
    public class DMTextBoxWithButtonAndKeyValue : DMTextBoxWithButton
    {
        /// <summary>
        /// Holds any object stored by the caller; this class never reads or sets it itself.
        /// </summary>
        object _keyValue;
        IContainer components;
        public DMTextBoxWithButtonAndKeyValue() : base()
        {
            InitializeComponent();
            base.ReadOnly = true;
            this.Button.Click += Button_Click;
            this.AddButton.Click += DMTextBoxWithButtonAndKeyValue_AddClick;            
        }

        private void DMTextBoxWithButtonAndKeyValue_AddClick(object sender, System.EventArgs e)
        {
            Focus();
            RaiseAddClick();
            SelectAll();
        }

        /// <summary>
        /// The F4, Space and double-click paths from the base class reach this method, so it checks
        /// Button.Enabled itself before raising OnButtonClick.
        /// </summary>
        protected override void raiseClick()
        {
            if (!Button.Enabled)
            {
                return;
            }
            RaiseButtonClick();
        }

        private void Button_Click(object sender, EventArgs e)
        {
            Focus();
            RaiseButtonClick();
            SelectAll();
        }


         public object KeyValue
        {
            get
            {
                return _keyValue;
            }
            set
            {
                _keyValue = value;    
            }
        }

        /// <summary>
        /// The add button follows the browse button, so setting ReadOnly to true disables both.
        /// </summary>
        void setReadOnly(bool value)
        {
            Button.Enabled = !value;
            AddButton.Enabled = Button.Enabled;
        }

        public new bool ReadOnly
        {
            get
            {
                return !Button.Enabled;
            }
            set
            {
                setReadOnly(value);    
            }
        }

        /// <summary>
        /// If the owning form is top-most, TopMost is cleared while the handler runs and set back
        /// afterwards, so a window the handler opens is not kept beneath the form. With no form, or
        /// a form that was not top-most, nothing is changed.
        /// </summary>
        public void RaiseAddClick()
        {
            var form = FindForm();
            var isTopmost = false;
            if (form != null)
            {
                isTopmost = form.TopMost;
                if (isTopmost)
                {
                    form.TopMost = false;
                }
            }

            if (OnAddButtonClick != null)
            {
                OnAddButtonClick(this, new System.EventArgs());
            }

            if (isTopmost)
            {
                form.TopMost = true;
            }
        }

        /// <summary>
        /// Applies the same TopMost handling as RaiseAddClick, here around OnButtonClick.
        /// </summary>
        public void RaiseButtonClick()
        {
            var form = FindForm();
            var isTopmost = false;
            if (form != null)
            {
                isTopmost = form.TopMost;
                if (isTopmost)
                {
                    form.TopMost = false;
                }
            }

            if (OnButtonClick!=null)
            {
                OnButtonClick(this, new System.EventArgs());
            }

            if (isTopmost)
            {
                form.TopMost = true;
            }
        }

        public event EventHandler OnButtonClick;
        public event EventHandler OnAddButtonClick;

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

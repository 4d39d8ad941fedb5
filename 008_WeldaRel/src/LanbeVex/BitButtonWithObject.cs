using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Button that carries a DialogResult and an arbitrary Value for the caller to read back, for
    /// example after a click. This class only stores them.
    /// </summary>
    public class BitButtonWithObject : BitButton
    {
        DialogResult _dr;
        object _value;

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        #region Constructor & Destructor
        public BitButtonWithObject()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Constructor & Destructor

        #region Public Properties
        /// <summary>
        /// Only stored here. Nothing in this class applies it to a form.
        /// </summary>
        public System.Windows.Forms.DialogResult DialogResult
        {
            get
            {
                return _dr;
            }
            set
            {
                _dr = value;
            }
        }
        /// <summary>
        /// Any object, including null. It is held by reference and not copied.
        /// </summary>
        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        #endregion
    }
}

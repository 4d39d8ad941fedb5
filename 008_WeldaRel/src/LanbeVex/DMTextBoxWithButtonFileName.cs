/*
 * A text box whose browse button opens a file dialog, puts the chosen path into the text and
 * raises OnFileSelected. FileName is the text under another name, and selectFileName is virtual so
 * a derived class can act on the chosen file.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanbeVex
{
    public class DMTextBoxWithButtonFileName : DMTextBoxWithButton
    {
        /// <summary>
        /// A dialog filter in the "description|pattern" form, used until FilterString is set.
        /// </summary>
        static string defaultFilterString = "All files|*.*";
        string _filterString;
        IContainer components;

        void setFilterString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                _filterString = defaultFilterString;
                return;
            }

            if (value.IndexOf("|") < 0) 
            { 
                _filterString = defaultFilterString;
                return;
            }

            _filterString = value;
        }

        /// <summary>
        /// The dialog opens on the current FileName when there is one. Only an OK result changes
        /// the text and raises OnFileSelected; on cancel the text is left as it was. The dialog is
        /// disposed before returning.
        /// </summary>
        protected virtual void selectFileName()
        {
            OpenFileDialog oDialog = new OpenFileDialog();
            oDialog.Filter = FilterString;
            if (! string.IsNullOrEmpty(FileName))
            {
                oDialog.FileName = FileName;
            }
            if (oDialog.ShowDialog() == DialogResult.OK)
            {
                Text = oDialog.FileName;
                
                if (OnFileSelected != null)
                {
                    OnFileSelected(this, new System.EventArgs());
                }
            }

            oDialog.Dispose();            
        }

        public DMTextBoxWithButtonFileName() : base()
        {
            _filterString = defaultFilterString;
            InitializeComponent();
            this.Button.Click += Button_Click;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            selectFileName();
        }

        /// <summary>
        /// Stored as given and assigned to OpenFileDialog.Filter when the dialog opens; a value
        /// that is not a valid filter makes that assignment throw ArgumentException.
        /// </summary>
        public string FilterString
        {
            get
            {
                return _filterString;
            }
            set
            {
                _filterString = value;                
            }
        }

        public string FileName
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        public event EventHandler OnFileSelected;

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

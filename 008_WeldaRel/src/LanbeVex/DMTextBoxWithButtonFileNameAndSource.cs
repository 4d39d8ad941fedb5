/*
 * Extends the file-name box so it reads the chosen file's bytes into Source and shows the text in
 * bold when bytes were loaded, and in regular style otherwise.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace LanbeVex
{
    public class DMTextBoxWithButtonFileNameAndSource : DMTextBoxWithButtonFileName
    {
        byte[] _source;
        Font _fillSourceFont;
        Font _emptySourceFont;
        IContainer components;

        /// <summary>
        /// On success the bytes are stored and FileName is set. On failure the error message is
        /// shown in a message box and FileName is cleared.
        /// </summary>
        void loadSource(string fileName)
        {
            try
            {
                _source = System.IO.File.ReadAllBytes(fileName);
                FileName = fileName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                FileName = string.Empty;
            }
        }

        bool isSourceFill()
        {
            if (_source == null)
            {
                return false;
            }            
            if (_source.Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs after the base dialog. FileName holds the text whether or not the user confirmed,
        /// so after a cancel a non-empty earlier value is read again.
        /// </summary>
        protected override void selectFileName()
        {            
            base.selectFileName();
            if (!string.IsNullOrEmpty(FileName))
            {
                loadSource(FileName);
            }
            // The font switches to bold only when Source holds at least one byte.
            if (isSourceFill())
            {
                Font = _fillSourceFont;
            }
            else
            {
                Font = _emptySourceFont;
            }            
        }

        public DMTextBoxWithButtonFileNameAndSource() : base()
        {
            InitializeComponent();
            // Both fonts derive from the font in effect at construction, so a later change to Font
            // is not reflected in them.
            _fillSourceFont = new Font(Font, System.Drawing.FontStyle.Bold);
            _emptySourceFont = new Font(Font, System.Drawing.FontStyle.Regular);
        }

        public byte[] Source
        {
            get
            {
                return _source;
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

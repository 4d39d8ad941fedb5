using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Base of the long text components: a text box under a tool bar. Derived components load the
    /// text with SetText and override Save to store it; the base Save writes it to a file the
    /// user picks.
    /// </summary>
    public partial class LongTextEditor : UserControl
    {
        private bool _editable = true;

        public LongTextEditor()
        {
            InitializeComponent();
            UpdateEditState();
        }

        public bool Editable
        {
            get { return _editable; }
            set
            {
                _editable = value;
                UpdateEditState();
            }
        }

        public void SetEditable(bool value)
        {
            Editable = value;
        }

        public void SetText(string value)
        {
            richTextBox1.Text = value ?? string.Empty;
            richTextBox1.Modified = false;
            UpdateEditState();
        }

        public string GetText()
        {
            return richTextBox1.Text;
        }

        protected virtual void Save()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Текстовые файлы|*.txt|Все файлы|*.*";
                dlg.DefaultExt = ".txt";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllText(dlg.FileName, richTextBox1.Text, Encoding.UTF8);
                    richTextBox1.Modified = false;
                }
            }
        }

        private void UpdateEditState()
        {
            richTextBox1.ReadOnly = !_editable;
            tsbSave.Enabled = _editable;
        }

        private void TsbSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void TsbWordWrap_Click(object sender, EventArgs e)
        {
            tsbWordWrap.Checked = !tsbWordWrap.Checked;
            richTextBox1.WordWrap = tsbWordWrap.Checked;
        }
    }
}

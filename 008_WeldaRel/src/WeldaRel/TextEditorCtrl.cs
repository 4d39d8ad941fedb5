/*
 * Shows text in a monospace multi-line box whose toolbar saves the text to a file, copies all of
 * it to the clipboard and turns word wrap on or off. Callers set and read the text through
 * Content.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Plain text view with saving to a file and word wrap on demand.
    /// </summary>
    public partial class TextEditorCtrl : UserControl
    {
        public TextEditorCtrl()
        {
            InitializeComponent();
        }

        public string Content
        {
            get { return tbContent.Text; }
            set
            {
                // Null is stored as empty text, and the caret goes to the start with nothing
                // selected.
                tbContent.Text = value ?? string.Empty;
                tbContent.Select(0, 0);
            }
        }

        private void TsbSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Текстовые файлы|*.txt|Все файлы|*.*";
                dlg.DefaultExt = ".txt";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Encoding.UTF8 writes a byte order mark, and an existing file is replaced.
                    File.WriteAllText(dlg.FileName, tbContent.Text, Encoding.UTF8);
                }
            }
        }

        private void TsbCopy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, hence the length check.
            if (tbContent.TextLength > 0)
            {
                Clipboard.SetText(tbContent.Text);
            }
        }

        private void TsbWordWrap_Click(object sender, EventArgs e)
        {
            // The button's checked state is the wrap flag, and it starts off like the text box.
            tsbWordWrap.Checked = !tsbWordWrap.Checked;
            tbContent.WordWrap = tsbWordWrap.Checked;
        }
    }
}

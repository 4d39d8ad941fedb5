namespace WeldaRel.Config
{
    /// <summary>
    /// The text of a CodeTextEditor, edited by offsets; an edit is undone as one step.
    /// </summary>
    public class CodeTextDocument
    {
        private readonly CodeTextEditor _editor;

        internal CodeTextDocument(CodeTextEditor editor)
        {
            _editor = editor;
        }

        public int TextLength
        {
            get { return _editor.TextBox.TextLength; }
        }

        /// <summary>
        /// Replaces length characters from offset with text and puts the caret after it.
        /// </summary>
        public void Replace(int offset, int length, string text)
        {
            System.Windows.Forms.RichTextBox box = _editor.TextBox;
            box.Select(offset, length);
            box.SelectedText = text ?? string.Empty;
        }
    }
}

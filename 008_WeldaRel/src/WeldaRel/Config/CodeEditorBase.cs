/*
 * Hosts a CodeTextEditor under a toolbar and keeps `_loadedText` as the baseline text, which
 * change detection, Reject and Apply all work against. Toolbar clicks go to virtual hooks:
 * CustomSelect, CustomExecute and CustomApply. When a hook returns false, ReportFailure tells the
 * user, through ApplicationManager when one is set and through a message box otherwise. Subclasses
 * shape the editor through GetCaption, GetDefaultFileExtension, SetSyntaxSQL and SetApplyMode, and
 * they override the hooks. Setting CommandText is the one public way to load text and set the
 * baseline. New, Open and Reject change the editor text without touching the baseline.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel.Config
{
    /// <summary>
    /// Editor of a command text with its toolbar: new text, file open and save, the element picker
    /// (Select), the code generator, execution and the view of the result, Apply and Reject.
    /// Execute and Apply show only when a subclass implements them; the result button shows once
    /// someone listens to it. Apply and Reject go to their listeners, or else to CustomApply and
    /// to the text last loaded.
    /// </summary>
    public partial class CodeEditorBase : UserControl, IVisualGingerElement
    {
        /// <summary>
        /// Lower-case words that SetSyntaxSQL hands to the editor together with the "--" marker.
        /// ShowSelector later inserts the chosen word in upper case.
        /// </summary>
        private static readonly string[] SqlKeywords =
        {
            "select", "from", "where", "and", "or", "not", "in", "is", "null", "like", "between", "exists",
            "insert", "into", "values", "update", "set", "delete", "create", "alter", "drop", "table", "view",
            "procedure", "proc", "function", "trigger", "index", "begin", "end", "if", "else", "while",
            "return", "declare", "as", "on", "join", "inner", "left", "right", "outer", "full", "cross",
            "group", "by", "order", "having", "distinct", "top", "union", "all", "case", "when", "then",
            "exec", "execute", "go", "primary", "key", "foreign", "references", "default", "asc", "desc",
            "int", "bigint", "smallint", "bit", "decimal", "numeric", "float", "money", "varchar",
            "nvarchar", "char", "nchar", "text", "datetime", "date", "uniqueidentifier", "output",
            "transaction", "commit", "rollback", "with", "nolock", "add", "column", "constraint", "use", "cast", "convert", "isnull", "count",
            "sum", "min", "max", "avg", "getdate"
        };

        /// <summary>
        /// Backing delegate for the custom ViewResultButtonClick accessors, so that subscribing can
        /// also toggle the button's visibility.
        /// </summary>
        private EventHandler _viewResultButtonClick;
        /// <summary>
        /// Baseline text. It is set by the CommandText setter and by a successful CustomApply,
        /// compared by IsTextChanged, and restored by Reject when Reject has no listener.
        /// </summary>
        private string _loadedText = string.Empty;

        public CodeEditorBase()
        {
            InitializeComponent();
            // GetType() gives the runtime type even inside the base constructor. So a subclass
            // that overrides CustomExecute, such as CodeEditorConfigScript, gets a visible Execute
            // button.
            tsbExecute.Visible = IsOverridden("CustomExecute");
            // Apply, Reject and their separator stay hidden until a subclass calls
            // SetApplyMode(true).
            tsbApply.Visible = false;
            tsbReject.Visible = false;
            toolStripSeparator3.Visible = false;
        }

        public event EventHandler Apply;

        public event EventHandler Reject;

        /// <summary>
        /// The result button shows while someone listens.
        /// </summary>
        public event EventHandler ViewResultButtonClick
        {
            add
            {
                _viewResultButtonClick += value;
                // Visibility follows whether any handler is left, so removing the last handler
                // hides the button again.
                tsbViewResult.Visible = _viewResultButtonClick != null;
            }
            remove
            {
                _viewResultButtonClick -= value;
                tsbViewResult.Visible = _viewResultButtonClick != null;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GingerAppManager ApplicationManager { get; set; }

        /// <summary>
        /// Setting the text makes it the text Reject goes back to.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CommandText
        {
            get
            {
                return textEditorControl1.Text;
            }
            set
            {
                // Null is stored as an empty string, so IsTextChanged then compares the editor
                // text against "".
                _loadedText = value ?? string.Empty;
                textEditorControl1.Text = _loadedText;
            }
        }

        public string Caption
        {
            get { return GetCaption(); }
        }

        public bool Closeable
        {
            get { return true; }
        }

        public void Release()
        {
            // Drops every subscriber of the three events, so the control no longer keeps its
            // listeners reachable.
            _viewResultButtonClick = null;
            Apply = null;
            Reject = null;
        }

        protected ToolStrip ToolStrip
        {
            get { return toolStrip1; }
        }

        /// <summary>
        /// Offers the keywords of the syntax for insertion at the caret.
        /// </summary>
        public virtual void ShowSelector()
        {
            // Comes from the editor's current syntax. With SetSyntaxSQL this is the SqlKeywords
            // list; with no syntax set it is empty and the message below appears.
            string[] keywords = textEditorControl1.Keywords;
            if (keywords.Length == 0)
            {
                MessageBox.Show("Нет элементов для вставки", GetCaption(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Array.Sort(keywords, StringComparer.OrdinalIgnoreCase);
            string selected;
            if (InputUtils.SelectString(keywords, "Вставить", "Выберите слово для вставки в текст", out selected))
            {
                // For example, a chosen "select" is inserted as "SELECT".
                InsertText(selected.ToUpperInvariant());
            }
        }

        /// <summary>
        /// Returns true by default, so the base picker never triggers the "Выбор" failure report.
        /// An override that returns false does trigger it.
        /// </summary>
        public virtual bool CustomSelect()
        {
            ShowSelector();
            return true;
        }

        /// <summary>
        /// With no Apply listener and no override, this false makes Apply report a "Сохранение"
        /// failure.
        /// </summary>
        public virtual bool CustomApply()
        {
            return false;
        }

        public virtual bool CustomExecute()
        {
            return false;
        }

        protected virtual string GetDefaultFileExtension()
        {
            return ".txt";
        }

        protected virtual string GetCaption()
        {
            return "Редактор";
        }

        /// <summary>
        /// Starts an empty text, after confirmation when the text has been changed.
        /// </summary>
        protected virtual void New()
        {
            if (IsTextChanged() && MessageBox.Show("Текст изменен. Очистить?", GetCaption(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Replaces the whole document but leaves `_loadedText` untouched. The cleared text
            // therefore counts as changed, and Reject brings the baseline back.
            textEditorControl1.Document.Replace(0, textEditorControl1.Document.TextLength, string.Empty);
        }

        protected void SetSyntaxSQL()
        {
            textEditorControl1.SetSyntax(SqlKeywords, "--");
        }

        protected void SetInfoLabelText(string value)
        {
            lblInfo.Text = value ?? string.Empty;
        }

        /// <summary>
        /// The point below the caret in this control's coordinates.
        /// </summary>
        protected Point GetCaretPosition()
        {
            // Editor coordinates are shifted by the editor's offset inside this control. With the
            // editor docked under the 25-pixel toolbar, a caret point of (10, 40) becomes (10,
            // 65).
            Point p = textEditorControl1.GetCaretPosition();
            p.Offset(textEditorControl1.Left, textEditorControl1.Top);
            return p;
        }

        protected void InsertText(string text)
        {
            textEditorControl1.InsertText(text);
        }

        /// <summary>
        /// Shows Apply and Reject for a text that belongs to something that can keep it.
        /// </summary>
        protected void SetApplyMode(bool value)
        {
            tsbApply.Visible = value;
            tsbReject.Visible = value;
            toolStripSeparator3.Visible = value;
        }

        protected bool IsTextChanged()
        {
            // An ordinal comparison, so any difference at all, including case or trailing
            // whitespace, counts as a change.
            return !string.Equals(textEditorControl1.Text, _loadedText, StringComparison.Ordinal);
        }

        private bool IsOverridden(string methodName)
        {
            // Type.EmptyTypes matches the public parameterless overload. When no subclass
            // overrides it, DeclaringType is CodeEditorBase and the result is false.
            System.Reflection.MethodInfo method = GetType().GetMethod(methodName, Type.EmptyTypes);
            return method != null && method.DeclaringType != typeof(CodeEditorBase);
        }

        private void ReportFailure(string action)
        {
            // The message is the action word followed by " не выполнено", titled with the subclass
            // caption.
            if (ApplicationManager != null)
            {
                ApplicationManager.SendMessage(action + " не выполнено", GetCaption(), MessageLevel.Warning);
            }
            else
            {
                MessageBox.Show(action + " не выполнено", GetCaption(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void tsbNew_Click(object sender, EventArgs e)
        {
            New();
        }

        private void tsbOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                string ext = GetDefaultFileExtension();
                // For ".sql" this builds "Файлы .sql|*.sql|Все файлы|*.*".
                dlg.Filter = "Файлы " + ext + "|*" + ext + "|Все файлы|*.*";
                dlg.DefaultExt = ext;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The file is read as UTF-8 and the baseline is left as it was. The loaded
                    // content counts as changed, and Reject returns to the earlier text.
                    textEditorControl1.Document.Replace(0, textEditorControl1.Document.TextLength, File.ReadAllText(dlg.FileName, Encoding.UTF8));
                }
            }
        }

        private void tsbSaveFile_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                string ext = GetDefaultFileExtension();
                dlg.Filter = "Файлы " + ext + "|*" + ext + "|Все файлы|*.*";
                dlg.DefaultExt = ext;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Writes the current editor text as UTF-8, whatever the baseline holds.
                    File.WriteAllText(dlg.FileName, textEditorControl1.Text, Encoding.UTF8);
                }
            }
        }

        private void tsbSelect_Click(object sender, EventArgs e)
        {
            if (!CustomSelect())
            {
                ReportFailure("Выбор");
            }
        }

        private void tsbExecute_Click(object sender, EventArgs e)
        {
            // The wait cursor is reset in finally, so it is restored even when CustomExecute
            // throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                if (!CustomExecute())
                {
                    ReportFailure("Выполнение");
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void tsbViewResult_Click(object sender, EventArgs e)
        {
            _viewResultButtonClick?.Invoke(this, EventArgs.Empty);
        }

        private void tsbApply_Click(object sender, EventArgs e)
        {
            // A listener takes over entirely: CustomApply is skipped and the baseline is not
            // updated here.
            if (Apply != null)
            {
                Apply(this, EventArgs.Empty);
                return;
            }
            if (CustomApply())
            {
                // The baseline advances only on success, so a later Reject returns to the applied
                // text.
                _loadedText = textEditorControl1.Text;
            }
            else
            {
                ReportFailure("Сохранение");
            }
        }

        private void tsbReject_Click(object sender, EventArgs e)
        {
            // As with Apply, a listener replaces the built-in restore.
            if (Reject != null)
            {
                Reject(this, EventArgs.Empty);
                return;
            }
            // Writes through the editor rather than CommandText, so the baseline stays as it is.
            textEditorControl1.Text = _loadedText;
        }
    }
}

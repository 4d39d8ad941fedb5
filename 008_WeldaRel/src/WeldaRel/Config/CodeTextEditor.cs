/*
 * Wraps a RichTextBox with a line-number panel and regex-based syntax colouring. A text change
 * restarts a 400 ms timer, so colouring runs once typing pauses, while setting Text or the syntax
 * colours at once. Until SetSyntax has built the regex, Colorize does nothing. Colouring selects
 * each match and sets its colour, then puts back the user's selection and the Modified flag. The
 * line-number panel repaints on every text change, scroll and resize, reading line positions back
 * from the text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WeldaRel.Config
{
    /// <summary>
    /// A plain code editor: monospaced text with line numbers and, once keywords are set, the
    /// keywords, quoted strings and comments coloured.
    /// </summary>
    public partial class CodeTextEditor : UserControl
    {
        /// <summary>
        /// Colours for the three named groups of the syntax regex; any other text takes the box's
        /// ForeColor.
        /// </summary>
        private static readonly Color KeywordColor = Color.Blue;
        private static readonly Color StringColor = Color.DarkRed;
        private static readonly Color CommentColor = Color.Green;

        private readonly CodeTextDocument _document;
        /// <summary>
        /// Null until SetSyntax runs, and while it is null nothing is coloured.
        /// </summary>
        private Regex _keywordsRegex;
        private string[] _keywords = new string[0];
        /// <summary>
        /// True while Colorize moves selections and sets colours, so its own changes neither
        /// re-enter it nor restart the timer through TextChanged.
        /// </summary>
        private bool _coloring;

        public CodeTextEditor()
        {
            InitializeComponent();
            _document = new CodeTextDocument(this);
        }

        [Browsable(false)]
        public CodeTextDocument Document
        {
            get { return _document; }
        }

        /// <summary>
        /// Hiding the docked panel lets the filled text box take its width; GetCaretPosition
        /// follows this because it adds the box's Left.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowLineNumbers
        {
            get
            {
                return pnlLineNumbers.Visible;
            }
            set
            {
                pnlLineNumbers.Visible = value;
                pnlLineNumbers.Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return rtbCode.Text;
            }
            set
            {
                // Null becomes empty text, and colouring runs at once instead of waiting for the
                // timer.
                rtbCode.Text = value ?? string.Empty;
                ColorizeNow();
            }
        }

        internal RichTextBox TextBox
        {
            get { return rtbCode; }
        }

        public string[] Keywords
        {
            get
            {
                // A copy, so changing the returned array does not change the keywords the editor
                // holds.
                return (string[])_keywords.Clone();
            }
        }

        /// <summary>
        /// Keywords are matched as whole words without case; comments start with lineComment (to
        /// the end of the line) or are /* */ blocks.
        /// </summary>
        public void SetSyntax(string[] keywords, string lineComment)
        {
            _keywords = keywords ?? new string[0];
            List<string> parts = new List<string>();
            if (!string.IsNullOrEmpty(lineComment))
            {
                parts.Add("(?<comment>" + Regex.Escape(lineComment) + "[^\\n]*|/\\*.*?\\*/)");
            }
            // A single-quoted string in which '' stands for a quote inside it. The closing quote
            // is optional, so an unclosed string is coloured to the end of the text. For 'it''s'
            // one match covers all seven characters.
            parts.Add("(?<string>'(?:[^']|'')*'?)");
            if (_keywords.Length > 0)
            {
                List<string> words = new List<string>();
                foreach (string keyword in _keywords)
                {
                    words.Add(Regex.Escape(keyword));
                }
                // Whole words only: with the keyword and, \b leaves band and andy uncoloured, and
                // IgnoreCase lets AND match too.
                parts.Add("(?<keyword>\\b(?:" + string.Join("|", words) + ")\\b)");
            }
            // At each position the alternatives are tried in this order and matches never overlap,
            // so a quote inside a comment does not start a string, and a keyword inside a string
            // or comment stays uncoloured.
            _keywordsRegex = new Regex(string.Join("|", parts), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            ColorizeNow();
        }

        public void InsertText(string text)
        {
            rtbCode.SelectedText = text ?? string.Empty;
            rtbCode.Focus();
        }

        /// <summary>
        /// The point just below the caret, in this control's coordinates.
        /// </summary>
        public Point GetCaretPosition()
        {
            Point p = rtbCode.GetPositionFromCharIndex(rtbCode.SelectionStart);
            // The point is moved by the box's offset inside this control and down one font height
            // to sit below the line. A caret at (10, 20) in a box at Left 40 and Top 0, with a
            // 16-pixel font, gives (50, 36).
            p.Offset(rtbCode.Left, rtbCode.Top + rtbCode.Font.Height);
            return p;
        }

        private void ColorizeNow()
        {
            // A pending tick is dropped because colouring now makes it redundant.
            timerColor.Stop();
            Colorize();
            pnlLineNumbers.Invalidate();
        }

        private void Colorize()
        {
            if (_keywordsRegex == null || _coloring)
            {
                return;
            }
            _coloring = true;
            // Colouring moves the selection over the whole text and over each match and changes
            // formatting, so the selection and Modified are saved here and restored afterwards to
            // hide this from the user and from readers of Modified.
            int selectionStart = rtbCode.SelectionStart;
            int selectionLength = rtbCode.SelectionLength;
            bool modified = rtbCode.Modified;
            rtbCode.SuspendLayout();
            try
            {
                rtbCode.SelectAll();
                // Every character first goes back to the default colour, so text that no longer
                // matches, such as text after a deleted quote, loses its old colour.
                rtbCode.SelectionColor = rtbCode.ForeColor;
                foreach (Match m in _keywordsRegex.Matches(rtbCode.Text))
                {
                    rtbCode.Select(m.Index, m.Length);
                    if (m.Groups["comment"].Success)
                    {
                        rtbCode.SelectionColor = CommentColor;
                    }
                    else if (m.Groups["string"].Success)
                    {
                        rtbCode.SelectionColor = StringColor;
                    }
                    else
                    {
                        rtbCode.SelectionColor = KeywordColor;
                    }
                }
                rtbCode.Select(selectionStart, selectionLength);
            }
            finally
            {
                rtbCode.Modified = modified;
                rtbCode.ResumeLayout();
                _coloring = false;
            }
        }

        private void rtbCode_TextChanged(object sender, EventArgs e)
        {
            if (_coloring)
            {
                return;
            }
            // Stop then Start restarts the interval, so each keystroke delays colouring until 400
            // ms after the last change.
            timerColor.Stop();
            timerColor.Start();
            pnlLineNumbers.Invalidate();
        }

        private void timerColor_Tick(object sender, EventArgs e)
        {
            timerColor.Stop();
            Colorize();
        }

        /// <summary>
        /// Colours set before the text box had a window are lost, so the text is coloured again.
        /// </summary>
        private void rtbCode_HandleCreated(object sender, EventArgs e)
        {
            timerColor.Stop();
            timerColor.Start();
        }

        /// <summary>
        /// Mono gives the focus to a clicked control only inside a window that holds the focus
        /// already, which the main window does not after a dialog has closed.
        /// </summary>
        private void rtbCode_MouseDown(object sender, MouseEventArgs e)
        {
            rtbCode.Focus();
        }

        private void rtbCode_VScroll(object sender, EventArgs e)
        {
            pnlLineNumbers.Invalidate();
        }

        private void rtbCode_Resize(object sender, EventArgs e)
        {
            pnlLineNumbers.Invalidate();
        }

        private void pnlLineNumbers_Paint(object sender, PaintEventArgs e)
        {
            int lineHeight = rtbCode.Font.Height;
            // The character at the top-left corner of the text area gives the first visible line,
            // so the numbering follows scrolling.
            int firstIndex = rtbCode.GetCharIndexFromPosition(new Point(1, 1));
            int line = rtbCode.GetLineFromCharIndex(firstIndex);
            // An empty box has no lines but still shows the number 1.
            int lineCount = Math.Max(1, rtbCode.Lines.Length);
            using (Brush brush = new SolidBrush(SystemColors.GrayText))
            {
                while (line < lineCount)
                {
                    int charIndex = rtbCode.GetFirstCharIndexFromLine(line);
                    // When no first character index is found for a line, its top is estimated from
                    // the line height.
                    int y = charIndex < 0 ? line * lineHeight : rtbCode.GetPositionFromCharIndex(charIndex).Y;
                    if (y > pnlLineNumbers.Height)
                    {
                        break;
                    }
                    string number = (line + 1).ToString(CultureInfo.InvariantCulture);
                    SizeF size = e.Graphics.MeasureString(number, rtbCode.Font);
                    // Numbers are right-aligned with a 2-pixel margin: in a 40-pixel panel, a
                    // number 14 pixels wide starts at x = 24.
                    e.Graphics.DrawString(number, rtbCode.Font, brush, pnlLineNumbers.Width - size.Width - 2, y + rtbCode.Top);
                    line++;
                }
            }
        }
    }
}

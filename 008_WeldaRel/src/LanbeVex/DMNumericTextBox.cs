/*
 * A WinForms TextBox that keeps its content to digits in three ways. OnKeyDown swallows every key
 * except digits, editing shortcuts and navigation keys. WndProc intercepts the paste message and
 * lets it through only when CheckPasteValid finds all-digit clipboard text. OnTextChanged replaces
 * any text that is empty or holds a non-digit with the default text. Swallowed keys and pastes are
 * reported through the KeyRejected and PasteRejected events rather than through exceptions. The
 * default text is "0" unless changed through DefaultText, and OnTextChanged accepts it without a
 * further change only when it is all digits.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace LanbeVex
{
    [Description("A TextBox that only allows digits to be entered.")]
    public class DMNumericTextBox : TextBox
    {
        #region Data Members

        /// <summary>
        /// Win32 message an edit control receives when it is asked to paste, whether from Ctrl+V or
        /// a context menu; WndProc compares each incoming message with it.
        /// </summary>
        public const int WM_PASTE = 0x0302;

        /// <summary>
        /// Outcome of CheckPasteValid: Unknown when reading the clipboard throws, NoData when it
        /// holds no text, InvalidCharacter when the text has a non-digit, and Accepted when the
        /// paste may go ahead; only the first three are ever passed to PasteRejected.
        /// </summary>
        public enum PasteRejectReasons
        {
            Unknown,
            NoData,
            InvalidCharacter,
            Accepted
        }

        /// <summary>
        /// Text restored when the box is left empty or receives non-digits; it is set to "0" in the
        /// constructor and never becomes empty afterwards, because the DefaultText setter throws on
        /// empty input.
        /// </summary>
        private string defaultText;
        IContainer components;

        #endregion

        #region Class Events

        /// <summary>
        /// An event that occurs whenever a KeyDown is suppressed.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs whenever a KeyDown event is suppressed.")]
        public event EventHandler<KeyRejectedEventArgs> KeyRejected;

        /// <summary>
        /// An event that occurs whenever a paste is suppressed.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs whenever a paste attempt is suppressed.")]
        public event EventHandler<PasteEventArgs> PasteRejected;

        #endregion

        #region Class Event Argument Classes

        /// <summary>
        /// KeyRejectedEventArgs
        /// </summary>
        public class KeyRejectedEventArgs : EventArgs
        {

            private Keys m_Key;

            [ReadOnly(true)]
            public Keys Key
            {
                get
                {
                    return m_Key;
                }
            }

            public KeyRejectedEventArgs(Keys key)
            {
                m_Key = key;
            }

            public override string ToString()
            {
                return $"Rejected Key: {Key}";
            }
        }

        /// <summary>
        /// PasteEventArgs
        /// </summary>
        public class PasteEventArgs : EventArgs
        {
            private string m_OriginalText;

            [ReadOnly(true)]
            public string OriginalText
            {
                get
                {
                    return m_OriginalText;
                }
            }

            private string m_ClipboardText;

            [ReadOnly(true)]
            public string ClipboardText
            {
                get
                {
                    return m_ClipboardText;
                }
            }

            /// <summary>
            /// Text the box would hold after the paste, which is the current text with the
            /// selection replaced by the clipboard text; it stays empty when the clipboard had no
            /// text or could not be read.
            /// </summary>
            private string m_TextResult;

            [ReadOnly(true)]
            public string TextResult
            {
                get
                {
                    return m_TextResult;
                }
            }

            private PasteRejectReasons m_RejectReason;

            [ReadOnly(true)]
            public PasteRejectReasons RejectReason
            {
                get
                {
                    return m_RejectReason;
                }
            }

            public PasteEventArgs(string originalText, string clipboardText, string textResult, PasteRejectReasons rejectReason)
            {
                m_OriginalText = originalText;
                m_ClipboardText = clipboardText;
                m_TextResult = textResult;
                m_RejectReason = rejectReason;
            }

            public override string ToString()
            {
                return $"Rejected reason: {RejectReason}";
            }

        }

        #endregion

        #region Properties


        /// <summary>
        /// The default value to use if the TextBox is empty when it loses focus.
        /// </summary>
        [DefaultValue("0")]
        [Category("Appearance")]
        [Browsable(true)]
        public string DefaultText
        {
            get
            {
                return defaultText;
            }
            // Changing the default also updates the displayed text when that text still equals the
            // old default. A box showing "0" switches to "5" when DefaultText becomes "5", while a
            // box showing "42" keeps it. Assigning the current value does nothing, and null or
            // empty throws ArgumentOutOfRangeException, leaving both values unchanged.
            set
            {
                string oldText = defaultText;

                if (defaultText != value)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        defaultText = value;

                        if (Text == oldText)
                        {
                            Text = defaultText;
                        }
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("value", "The default text cannot be empty.");
                    }
                }
            }
        }

        /// <summary>
        /// The text displayed in the TextBox.
        /// </summary>
        [DefaultValue("0")]
        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            // Passes straight to TextBox.Text, so the override only carries the designer
            // attributes above; every assignment still runs OnTextChanged.
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }


        /// <summary>
        /// Specifies how text is aligned in a TextBox control.
        /// </summary>
        [DefaultValue(typeof(HorizontalAlignment), "Right")]
        [Category("Appearance")]
        public new HorizontalAlignment TextAlign
        {
            // Hides the base property only to declare Right as its designer default, matching the
            // constructor, so the designer does not write Right out as a change.
            get
            {
                return base.TextAlign;
            }
            set
            {
                base.TextAlign = value;
            }
        }

        #endregion


        /// <summary>
        /// Setting Text here runs OnTextChanged, which lets "0" through because it is all digits.
        /// </summary>
        public DMNumericTextBox() : base()
        {
            TextAlign = HorizontalAlignment.Right;
            defaultText = "0";
            Text = defaultText;
        }

        /// <summary>
        /// Selecting the whole value on focus makes the first digit typed replace it instead of
        /// being appended, so "0" becomes "7" rather than "07".
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            SelectAll();

            base.OnGotFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // reject stays true for keys passed on to the TextBox and is cleared for keys this
            // method swallows.
            bool reject = true;

            bool allowedKeys;
            bool selectAllKeys;
            bool defaultKeys;
            bool navigationKeys;

            // Allows top-row and keypad digits, except when Shift alone is held, since on common
            // layouts Shift with a top-row digit types a symbol. Other modifiers are not checked
            // here.
            allowedKeys = ((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9)) && e.Modifiers != Keys.Shift;

            selectAllKeys = (e.KeyCode == Keys.A) && (e.Modifiers == Keys.Control);

            // Undo, cut, copy and paste shortcuts plus Delete and Backspace go on to the TextBox;
            // a paste is screened later in WndProc and the resulting text in OnTextChanged.
            defaultKeys = ((e.KeyCode == Keys.Z) && (e.Modifiers == Keys.Control)) || ((e.KeyCode == Keys.X) && (e.Modifiers == Keys.Control)) || ((e.KeyCode == Keys.C) && (e.Modifiers == Keys.Control)) || ((e.KeyCode == Keys.V) && (e.Modifiers == Keys.Control)) || (e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back);

            navigationKeys = (e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Down) || (e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Home) || (e.KeyCode == Keys.End);

            // Every other key, such as letters, Space and punctuation, is swallowed. Ctrl+A is
            // swallowed too, so the selection it asks for is made here.
            if (!(allowedKeys | defaultKeys | navigationKeys))
            {
                if (selectAllKeys)
                {
                    SelectAll();
                }

                reject = false;
            }

            if (!reject)
            {
                // Suppressing the key press keeps the character out of the text, and
                // base.OnKeyDown is not called, so KeyDown subscribers never see a swallowed key.
                e.SuppressKeyPress = true;
                e.Handled = true;

                // Ctrl+A is swallowed quietly, while any other swallowed key is reported with its
                // key code; for example, pressing the A key alone raises KeyRejected with Keys.A.
                if (!selectAllKeys)
                {
                    OnKeyRejected(new KeyRejectedEventArgs(e.KeyCode));
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// The default is restored before LostFocus is raised, so handlers of that event see a
        /// value rather than an empty box.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            if (string.IsNullOrEmpty(Text))
            {
                Text = defaultText;
            }

            base.OnLostFocus(e);
        }

        /// <summary>
        /// Empty text, or text with any character failing char.IsDigit, is replaced at once by the
        /// default and selected, so "12a" becomes "0" and deleting the whole value also yields "0".
        /// That assignment re-enters this method, and the nested call raises TextChanged for the
        /// default, while the outer call raises nothing for the replaced text. char.IsDigit also
        /// accepts decimal digits from other scripts.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            bool changeText = false;

            if (string.IsNullOrEmpty(Text))
            {
                changeText = true;
            }

            foreach (char c in Text)
            {
                if (!char.IsDigit(c))
                {
                    changeText = true;
                    break;
                }
            }

            if (changeText)
            {
                Text = defaultText;

                SelectAll();
            }
            else
            {
                base.OnTextChanged(e);
            }
        }

        /// <summary>
        /// Builds the report WndProc needs before the paste takes place: the text now shown, the
        /// clipboard text and the text that would result. For example, with Text "1234",
        /// SelectionStart 1 and SelectionLength 2, pasting "9" gives "194".
        /// </summary>
        private PasteEventArgs CheckPasteValid()
        {
            PasteRejectReasons reasonRejected = PasteRejectReasons.Accepted;

            string originalText = Text;
            string clipboardText = string.Empty;

            string textResult = string.Empty;

            // Any exception from reading the clipboard or building the result is caught and
            // reported as Unknown.
            try
            {
                clipboardText = Clipboard.GetText(TextDataFormat.Text);

                if (clipboardText.Length > 0)
                {
                    textResult = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, clipboardText);

                    // Only the pasted characters are checked, because the current text has already
                    // passed OnTextChanged.
                    foreach (char c in clipboardText)
                    {
                        // Only digits are allowed here, matching key input and OnTextChanged.
                        if (!char.IsDigit(c))
                        {
                            reasonRejected = PasteRejectReasons.InvalidCharacter;
                            break;
                        }
                    }
                }
                else
                {
                    reasonRejected = PasteRejectReasons.NoData;
                }
            }
            catch
            {
                reasonRejected = PasteRejectReasons.Unknown;
            }

            PasteEventArgs e = new PasteEventArgs(originalText, clipboardText, textResult, reasonRejected);

            return e;
        }


        /// <summary>
        /// A paste that CheckPasteValid does not accept never reaches the base handler, so the text
        /// stays as it was, the message returns zero and PasteRejected is raised. Accepted pastes
        /// and all other messages go to the TextBox unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PASTE)
            {
                PasteEventArgs pasteCheck = CheckPasteValid();

                if (pasteCheck.RejectReason != PasteRejectReasons.Accepted)
                {
                    m.Result = IntPtr.Zero;

                    OnPasteRejected(pasteCheck);
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }


        /// <summary>
        /// The delegate is copied to a local first, so a handler removed between the null test and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnKeyRejected(KeyRejectedEventArgs e)
        {
            EventHandler<KeyRejectedEventArgs> handler = KeyRejected;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised only from WndProc, with the reason and the would-be text carried in the event
        /// data.
        /// </summary>
        protected virtual void OnPasteRejected(PasteEventArgs e)
        {
            EventHandler<PasteEventArgs> handler = PasteRejected;

            if (handler != null)
            {
                handler(this, e);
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

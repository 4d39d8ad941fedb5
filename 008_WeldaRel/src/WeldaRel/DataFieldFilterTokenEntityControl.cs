/*
 * Edits a condition on the keys of a reference field. Values come from the app manager's entity
 * selector or reference-book selector, or from a typed prompt when neither applies. Each pick or
 * clear changes the TokenEntity at once, refreshes the display string and goes through
 * CommitValue, so a builder's token hears of it straight away. That is why WriteTokenValues has
 * nothing to do.
 */
using System;
using GingerCore;
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// Edits a condition on the keys of a reference field: the values are chosen one by one from
    /// the field's reference book or entity (or typed, for a field without one) and cleared all at
    /// once. The chosen keys go into the token as they are chosen.
    /// </summary>
    public partial class DataFieldFilterTokenEntityControl : DataFieldFilterTokenEditControl
    {
        public DataFieldFilterTokenEntityControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The keys show as one display string in a read-only box, so this runs again after every
        /// add or clear to keep the box in step with the token.
        /// </summary>
        protected override void ReadTokenValues()
        {
            tbValues.Text = ((TokenEntity)Token).GetValueDisplayString();
        }

        protected override void WriteTokenValues()
        {
            // The keys are written into the token by btnSelect and btnClear.
        }

        /// <summary>
        /// The text box gets the panel width minus both buttons, but never less than 20 px, and the
        /// buttons fill the panel height to its right. Example with panel left 0 and width 200:
        /// buttons 26 + 24 = 50, so the text box is 150 wide, Select starts at 150 and Clear at
        /// 176.
        /// </summary>
        protected override void ResetValueEditors(TokenMethod method)
        {
            System.Drawing.Rectangle area = ValuePanel.DisplayRectangle;
            int top = area.Top + (area.Height - tbValues.Height) / 2;
            int buttons = btnSelect.Width + btnClear.Width;
            tbValues.SetBounds(area.Left, top, Math.Max(20, area.Width - buttons), tbValues.Height);
            btnSelect.SetBounds(tbValues.Right, area.Top, btnSelect.Width, area.Height);
            btnClear.SetBounds(btnSelect.Right, area.Top, btnClear.Width, area.Height);
            // Bounds are set whatever the method, so the editors are already placed when a later
            // method choice makes them visible.
            bool needsValue = MethodNeedsValue(method);
            tbValues.Visible = needsValue;
            btnSelect.Visible = needsValue;
            btnClear.Visible = needsValue;
        }

        /// <summary>
        /// Tries the entity selector first, then the reference book, then a text prompt. Each
        /// selector needs an app manager from the field set and a positive selector ID. Returns
        /// false when the user cancels or enters blank text.
        /// </summary>
        private bool SelectValue(out CompaundItem item)
        {
            item = null;
            DataField field = Token.Field;
            GingerAppManager appManager = field.FieldSet == null ? null : field.FieldSet.AppManager;
            CompaundSelectType selectType = field.GetCompaundSelectorType();
            if (appManager != null && selectType == CompaundSelectType.Entity && field.GetSelectorEntityID() > 0)
            {
                return appManager.SelectEntity(field.GetSelectorEntityID(), out item, null);
            }
            if (appManager != null && selectType == CompaundSelectType.Reference && field.GetSelectorReferenceID() > 0)
            {
                return appManager.SelectCompaundItem(field.GetSelectorReferenceID(), out item, null);
            }
            string text;
            // Typed text is trimmed and used as both key and display; whitespace-only input counts
            // as no choice.
            if (InputUtils.EditStringShort(string.Empty, field.Caption, "Введите значение для отбора", out text) && !string.IsNullOrWhiteSpace(text))
            {
                item = new CompaundItem(text.Trim(), text.Trim());
                return true;
            }
            return false;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (Token == null)
            {
                return;
            }
            CompaundItem item;
            // A cancel, a missing item or a null key leaves the token's keys unchanged.
            if (!SelectValue(out item) || item == null || item.Key == null)
            {
                return;
            }
            ((TokenEntity)Token).AddKey(item.Key, item.Display);
            ReadTokenValues();
            // For a builder's token, CommitValue writes and announces the change after this click.
            // For a new token it does nothing, and the keys stay in the token until
            // ApplyTokenConditionValue.
            ValueEdited();
            CommitValue();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (Token == null)
            {
                return;
            }
            ((TokenEntity)Token).ClearKeys();
            // Removes every key in one step, and the display is read back from the now-empty
            // token.
            ReadTokenValues();
            ValueEdited();
            CommitValue();
        }
    }
}

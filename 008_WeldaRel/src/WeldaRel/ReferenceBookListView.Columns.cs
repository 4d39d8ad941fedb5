/*
 * Builds the column headers for a reference book in a single BeginUpdate/EndUpdate pass.
 * ResetColumns takes the field names either from saved settings or, through IsVisibleField, from
 * the book's own fields. It then turns each name that matches a field into a column and silently
 * drops the rest.
 */
using System;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    public partial class ReferenceBookListView : ListView
    {
        /// <summary>
        /// The first column shows the record's display value; after it come the fields the user
        /// chose (saved under VISIBLE_COLUMNS), or the book's visible fields while nothing is saved.
        /// Each added column carries its field in Tag.
        /// </summary>
        private void ResetColumns(IReferenceBook book)
        {
            BeginUpdate();
            try
            {
                Columns.Clear();

                DataField displayField = book.GetDataField(book.DisplayMember);
                // Falls back to the book's display name when the display member has no data field;
                // this main column gets no Tag.
                ColumnHeader main = Columns.Add(displayField == null ? book.GetDisplayName() : displayField.Caption);
                main.Width = 250;

                string saved = null;
                if (book.AppManager != null)
                {
                    saved = book.AppManager.Settings.ReadStringProperty(book.ConfigID, VISIBLE_COLUMNS, null);
                }

                string[] names;
                // Only null means nothing is saved; an empty saved string yields no names and
                // leaves just the main column.
                if (saved == null)
                {
                    names = Array.FindAll(book.GetAddedPropertyNames(), name => IsVisibleField(book, name));
                }
                else
                {
                    // For "Code; Name;;" the empty entries are dropped here, and " Name" is
                    // trimmed below.
                    names = saved.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                }

                foreach (string name in names)
                {
                    DataField df = book.GetDataField(name.Trim());
                    if (df == null)
                    {
                        continue;
                    }
                    ColumnHeader column = Columns.Add(df.Caption);
                    column.Tag = df;
                    // Fields without a positive width get 100 pixels; numeric fields are
                    // right-aligned.
                    column.Width = df.Width > 0 ? df.Width : 100;
                    if (df.IsNumeric)
                    {
                        column.TextAlign = HorizontalAlignment.Right;
                    }
                }
            }
            finally
            {
                // Runs even if a book call throws, so the view does not stay frozen.
                EndUpdate();
            }
        }

        private static bool IsVisibleField(IReferenceBook book, string name)
        {
            DataField df = book.GetDataField(name);
            // The key member is left out of the default columns, compared case-insensitively.
            return df != null && df.Visible && !string.Equals(name, book.KeyMember, StringComparison.OrdinalIgnoreCase);
        }
    }
}

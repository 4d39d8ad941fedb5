/*
 * Turns a table of account rows into MailAccount objects by matching column names to writable
 * properties, and keeps them in memory for lookup by ID. Load replaces the whole list and then
 * raises OnChanged; the other members only read the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace GingerCore.Mail
{
    /// <summary>
    /// The mail accounts a MailService works with, read from a table whose columns are named
    /// after MailAccount's properties (case is ignored; missing columns leave defaults).
    /// </summary>
    public class MailAccountsManager
    {
        private readonly List<MailAccount> _accounts = new List<MailAccount>();

        public event EventHandler OnChanged;

        public int Count
        {
            get { return _accounts.Count; }
        }

        /// <summary>
        /// Copies each writable property whose column exists and holds a value. Int and bool
        /// columns are converted with defaults of 0 and false, and every other property gets a
        /// string, so a new property of another type would need its own branch. The read-only
        /// CanSend is skipped by the CanWrite check.
        /// </summary>
        private static MailAccount ReadAccount(DataRow row)
        {
            MailAccount account = new MailAccount();
            foreach (PropertyInfo property in typeof(MailAccount).GetProperties())
            {
                if (!property.CanWrite || !row.Table.Columns.Contains(property.Name))
                {
                    continue;
                }
                object value = row[property.Name];
                if (ValueUtils.IsNullOrDBNull(value))
                {
                    continue;
                }
                if (property.PropertyType == typeof(int))
                {
                    property.SetValue(account, ValueUtils.ValueAsInteger(value, 0));
                }
                else if (property.PropertyType == typeof(bool))
                {
                    property.SetValue(account, ValueUtils.ValueAsBool(value, false));
                }
                else
                {
                    property.SetValue(account, ValueUtils.ValueToString(value));
                }
            }
            return account;
        }

        /// <summary>
        /// Replaces the accounts with the table's rows; rows without an ID or address are skipped.
        /// </summary>
        public void Load(DataTable table)
        {
            // The list is cleared first, so a null table leaves no accounts.
            _accounts.Clear();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    MailAccount account = ReadAccount(row);
                    // The first row for an ID wins: rows with ID 3 and then ID 3 again keep only
                    // the first. An ID of 0 or less, or a blank address, drops the row.
                    if (account.MailAccountID > 0 && !string.IsNullOrWhiteSpace(account.Email) && Find(account.MailAccountID) == null)
                    {
                        _accounts.Add(account);
                    }
                }
            }
            // Raised after every load, including one from a null or empty table.
            OnChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Null when no account has the ID.
        /// </summary>
        public MailAccount Find(int mailAccountID)
        {
            return _accounts.Find(a => a.MailAccountID == mailAccountID);
        }

        /// <summary>
        /// A new array on each call; the MailAccount objects in it are shared with the list.
        /// </summary>
        public MailAccount[] GetAccounts()
        {
            return _accounts.ToArray();
        }

        public int[] GetAccountsID()
        {
            return _accounts.ConvertAll(a => a.MailAccountID).ToArray();
        }
    }
}

/*
 * Keeps mail message headers in a SQLite file under the application home path, with one table per
 * mail account. The columns come by reflection from the DBReflected properties of MailMessageInfo.
 * InitInstanceProperties creates the folder and database file and stores the connection string.
 * SetAccountManager then subscribes to the manager's change event, and on that call and on every
 * change it rebuilds _accountTablesDict by creating or extending each account's table. The public
 * methods check that map first and do nothing, or return empty or false, for accounts missing from
 * it; each opens its own short-lived connection and swallows most errors.
 */
using GingerCore;
using GingerCore.Config;
using GingerCore.Mail;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DataConnectorFile
{
    public class MailMessageStorageSQLite : GingerComponentBase, IMailMessageStorage
    {
        /// <summary>
        /// Maps an account ID to its table name. It holds only accounts whose table was created or
        /// brought up to date by the last checkAccountsID run, and it is cleared and refilled on
        /// each run.
        /// </summary>
        Dictionary<int, string> _accountTablesDict = new Dictionary<int, string>();
        string _connectionString;

        /// <summary>
        /// Table names are built from the account ID, so ID 7 gives MailAccount_7. These names are
        /// pasted into SQL text, so the format must yield a valid identifier.
        /// </summary>
        static string TABLE_NAME_FORMAT = "MailAccount_{0}";
        /// <summary>
        /// The templates below take the table name and, where used, a column name and an
        /// @-parameter name; values themselves are bound as parameters, not formatted in.
        /// </summary>
        static string TABLE_INSERT = "INSERT INTO {0} ({1}) VALUES ({2})";
        static string TABLE_UPDATE_SEEN = "UPDATE {0} SET Seen = 1 WHERE {1} = {2}";
        static string TABLE_COMPRESS = "DELETE FROM {0} WHERE {1} < {2}";
        static string TABLE_SELECT_AFTER = "SELECT * FROM {0} WHERE {1} >= {2}";
        
        MailAccountsManager _accountManager;

        /// <summary>
        /// Returns an empty string for an account with no verified table, so callers check
        /// _accountTablesDict before using the result in SQL.
        /// </summary>
        string getTableName(int accountID)
        {
            if (_accountTablesDict.ContainsKey(accountID))
                return _accountTablesDict[accountID];

            return string.Empty;
        }

        string formatToTableName(int accountID)
        {
            return string.Format(TABLE_NAME_FORMAT, accountID);
        }

        string getInsertSQL(int accountID, PropertyInfo[] infos)
        {
            if (!_accountTablesDict.ContainsKey(accountID))
                return string.Empty;

            StringBuilder sbFields = new StringBuilder();
            StringBuilder sbParams = new StringBuilder();
            foreach (PropertyInfo pInfo in infos)
            {
                if (sbFields.Length > 0)
                    sbFields.Append(", ");

                if (sbParams.Length > 0)
                    sbParams.Append(", ");

                sbFields.Append(ReflectionUtils.GetPropertyDBReflectedName(pInfo));
                sbParams.Append("@");
                sbParams.Append(ReflectionUtils.GetPropertyDBReflectedName(pInfo));
            }

            return string.Format(TABLE_INSERT, getTableName(accountID), sbFields.ToString(), sbParams.ToString());
        }

        /// <summary>
        /// Counts sqlite_master entries of type 'table' with the given name, passed as a parameter;
        /// any count above zero means the table exists.
        /// </summary>
        bool tableExists(SQLiteConnection connection, string tableName)
        {
            SQLiteCommand cmd = new SQLiteCommand("select count(*) from sqlite_master where type = 'table' and name = @tableName", connection);

            bool bResult = false;
            using (cmd)
            {
                cmd.Parameters.AddWithValue("@tableName", tableName);
                Int64 ret = ValueUtils.ValueAsInteger(cmd.ExecuteScalar(), 0);
                if (ret > 0) 
                    bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// The column name and type are formatted into the ALTER TABLE text. An error is reported
        /// through AppManager.SendMessage and turned into false.
        /// </summary>
        bool appendColumn(SQLiteConnection connection, string tableName, string columnName, string columnType)
        {
            string sql = string.Format("ALTER TABLE {0} ADD COLUMN {1} {2}", tableName, columnName, columnType);

            try
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, connection);
                using (cmd)
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            return true;
        }

        bool checkColumnsTable(SQLiteConnection connection, string tableName)
        {
            HashSet<string> columnsNames = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            SQLiteCommand cmd = new SQLiteCommand("PRAGMA table_info(" + tableName + ")", connection);
            using (cmd)
            {
                SQLiteDataReader reader = cmd.ExecuteReader();
                using (reader)
                {
                    int columnIdx = reader.GetOrdinal("name");
                    while (reader.Read())
                    {
                        columnsNames.Add(reader.GetString(columnIdx));
                    }
                }
            }

            foreach (PropertyInfo pInfo in ReflectionUtils.ExtractPropertiesByAttribute(typeof(MailMessageInfo), typeof(DBReflectedAttribute)))
            {
                string sName = ReflectionUtils.GetPropertyDBReflectedName(pInfo);
                if (!columnsNames.Contains(sName))
                {
                    string sType = "TEXT";
                    if (ReflectionUtils.IsIntegerDataType(pInfo.PropertyType))
                        sType = "INTEGER";

                    if (pInfo.PropertyType.Equals(typeof(bool)))
                        sType = "INTEGER";                    

                    if (!appendColumn(connection, tableName, sName, sType))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the table with one column per reflected property, typed as in checkColumnsTable.
        /// The column whose name matches FieldUID, ignoring case, becomes the primary key, so a UID
        /// can appear only once in a table made here. Failures are reported and give false.
        /// </summary>
        bool createTable(SQLiteConnection connection, string tableName)
        {
            PropertyInfo[] infos = ReflectionUtils.ExtractPropertiesByAttribute(typeof(MailMessageInfo), typeof(DBReflectedAttribute));

            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("CREATE TABLE ");
            sbQuery.Append(tableName);
            sbQuery.Append(" (");

            int fieldsCount = 0;
            foreach (PropertyInfo pInfo in infos)
            {
                if (fieldsCount > 0)
                    sbQuery.Append(", ");
                fieldsCount++;

                string fieldName = ReflectionUtils.GetPropertyDBReflectedName(pInfo);
                sbQuery.Append(fieldName);
                if (pInfo.PropertyType.Equals(typeof(bool)))
                    sbQuery.Append(" INTEGER");
                else if (ReflectionUtils.IsIntegerDataType(pInfo.PropertyType))
                    sbQuery.Append(" INTEGER");
                else 
                    sbQuery.Append(" TEXT");

                if (fieldName.Equals(FieldUID, StringComparison.CurrentCultureIgnoreCase))
                    sbQuery.Append(" PRIMARY KEY ");
            }

            sbQuery.Append(")");

            string sQuery = sbQuery.ToString();
            try
            {
                SQLiteCommand cmd = new SQLiteCommand(sQuery, connection);
                using (cmd)
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the account table map from scratch. Existing tables get their missing columns,
        /// absent tables are created, and an account is added only when that step succeeds.
        /// Accounts the manager no longer returns drop out of the map, but their tables stay in the
        /// file. A duplicate ID in accID makes Dictionary.Add throw.
        /// </summary>
        void checkAccountsID(int[] accID)
        {
            _accountTablesDict.Clear();
            using (SQLiteConnection con = new SQLiteConnection(_connectionString))
            {
                con.Open();
                foreach (int nAccID in accID)
                {
                    string tableName = formatToTableName(nAccID);
                    if (tableExists(con, tableName))
                    {
                        if (checkColumnsTable(con, tableName))
                            _accountTablesDict.Add(nAccID, tableName);
                    }
                    else
                    {
                        if (createTable(con, tableName))
                        {
                            _accountTablesDict.Add(nAccID, tableName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures the Mail folder and MailMessages.db exist under AppManager.HomePath, builds the
        /// connection string, and tests it by opening and closing a connection. Any failure is
        /// reported and returns false.
        /// </summary>
        protected override bool InitInstanceProperties()
        {
            string sFolder = Path.Combine(AppManager.HomePath, "Mail");
            if (!Directory.Exists(sFolder))
                Directory.CreateDirectory(sFolder);

            string dbFile = Path.Combine(sFolder, "MailMessages.db");
            if (!File.Exists(dbFile))
            {
                try
                {
                    SQLiteConnection.CreateFile(dbFile);
                }
                catch (Exception e)
                {
                    AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Error);
                    return false;
                }
            }

            SQLiteConnectionStringBuilder connBuilder = new SQLiteConnectionStringBuilder();
            connBuilder.DataSource = dbFile;
            _connectionString = connBuilder.ConnectionString;

            try
            {
                using (SQLiteConnection con = new SQLiteConnection(this._connectionString))
                {
                    con.Open();
                    con.Close();
                }
            }
            catch (Exception ex)
            {
                AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null manager is ignored. The change handler is attached only for the first manager
        /// passed in; a later call with another manager keeps the first one and just rebuilds the
        /// map from it.
        /// </summary>
        public void SetAccountManager(MailAccountsManager manager)
        {
            if (manager == null)
                return;

            if (_accountManager == null)
            {
                _accountManager = manager;
                _accountManager.OnChanged += AccountManager_OnChanged;
            }

            checkAccountsID(_accountManager.GetAccountsID());
        }

        /// <summary>
        /// Keeps the table map in step with the account list each time the manager reports a
        /// change.
        /// </summary>
        void AccountManager_OnChanged(object sender, EventArgs e)
        {
            checkAccountsID(_accountManager.GetAccountsID());
        }

        /// <summary>
        /// Loads one message by UID through a parameterised query on the account's table. Returns
        /// null for an unknown account, for no row, or for a stored UID that reads as 0.
        /// DateTime.Now and false are passed as the defaults for the date and the flags.
        /// </summary>
        MailMessageInfo readMessage(SQLiteConnection connection, int accountID, int uid)
        {
            if (!_accountTablesDict.ContainsKey(accountID))
                return null;

            SQLiteCommand selectMessageCommand = new SQLiteCommand(string.Format("SELECT * FROM {0} WHERE {1} = {2}", getTableName(accountID), FieldUID, "@" + FieldUID), connection);
            using (selectMessageCommand)
            {
                selectMessageCommand.Parameters.AddWithValue("@" + FieldUID, uid);
                SQLiteDataReader reader = selectMessageCommand.ExecuteReader(CommandBehavior.SingleRow);

                using (reader)
                {
                    if (!reader.HasRows)
                        return null;

                    if (reader.Read())
                    {
                        MailMessageInfo info = new MailMessageInfo();
                        info.AccountID = accountID;

                        info.UID = ValueUtils.ValueAsInteger(reader[FieldUID],0);
                        if (info.UID == 0)
                            return null;

                        info.Date = ValueUtils.ValueAsDateTime(reader[FieldDate], DateTime.Now);
                        info.From = ValueUtils.ValueToString(reader[FieldFromName]);
                        info.FromAdress = ValueUtils.ValueToString(reader[FieldFromAdress]);
                        info.Subject = ValueUtils.ValueToString(reader[FieldSubject]);
                        info.AttachmentFileNames = ValueUtils.ValueToString(reader[FieldAttachments]);
                        info.FolderName = ValueUtils.ValueToString(reader[FieldFolderName]);
                        info.Seen = ValueUtils.ValueAsBool(reader[FieldSeen],false);
                        info.IncorrectAttachment = ValueUtils.ValueAsBool(reader[FieldIncorrectAttachment], false);
                        reader.Close();

                        return info;
                    }
                }
            }

            return null;
        }

        #region IMailMessageStorage Members

        /// <summary>
        /// Returns the UIDs stored for the account with Date on or after sinceDate. An unknown
        /// account or a failed open gives an empty set, and a failed query gives whatever was read
        /// before the error, instead of an exception.
        /// </summary>
        public HashSet<int> GetStoredUIDs(MailAccount account, DateTime sinceDate)
        {
            HashSet<int> result = new HashSet<int>();
            if (_accountTablesDict.ContainsKey(account.MailAccountID))
            {
                string tableName = getTableName(account.MailAccountID);
                string sql = string.Format("SELECT {0} FROM {1} WHERE {2} >= {3}", FieldUID, tableName, FieldDate, "@" + FieldDate);

                using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (Exception)
                    {
                        return result;
                    }

                    using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                    {
                        cmd.Parameters.AddWithValue("@" + FieldDate, sinceDate);

                        try
                        {
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // The query selects only the UID column, so ordinal 0 is the
                                    // UID.
                                    result.Add(reader.GetInt32(0));
                                }
                                reader.Close();
                            }
                        }
                        catch (Exception)
                        {
                            return result;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up each UID in turn on one shared connection and appends only the messages found.
        /// The account check happens inside readMessage, which returns null for unknown accounts. A
        /// failed open leaves the list untouched.
        /// </summary>
        public void FillMailMessagesList(MailAccount account, int[] uids, List<MailMessageInfo> mailInfoList)
        {
            using (SQLiteConnection con = new SQLiteConnection(_connectionString))
            {
                try
                {
                    con.Open();
                }
                catch
                {
                    return;
                }

                foreach (int uid in uids)
                {
                    MailMessageInfo info = readMessage(con, account.MailAccountID, uid);
                    if (info != null)
                        mailInfoList.Add(info);
                }
            }
        }


        /// <summary>
        /// Inserts one row with every reflected property of info bound by name. Returns false for
        /// an unknown account, a failed open or a failed insert, such as a duplicate UID in a table
        /// made by createTable.
        /// </summary>
        public bool AddMailMessageInfo(MailAccount account, MailMessageInfo info)
        {
            if (!_accountTablesDict.ContainsKey(account.MailAccountID))
                return false;

            PropertyInfo[] infos = ReflectionUtils.ExtractPropertiesByAttribute(typeof(MailMessageInfo), typeof(DBReflectedAttribute));
            string sInsertSQL = getInsertSQL(account.MailAccountID, infos);

            using (SQLiteConnection con = new SQLiteConnection(_connectionString))
            {
                try
                {
                    con.Open();
                }
                catch
                {
                    return false;
                }

                SQLiteCommand command = new SQLiteCommand(sInsertSQL, con);
                using (command)
                {
                    foreach (PropertyInfo pInfo in infos)
                    {
                        // These names must match the @-names that getInsertSQL built from the same
                        // infos array.
                        command.Parameters.Add(new SQLiteParameter("@" + ReflectionUtils.GetPropertyDBReflectedName(pInfo), pInfo.GetValue(info)));
                    }

                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch
                    {
                        return false;
                    }
                }

                con.Close();
            }

            return true;
        }

        /// <summary>
        /// Deletes rows dated before the cutoff from every account table in the map, on one
        /// connection. A table whose delete fails is skipped and the rest are still processed.
        /// </summary>
        public void CompressStorages(DateTime before)
        {
            using (SQLiteConnection con = new SQLiteConnection(_connectionString))
            {
                try
                {
                    con.Open();
                }
                catch
                {
                    return;
                }

                foreach (int nAccID in _accountTablesDict.Keys)
                {
                    string sCommand = string.Format(TABLE_COMPRESS, getTableName(nAccID), FieldDate, "@" + FieldDate);
                    using (SQLiteCommand command = new SQLiteCommand(sCommand, con))
                    {
                        command.Parameters.Add(new SQLiteParameter("@" + FieldDate, before));
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch
                        {
                            continue;
                        }
                    }                
                }

                con.Close();
            }
        }

        public void SetMessageSeen(MailAccount account, MailMessageInfo info)
        {
            SetMessageSeen(account, info.UID);
        }

        /// <summary>
        /// Sets Seen to 1 on the row with the given UID. An unknown account, a failed open and a
        /// failed update are all ignored, and a UID with no row changes nothing.
        /// </summary>
        public void SetMessageSeen(MailAccount account, long uid)
        {
            if (!_accountTablesDict.ContainsKey(account.MailAccountID))
                return;

            string sql = string.Format(TABLE_UPDATE_SEEN, getTableName(account.MailAccountID), FieldUID, "@" + FieldUID);
            using (SQLiteConnection con = new SQLiteConnection(_connectionString))
            {
                try
                {
                    con.Open();
                }
                catch
                {
                    return;
                }

                using (SQLiteCommand command = new SQLiteCommand(sql, con))
                {
                    command.Parameters.AddWithValue("@" + FieldUID, uid);
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                }

                con.Close();
            }
        }
        /// <summary>
        /// Appends every message of the account dated on or after AfterDate. Column positions are
        /// looked up once by configured field name before the loop. Any error, even midway through
        /// reading, ends the call silently and keeps the messages already added.
        /// </summary>
        public void FillMailMessagesList(MailAccount account, DateTime AfterDate, List<MailMessageInfo> mailInfoList)
        {
            if (!_accountTablesDict.ContainsKey(account.MailAccountID))
                return;

            string sql = string.Format(TABLE_SELECT_AFTER, getTableName(account.MailAccountID), FieldDate, "@" + FieldDate);
            using (SQLiteConnection con = new SQLiteConnection(_connectionString))
            {
                try
                {
                    con.Open();
                }
                catch
                {
                    return;
                }

                try
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, con))
                    {
                        command.Parameters.AddWithValue("@" + FieldDate, AfterDate);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            int uidIdx = DataUtils.IndexOfFieldInReader(FieldUID, reader);
                            int dateIdx = DataUtils.IndexOfFieldInReader(FieldDate, reader);
                            int fromNameIdx = DataUtils.IndexOfFieldInReader(FieldFromName, reader);
                            int fromAdressIdx = DataUtils.IndexOfFieldInReader(FieldFromAdress, reader);
                            int subjectIdx = DataUtils.IndexOfFieldInReader(FieldSubject, reader);
                            int attachmentsIdx = DataUtils.IndexOfFieldInReader(FieldAttachments, reader);
                            int folderIdx = DataUtils.IndexOfFieldInReader(FieldFolderName, reader);
                            int incCorrectIdx = DataUtils.IndexOfFieldInReader(FieldIncorrectAttachment, reader);
                            int seenIdx = DataUtils.IndexOfFieldInReader(FieldSeen, reader);

                            while (reader.Read())
                            {
                                MailMessageInfo info = new MailMessageInfo();
                                // Unlike readMessage, UID and Date are read with typed getters
                                // that have no default value.
                                info.UID = reader.GetInt32(uidIdx);
                                info.Date = reader.GetDateTime(dateIdx);
                                info.From = ValueUtils.ValueToString(reader.GetValue(fromNameIdx));
                                info.FromAdress = ValueUtils.ValueToString(reader.GetValue(fromAdressIdx));
                                info.Subject = ValueUtils.ValueToString(reader.GetValue(subjectIdx));
                                info.AttachmentFileNames = ValueUtils.ValueToString(reader.GetValue(attachmentsIdx));
                                info.AccountID = account.MailAccountID;
                                info.FolderName = ValueUtils.ValueToString(reader.GetValue(folderIdx));
                                info.Seen = ValueUtils.ValueAsBool(reader.GetValue(seenIdx),false);
                                info.IncorrectAttachment = ValueUtils.ValueAsBool(reader.GetValue(incCorrectIdx),false);
                                mailInfoList.Add(info);                        
                            }

                            reader.Close();
                        }
                    }
                }
                catch
                {
                    return;
                }
            }
        }

        #endregion IMailMessageStorage

        #region SQLiteFields
        
        /// <summary>
        /// Queries use these names, while createTable and checkColumnsTable name columns after the
        /// reflected properties. A configured name therefore has to equal the reflected name to
        /// reach a real column.
        /// </summary>
        [Configurable]
        [PropertyDefaultValue("AccountID")]
        public string FieldAccountID
        {
            get;
            set;
        }

        /// <summary>
        /// This is the column compared by GetStoredUIDs, CompressStorages and the date-based
        /// FillMailMessagesList, always against a bound DateTime parameter.
        /// </summary>
        [Configurable]
        [PropertyDefaultValue("Date")]
        public string FieldDate
        {
            get;
            set;
        }

        [Configurable]
        [PropertyDefaultValue("FromName")]
        public string FieldFromName
        {
            get;
            set;
        }

        [Configurable]
        [PropertyDefaultValue("FromAdress")]
        public string FieldFromAdress
        {
            get;
            set;
        }

        /// <summary>
        /// Besides lookups, createTable compares reflected names against this one, ignoring case,
        /// to choose the primary key column.
        /// </summary>
        [Configurable]
        [PropertyDefaultValue("UID")]
        public string FieldUID
        {
            get;
            set;
        }

        [Configurable]
        [PropertyDefaultValue("FolderName")]
        public string FieldFolderName
        {
            get;
            set;
        }

        [Configurable]
        [PropertyDefaultValue("Subject")]
        public string FieldSubject
        {
            get;
            set;
        }

        [Configurable]
        [PropertyDefaultValue("AttachmentFileNames")]
        public string FieldAttachments
        {
            get;
            set;
        }

        [Configurable]
        [PropertyDefaultValue("IncorrectAttachment")]
        public string FieldIncorrectAttachment
        {
            get;
            set;
        }

        [Configurable]
        [PropertyDefaultValue("Seen")]
        public string FieldSeen
        {
            get;
            set;
        }
        #endregion SQLiteFields
    }
}

/*
 * Writes edited configuration tables back to a SQL Server database and runs scripts against it.
 * Errors are reported through AppManager.SendMessage and turned into a false or empty result. The
 * public SaveChanges(DataSet) opens one connection and hands it to the private per-table
 * SaveChanges, which builds its select from each DataTable's TableName. GetConfigScripts and
 * SaveChanges use AppManager.ConfigDeveloper.ProjectSourceAdress as the connection string, while
 * ExecuteScript uses AppManager.ProjectSourceAdress. AppManager must be set before any method
 * runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GingerCore;
using GingerCore.Config;

namespace DataConnectorMSSQL
{
    public class ConfigAdapterSQL : IConfigDataAdapter
    {
        private bool SaveChanges(DataTable configTable, SqlConnection connection)
        {
            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter("SELECT *  FROM " + configTable.TableName, connection);
                // SqlCommandBuilder derives the INSERT, UPDATE and DELETE commands from the
                // select. It needs the table to return a primary key or unique column; without
                // one, GetUpdateCommand throws, and the catch below reports the error.
                SqlCommandBuilder cb = new SqlCommandBuilder(adapter);

                adapter.InsertCommand = cb.GetInsertCommand();
                adapter.UpdateCommand = cb.GetUpdateCommand();
                adapter.DeleteCommand = cb.GetDeleteCommand();

                // Update sends each row according to its RowState: Added rows are inserted,
                // Modified rows updated and Deleted rows deleted.
                adapter.Update(configTable);
                // Clearing and refilling brings in values the database set on write, such as
                // identity or default columns. AcceptChanges then leaves every row Unchanged, so
                // the next save does not resend them.
                configTable.Rows.Clear();
                adapter.Fill(configTable);
                configTable.AcceptChanges();
                cb.Dispose();
                adapter.Dispose();
            }
            catch (Exception ex)
            {
                AppManager.SendMessage(ex.Message, "Save configuration error", MessageLevel.Error);
                return false;
            }

            return true;
        }

        public GingerAppManager AppManager { get; set; }

        public string[] GetConfigScripts(DataSet configDataSet)
        {
            string[] expects;
            // On failure, CheckDataSet puts the error text in the first element of expects. The
            // caller then gets an empty array rather than that message.
            if (!SQLUtils.CheckDataSet(AppManager.ConfigDeveloper.ProjectSourceAdress, configDataSet, out expects))
            {
                AppManager.SendMessage(expects[0], "Check error", MessageLevel.Error);
                return new string[] { };
            }
            return expects;
        }

        public bool ExecuteScript(string script)
        {
            if (string.IsNullOrWhiteSpace(AppManager.ProjectSourceAdress) == true)
            {
                AppManager.SendMessage("Application is not in develope mode or source adress is unkown", "Error", MessageLevel.Error);
                return false;
            }

            using (SqlConnection connection = new SqlConnection(AppManager.ProjectSourceAdress))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception e)
                {
                    AppManager.SendMessage(e.Message, "Error", MessageLevel.Error);
                    return false;
                }

                using (SqlCommand command = new SqlCommand(script, connection))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        AppManager.SendMessage(e.Message, "Error", MessageLevel.Error);
                        return false;
                    }
                }
            }

            return true;
        }

        public bool SaveChanges(DataSet configDataSet)
        {
            using (SqlConnection connection = new SqlConnection(AppManager.ConfigDeveloper.ProjectSourceAdress))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception e)
                {
                    AppManager.SendMessage(e.Message, "Save configuration error", MessageLevel.Error);
                    return false;
                }

                // Every table shares the one open connection. A table that fails is reported
                // inside the per-table SaveChanges, and the loop moves on to the next table.
                for (int i = 0; i < configDataSet.Tables.Count; i++)
                {
                    SaveChanges(configDataSet.Tables[i], connection);
                }
              
            }
            return true;
        }
    }
}

/*
 * Reads a whole SQLite file into a DataSet for the file-based data set reader interface. CanRead
 * tests a path by opening and closing a connection, and it returns false on any exception. Read
 * opens SourceString, names the DataSet after the file without its extension, and hands the open
 * connection to DataConnectorLite.FillDataSet.
 */
using GingerCore;
using System.Data;
using System.Data.SQLite;

namespace DataConnectorFile
{
    public class SQLiteDataSetReader : IDataSetReader
    {
        public DataSetReaderSourceType SourceType
        {
            get
            {
                return DataSetReaderSourceType.File;
            }
        }

        public string SourceFilter => "SQLite files|*.sqlite;*.db";

        public string SourceString
        {
            get;
            set;
        }

        public int CodePage
        {
            get;
            set;
        }

        public bool CanRead(string fileName)
        {
            SQLiteConnectionStringBuilder connBuilder = new SQLiteConnectionStringBuilder();
            connBuilder.DataSource = fileName;
            using (SQLiteConnection con = new SQLiteConnection(connBuilder.ConnectionString))
            {
                try
                {
                    con.Open();
                    con.Close();
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        public DataSet Read()
        {
            // A source of data/orders.db gives a DataSet named orders.
            DataSet ds = new DataSet(System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(SourceString)));

            SQLiteConnectionStringBuilder connBuilder = new SQLiteConnectionStringBuilder();
            connBuilder.DataSource = SourceString;
            using (SQLiteConnection con = new SQLiteConnection(connBuilder.ConnectionString))
            {
                // Unlike CanRead, errors from opening or filling are not caught here and reach the
                // caller.
                con.Open();
                DataConnectorLite.FillDataSet(con, ds);
                con.Close();
            }

            return ds;
        }
    }
}

/*
 * Reads every sheet of an .xls or .xlsx workbook into a DataSet through the OLE DB provider.
 * SourceString is both the file path and the basis for choosing the provider. Read(out) opens a
 * connection, lists the sheets with Utils.GetSheetNames and fills one DataTable per sheet through
 * one re-targeted adapter. Failures come back through errorMessage with a null result, and Read()
 * drops that message. CodePage is kept but not used when reading.
 */
using GingerCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace DataConnectorExcel
{
    public class ExcelOleDBDataSetReader : IDataSetReader
    {
        public DataSetReaderSourceType SourceType
        {
            get { return DataSetReaderSourceType.File; }
        }

        public string SourceFilter
        {
            get { return "Excel files via OLE DB|*.xls;*.xlsx"; }
        }

        public string SourceString { get; set; }

        public int CodePage
        {
            get ; set ;
        }

        /// <summary>
        /// Only .xls and .xlsx are accepted, matched case-insensitively. CSV is left to
        /// ExcelDataSetReader.
        /// </summary>
        public bool CanRead(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            string extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
                return false;
            extension = extension.ToUpper();

            if (extension.Equals(".XLS"))
                return true;
            if (extension.Equals(".XLSX"))
                return true;

            return false;
        }

        public DataSet Read(out string errorMessage)
        {
            errorMessage = string.Empty;

            DataSet ds = null;


            // A path ending in "xls" gets the Excel 8.0 ACE settings, and everything else keeps
            // Excel 12.0. For example, "a.xls" gives ACEOLEDB_8 and "a.xlsx" gives ACEOLEDB_12.
            ExcelLoaderType ExcelType = ExcelLoaderType.ACEOLEDB_12;

            if (SourceString.EndsWith("XLS", StringComparison.CurrentCultureIgnoreCase))
            {
                ExcelType = ExcelLoaderType.ACEOLEDB_8;
            }

            // This check comes first so the connection is never constructed off Windows. On that
            // path, errorMessage already holds the reason.
            if (!Utils.OleDbAvailable(out errorMessage))
            {
                return null;
            }

            // The header flag is always false, so the first row of each sheet is taken as column
            // names.
            using (var connection = new OleDbConnection(Utils.GetConnectionString(ExcelType, SourceString, false)))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    return null;
                }

                var names = Utils.GetSheetNames(connection);

                var adapter = new OleDbDataAdapter("", connection);

                // The default "Table" source is mapped, and the mapping is re-pointed at the
                // current sheet's DataTable before each Fill so the rows land there.
                adapter.TableMappings.Add("Table", String.Empty);

                for (var i = 0; i < names.Length; i++)
                {
                    var name = names[i];
                    // The DataSet is created lazily, so a workbook with no listed sheets returns
                    // null with an empty errorMessage.
                    if (ds == null)
                        ds = new DataSet();

                    var table = ds.Tables.Add(name);
                    adapter.TableMappings[0].DataSetTable = table.TableName;

                    adapter.SelectCommand.CommandText = string.Format("SELECT * FROM [{0}]", name);
                    try
                    {
                        adapter.Fill(ds);
                    }
                    catch (Exception)
                    {
                        // A sheet that fails to fill is removed and not reported, so a non-null
                        // result may hold fewer sheets than the workbook.
                        ds.Tables.Remove(table);
                    }
                }

                adapter.Dispose();
                connection.Close();
            }

            return ds;
        }

        /// <summary>
        /// For callers that do not need the reason; a failure is visible only as a null result.
        /// </summary>
        public DataSet Read()
        {
            string errorMessage;
            return Read(out errorMessage);
        }
    }
}

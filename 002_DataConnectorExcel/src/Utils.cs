/*
 * Holds helpers shared by the OLE DB readers and connectors. They build the provider connection
 * string from a loader type, guard against platforms without OLE DB, and list the sheet names a
 * connection exposes. Callers are expected to run OleDbAvailable first, then GetConnectionString,
 * then open the connection and call GetSheetNames. There is also a column-number-to-letter lookup.
 */
using System;
using System.Data.OleDb;

namespace DataConnectorExcel
{
    public static class Utils
    {
        /// <summary>
        /// Maps 1 to 26 onto single letters A to Z. Every other number, such as 0 or 27, returns
        /// defaultLetter, since no two-letter columns are produced.
        /// </summary>
        public static string GetExcelColumnLetter(int colNum, string defaultLetter)
        {
            if (colNum == 1) return "A";
            if (colNum == 2) return "B";
            if (colNum == 3) return "C";
            if (colNum == 4) return "D";
            if (colNum == 5) return "E";
            if (colNum == 6) return "F";
            if (colNum == 7) return "G";
            if (colNum == 8) return "H";
            if (colNum == 9) return "I";
            if (colNum == 10) return "J";
            if (colNum == 11) return "K";
            if (colNum == 12) return "L";
            if (colNum == 13) return "M";
            if (colNum == 14) return "N";
            if (colNum == 15) return "O";
            if (colNum == 16) return "P";
            if (colNum == 17) return "Q";
            if (colNum == 18) return "R";
            if (colNum == 19) return "S";
            if (colNum == 20) return "T";
            if (colNum == 21) return "U";
            if (colNum == 22) return "V";
            if (colNum == 23) return "W";
            if (colNum == 24) return "X";
            if (colNum == 25) return "Y";
            if (colNum == 26) return "Z";
            return defaultLetter;
        }

        public static string GetConnectionString(ExcelLoaderType loaderType,string fileName, bool noHeader)
        {
            string connectionString;
            // The branches differ only in the provider and the Excel version. IMEX=1 and the HDR
            // placeholder are shared by all three.
            if (loaderType == ExcelLoaderType.JETOLEDB_4)
            {
                connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};" + "Extended Properties=\"Excel 8.0;IMEX=1;HDR={1};\"";
            }
            else if(loaderType == ExcelLoaderType.ACEOLEDB_8)
            {
                connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};" + "Extended Properties=\"Excel 8.0;IMEX=1;HDR={1};\"";
            }
            else if (loaderType == ExcelLoaderType.ACEOLEDB_12)
            {
                connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};" + "Extended Properties=\"Excel 12.0;IMEX=1;HDR={1};\"";
            }
            else
            {
                // A loader type outside the three known values returns fileName unchanged instead
                // of a formatted connection string.
                return fileName;
            }
            // For example, ACEOLEDB_12 with "book.xlsx" and noHeader false gives Data
            // Source=book.xlsx and HDR=YES inside Extended Properties.
            return string.Format(connectionString, fileName, noHeader ? "NO" : "YES");
        }

        /// <summary>
        /// The OLE DB providers for Excel exist on Windows only; elsewhere even constructing an
        /// OleDbConnection fails and its finalizer ends the process, so callers check first.
        /// </summary>
        public static bool OleDbAvailable(out string errorMessage)
        {
            errorMessage = Environment.OSVersion.Platform == PlatformID.Win32NT ? string.Empty : "Чтение Excel через OLE DB доступно только в Windows";
            // The result is true exactly when the message is empty, which happens only on Win32NT.
            return errorMessage.Length == 0;
        }

        /// <summary>
        /// Each row of the provider's Tables schema contributes its table_name value, in schema
        /// order. Names usually end in '$', and a connection with no tables gives an empty array.
        /// </summary>
        public static string[] GetSheetNames(OleDbConnection connection)
        {
            var dt = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[0]);
            string[] sheetNames = new string[dt.Rows.Count];
            for (int i = 0; i < sheetNames.Length; i++)
            {
                sheetNames[i] = dt.Rows[i]["table_name"].ToString();
            }
            return sheetNames;
        }
    }
}

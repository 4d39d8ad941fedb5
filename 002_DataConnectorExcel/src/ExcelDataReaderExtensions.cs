/*
 * Copies every sheet an IExcelDataReader exposes into a DataSet, moving from sheet to sheet with
 * NextResult and through each sheet's rows with Read.
 */
using System.Data;
using ExcelDataReader;

namespace DataConnectorExcel
{
    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// One table a sheet, named after the sheet, with columns Column0, Column1, ... and every
        /// row of the sheet.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            var result = new DataSet();
            // The do-while reads the sheet the reader is already on before NextResult moves to the
            // next one.
            do
            {
                var table = result.Tables.Add(reader.Name);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add("Column" + i, typeof(object));
                }
                // Sized once per sheet from FieldCount and refilled for each row; Rows.Add builds
                // a new row from its values.
                var values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.GetValue(i);
                    }
                    table.Rows.Add(values);
                }
            }
            while (reader.NextResult());
            return result;
        }
    }
}

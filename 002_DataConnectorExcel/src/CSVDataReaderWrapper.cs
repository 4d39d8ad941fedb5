/*
 * Loads a delimited text file into a DataSet with the ExcelDataReader CSV reader. The file is
 * opened read-only and both the stream and the reader are disposed before the filled DataSet is
 * returned. The two overloads differ only in the fallback encoding they pass to the reader.
 */
using ExcelDataReader;
using System.Data;
using System.IO;
using System.Text;

namespace DataConnectorExcel
{
    public class CSVDataReaderWrapper
    {
        public static DataSet ReadFile(string fileName)
        {
            DataSet result = null;

            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                var cfg = new ExcelReaderConfiguration();
                cfg.FallbackEncoding = Encoding.GetEncoding(1251); //cp1251 WIN-CYRILLIC, to use single byte setting as CodePage, can be n/a
                using (var reader = ExcelReaderFactory.CreateCsvReader(stream, cfg))
                {
                    result = reader.AsDataSet();
                }
            }


            return result;
        }

        /// <summary>
        /// Same as the overload above, except that the caller picks the fallback encoding instead
        /// of the fixed code page.
        /// </summary>
        public static DataSet ReadFile(string fileName, Encoding encoding)
        {
            DataSet result = null;

            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                var cfg = new ExcelReaderConfiguration();
                cfg.FallbackEncoding = encoding;
                using (var reader = ExcelReaderFactory.CreateCsvReader(stream, cfg))
                {
                    result = reader.AsDataSet();
                }
            }


            return result;
        }
    }
}

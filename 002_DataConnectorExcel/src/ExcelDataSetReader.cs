/*
 * Reads a file-based source into a DataSet, picking the CSV reader or the general Excel reader by
 * the ending of SourceString. A positive CodePage becomes the fallback encoding; zero or a
 * negative value keeps each wrapper's built-in default. CanRead filters paths by extension before
 * Read is called.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using GingerCore;

namespace DataConnectorExcel
{
    public class ExcelDataSetReader : IDataSetReader
    {
        public DataSetReaderSourceType SourceType
        {
            get { return DataSetReaderSourceType.File; }
        }

        public string SourceString { get; set; }

        public string SourceFilter
        {
            get { return "Excel files|*.xls;*.xlsx;*.csv"; }
        }

        public int CodePage
        {
            get;set;
        }

        /// <summary>
        /// The extension is compared upper-cased, so "Book.XlSx" passes, while a path with no
        /// extension or a null path returns false.
        /// </summary>
        public bool CanRead(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
                return false;
            string extension = Path.GetExtension(fileName);
            if (String.IsNullOrEmpty(extension))
                return false;
            extension = extension.ToUpper();

            if (extension.Equals(".XLS"))
                return true;
            if (extension.Equals(".XLSX"))
                return true;
            if (extension.Equals(".CSV"))
                return true;

            return false;
        }

        public DataSet Read()
        {
            // The test is on the raw ending "csv", ignoring case, so "data.CSV" goes to the CSV
            // reader and anything else goes to ExcelDataReader.
            if (SourceString.EndsWith("csv", StringComparison.CurrentCultureIgnoreCase))
            {
                // For example, CodePage 65001 gives Encoding.GetEncoding(65001). An unknown
                // positive value makes Encoding.GetEncoding throw.
                if (CodePage > 0)
                    return CSVDataReaderWrapper.ReadFile(SourceString, Encoding.GetEncoding(CodePage));
                return CSVDataReaderWrapper.ReadFile(SourceString);
            }
            else
            {
                if (CodePage > 0)
                    return ExcelDataReaderWrapper.ReadFile(SourceString, Encoding.GetEncoding(CodePage));
                return ExcelDataReaderWrapper.ReadFile(SourceString);
            }
        }
    }
}

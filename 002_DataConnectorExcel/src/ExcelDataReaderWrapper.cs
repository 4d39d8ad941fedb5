/*
 * Turns an Excel workbook, given as a file path or a byte array, into a DataSet through
 * ExcelDataReader. ExcelReaderFactory.CreateReader detects the workbook format from the stream
 * itself. Each overload opens its own stream and reader and disposes both before returning, so the
 * DataSet is the only thing handed back. Overloads without an encoding argument use the fixed
 * fallback code page; the others use the caller's encoding.
 */
using System.Data;
using System.IO;
using ExcelDataReader;
using System.Text;

namespace DataConnectorExcel
{
    public static class ExcelDataReaderWrapper
    {
        public static DataSet ReadFile(string fileName)
        {
            DataSet result = null;

            // The file is opened read-only, and a missing or locked file throws from File.Open
            // before any reader exists.
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                var cfg = new ExcelReaderConfiguration();
                cfg.FallbackEncoding = Encoding.GetEncoding(1251); //cp1251 WIN-CYRILLIC, to use single byte setting as CodePage, can be n/a
                using (var reader = ExcelReaderFactory.CreateReader(stream, cfg))
                {
                    result = reader.AsDataSet();
                }
            }


            return result;
        }

        /// <summary>
        /// Same as the path overload above, but with a caller-chosen fallback encoding.
        /// </summary>
        public static DataSet ReadFile(string fileName, Encoding encoding)
        {
            DataSet result = null;

            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                var cfg = new ExcelReaderConfiguration();
                cfg.FallbackEncoding = encoding;
                using (var reader = ExcelReaderFactory.CreateReader(stream, cfg))
                {
                    result = reader.AsDataSet();
                }
            }


            return result;
        }

        /// <summary>
        /// The bytes are read in memory with no file access, which suits a workbook that is already
        /// loaded.
        /// </summary>
        public static DataSet ReadBytes(byte[] bytes, Encoding encoding)
        {
            DataSet result = null;

            using (var stream = new MemoryStream(bytes))
            {
                var cfg = new ExcelReaderConfiguration();
                cfg.FallbackEncoding = encoding;
                using (var reader = ExcelReaderFactory.CreateReader(stream, cfg))
                {
                    result = reader.AsDataSet();
                }
            }


            return result;
        }

        /// <summary>
        /// Same as the byte overload above, but with the fixed fallback code page.
        /// </summary>
        public static DataSet ReadBytes(byte[] bytes)
        {
            DataSet result = null;

            using (var stream = new MemoryStream(bytes))
            {
                var cfg = new ExcelReaderConfiguration();
                cfg.FallbackEncoding = Encoding.GetEncoding(1251); //cp1251 WIN-CYRILLIC, to use single byte setting as CodePage, can be n/a
                using (var reader = ExcelReaderFactory.CreateReader(stream, cfg))
                {
                    result = reader.AsDataSet();
                }
            }


            return result;
        }
    }
}

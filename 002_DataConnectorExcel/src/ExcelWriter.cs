/*
 * Writes values into .xlsx workbooks through EPPlus (OfficeOpenXml). It can build a new workbook
 * from a jagged array, or patch cells of an existing workbook read from a file or from bytes and
 * save the result under another name. Callers address sheets, rows and columns 0-based, and every
 * method adds 1 before touching the EPPlus collections. The patching methods check sheet indices
 * first and throw before any cell is written or any file is saved.
 */
using System;
using System.IO;
using System.Linq;
using GingerCore;
using OfficeOpenXml;

namespace DataConnectorExcel
{
    public class ExcelWriter : IExporter
    {
        public string DisplayName => "MS Excel";

        public ExportType TypeExport => ExportType.File;

        public string ExportFilter => "Excel 2007|*.xlsx";

        public string ExportString => string.Empty;

        public string SourceExtensionString => "xlsx";

        /// <summary>
        /// Row i and column j of the array go to Excel row i+1 and column j+1, so itemsArray[0][0]
        /// lands in A1. Rows may differ in length; shorter rows just leave cells empty.
        /// </summary>
        public void WriteArray(object[][] itemsArray, string workSheetName, string fileName)
        {
            using (var package = new ExcelPackage())
            {
                var worksheet = package.Workbook.Worksheets.Add(workSheetName);

                //Putting Data
                for (int i = 0; i < itemsArray.Length; i++)
                {
                    for (int j = 0; j < itemsArray[i].Length; j++)
                    {
                        worksheet.Cells[i + 1, j + 1].Value = itemsArray[i][j];
                    }
                }
                package.SaveAs(new System.IO.FileInfo(fileName));
            }
        }

        /// <summary>
        /// Writes only into the worksheet chosen by workSheetIndex and ignores each address's
        /// TableIndex. The source file is left as it is, and the result goes to newFileName.
        /// </summary>
        public void UpdateFile(CellValuesCollection cellValues, int workSheetIndex, string existFileName, string newFileName)
        {
            using (var package = new ExcelPackage(new FileInfo(existFileName)))
            {
                // Index 0 is the first sheet, so a workbook with 3 sheets accepts 0 to 2. An index
                // of 3 throws before anything is saved.
                if (workSheetIndex < 0 || workSheetIndex >= package.Workbook.Worksheets.Count)
                {
                    throw new Exception("Worksheet with index " + workSheetIndex.ToString() + " not found");
                }

                // The collection is addressed 1-based here, so caller index 0 becomes 1.
                var worksheet = package.Workbook.Worksheets[workSheetIndex + 1];

                foreach (var adress in cellValues.Keys)
                {
                    // Address (RowIndex 2, ColumnIndex 0) writes cell A3.
                    worksheet.Cells[adress.RowIndex + 1, adress.ColumnIndex + 1].Value = cellValues[adress];
                }

                package.SaveAs(new FileInfo(newFileName));
            }
        }

        /// <summary>
        /// Each address carries its own TableIndex, so one call can patch several sheets of the
        /// same workbook.
        /// </summary>
        public void UpdateFile(CellValuesCollection cellValues, string existFileName, string newFileName)
        {
            using (var package = new ExcelPackage(new FileInfo(existFileName)))
            {
                //Check that all WS indices exist
                foreach (var adress in cellValues.Keys)
                {
                    if (adress.TableIndex < 0 || adress.TableIndex >= package.Workbook.Worksheets.Count)
                    {
                        throw new Exception("Worksheet with index " + adress.TableIndex.ToString() + " not found");
                    }
                }

                // Cells are written only after every address has passed the check. The same
                // 0-based to 1-based shift applies to sheet, row and column.
                foreach (var adress in cellValues.Keys)
                {
                    var worksheet = package.Workbook.Worksheets[adress.TableIndex + 1];
                    worksheet.Cells[adress.RowIndex + 1, adress.ColumnIndex + 1].Value = cellValues[adress];
                }

                package.SaveAs(new FileInfo(newFileName));
            }
        }

        /// <summary>
        /// Same as the multi-sheet UpdateFile, except the source workbook comes from sourceBytes.
        /// The result is written to outputFileName, and the byte array is only read.
        /// </summary>
        public void Export(CellValuesCollection cellValues, byte[] sourceBytes, string outputFileName)
        {
            using (var package = new ExcelPackage(new MemoryStream(sourceBytes)))
            {
                //Check that all WS indices exist
                foreach (var adress in cellValues.Keys)
                {
                    if (adress.TableIndex < 0 || adress.TableIndex >= package.Workbook.Worksheets.Count)
                    {
                        throw new Exception("Worksheet with index " + adress.TableIndex.ToString() + " not found");
                    }
                }

                foreach (var adress in cellValues.Keys)
                {
                    var worksheet = package.Workbook.Worksheets[adress.TableIndex + 1];
                    worksheet.Cells[adress.RowIndex + 1, adress.ColumnIndex + 1].Value = cellValues[adress];
                }

                package.SaveAs(new FileInfo(outputFileName));
            }
        }
    }
}

/*
 * Writes field data into one worksheet of a new xlsx package with EPPlus, from either prepared
 * object rows or a DataView. Both overloads write a bold caption row first, then data from row 2,
 * leaving null and DBNull cells empty, and save to the given file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using GingerCore;
using OfficeOpenXml;

namespace DataServices
{
    /// <summary>
    /// Writes list data into an Excel workbook (xlsx): one row of field captions, then the rows.
    /// </summary>
    public static class OpenXMLHelper
    {
        /// <summary>
        /// Rows already taken from a grid, one value for each field in order.
        /// </summary>
        public static void ExportData(List<object[]> data, string fileName, string sheetName, DataField[] fields)
        {
            using (ExcelPackage package = new ExcelPackage())
            {
                // An empty sheet name falls back to "Export".
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add(string.IsNullOrEmpty(sheetName) ? "Export" : sheetName);
                WriteHeader(sheet, fields);
                for (int r = 0; r < data.Count; r++)
                {
                    // Values beyond the field count are ignored, and a short row leaves its
                    // remaining cells blank.
                    for (int c = 0; c < data[r].Length && c < fields.Length; c++)
                    {
                        // EPPlus cells are 1-based: item r goes to sheet row r + 2 under the
                        // header, and column c goes to c + 1.
                        SetCell(sheet.Cells[r + 2, c + 1], data[r][c]);
                    }
                }
                package.SaveAs(new FileInfo(fileName));
            }
        }

        /// <summary>
        /// The fields' columns of every row of the view, in the view's order.
        /// </summary>
        public static void ExportData(DataView view, string fileName, DataField[] fields)
        {
            using (ExcelPackage package = new ExcelPackage())
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add(string.IsNullOrEmpty(view.Table.TableName) ? "Export" : view.Table.TableName);
                WriteHeader(sheet, fields);
                // view.Count and view[r] follow the view's filter and sort, not the table's row
                // order.
                for (int r = 0; r < view.Count; r++)
                {
                    for (int c = 0; c < fields.Length; c++)
                    {
                        // A field with no column in the table keeps its header but leaves its
                        // column blank.
                        if (view.Table.Columns.Contains(fields[c].FieldName))
                        {
                            SetCell(sheet.Cells[r + 2, c + 1], view[r][fields[c].FieldName]);
                        }
                    }
                }
                package.SaveAs(new FileInfo(fileName));
            }
        }

        private static void WriteHeader(ExcelWorksheet sheet, DataField[] fields)
        {
            for (int c = 0; c < fields.Length; c++)
            {
                sheet.Cells[1, c + 1].Value = string.IsNullOrEmpty(fields[c].Caption) ? fields[c].FieldName : fields[c].Caption;
                sheet.Cells[1, c + 1].Style.Font.Bold = true;
            }
        }

        private static void SetCell(ExcelRange cell, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return;
            }
            cell.Value = value;
            if (value is DateTime)
            {
                // Excel keeps dates as serial numbers, so without a format a DateTime would show
                // as a number.
                cell.Style.Numberformat.Format = "dd.MM.yyyy HH:mm:ss";
            }
        }
    }
}

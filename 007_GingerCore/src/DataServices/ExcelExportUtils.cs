using System;
using System.Collections.Generic;
using System.Linq;
using GingerCore;

namespace DataServices
{
    /// <summary>
    /// Writes a list as it is browsed into an Excel workbook.
    /// </summary>
    public static class ExcelExportUtils
    {
        /// <summary>
        /// The view form holds the visible fields as the list shows them (display texts); the data
        /// form holds every field with its stored values. A failure is reported and gives false.
        /// </summary>
        public static bool WriteObjectList(IGingerObjectList list, GingerAppManager appManager, string fileName, bool asView)
        {
            if (list == null || string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }
            DataFieldSet fieldSet = list.GetDataFieldSet(appManager);
            if (fieldSet == null)
            {
                return false;
            }
            DataField[] fields = fieldSet.Where(f => !f.IsAction && (!asView || f.Visible)).ToArray();

            appManager?.WaitBegin("Экспорт в Excel");
            try
            {
                List<object[]> rows = new List<object[]>(list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    object[] row = new object[fields.Length];
                    for (int c = 0; c < fields.Length; c++)
                    {
                        row[c] = GetCellValue(list, fields[c], i, asView);
                    }
                    rows.Add(row);
                }
                OpenXMLHelper.ExportData(rows, fileName, asView ? "Представление" : "Данные", fields);
                return true;
            }
            catch (Exception ex)
            {
                if (appManager == null)
                {
                    throw;
                }
                appManager.SendMessage(ex, "Экспорт в Excel", MessageLevel.Error);
                return false;
            }
            finally
            {
                appManager?.WaitEnd();
            }
        }

        private static object GetCellValue(IGingerObjectList list, DataField field, int index, bool asView)
        {
            object value = field.IsContextRequied ? field.GetValue(list.GetContext(index)) : list.GetValue(field, index);
            if (value == null || value == DBNull.Value)
            {
                return value;
            }
            return asView ? field.GetDisplayValue(value) : field.GetKeyValue(value);
        }
    }
}

/*
 * A grid that shows one data field as a single fill-width expandable column, either as a flat list
 * or as a tree. When SingleField is set, ResetColumns replaces all columns with one
 * DataGridViewExpandableColumn tagged with that field. On every paint, each cell calls
 * GetSingleColumnValue for its row's value, expand state and image. IsTreeList decides both
 * whether the expand button is shown and whether DataList is read as an IGingerTreeList.
 */
using System;
using System.Windows.Forms;
using GingerCore;
using GingerCore.DataSource;
using GingerCore.General;
using Drawing = System.Drawing;

namespace WeldaRel.Grids
{
    public class GingerDataObjectTreeListGridView : GingerDataObjectsGridView
    {
        DataGridViewExpandableColumn __singleExpandableColumn;

        /// <summary>
        /// A missing list, a missing field or an out-of-range row gives the empty value. Flat lists
        /// give notExpandable with ImageSingle. In a tree, a row with children is expanded or
        /// collapsed with ImageParent, and a leaf is notExpandable with ImageSingle.
        /// </summary>
        public DataGridViewExpandableColumnValue GetSingleColumnValue(int rowIndex)
        {
            if (DataList == null)
                return DataGridViewExpandableColumnValue.GetEmpty();
            if (rowIndex < 0 || rowIndex >= DataList.Count)
                return DataGridViewExpandableColumnValue.GetEmpty();
            if (SingleField == null)
                return DataGridViewExpandableColumnValue.GetEmpty();
            if (!IsTreeList)
                return new DataGridViewExpandableColumnValue(DataList.GetValue(SingleField, rowIndex), DataGridViewExpandableCellState.notExpandable, ImageSingle);
           
            IGingerTreeList tl = (IGingerTreeList)DataList;
            if (tl.HasChilds(rowIndex))
                if (tl.IsExpanded(rowIndex))
                    return new DataGridViewExpandableColumnValue(DataList.GetValue(SingleField, rowIndex), DataGridViewExpandableCellState.expanded, ImageParent);
                else
                    return new DataGridViewExpandableColumnValue(DataList.GetValue(SingleField, rowIndex), DataGridViewExpandableCellState.collapsed, ImageParent);
            return new DataGridViewExpandableColumnValue(DataList.GetValue(SingleField, rowIndex), DataGridViewExpandableCellState.notExpandable, ImageSingle);

        }

        public DataField SingleField { get; set; }
        public Drawing.Image ImageSingle { get; set; }
        public Drawing.Image ImageParent { get; set; }
        
        /// <summary>
        /// Without SingleField the inherited column layout is used.
        /// </summary>
        public override void ResetColumns()
        {
            if (SingleField == null)
            {
                base.ResetColumns();
                return;
            }

            Columns.Clear();

            __singleExpandableColumn = new DataGridViewExpandableColumn();
            __singleExpandableColumn.Tag = SingleField;
            __singleExpandableColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // Flat lists get no expand button, which also removes its width from the cell.
            __singleExpandableColumn.HideExpandButton = !IsTreeList;
            // Mono begins an edit on a click into the current cell whatever the EditMode.
            __singleExpandableColumn.ReadOnly = true;
            Columns.Add(__singleExpandableColumn);
            
            RowHeadersVisible = false;
            ColumnHeadersVisible = false;
            // Editing starts only when code asks for it, so clicks and typing never open an
            // editor.
            EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        /// <summary>
        /// Passing false stops the default error dialog; the event still goes through the base
        /// handler.
        /// </summary>
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            base.OnDataError(false, e);         
        }

        
    }
}

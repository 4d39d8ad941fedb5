/*
 * A tree grid that uses the inherited expand and image state columns and reads DataList as an
 * IGingerTreeList. OnCellValueNeeded fills those two columns per row: "+", "-" or nothing for
 * expand, and the parent or single image. A click in the expand column toggles the row. Left,
 * minus and subtract collapse the current row, and right, plus and add expand it. The image column
 * is shown only when both images are set.
 */
using System;
using System.Windows.Forms;
using GingerCore;
using GingerCore.DataSource;
using System.Drawing;

namespace WeldaRel.Grids
{
    public class GingerDataObjectsTreeGridView : GingerDataObjectsGridView
    {
        /// <summary>
        /// Both images are required, so a row never lacks an icon while the column is visible.
        /// </summary>
        private bool StateImagesExists()
        {
            if (ImageSingle == null) return false;
            if (ImageParent == null) return false;
            return true;
        }

        public Image ImageSingle { get; set; }
        public Image ImageParent { get; set; }

        /// <summary>
        /// The visibility flags are set before base.ResetStateColumns runs, so it sees their new
        /// values.
        /// </summary>
        public override void ResetStateColumns()
        {
            ColumnExpandVisible = true;
            ColumnImageRowVisible = StateImagesExists();
            base.ResetStateColumns();
        }

        /// <summary>
        /// The base value is computed first and then replaced for the two state columns only. Rows
        /// without children get a null expand value, so they show no glyph.
        /// </summary>
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            if (e.RowIndex >= 0 && e.RowIndex < DataList.Count)
            {
                if(Columns[e.ColumnIndex].Equals(_columnExpand))
                {
                    if (((IGingerTreeList)DataList).HasChilds(e.RowIndex))
                        if (((IGingerTreeList)DataList).IsExpanded(e.RowIndex)) e.Value = "-"; else e.Value = "+";
                    else
                        e.Value = null;
                }
                else if (Columns[e.ColumnIndex].Equals(_columnImageRow))
                {
                    if (((IGingerTreeList)DataList).HasChilds(e.RowIndex))
                        e.Value = ImageParent;
                    else
                        e.Value = ImageSingle;
                }
            }
        }

        /// <summary>
        /// Header clicks have row index -1 and are ignored by the range check.
        /// </summary>
        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);
            if (e.RowIndex < 0 || e.RowIndex >= DataList.Count)
                return;
            if(Columns[e.ColumnIndex].Equals(_columnExpand))
            {
                if (((IGingerTreeList)DataList).IsExpanded(e.RowIndex))
                    ((IGingerTreeList)DataList).SetCollapsed(e.RowIndex);
                else 
                    ((IGingerTreeList)DataList).SetExpanded(e.RowIndex);
            }            
        }

        /// <summary>
        /// Matching keys are marked handled and their key press is suppressed, so no character
        /// follows. base.OnKeyDown still runs for every key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if(CurrentCell != null)
            {
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract)
                {
                    ((IGingerTreeList)DataList).SetCollapsed(CurrentCell.RowIndex);
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }                
                else if(e.KeyCode == Keys.Right || e.KeyCode == Keys.Oemplus || e.KeyCode == Keys.Add)
                {
                    ((IGingerTreeList)DataList).SetExpanded(CurrentCell.RowIndex);
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }
            }

            base.OnKeyDown(e);
        }
    }
}

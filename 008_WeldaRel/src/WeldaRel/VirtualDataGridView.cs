/*
 * A DataGridView in virtual mode that can display an IDataArrayPresentation by pulling each cell
 * on demand. SetDataArrayPresentation builds columns from the presentation's DataFields and sets
 * RowCount. OnCellValueNeeded then fetches each requested cell by the column's DataPropertyName
 * and the row index. Double buffering stays on except while a mouse button is held on a column or
 * row header, and it is restored on release.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    public class VirtualDataGridView : DataGridView
    {
        /// <summary>
        /// Stored preference behind the hiding DoubleBuffered property; the mouse handlers toggle
        /// base buffering only while it is true.
        /// </summary>
        private bool _preventFlick;
        private bool _dataArrayPresentationMode;
        private IDataArrayPresentation _dataPresentation;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (_preventFlick)
            {
                // Buffering is switched off only for presses on a column or row header; OnMouseUp
                // turns it back on.
                if(HitTest(e.X, e.Y).Type == DataGridViewHitTestType.ColumnHeader
                    || HitTest(e.X, e.Y).Type == DataGridViewHitTestType.RowHeader)
                  base.DoubleBuffered = false;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (_preventFlick)
            {
                if(!base.DoubleBuffered)
                 base.DoubleBuffered = true;
            }
        }

        public VirtualDataGridView()
        {
            _preventFlick = true;
            VirtualMode = true;
        }

        /// <summary>
        /// Hides the base property so the stored preference survives the temporary switch-off in
        /// OnMouseDown. Reading it returns the preference, not the current base state.
        /// </summary>
        public new bool DoubleBuffered
        {
            get { return _preventFlick; }
            set { _preventFlick = value;
                base.DoubleBuffered = _preventFlick;
            }
        }

        public bool DataArrayPresentationMode
        {
            get { return _dataArrayPresentationMode; }
        }

        public void SetDataArrayPresentation(IDataArrayPresentation value)
        {
            // Presentation mode stays off while the grid is rebuilt, so cell requests raised
            // meanwhile get no value from the presentation. It turns on only after RowCount has
            // been set from a non-null presentation.
            _dataArrayPresentationMode = false;
            _dataPresentation = value;

            // Rows are cleared before the columns. With a null value the grid is left with no rows
            // and no columns.
            RowCount = 0;
            Columns.Clear();

            if (_dataPresentation == null) return;

            GridUtils.ResetColumnsByDataFields(this, _dataPresentation.DataFields, false);

            RowCount = _dataPresentation.Count;
            _dataArrayPresentationMode = true;
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);

            if (DataArrayPresentationMode)
            {
                e.Value = _dataPresentation.GetValue(Columns[e.ColumnIndex].DataPropertyName, e.RowIndex);                
            }
        }
    }
}

/*
 * Shows the totals of a DataViewTotalCalculator as a read-only two-column grid in virtual mode,
 * with one row per total. The left cell joins the operation's display name with the source
 * column's caption, and the right cell holds the total's own formatted string. Assigning
 * TotalCalculator rebuilds the columns, sets the row count from the calculator and subscribes to
 * its events. SetChanged resets the row count, Calculated only repaints, and cells are pulled on
 * demand through CellValueNeeded.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// Табличка сводных операций. 
    /// Не использовать автомасштабирование горизонтальных колонок (Fill, AllCells, и т.д.) -
    /// работает очень медленно.
    /// </summary>
    public class TotalsViewGridCtrl : DataGridView
    {
        DataViewTotalCalculator _calculator;
        /// <summary>
        /// Guards CellValueNeeded. It is false while the calculator is being replaced or is absent,
        /// so no cell is requested from a missing calculator.
        /// </summary>
        bool _calculatorExist;
        IContainer components;

        /// <summary>
        /// Переназначаемые наименования операций
        /// </summary>
        public string DisplayNameSum { get; set; }
        public string DisplayNameAvg { get; set; }
        public string DisplayNameMin { get; set; }
        public string DisplayNameMax { get; set; }

        private void InitGrid()
        {
            Columns.Clear();
            VirtualMode = true;
            ColumnHeadersVisible = false;
            RowHeadersVisible = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;
            AllowUserToResizeColumns = false;
            AllowUserToResizeRows = false;
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            // The label column sizes to its visible cells only, and the value column takes the
            // rest of the width.
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            col.ReadOnly = true;            
            Columns.Add(col);
            col = new DataGridViewTextBoxColumn();
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            col.ReadOnly = true;
            Columns.Add(col);
        }

        private string GetTotalOperDisplayName(TotalType t)
        {
            switch (t)
            {
                case TotalType.Sum:
                    // An empty or null override falls back to the enum name, so with
                    // DisplayNameSum unset a Sum row reads "Sum" followed by the column caption.
                    // Values outside the four cases give an empty label.
                    return String.IsNullOrEmpty(DisplayNameSum) ? t.ToString() : DisplayNameSum;
                case TotalType.Avg:
                    return String.IsNullOrEmpty(DisplayNameAvg) ? t.ToString() : DisplayNameAvg;
                case TotalType.Min:
                    return String.IsNullOrEmpty(DisplayNameMin) ? t.ToString() : DisplayNameMin;
                case TotalType.Max:
                    return String.IsNullOrEmpty(DisplayNameMax) ? t.ToString() : DisplayNameMax;
                default:
                    return string.Empty;                    
            }
        }

        #region Визуал

        public TotalsViewGridCtrl()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Рассчитывает высоту грида для адекватного отображения результатов
        /// </summary>
        public int GetRequiedHeight()
        {
            // Adds one pixel per row on top of the row heights: three rows of 22 give 69, and an
            // empty grid gives 0.
            int result = 0;
            for (int i = 0; i < RowCount; i++)
            {
                result += Rows[i].Height;
                result += 1;
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion

        #region Связь с данными

        /// <summary>
        /// Калькулятор итогов
        /// </summary>
        public DataViewTotalCalculator TotalCalculator
        {
            get { return _calculator; }
            set { SetCalculator(value); }
        }


        private void SetCalculator(DataViewTotalCalculator value)
        {
            // Clearing the columns and rows before detaching keeps the grid from asking the old
            // calculator for cells during the swap.
            Columns.Clear();
            _calculatorExist = false;
            this.RowCount = 0;
            if (_calculator != null)
            {
                _calculator.Calculated -= Calculator_Calculated;
                _calculator.SetChanged -= Calculator_SetChanged;
                // Handlers are removed only when an old calculator existed, which matches the only
                // path that adds them, so each handler is subscribed at most once.
                this.CellValueNeeded -= TotalsViewGridCtrl_CellValueNeeded;
            }
            _calculator = value;
            // A null calculator leaves the grid with no columns and no rows.
            if (_calculator == null) return;
            InitGrid();
            this.RowCount = _calculator.Count;
            _calculator.Calculated += Calculator_Calculated;
            _calculator.SetChanged += Calculator_SetChanged;
            this.CellValueNeeded += TotalsViewGridCtrl_CellValueNeeded;
            _calculatorExist = true;
        }

        private void TotalsViewGridCtrl_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Negative row indexes are skipped, and any column past the second gets no value.
            if (e.RowIndex >= 0 && _calculatorExist)
            {
                if (e.ColumnIndex == 0)
                {
                    e.Value = GetTotalOperDisplayName(_calculator[e.RowIndex].TypeTotal) + " " + _calculator[e.RowIndex].Column.Caption;
                }
                else if(e.ColumnIndex == 1)
                {
                    e.Value = _calculator[e.RowIndex].GetTotalString();
                }
            }
        }

        private void Calculator_SetChanged(object sender, EventArgs e)
        {
            // The set of totals changed, so the row count is resynced before repainting.
            // Calculated below only repaints, because the number of rows is unchanged.
            this.RowCount = _calculator.Count;
            this.Invalidate();
        }

        private void Calculator_Calculated(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        #endregion
    }
}

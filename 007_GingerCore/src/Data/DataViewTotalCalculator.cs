using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace GingerCore.Data
{
    /// <summary>
    /// Totals over the rows of CalculatedView, so a filtered view gives totals of the rows shown.
    /// </summary>
    public class DataViewTotalCalculator : ITotalCalculator
    {
        private readonly List<DataViewTotalItem> _items = new List<DataViewTotalItem>();

        private DataView _calculatedView;

        /// <summary>
        /// The rows the totals are taken over; they are taken again whenever the view's rows
        /// change (a filter, an edit, a reload).
        /// </summary>
        public DataView CalculatedView
        {
            get { return _calculatedView; }
            set
            {
                if (_calculatedView != null)
                {
                    _calculatedView.ListChanged -= CalculatedView_ListChanged;
                }
                _calculatedView = value;
                if (_calculatedView != null)
                {
                    _calculatedView.ListChanged += CalculatedView_ListChanged;
                    Calculate();
                }
            }
        }

        private void CalculatedView_ListChanged(object sender, ListChangedEventArgs e)
        {
            Calculate();
        }

        public bool Enable { get; set; } = true;

        public int Count
        {
            get { return _items.Count; }
        }

        public DataViewTotalItem this[int index]
        {
            get { return _items[index]; }
        }

        public event EventHandler Calculated;

        /// <summary>
        /// Raised when totals are added or removed.
        /// </summary>
        public event EventHandler SetChanged;

        /// <summary>
        /// TotalType.None adds nothing and returns null.
        /// </summary>
        public DataViewTotalItem Add(DataColumn column, TotalType typeTotal, string format)
        {
            if (typeTotal == TotalType.None)
            {
                return null;
            }
            DataViewTotalItem item = new DataViewTotalItem(column, typeTotal, format);
            _items.Add(item);
            SetChanged?.Invoke(this, EventArgs.Empty);
            return item;
        }

        public void Calculate()
        {
            if (!Enable)
            {
                return;
            }
            foreach (DataViewTotalItem item in _items)
            {
                item.Calculate(CalculatedView);
            }
            Calculated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// One line per total: operation, column caption and result, "Сумма Количество: 12".
        /// </summary>
        public string[] GetTotalStrings()
        {
            string[] result = new string[_items.Count];
            for (int i = 0; i < _items.Count; i++)
            {
                result[i] = _items[i].ToString();
            }
            return result;
        }
    }
}

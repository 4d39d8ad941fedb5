/*
 * Shows the items of an IReferenceBook in a virtual-mode details ListView, building each row on
 * demand in OnRetrieveVirtualItem from either the whole book or the current filter result in
 * _filterList. SetReferenceBook must run first: it assigns _book and sets _bookDefined, which
 * several members check before touching the book. In filter mode, typed characters build up
 * _filterPatterns, Space closes the current pattern and runs Filter, which keeps only items
 * matching every pattern, and Backspace removes patterns. After each change ResetItems sizes
 * VirtualListSize to the active source and raises ListCountChanged, while FilterStringChanged
 * reports that the pattern text changed. Column widths and chosen columns are kept in the book's
 * settings under its ConfigID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    public partial class ReferenceBookListView : ListView
    {
        #region Fields
        /// <summary>
        /// Settings key under which the field names of the chosen columns are saved, joined with
        /// ";".
        /// </summary>
        private const string VISIBLE_COLUMNS = "VisibleColumns";
        IReferenceBook _book;
        /// <summary>
        /// Cleared at the start of SetReferenceBook and set only after columns are rebuilt and
        /// _book is assigned, so settings and row code that check it see a fully set book.
        /// </summary>
        bool _bookDefined;

        /// <summary>
        /// collection of filter strings, sep by space key
        /// </summary>
        private readonly List<string> _filterPatterns = new List<string>();
        /// <summary>
        /// Items matching all current patterns. When it is empty the view shows the whole book, so
        /// a filter that matched nothing looks the same as no filter.
        /// </summary>
        private List<IReferenceItem> _filterList = new List<IReferenceItem>();
        /// <summary>
        /// Kept free of duplicates by SetCheckedID.
        /// </summary>
        private List<string> _checkedIDList = new List<string>();
        /// <summary>
        /// Raw flag; callers read it through GetFilteringMode, which also requires a book that
        /// allows filtering.
        /// </summary>
        private bool _inFilterMode;
        /// <summary>
        /// True after Space or Backspace ended the current pattern, so the next typed character
        /// starts a new pattern instead of extending the last one.
        /// </summary>
        private bool _filterLastPatternClosed;
        #endregion-----------------------------------------------------------------------

        #region Properties
        /// <summary>
        /// With no book, or a book that disallows filtering, the mode is forced off and nothing
        /// else is reset; otherwise both switching on and off drop all patterns and results and
        /// show the whole book again.
        /// </summary>
        private void SetFilteringMode(bool value)
        {
            if (_book == null)
            {
                //we must have a book
                _inFilterMode = false;
                return;
            }

            if (_book.FilterAllowed == false)
            {
                _inFilterMode = false;
                return;
            }

            _inFilterMode = value;
            _filterPatterns.Clear();
            _filterList.Clear();
            ResetItems();
            FilterStringChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Re-checks the book on every read, so the mode reads false once FilterAllowed is false
        /// even if _inFilterMode is still true.
        /// </summary>
        private bool GetFilteringMode()
        {
            if (_book == null)
            {
                //we must have a book
                return false;
            }

            if (_book.FilterAllowed == false)
            {
                return false;
            }

            return _inFilterMode;
        }

        public bool InFilterMode { get => GetFilteringMode(); set => SetFilteringMode(value); }

        #endregion----------------------------------------------------------------------

        #region Events

        public event EventHandler FilterStringChanged;
        public event EventHandler ListCountChanged;
        #endregion----------------------------------------------------------------------

        #region Methods
        /// <summary>
        /// In virtual mode rows come only from OnRetrieveVirtualItem; the list starts at size 0
        /// until SetReferenceBook sets the book count.
        /// </summary>
        private void InitList()
        {
            View = View.Details;
            VirtualMode = true;
            VirtualListSize = 0;
            FullRowSelect = true;
            LabelEdit = false;
            DoubleBuffered = true;
        }

        /// <summary>
        /// Returns the first selected index, or -1 when nothing is selected or the index falls
        /// outside the book.
        /// </summary>
        private int GetSelectedIndex()
        {
            if (SelectedIndices.Count == 0) return -1;
            if (SelectedIndices[0] < 0 || SelectedIndices[0] >= _book.Count) return -1;
            return SelectedIndices[0];
        }

        /// <summary>
        /// Widths in column order, index 0 being the main column; SaveSettings stores this array.
        /// </summary>
        private int[] GetColumnsWidth()
        {
            int[] widths = new int[Columns.Count];
            for (int i = 0; i < Columns.Count; i++)
            {
                widths[i] = Columns[i].Width;
            }
            return widths;
        }

        /// <summary>
        /// Offers the book's added properties as columns, pre-selecting those already shown. When
        /// SelectItems returns true, the chosen fields' FieldNames are saved under VISIBLE_COLUMNS,
        /// then columns are rebuilt and saved widths re-applied. The book must be set, as there is
        /// no null check.
        /// </summary>
        public void ChangeVisibleProperties()
        {
            string[] visible = _book.GetAddedPropertyNames();
            List<DataField> all = new List<DataField>();
            List<DataField> sel = new List<DataField>();

            for (int i = 0; i < visible.Length; i++)
            {
                DataField df = _book.GetDataField(visible[i]);
                // Names with no data field are skipped, so they are neither offered nor
                // pre-selected.
                if (df != null)
                {
                    all.Add(df);
                    // Starts at 1 because column 0 is filled from DisplayValue, not from a
                    // DataField tag.
                    for (int j = 1; j < Columns.Count; j++)
                    {
                        if (df.Equals(Columns[j].Tag)) sel.Add(df);
                    }
                }
            }

            List<object> resObject;
            object[] allObjects = all.ToArray();
            object[] selObjects = sel.ToArray();

            if (InputUtils.SelectItems(allObjects, "Колонки", "", out resObject, selObjects, "Caption"))
            {
                string[] s = new string[resObject.Count];
                for (int i = 0; i < resObject.Count; i++) s[i] = ((DataField)resObject[i]).FieldName;
                _book.AppManager.Settings.SaveStringProperty(_book.ConfigID, VISIBLE_COLUMNS, StringUtils.ArrayToString(s, ";", false));
                ResetColumns(_book);
                // Runs after the columns are rebuilt so saved widths land on the new columns.
                ReadSettings();
            }
        }

        /// <summary>
        /// Widths are applied by position. For example, 3 columns and [120, 80, 60, 40] give widths
        /// 120, 80, 60 and drop 40; a shorter array leaves the remaining columns unchanged.
        /// </summary>
        public void SetColumnsWidth(int[] wa)
        {
            for (int i = 0; i < wa.Length; i++)
            {
                if (i == Columns.Count) break;
                Columns[i].Width = wa[i];
            }
        }

        public void SetReferenceBook(IReferenceBook book)
        {
            if (_book != null)
                _book = null;

            _bookDefined = false;
            // A null book empties the view and leaves _bookDefined false, so settings calls do
            // nothing.
            if (book == null) { VirtualListSize = 0; return; }

            InitList();
            // Columns are built from the new book before _book is assigned.
            ResetColumns(book);
            _book = book;
            _bookDefined = true;
            ReadSettings();
            VirtualListSize = _book.Count;
        }

        /// <summary>
        /// Sizes the list to _filterList when it has items, otherwise to the book. With
        /// restoreSelectedIndex the first selected index is re-selected only if it still fits, e.g.
        /// index 7 is dropped when the filter shrinks the list to 5 rows.
        /// </summary>
        public void ResetItems(bool restoreSelectedIndex = false)
        {
            if (_book == null)
            {
                VirtualListSize = 0;
            }
            else
            {
                int restoreIndex = -1;

                if (SelectedIndices.Count > 0)
                {
                    if (restoreSelectedIndex)
                    {
                        restoreIndex = SelectedIndices[0];
                        SelectedIndices.Clear();
                    }
                }

                if (_filterList.Count > 0)
                    VirtualListSize = _filterList.Count;
                else
                    VirtualListSize = _book.Count;

                // Repaints so visible rows are fetched again from the new source.
                Invalidate();

                if (restoreIndex >= 0 && restoreIndex < VirtualListSize) SelectedIndices.Add(restoreIndex);
            }
            // Raised even when there is no book, after the size is set to 0.
            ListCountChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Without a filter the search runs in the book through FindIndex; with a filter it
        /// compares each DisplayValue prefix, ignoring case under the current culture. LocateIndex
        /// ignores any index outside the list.
        /// </summary>
        public void LocateTextBegin(string pattern)
        {
            if (_filterList.Count == 0)
            {
                //locate directly in the book
                LocateIndex(_book.FindIndex(pattern, false, false));
            }
            else
            {
                for (int i = 0; i < _filterList.Count; i++)
                {
                    if (_filterList[i].DisplayValue.StartsWith(pattern, StringComparison.CurrentCultureIgnoreCase))
                    {
                        LocateIndex(i);
                    }
                }
            }

        }

        public IReferenceBook GetReferenceBook()
        {
            return _book;
        }

        /// <summary>
        /// Maps the selected row into _filterList while a filter result exists, otherwise into the
        /// book.
        /// </summary>
        public IReferenceItem GetSelectedItem()
        {
            if (_book == null) return null;
            int i = GetSelectedIndex();
            if (i < 0) return null;
            if (_filterList.Count > 0) return _filterList[i];
            return _book[i];
        }

        /// <summary>
        /// Called on every column width change through OnColumnWidthChanged.
        /// </summary>
        public void SaveSettings()
        {
            if (!_bookDefined) return;
            _book.AppManager.Settings.SaveIntegerArray(_book.ConfigID, "ColumnsWidth", GetColumnsWidth());
        }

        public void ReadSettings()
        {
            if (!_bookDefined) return;
            SetColumnsWidth(_book.AppManager.Settings.ReadIntegerArray(_book.ConfigID, "ColumnsWidth", 100));
        }

        /// <summary>
        /// In filter mode the item is looked up in _filterList; otherwise the book finds it by
        /// KeyValue.
        /// </summary>
        public void LocateItem(IReferenceItem item)
        {
            int index=-1;
            if (InFilterMode)
                index = _filterList.IndexOf(item);
            else
                index = _book.IndexOf(item.KeyValue);

            if (index < 0) return;
            LocateIndex(index);
        }

        /// <summary>
        /// Both branches select that single row, scroll it into view and focus it; they differ only
        /// in the count used for the bounds check.
        /// </summary>
        public void LocateIndex(int index)
        {
            if (VirtualMode)
            {
                if (index < 0 || index >= VirtualListSize) return;
                SelectedIndices.Clear();
                SelectedIndices.Add(index);
                EnsureVisible(index);
                FocusedItem = Items[index];
            }
            else
            {
                if (index < 0 || index >= Items.Count) return;
                SelectedIndices.Clear();
                SelectedIndices.Add(index);
                EnsureVisible(index);
                FocusedItem = Items[index];
            }
        }

        /// <summary>
        /// this procedure evaluates the book, default through each item and looks for pattern in each item
        /// </summary>
        /// <param name="patterns"></param>
        public void Filter(string[] patterns)
        {
            // Builds one set per pattern, adding each book item for which ContainsString matches
            // that pattern, then intersects the sets. For example, if "ab" matches items 2 and 5
            // and "cd" matches 5 and 9, the result is item 5. This makes Count × patterns calls,
            // and the result follows set order, which is not guaranteed to be book order.
            if (_book.FilterAllowed == false)
            {
                _filterList.Clear();
                return;
            }

            if (patterns == null)
            {
                _filterList.Clear();
                return;
            }

            if (patterns.Length == 0)
            {
                _filterList.Clear();
                return;
            }
                        
            List<HashSet<IReferenceItem>> set_list = new List<HashSet<IReferenceItem>>();
            for (int t = 0; t < patterns.Length; t++)
            {
                // Every set shares the first set's comparer, so IntersectWith compares items the
                // same way in each.
                if (t == 0)
                    set_list.Add(new HashSet<IReferenceItem>(new ReferenceItemEqualityComparer()));
                else
                    set_list.Add(new HashSet<IReferenceItem>(set_list[0].Comparer));
            }

            for (int t = 0; t < _book.Count; t++)
            {
                for (int s = 0; s < patterns.Length; s++)
                {
                    if (_book.ContainsString(t, patterns[s], false))
                    {
                        set_list[s].Add(_book[t]);
                    }
                }
            }

            // With a single pattern its set is the result, and no intersection is needed.
            if (set_list.Count == 1)
            {
                _filterList.Clear();
                _filterList.AddRange(set_list[0]);
                return;
            }

            //perform intersect
            var set0 = set_list[0];
            for (int t = 1; t < set_list.Count; t++)
            {
                var set_next = set_list[t];
                // set0 is narrowed in place until it holds only items present in every set.
                set0.IntersectWith(set_next);
            }

            _filterList.Clear();
            _filterList.AddRange(set0);
        }

        /// <summary>
        /// Rejects a lexem that any existing pattern contains, ignoring case: an existing "steel"
        /// rejects "tee". Otherwise it adds the lexem, filters again, refreshes the list and
        /// returns true.
        /// </summary>
        public bool AddFilterLexem(string lex)
        {
            if (_book.FilterAllowed == false)
            { return false; }

            //do not let duplicates
            for (int t = 0; t < _filterPatterns.Count; t++)
            {
                if (_filterPatterns[t].Contains(lex, StringComparison.CurrentCultureIgnoreCase)) return false;
            }

            _filterPatterns.Add(lex);
            //evaluate new patterns set
            Filter(_filterPatterns.ToArray());
            //reset item list
            ResetItems();
            Invalidate();
            FilterStringChanged?.Invoke(this, new EventArgs());
            return true;
        }

        /// <summary>
        /// Empties the patterns and the result, so the whole book is shown again.
        /// </summary>
        public void ClearFilter()
        {
            _filterPatterns.Clear();
            Filter(null);
            ResetItems();
            Invalidate();
            FilterStringChanged?.Invoke(this, new EventArgs());
        }

        public string GetCurrentFilter()
        {
            if (_filterPatterns.Count == 0) return string.Empty;
            // Patterns are shown joined with ",".
            return StringUtils.ArrayToString(_filterPatterns.ToArray(), ",", true);
        }
        
        /// <summary>
        /// determines whether there are multiple lexems (filter was intersected) and virtualsizelist is eq the full list count
        /// </summary>
        /// <returns></returns>
        public bool IsFilterNoResults()
        {
            // With two or more patterns, a list as long as the whole book is taken to mean the
            // intersection came out empty, since an empty _filterList makes ResetItems show the
            // full book.
            if (_filterPatterns.Count > 1 && this.VirtualListSize == _book.Count)
            {
                return true;
            }
            return false;
        }

        #endregion-------------------------------------------------------------------------

        #region interface
        /// <summary>
        /// Replaces the list with ids, keeping the first of any duplicates in order; ids must not
        /// be null, since foreach would throw.
        /// </summary>
        public void SetCheckedID(string[] ids)
        {
            _checkedIDList.Clear();
            foreach (string id in ids)
            {
                if (!_checkedIDList.Contains(id)) 
                    _checkedIDList.Add(id);
            }
        }

        public string[] GetCheckedID()
        {
            return _checkedIDList.ToArray();
        }
        #endregion--------------------------------

        #region Overrides
        /// <summary>
        /// e.ItemIndex indexes _filterList while it has items, otherwise the book. Columns from 1
        /// on each add a subitem: compound fields read their DisplayFieldName, virtual fields are
        /// formatted only when IsFormatable, and other fields are read by FieldName and formatted.
        /// </summary>
        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {

            if (_bookDefined)
            {
                IReferenceItem item;
                if (_filterList.Count > 0)
                    item = _filterList[e.ItemIndex];
                else
                    item = _book[e.ItemIndex];

                if (item == null)
                {
                    // A missing item still needs a row, so a placeholder text is shown.
                    e.Item = new ListViewItem("<...>");
                    return;
                }

                e.Item = new ListViewItem(item.DisplayValue);

                // Lets owner drawing style each subitem on its own.
                if (OwnerDraw) e.Item.UseItemStyleForSubItems = false;

                if (SmallImageList != null)
                {
                    int imageIndex = _book.GetReferenceItemImageIndex(item);
                    // An index outside the image list gives -1, meaning no image.
                    if (imageIndex >= 0 && imageIndex < SmallImageList.Images.Count)
                    {
                        e.Item.ImageIndex = imageIndex;
                    }
                    else
                    {
                        e.Item.ImageIndex = -1;
                    }
                }

                for (int i = 1; i < Columns.Count; i++)
                {
                    // Each column from index 1 must carry a DataField in its Tag; any other Tag
                    // makes the cast or the next line throw.
                    DataField df = (DataField)(Columns[i].Tag);

                    if (df.IsCompaund)
                    {
                        e.Item.SubItems.Add(item.GetPropertyValue(((DataFieldCompaund)df).DisplayFieldName).ToString());
                    }
                    else
                    {
                        if (df.IsVirtual)
                        {
                            //virtual properties are always calculatetd
                            if (df.IsFormatable)
                            {
                                e.Item.SubItems.Add(df.GetDisplayValue(item.GetPropertyValue(df)));
                            }
                            else
                            {
                                e.Item.SubItems.Add(item.GetPropertyValue(df).ToString());
                            }
                        }
                        else
                        {
                            e.Item.SubItems.Add(df.GetDisplayValue(item.GetPropertyValue(df.FieldName)));
                        }

                    }
                }
            }
            else
            {
                base.OnRetrieveVirtualItem(e);
            }
        }

        /// <summary>
        /// Saves on each width change, so widths persist with no explicit save call.
        /// </summary>
        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            SaveSettings();
        }

        protected override void OnSearchForVirtualItem(SearchForVirtualItemEventArgs e)
        {
            if (_bookDefined && e.IsTextSearch && !string.IsNullOrEmpty(e.Text))
            {
                // The book does the text search; an index is written to e.Index only when it is
                // above 0.
                int ind = _book.FindIndex(e.Text, e.IsPrefixSearch, e.IncludeSubItemsInSearch);
                if (ind > 0) e.Index = ind;
            }
            else base.OnSearchForVirtualItem(e);
        }

        /// <summary>
        /// In filter mode each character extends the last pattern, first starting a new empty one
        /// when there is none or the last was closed. Typing "st", Space, "e" gives ["st", "e"].
        /// Filtering waits for Space, but while there is one pattern the view jumps to the first
        /// match as you type.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (InFilterMode)
            {
                // Marked handled so the base ListView does not run its own typing search.
                e.Handled = true;
                if (_filterPatterns.Count == 0 || _filterLastPatternClosed)
                {
                    _filterPatterns.Add(string.Empty);
                }
                StringBuilder sb = new StringBuilder(_filterPatterns[_filterPatterns.Count - 1]);
                sb.Append(e.KeyChar);
                _filterPatterns[_filterPatterns.Count - 1] = sb.ToString();
                _filterLastPatternClosed = false;
                if (_filterPatterns.Count == 1) LocateTextBegin(_filterPatterns[0]);
                FilterStringChanged?.Invoke(this, new EventArgs());
            }
            else base.OnKeyPress(e);
        }

        
        /// <summary>
        /// Space filters on the current patterns and closes the last one; it is suppressed so
        /// OnKeyPress never adds a space to a pattern. Shift+Backspace drops all patterns. Plain
        /// Backspace removes the whole last pattern, not one character, e.g. ["st", "eel"] becomes
        /// ["st"]; if the last pattern was blank the one before it goes too.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (InFilterMode)
            {
                if (e.KeyCode == Keys.Space)
                {
                    //1) Send previous filterpattern
                    Filter(_filterPatterns.ToArray());
                    _filterLastPatternClosed = true;
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    ResetItems();
                    return;
                }
                else if (e.KeyCode == Keys.Back)
                {
                    if (e.Shift)
                    {
                        _filterPatterns.Clear();
                        Filter(null);
                    }
                    else
                    {
                        if (_filterPatterns.Count > 0)
                        {
                            bool doRemoveTwo = false;

                            //1) check if last string is empty
                            if (string.IsNullOrWhiteSpace(_filterPatterns[_filterPatterns.Count - 1]))
                            {
                                doRemoveTwo = true;
                            }

                            _filterPatterns.RemoveAt(_filterPatterns.Count - 1);
                            if (doRemoveTwo && _filterPatterns.Count > 0) _filterPatterns.RemoveAt(_filterPatterns.Count - 1);
                        }

                        Filter(_filterPatterns.ToArray());
                        _filterLastPatternClosed = true;
                    }

                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    FilterStringChanged?.Invoke(this, new EventArgs());
                    ResetItems();
                    return;
                }
            }

            // Other keys, in filter mode as well, keep the base behaviour.
            base.OnKeyDown(e);
        }
        #endregion-----------------------------------------------------------------------
    }
}

/*
 * Shows a DataTable through a DataView in a virtual-mode ListView, so rows are built only when the
 * list asks for them, and lets the user pick one row. SetDataSource builds the field set if none
 * is assigned, wraps the table in a new view, rebuilds the columns and then sorts the view by the
 * search column. Because RetrieveVirtualItem reads rows by their position in the view,
 * VirtualListSize is reset to the view's count whenever the view, its sort or its filter changes.
 * Double click, Enter and the select button all go through RaiseSelect. RaiseSelect either closes
 * the hosting form with OK or raises Apply, depending on ManageOwnerForm. Typing in the list runs
 * a prefix search on the sorted search column, while the toolbar applies a substring LIKE filter
 * to the view.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Универсальный контрол выбора одной строки из двумерной фиксированной таблицы. В основе контрола лежит ListView, который
    /// сканирует DataView. Контрол сам обрабатывает нажатие кнопок Выбрать и Отмена, при необходимости закрывая диалоговое окно.
    /// Контрол оснащен механизмом Prefix-поиска по строке. При этом поиск осуществляется по полю, имя которой передано в качестве
    /// свойства SearchDataPropertyName. 
    /// </summary>
    public class DataRowSelector : UserControl
    {
        /// <summary>
        /// Key under which SaveColumnsWidth and RestoreColumnsWidth store the widths for a given
        /// settings id.
        /// </summary>
        private const string COLUMNS_WIDTH_KEY = "ListViewColumnsWidth";
        
        /// <summary>
        /// Представление по внутренней таблице
        /// </summary>
        protected DataView _view;
        //! Имя поля, по которому ведется префиксный поиск
        private string _searchDataPropertyName;

        /// <summary>
        /// Nothing in InitializeComponent assigns this container, so Dispose checks it for null
        /// before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Panel panel2;
        private ListView listView1;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripButton tsbFilterApply;
        private ToolStripButton tsbFilterCancel;
        private ToolStripSeparator toolStripSeparator1;
        private Button button2;
        private Button button1;
        protected ToolStrip toolStrip1;

        //! Конструктор класса
        public DataRowSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Интерфейсное представление таблицы
        /// </summary>
        public DataFieldSet FieldSet { get; set; }

        /// <summary>
        /// ResetColumns stores each column's DataField in the header's Tag. The as-cast gives null
        /// for a header whose Tag is not a DataField, which GetSearchString checks for.
        /// </summary>
        private DataField GetDataField(ColumnHeader header)
        {
            return header.Tag as DataField;
        }

        private DataField GetDataField(int columnIndex)
        {
            ColumnHeader header = listView1.Columns[columnIndex];
            return GetDataField(header);
        }

        #region Пользовательский интерфейс
        //! Внутренний обработчик события RetrieveVirtualItem, заполняет каждый элемент тем, что 
        //! видит при взгляде на таблицу
        private void listView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // An index outside the current view is ignored, and e.Item is left unset.
            if (e.ItemIndex < 0 || e.ItemIndex >= _view.Count) return;
            DataRow dataRow = _view[e.ItemIndex].Row;
            // Column 0 always shows the raw ToString of its field and never uses the formatter.
            // When the search field is in the field set, ResetColumns puts it in this column.
            e.Item = new ListViewItem(dataRow[GetDataField(0).FieldName].ToString());
            for (int i = 1; i
                < listView1.Columns.Count; i++)
            {
                DataField f = GetDataField(i);
                // Sub-items are added in column order so they line up with the headers. A compound
                // field shows the row's separate display column instead of FieldName. A
                // formattable field passes the raw value through its formatter, and any other
                // field uses ToString.
                if (f.IsCompaund)
                {
                    e.Item.SubItems.Add(dataRow[((DataFieldCompaund)f).DisplayFieldName].ToString());
                }
                else if (f.IsFormatable)
                {
                    e.Item.SubItems.Add(f.Formatter.GetDisplayValue(dataRow[f.FieldName]));
                }
                else
                {
                    e.Item.SubItems.Add(dataRow[GetDataField(i).FieldName].ToString());
                }
            }
        }

        //! Выбранная строка, кеширована для ускорения взаимодействия внешнего мира
        public DataRow SelectedRow { get; private set; }

        //! Внутренняя функция, вычленяет выбранную в гриде строку из DataView и помещает ее в поле SelectedRow
        private void DetectSelectedRow()
        {
            // Cleared first so that, with nothing selected, SelectedRow ends up null rather than
            // keeping the previous pick.
            SelectedRow = null;
            if (listView1.SelectedIndices.Count == 0) return;
            // The selected index is a position in the sorted and filtered view, not in the table,
            // so the row is taken through _view.
            SelectedRow = _view[listView1.SelectedIndices[0]].Row;
        }

        private void RaiseSelect()
        {
            DetectSelectedRow();
            // With no selection, the form is not closed and Apply is not raised.
            if (SelectedRow == null) return;
            // In dialog mode, the hosting form is closed with DialogResult OK and the caller reads
            // SelectedRow afterwards. Otherwise Apply subscribers are notified while SelectedRow
            // holds the chosen row.
            if (ManageOwnerForm)
            {
                Form f = FindForm();
                f.Close();
                f.DialogResult = DialogResult.OK;
            }
            else
            {
                if (Apply != null)
                    Apply(this, new EventArgs());
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
            RaiseSelect();
        }

        //! Выбранный первоначально ключевое значение строки
        public object InitialKeyValue { get; set; }
        //! Событие "Применить"
        public event EventHandler Apply;

        //! Событие "Отклонить"
        public event EventHandler Refuse;
        private void button2_Click(object sender, EventArgs e)
        {
            // Cleared so that anyone reading SelectedRow after a cancel sees null.
            SelectedRow = null;
            if (ManageOwnerForm)
            {
                Form f = FindForm();
                f.Close();
                f.DialogResult = DialogResult.Cancel;
            }
            else
            {
                if (Refuse != null)
                    Refuse(this, new EventArgs());
            }
        }
        #endregion Пользовательский интерфейс

        //! Внутренняя процедура, вызывается, когда поступает инициация префиксного поиска
        private int FindPrefix(string prefix, int startPosition)
        {
            // A negative start is clamped to the first row.
            if (startPosition < 0) startPosition = 0;
            // Without a search column nothing can match. The typed text is copied into the filter
            // box and -1 is returned.
            if (!string.IsNullOrEmpty(SearchDataPropertyName))
            {
                for (int i = startPosition; i < _view.Count; i++)
                {
                    // A linear scan in view order, comparing case-insensitively with the current
                    // culture. For example, prefix "ab" over rows "Aa", "Abc" from start 0 returns
                    // 1. Because ResetList sorts by this column, the first hit is the
                    // alphabetically first match.
                    if (_view[i].Row[SearchDataPropertyName].ToString().StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            else
            {
                toolStripTextBox1.Text = prefix;
            }
            return -1;
        }

        //! Внутренняя процедура, перемещает грид на строку с заданным индексом
        private void GoToRow(int rowIndex)
        {
            listView1.SelectedIndices.Clear();
            listView1.SelectedIndices.Add(rowIndex);
            listView1.EnsureVisible(rowIndex);
        }

        //! Внутренняя процедура перестройки колонок грида
        private void ResetColumns()
        {
            // Columns are rebuilt from scratch each time. With no view, the list is left without
            // columns.
            listView1.Columns.Clear();
            if (_view == null) return;

            // When the search field is in the field set, it becomes column 0 at width 200, whether
            // or not it is Visible. The loop below skips it by name so it is not added twice.
            if (!string.IsNullOrEmpty(SearchDataPropertyName) && FieldSet.Contains(SearchDataPropertyName))
            {
                DataField f = FieldSet.Find(SearchDataPropertyName);
                listView1.Columns.Add(f.Caption, 200, HorizontalAlignment.Left).Tag = f;
            }

            for (int i = 0; i < FieldSet.Count; i++)
            {
                if (FieldSet[i].FieldName.Equals(SearchDataPropertyName, StringComparison.CurrentCultureIgnoreCase)) continue;
                // Any other field is shown only when Visible and present in the table, at width
                // 100. Integer fields are centered, float fields are right-aligned, and compound,
                // formattable and all other fields are left-aligned.
                if (FieldSet[i].Visible && _view.Table.Columns.IndexOf(FieldSet[i].FieldName) >= 0)
                {
                    HorizontalAlignment ha = HorizontalAlignment.Left;
                    if (FieldSet[i].IsCompaund)
                    {
                        ha = HorizontalAlignment.Left;
                    }
                    else if (FieldSet[i].IsFormatable)
                    {
                        ha = HorizontalAlignment.Left;
                    }
                    else if (FieldSet[i].ValueType == GingerValueType.vtInteger)
                    {
                        ha = HorizontalAlignment.Center;
                    }
                    else if (FieldSet[i].ValueType == GingerValueType.vtFloat)
                    {
                        ha = HorizontalAlignment.Right;
                    }
                    listView1.Columns.Add(FieldSet[i].Caption, 100, ha).Tag = FieldSet[i];
                }
            }
        }

        private void SetSearchDataPropertyName(string value)
        {
            _searchDataPropertyName = value;
            if (string.IsNullOrEmpty(_searchDataPropertyName))
            {
                toolStripTextBox1.Visible = false;
                tsbFilterApply.Visible = false;
                tsbFilterCancel.Visible = false;
            }
            else
            {
                toolStripTextBox1.Visible = true;
                tsbFilterApply.Visible = true;
                tsbFilterCancel.Visible = true;
            }
        }

        //! Внутренняя процедура обновленя гида.
        protected void ResetList()
        {
            if (_view == null)
            {
                listView1.VirtualListSize = 0;
                return;
            }
            // The view is sorted by the search column only when the table has that column;
            // FindPrefix relies on this order.
            if (!string.IsNullOrEmpty(SearchDataPropertyName) && _view.Table.Columns.IndexOf(SearchDataPropertyName) >= 0)
                _view.Sort = SearchDataPropertyName;
            // The virtual size must equal the view count, or RetrieveVirtualItem gets indexes that
            // do not match the rows.
            listView1.VirtualListSize = _view.Count;
        }

        //! Имя поля в таблице, по которому ведется префиксный поиск в заблицах
        public string SearchDataPropertyName { get; set; }

        #region overrides
        //! Внешняя публичная процедура инициализуции контрола. Ей надо ввести на вход имя поля, по которому будет вестись поиск по префиксу. 
        //! Кроме того. здесь происходит инициализация и переинициализация грида.
        public virtual void SetDataSource(DataTable table, string searchColumnName, GingerAppManager appManager)
        {
            // The virtual list is emptied while the view is replaced and stays empty until
            // ResetList sets the new count.
            listView1.VirtualListSize = 0;
            SearchDataPropertyName = searchColumnName;
            // A FieldSet that is already assigned, as DataRowSelectorController sets before
            // calling here, is kept. Otherwise one is built from the table with ParseTable.
            if (FieldSet == null)
            {
                FieldSet = new DataFieldSet(appManager);
                FieldSet.ParseTable(table);
            }
            _view = new DataView(table);
            // Columns come first because RetrieveVirtualItem reads each column's DataField from
            // its header Tag.
            ResetColumns();
            ResetList();
        }

        //! Внешняя процедура. Позволяет установить фокус на строку в грибе.
        public void LocateRow(DataRow row)
        {
            if (row == null) return;
            // Searches the view by row reference. A row that is filtered out is not found, and the
            // selection is then left unchanged.
            for (int i = 0; i < _view.Count; i++)
                if (_view[i].Row == row)
                {
                    listView1.SelectedIndices.Clear();
                    listView1.SelectedIndices.Add(i);
                    listView1.EnsureVisible(i);
                    return;
                }
        }

        //! Внешняя публичная процедура, позволяет установить фокус на строку в грибе по ее первичному ключу
        public void Locate(object keyValue)
        {
            if (ValueUtils.IsNullOrDBNull(keyValue)) return;
            // Rows.Find looks the key up through the table's primary key. A missing row gives
            // null, which LocateRow ignores.
            DataRow row = _view.Table.Rows.Find(keyValue);
            LocateRow(row);
        }

        //! Вызывается извне
        public void Release()
        {
            // The list is emptied before the view is disposed. Members that use _view then need
            // SetDataSource to be called again.
            listView1.VirtualListSize = 0;
            SelectedRow = null;
            _view.Dispose();
            _view = null;
        }

        #endregion overrides
        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            RaiseSelect();
        }

        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter is consumed here so that it only triggers the selection.
                e.SuppressKeyPress = true;
                e.Handled = true;
                RaiseSelect();
            }
        }

        private void tsbFilterApply_Click(object sender, EventArgs e)
        {
            // The list is emptied while the filter changes and then resized to the filtered count.
            listView1.VirtualListSize = 0;
            if (string.IsNullOrEmpty(toolStripTextBox1.Text))
            {
                _view.RowFilter = string.Empty;
            }
            else
            {
                // An empty box clears the filter. Otherwise the escaped text becomes a substring
                // match.
                _view.RowFilter = GetSearchString(toolStripTextBox1.Text);
            }

            listView1.VirtualListSize = _view.Count;
        }

        //! Составляет условие фильтра по заданной подстроке в зависимости от конкретного случая
        private string GetSearchString(string ptrn)
        {
            ptrn = EscapeLikeValue(ptrn);
            if (!string.IsNullOrEmpty(SearchDataPropertyName))
            {
                // For example, search column Name and text a'b give: Name LIKE '%a''b%'.
                return SearchDataPropertyName + " LIKE '%" + ptrn + "%'";
            }
            else
            {
                // Without a search column, a LIKE clause is joined with OR over every column whose
                // field is string-typed, e.g. Name LIKE '%x%' OR Code LIKE '%x%'. If there is no
                // such column, the result is empty and the view is left unfiltered.
                System.Text.StringBuilder bld = new System.Text.StringBuilder();
                for (int j = 0; j < listView1.Columns.Count; j++)
                {
                    DataField f = GetDataField(listView1.Columns[j]);
                    if (f != null && f.ValueType == GingerValueType.vtString)
                    {
                        if (bld.Length > 0)
                            bld.Append(" OR ");
                        bld.Append(f.FieldName);
                        bld.Append(" LIKE '%");
                        bld.Append(ptrn);
                        bld.Append("%'");
                    }
                }
                return bld.ToString();
            }
        }

        //! Экранирует кавычки и символы шаблона в значении для условия LIKE
        private static string EscapeLikeValue(string value)
        {
            System.Text.StringBuilder bld = new System.Text.StringBuilder(value.Length);
            foreach (char ch in value)
            {
                // In DataView LIKE, * and % are wildcards and brackets enclose a literal, so they
                // are wrapped as literals and quotes are doubled. For example, 50% becomes 50[%]
                // and O'Hara becomes O''Hara.
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                    bld.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    bld.Append("''");
                else
                    bld.Append(ch);
            }
            return bld.ToString();
        }

        private void tsbFilterCancel_Click(object sender, EventArgs e)
        {
            toolStripTextBox1.Text = string.Empty;
            // Clears both the box and the filter, then shows the full view again.
            _view.RowFilter = string.Empty;
            listView1.VirtualListSize = _view.Count;
        }

        //! Внутренняя процедура. по событии поступления префиксного запроса ищет в таблице строку с заданным префиксом
        private void listView1_SearchForVirtualItem(object sender, SearchForVirtualItemEventArgs e)
        {
            // Searches from the list's start index first, then wraps around to row 0, so a match
            // above the current position is still found.
            int i = FindPrefix(e.Text, e.StartIndex);
            // The typed prefix is mirrored into the filter box so it can be applied as a filter.
            toolStripTextBox1.Text = e.Text;
            if (i >= 0)
            {
                e.Index = i;
                return;
            }
            else
            {
                i = FindPrefix(e.Text, 0);
                if (i >= 0) e.Index = i;
                return;
            }
        }

        //! Перемещение на искомую строку при запросе на инициализацию. Переводит фокус на грид при его
        //! отображении.
        private void listView1_VisibleChanged(object sender, EventArgs e)
        {
            if (listView1.Visible)
            {
                // The initial key is applied only when nothing is selected, so showing the list
                // again keeps the user's current selection.
                if (listView1.SelectedIndices.Count == 0 && InitialKeyValue != null)
                {
                    Locate(InitialKeyValue);
                }
                listView1.Focus();
            }
        }

        //! Флаг, инициализирующийся на этапе запроса на диалоговое отображение контрола управления мастером
        public bool ManageOwnerForm { get; set; }

        //! Внутренняя функция, выуживает у гидового контрола размеры всех колонок
        private int[] GetColumnsWidth()
        {
            // Widths are taken in the current column order, which ResetColumns fixes.
            int[] wa = new int[listView1.Columns.Count];
            for (int i = 0; i < listView1.Columns.Count; i++)
            {
                wa[i] = listView1.Columns[i].Width;
            }
            return wa;
        }

        //! Внутренняя функция, устанавливает размеры гриду поштучно.
        private void SetColumnsWidth(int[] wa)
        {
            for (int i = 0; i < wa.Length; i++)
            {
                // Saved widths beyond the current column count are ignored. When fewer widths are
                // saved, the remaining columns keep their widths.
                if (i == listView1.Columns.Count) return;
                listView1.Columns[i].Width = wa[i];
            }
        }

        //! Сохраняет все данные на контроле, включая размеры в менеджере настроек
        public void SaveColumnsWidth(SettingsManager sm, int id)
        {
            sm.SaveIntegerArray(id, COLUMNS_WIDTH_KEY, GetColumnsWidth());
        }

        //! Восстанавливает все настройки и размеры из менеджера настроек
        public void RestoreColumnsWidth(SettingsManager sm, int id)
        {
            SetColumnsWidth(sm.ReadIntegerArray(id, COLUMNS_WIDTH_KEY, 100));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The toolbar sits at the top, the select and cancel panel at the bottom, and the list
        /// fills the rest. VirtualMode makes the list take its items from RetrieveVirtualItem and
        /// its prefix search from SearchForVirtualItem.
        /// </summary>
        private void InitializeComponent()
        {
            toolStrip1 = new ToolStrip();
            toolStripTextBox1 = new ToolStripTextBox();
            tsbFilterApply = new ToolStripButton();
            tsbFilterCancel = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            panel1 = new Panel();
            button2 = new Button();
            button1 = new Button();
            panel2 = new Panel();
            listView1 = new ListView();
            toolStrip1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripTextBox1, tsbFilterApply, tsbFilterCancel, toolStripSeparator1 });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(565, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripTextBox1
            // 
            toolStripTextBox1.Font = new Font("Segoe UI", 9F);
            toolStripTextBox1.Name = "toolStripTextBox1";
            toolStripTextBox1.Size = new Size(100, 25);
            // 
            // tsbFilterApply
            // 
            tsbFilterApply.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbFilterApply.Image = Properties.Resources.funnel;
            tsbFilterApply.ImageTransparentColor = Color.Magenta;
            tsbFilterApply.Name = "tsbFilterApply";
            tsbFilterApply.Size = new Size(23, 22);
            tsbFilterApply.Text = "Фильтр";
            tsbFilterApply.Click += new EventHandler(tsbFilterApply_Click);
            // 
            // tsbFilterCancel
            // 
            tsbFilterCancel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbFilterCancel.Image = Properties.Resources.funnel_delete;
            tsbFilterCancel.ImageTransparentColor = Color.Magenta;
            tsbFilterCancel.Name = "tsbFilterCancel";
            tsbFilterCancel.Size = new Size(23, 22);
            tsbFilterCancel.Text = "Очистить фильтр";
            tsbFilterCancel.Click += new EventHandler(tsbFilterCancel_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 25);
            // 
            // panel1
            // 
            panel1.Controls.Add(button2);
            panel1.Controls.Add(button1);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 272);
            panel1.Name = "panel1";
            panel1.Size = new Size(565, 38);
            panel1.TabIndex = 1;
            // 
            // button2
            // 
            button2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button2.Location = new Point(469, 6);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 1;
            button2.Text = "Отмена";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button1.Location = new Point(388, 6);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 0;
            button1.Text = "Выбрать";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // panel2
            // 
            panel2.Controls.Add(listView1);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(0, 25);
            panel2.Name = "panel2";
            panel2.Size = new Size(565, 247);
            panel2.TabIndex = 2;
            // 
            // listView1
            // 
            listView1.Dock = DockStyle.Fill;
            listView1.FullRowSelect = true;
            listView1.GridLines = true;
            listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listView1.HideSelection = false;
            listView1.Location = new Point(0, 0);
            listView1.Name = "listView1";
            listView1.Size = new Size(565, 247);
            listView1.TabIndex = 0;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = View.Details;
            listView1.VirtualMode = true;
            listView1.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(listView1_RetrieveVirtualItem);
            listView1.SearchForVirtualItem += new SearchForVirtualItemEventHandler(listView1_SearchForVirtualItem);
            listView1.VisibleChanged += new EventHandler(listView1_VisibleChanged);
            listView1.DoubleClick += new EventHandler(listView1_DoubleClick);
            listView1.KeyDown += new KeyEventHandler(listView1_KeyDown);
            // 
            // DataRowSelector
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(toolStrip1);
            Name = "DataRowSelector";
            Size = new Size(565, 310);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

/*
 * Lets a user assign the columns of each table in a DataSet to the editable fields of a
 * DataFieldSet, and checks, trims and extends those tables before a host runs the import.
 * InitMapping stores the field set, then SetDataSet adds one button per table, and ResetMappers
 * attaches a fresh SourceMappersCollection to every table under
 * SourceMappersCollection.SOURCE_MAPPER_PROPERTY in its ExtendedProperties. ShowSelectedTable then
 * shows one table at a time in a virtual-mode grid. The grid pulls each cell from _selectedTable
 * through CellValueNeeded and colours it in CellFormatting by asking the column's mapper. Clicking
 * a column header opens menus that assign or clear a mapping, or that run per-column commands. Row
 * deletions, added columns and converter output all change the shown DataTable directly, and the
 * grid's RowCount, headers and error list are then refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using GingerCore;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using GingerCore.Config;

namespace WeldaRel
{
    /// <summary>
    /// Графический редактор сопоставления структуры источника с требуемыми колонками
    /// </summary>
    public partial class MappingEditor : UserControl
    {
        /// <summary>
        /// Ссылка на менеджер приложения для получения доступа к его ресурсам
        /// </summary>
        private GingerAppManager _appManager;

        /// <summary>
        /// Текст в строке с позицией текущей записи
        /// </summary>
        private const string POS_FORMAT = "{0} из {1}";

        /// <summary>
        /// Данные, которые назначены к разметке
        /// </summary>
        private DataSet _dataSet;

        /// <summary>
        /// Таблица, которая показана сейчас
        /// </summary>
        private DataTable _selectedTable;

        /// <summary>
        /// Набор колонок, по которым нужно разметить входные данные источника
        /// </summary>
        private DataFieldSet _targetDataFieldSet;

        /// <summary>
        /// Ссылка на менеджер приложения для получения доступа к его ресурсам
        /// </summary>
        private GingerAppManager getAppManager()
        {
            return this._appManager;
        }

        /// <summary>
        /// Only the first non-null manager is kept; any later assignment, including null, returns
        /// at once. Each converter is therefore added to the column menu only once.
        /// </summary>
        private void setAppManager(GingerAppManager value)
        {
            if (this._appManager != null)
            {
                // Менеджер можно установить только один раз, дальще ничего нельзя менять,
                // так как контрол будет использоваться во многих контекстах
                return;
            }

            this._appManager = value;
            // A null value leaves the field null, so a later assignment can still install a
            // manager.
            if (this._appManager == null)
            {
                return;
            }

            // Each IValueConverter component listed by the config manager becomes one item in the
            // right-click column menu, placed after the two items the designer creates.
            foreach (ConfigGingerComponent converterItem in this._appManager.ConfigManager.GetConfigComponentsOfType(typeof(IValueConverter), null))
            {
                ToolStripMenuItem convMenu = new ToolStripMenuItem(converterItem.DisplayName);
                if (!string.IsNullOrWhiteSpace(converterItem.Description))
                {
                    convMenu.ToolTipText = converterItem.Description;
                }
                // The config entry rides in Tag so that ConvertMenu_Click can create a new
                // converter instance from its ID on each click.
                convMenu.Tag = converterItem;
                convMenu.Click += this.ConvertMenu_Click;
                this.contextMenuColumnStrip.Items.Add(convMenu);
            }
        }

        /// <summary>
        /// Fills a new table column with the converted values of the current grid column, then
        /// shows that column. This handler is attached only after a non-null manager is stored, so
        /// AppManager is set whenever it runs. When TryConvert fails for a row, nothing is written,
        /// and that cell stays at the new column's default value.
        /// </summary>
        private void ConvertMenu_Click(object sender, EventArgs e)
        {
            // The current cell chooses the source column; the right-click header handler moves it
            // to the clicked column before the menu opens.
            DataGridViewColumn column = this.getCurrentColumn();
            if (column == null)
            {
                return;
            }

            // Grid and table columns are matched by DataPropertyName rather than by position,
            // because the grid can hold fewer columns than the table; see RebuildColumnHeaders.
            DataColumn dataColumn = this._selectedTable.Columns[column.DataPropertyName];
            ConfigGingerComponent converterItem = ((ToolStripItem)sender).Tag as ConfigGingerComponent;
            if (converterItem == null)
            {
                return;
            }

            IValueConverter converter = this.AppManager.CreateComponent(converterItem.ID) as IValueConverter;
            if (converter == null)
            {
                return;
            }

            // Columns.Add would throw on a duplicate name, so a clash is reported as a warning and
            // nothing is added or converted.
            if (this.SelectedTable.Columns.IndexOf(converter.OutputValueName) >= 0)
            {
                this.AppManager.SendPopupMessage($"Таблица импорта уже содержит колонку {converter.OutputValueName}.", "Повтор колонки", MessageLevel.Warning);
                return;
            }

            // The new column goes to the end of the table, which matches where AddColumnToGrid
            // appends its grid column.
            DataColumn targetColumn = this.SelectedTable.Columns.Add(converter.OutputValueName, converter.OutputValueType);

            int updateCount = 0;
            this.AppManager.SendProgressStart("Конвертация", this.SelectedTable.Rows.Count, true);
            for (int i = 0; i < this.SelectedTable.Rows.Count; i++)
            {
                Object value;
                // A converted value is coerced with the ValueAs helper that matches
                // OutputValueType. When the output type is none of the seven listed types, nothing
                // is written, even after a successful conversion.
                if (converter.TryConvert(this.SelectedTable.Rows[i][dataColumn], out value))
                {
                    if (converter.OutputValueType == typeof(int))
                        this.SelectedTable.Rows[i][targetColumn] = value.ValueAsInteger();
                    else if (converter.OutputValueType == typeof(long))
                        this.SelectedTable.Rows[i][targetColumn] = value.ValueAsLong();
                    else if (converter.OutputValueType == typeof(decimal))
                        this.SelectedTable.Rows[i][targetColumn] = value.ValueAsDecimal();
                    else if (converter.OutputValueType == typeof(float))
                        this.SelectedTable.Rows[i][targetColumn] = value.ValueAsFloat();
                    else if (converter.OutputValueType == typeof(double))
                        this.SelectedTable.Rows[i][targetColumn] = value.ValueAsDouble();
                    else if (converter.OutputValueType == typeof(DateTime))
                        this.SelectedTable.Rows[i][targetColumn] = value.ValueAsDateTime();
                    else if (converter.OutputValueType == typeof(string))
                        this.SelectedTable.Rows[i][targetColumn] = value.ValueAsString();
                }

                // Reports progress once every 10 rows, passing the index of the current row. For
                // 25 rows, steps are sent at i = 9 and i = 19, and rows 20 to 24 send no step
                // before SendProgressEnd.
                if (++updateCount >= 10)
                {
                    updateCount = 0;
                    this.AppManager.SendProgressStep(i);
                }
            }
            this.AppManager.SendProgressEnd();

            // Adds the grid column and makes its first cell current, so the result is in view
            // right away.
            this.AddColumnToGrid(targetColumn);
        }

        /// <summary>
        /// Empties the collection, then adds a mapper for each editable field of
        /// _targetDataFieldSet whose value type is Text, Date, Time, DateTime or Decimal. Each
        /// mapper is subscribed to both mapper events. The items added to contextMenuStrip1 here
        /// have no Click handler, and ResetContextMenu clears and rebuilds that menu whenever a
        /// table is shown.
        /// </summary>
        private void SetDataFieldsToMapperCollection(DataFieldSet dfs, SourceMappersCollection mappersCollection)
        {
            mappersCollection.Clear();
            for (int fc = 0; fc < this._targetDataFieldSet.Count; fc++)
            {
                if (this._targetDataFieldSet[fc].Editable)
                {
                    // A field of any other value type gets no mapper, so it can never be assigned
                    // and ResetNotMappedLabel never lists it.
                    switch (this._targetDataFieldSet[fc].ValueType)
                    {
                        case GingerValueType.Text:
                        case GingerValueType.Date:
                        case GingerValueType.Time:
                        case GingerValueType.DateTime:
                        case GingerValueType.Decimal:
                            {
                                SourceMapper mapper = mappersCollection.Add(this._targetDataFieldSet[fc]);
                                // CheckSingleOnly is always answered true, and ClearOtherIndexes
                                // strips a source index from every mapper in the same collection;
                                // see the two handlers below.
                                mapper.CheckSingleOnly += this.Mapper_CheckSingleOnly;
                                mapper.ClearOtherIndexes += this.Mapper_ClearOtherIndexes;

                                // Добавление в контекстное меню
                                ToolStripItem menuItem = this.contextMenuStrip1.Items.Add(this._targetDataFieldSet[fc].Caption);
                                menuItem.Tag = mapper;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the editable fields whose mapper exists in the shown table but is not Mapped. The
        /// text is green when that list is empty, which includes the cases of no table and no field
        /// set, and red otherwise. For example, with fields A mapped and B and C unmapped, the
        /// label reads "Не размечены по колонкам: B, C" in red.
        /// </summary>
        private void ResetNotMappedLabel()
        {
            List<DataField> notMappedColumns = new List<DataField>();

            if (this.SelectedTable != null && this._targetDataFieldSet != null)
            {
                // Выявить какие не смаппированы
                for (int i = 0; i < this._targetDataFieldSet.Count; i++)
                {
                    if (this._targetDataFieldSet[i].Editable)
                    {
                        // A null mapper, meaning a field type that got no mapper, is skipped
                        // rather than being reported as unmapped.
                        SourceMapper mapper = SourceMappersCollection.GetMappers(this.SelectedTable).GetMapperByFieldName(this._targetDataFieldSet[i].FieldName);
                        if (mapper != null && !mapper.Mapped)
                        {
                            notMappedColumns.Add(this._targetDataFieldSet[i]);
                        }
                    }
                }
            }

            if (notMappedColumns.Count == 0)
            {
                this.lblNotMapped.Text = "Все необходимые данные размечены по колонкам";
                this.lblNotMapped.ForeColor = Color.Green;
            }
            else
            {
                StringBuilder msg = new StringBuilder();
                msg.Append("Не размечены по колонкам: ");
                for (int i = 0; i < notMappedColumns.Count; i++)
                {
                    if (i > 0)
                    {
                        msg.Append(", ");
                    }
                    msg.Append(notMappedColumns[i].Caption);
                }
                this.lblNotMapped.Text = msg.ToString();
                this.lblNotMapped.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Gives every table a new, empty-then-filled mapper collection, which discards all earlier
        /// assignments. When no field set is present, every table is left without a collection, and
        /// the grid then shows raw values in grey. This must run after SetDataSet, because it walks
        /// _dataSet.
        /// </summary>
        private void ResetMappers()
        {
            if (this._dataSet == null)
            {
                return;
            }

            for (int i = 0; i < this._dataSet.Tables.Count; i++)
            {
                // Перенастройка сопоставлений
                if (this._dataSet.Tables[i].ExtendedProperties.Contains(SourceMappersCollection.SOURCE_MAPPER_PROPERTY))
                {
                    this._dataSet.Tables[i].ExtendedProperties.Remove(SourceMappersCollection.SOURCE_MAPPER_PROPERTY);
                }

                if (this._targetDataFieldSet != null)
                {
                    SourceMappersCollection mappersCollection = new SourceMappersCollection();
                    this._dataSet.Tables[i].ExtendedProperties.Add(SourceMappersCollection.SOURCE_MAPPER_PROPERTY, mappersCollection);

                    // Связать таблицу и сопоставления
                    this.SetDataFieldsToMapperCollection(this._targetDataFieldSet, mappersCollection);
                }
            }
        }

        /// <summary>
        /// Removes the given source column index from every mapper in the sender's collection, the
        /// sender included. It then refreshes the headers so that no header still shows the removed
        /// assignment.
        /// </summary>
        private void Mapper_ClearOtherIndexes(object sender, IntegerEventArgs e)
        {
            foreach (SourceMapper mapper in ((SourceMapper)sender).MappersCollection)
            {
                mapper.RemoveSourceIndex(e.Value);
            }

            this.InvalidateColumnHeaders();
        }

        /// <summary>
        /// Every mapper gets the answer true; what a mapper does with that answer is up to
        /// SourceMapper.
        /// </summary>
        private void Mapper_CheckSingleOnly(object sender, BooleanEventArgs e)
        {
            e.Result = true;
        }

        /// <summary>
        /// Replaces the data set and clears the grid and the table buttons, but does not pick a
        /// table or attach mappers; InitMapping does both afterwards. With a null data set, the
        /// control is left empty.
        /// </summary>
        private void SetDataSet(DataSet ds)
        {
            this._dataSet = ds;

            // RowCount is set to zero before the columns are cleared, so the virtual grid holds no
            // rows while its columns go away.
            this.dataGridView1.RowCount = 0;
            this.dataGridView1.Columns.Clear();
            // Disposing a control removes it from its parent's Controls, so the loop runs from the
            // last index down to keep the remaining indexes valid.
            for (int i = this.flowLayoutPanel1.Controls.Count - 1; i >= 0; i--)
            {
                this.flowLayoutPanel1.Controls[i].Dispose();
            }

            if (ds == null)
            {
                return;
            }

            for (int i = 0; i < ds.Tables.Count; i++)
            {
                // Called for every table before any button exists, so it happens before the user
                // can delete rows or add columns.
                DataUtils.SaveOriginalTableIndexes(ds.Tables[i]);
            }

            // добавление кнопок для выбора листа
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                Button btn = new Button();
                // Fits the button inside the panel. With the designer height of 34, no padding and
                // the default 3-pixel margin on each side, a button is 28 pixels high.
                btn.Height = this.flowLayoutPanel1.Height - this.flowLayoutPanel1.Padding.Vertical - this.flowLayoutPanel1.Margin.Vertical;
                btn.Text = ds.Tables[i].TableName;
                // The button keeps its table in Tag; BtnTableSelect_Click and
                // InvalidateSheetButtons both read it back.
                btn.Tag = ds.Tables[i];

                this.flowLayoutPanel1.Controls.Add(btn);

                btn.Click += this.BtnTableSelect_Click;
            }
        }

        private void BtnTableSelect_Click(object sender, System.EventArgs e)
        {
            if (((Button)sender).Tag == null)
            {
                return;
            }

            DataTable selectedTable = ((Button)sender).Tag as DataTable;
            // A click on the button of the table already shown is ignored, so the grid is not
            // rebuilt. When no table is shown, Equals returns false and the clicked table is
            // shown.
            if (selectedTable.Equals(this.SelectedTable))
            {
                return;
            }

            this.ShowSelectedTable(selectedTable);
        }

        /// <summary>
        /// Returns the mapper collection attached to the table, or null when none is attached or
        /// the stored value has another type. The table itself must not be null, because it is
        /// dereferenced.
        /// </summary>
        private SourceMappersCollection GetMapperByTable(DataTable tbl)
        {
            if (tbl.ExtendedProperties.ContainsKey(SourceMappersCollection.SOURCE_MAPPER_PROPERTY))
            {
                return tbl.ExtendedProperties[SourceMappersCollection.SOURCE_MAPPER_PROPERTY] as SourceMappersCollection;
            }

            return null;
        }

        /// <summary>
        /// Converts the current grid cell's column into the index of the table column with the same
        /// DataPropertyName, or -1 when the table has no such column. A current cell is required.
        /// </summary>
        private int GetSelectedColumnIndex()
        {
            int gridColIndex = this.dataGridView1.CurrentCell.ColumnIndex;
            return this._selectedTable.Columns.IndexOf(this.dataGridView1.Columns[gridColIndex].DataPropertyName);
        }

        /// <summary>
        /// Null when the shown table has no collection or when no mapper holds the current column's
        /// index.
        /// </summary>
        private SourceMapper GetMapperByCurrentGridColumn()
        {
            SourceMappersCollection mapperCollection = this.GetMapperByTable(this._selectedTable);
            if (mapperCollection != null)
            {
                int tblColIndex = this.GetSelectedColumnIndex();
                return mapperCollection.GetMapperBySourceIndex(tblColIndex);
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the mapping menu for the given table: one item per mapper in collection order,
        /// each tagged with its mapper, then a separator and "Сброс". A table without a collection
        /// leaves the menu empty.
        /// </summary>
        private void ResetContextMenu(DataTable tbl)
        {
            this.contextMenuStrip1.Items.Clear();

            SourceMappersCollection mappersCollection = this.GetMapperByTable(tbl);
            if (mappersCollection == null)
            {
                return;
            }

            for (int i = 0; i < mappersCollection.Count; i++)
            {
                ToolStripItem item = this.contextMenuStrip1.Items.Add(mappersCollection[i].TargetDataField.Caption);
                item.Tag = mappersCollection[i];
                item.Click += this.MenuItemMap_Click;
            }

            // Adding the text "-" to a drop-down menu's item collection creates a separator rather
            // than a clickable item.
            this.contextMenuStrip1.Items.Add("-");
            this.contextMenuStrip1.Items.Add("Сброс").Click += this.MenuClear_Click;
        }

        /// <summary>
        /// Creates one text column per table column, captioned from the table, until the running
        /// sum of FillWeight would pass 65000. Any table columns past that point are not shown.
        /// With the default weight of 100, the 650th column brings the sum to exactly 65000 and is
        /// still added; the 651st would make it 65100, so 650 columns are shown.
        /// </summary>
        private void RebuildColumnHeaders(DataTable tbl)
        {
            float gridWidth = 0;
            this.dataGridView1.Columns.Clear();
            if (tbl == null)
            {
                return;
            }

            for (int i = 0; i < tbl.Columns.Count; i++)
            {
                DataGridViewTextBoxColumn aCol = new DataGridViewTextBoxColumn();
                aCol.DataPropertyName = tbl.Columns[i].ColumnName;
                aCol.HeaderText = tbl.Columns[i].Caption;
                // Programmatic sort mode means a header click does not sort. Virtual-mode cells
                // are fetched by row index, so grid rows must stay in table order.
                aCol.SortMode = DataGridViewColumnSortMode.Programmatic;

                // суммарная ширина всех колонок DataGridView не может быть больше 65535
                if (gridWidth + aCol.FillWeight > 65000)
                {
                    // The column that does not fit was never added, so it is disposed and the loop
                    // ends.
                    aCol.Dispose();
                    return;
                }

                gridWidth += aCol.FillWeight;
                this.dataGridView1.Columns.Add(aCol);
            }
        }

        /// <summary>
        /// Sets every header to the caption of its target field when a mapper holds that column,
        /// and otherwise to the table column's caption. A grid column whose name is not found in
        /// the table gets "?" followed by the name. When the collection has no mappers, the inner
        /// loop never runs and the headers keep their current text.
        /// </summary>
        private void InvalidateColumnHeaders()
        {
            SourceMappersCollection mapperCollection = this.GetMapperByTable(this._selectedTable);
            if (mapperCollection == null)
            {
                foreach (DataGridViewColumn gridCol in this.dataGridView1.Columns)
                {
                    if (this._selectedTable == null)
                    {
                        gridCol.HeaderText = "?" + gridCol.DataPropertyName;
                    }
                    else
                    {
                        int sourceColIndex = this._selectedTable.Columns.IndexOf(gridCol.DataPropertyName);
                        if (sourceColIndex < 0)
                        {
                            gridCol.HeaderText = "?" + gridCol.DataPropertyName;
                        }
                        else
                        {
                            gridCol.HeaderText = this._selectedTable.Columns[sourceColIndex].Caption;
                        }
                    }
                }
            }
            else
            {
                foreach (DataGridViewColumn gridCol in this.dataGridView1.Columns)
                {
                    // IndexOf returns -1 for a name the table lacks, and that is what selects the
                    // "?" text below.
                    int sourceIndex = this._selectedTable.Columns.IndexOf(gridCol.DataPropertyName);
                    foreach (SourceMapper mapper in mapperCollection)
                    {
                        // Stops at the first mapper that holds this column. Until one matches,
                        // every non-matching mapper rewrites the plain caption, so the final text
                        // is the target caption or the table caption.
                        if (mapper.IsSource(sourceIndex))
                        {
                            gridCol.HeaderText = mapper.TargetDataField.Caption;
                            break;
                        }
                        else
                        {
                            if (sourceIndex < 0)
                            {
                                gridCol.HeaderText = "?" + gridCol.DataPropertyName;
                            }
                            else
                            {
                                gridCol.HeaderText = this._selectedTable.Columns[sourceIndex].Caption;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When visible is true, every column is shown. Otherwise, columns whose value is empty in
        /// every row are hidden. Every column starts as a hiding candidate and is dropped from that
        /// list at its first non-empty value. The row scan stops early once no candidates are left.
        /// With zero rows, all columns are hidden.
        /// </summary>
        private void ViewColumnsWithoutValues(bool visible)
        {
            if (visible)
            {
                // показать все колонки
                foreach (DataGridViewColumn gridCol in this.dataGridView1.Columns)
                {
                    gridCol.Visible = true;
                }
            }
            else
            {
                List<DataGridViewColumn> hideColumns = new List<DataGridViewColumn>();

                foreach (DataGridViewColumn gridCol in this.dataGridView1.Columns)
                {
                    hideColumns.Add(gridCol);
                }

                for (int i = 0; i < this.SelectedTable.Rows.Count; i++)
                {
                    if (hideColumns.Count == 0)
                    {
                        break;
                    }

                    for (int j = hideColumns.Count - 1; j >= 0; j--)
                    {
                        // DBNull.Value.ToString() gives an empty string, so null cells count as
                        // empty. The loop counts down, so RemoveAt does not shift the candidates
                        // that are still to be checked.
                        if (!string.IsNullOrEmpty(this.SelectedTable.Rows[i][hideColumns[j].DataPropertyName].ToString()))
                        {
                            hideColumns.RemoveAt(j);
                        }
                    }
                }

                foreach (DataGridViewColumn gridCol in this.dataGridView1.Columns)
                {
                    if (hideColumns.Contains(gridCol))
                    {
                        gridCol.Visible = false;
                    }
                    else
                    {
                        gridCol.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the error list from the rows returned by the mappers' GetErros. Each item's
        /// text is the row error followed by its column errors, joined with ", ". For example, a
        /// row error "Нет даты" with column errors "X" and "Y" gives "Нет даты, X, Y". The
        /// right-hand panel is collapsed when there is nothing to list.
        /// </summary>
        private void ResetErros()
        {
            // A shown table without a mapper collection lists no errors.
            SourceMappersCollection mappers = this.GetMapperByTable(this._selectedTable);

            this.listView1.BeginUpdate();
            this.listView1.Items.Clear();

            // A table without a collection yields an empty array, so it takes the same collapse
            // path as a table with no errors.
            DataRow[] rows = mappers == null ? new DataRow[0] : mappers.GetErros(this._selectedTable);
            if (rows.Length == 0)
            {
                this.listView1.EndUpdate();
                this.splitContainer1.Panel2Collapsed = true;
                return;
            }

            foreach (DataRow dr in rows)
            {
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(dr.RowError))
                {
                    sb.Append(dr.RowError);
                }

                foreach (DataColumn dc in dr.GetColumnsInError())
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append(dr.GetColumnError(dc));
                }
                // The DataRow is kept in Tag so that listView1_MouseClick can move the grid to
                // that row.
                this.listView1.Items.Add(sb.ToString()).Tag = dr;
            }

            this.listView1.EndUpdate();
            // Resized after EndUpdate so that the width is measured against the final set of
            // items.
            this.listView1.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

            this.splitContainer1.Panel2Collapsed = false;
        }

        /// <summary>
        /// Shows the 1-based position and the row count. For example, with the current cell on row
        /// index 4 of a 120-row table, the text is "5 из 120". With no current cell only the count
        /// is shown, and with no table the box is blank. The same box accepts a row number in
        /// toolStripTextBox1_KeyDown.
        /// </summary>
        private void ResetCount()
        {
            if (this.SelectedTable == null)
            {
                this.toolStripTextBox1.Text = string.Empty;
            }
            else if (this.dataGridView1.CurrentCell == null)
            {
                this.toolStripTextBox1.Text = this.SelectedTable.Rows.Count.ToString();
            }
            else
            {
                this.toolStripTextBox1.Text = string.Format(POS_FORMAT, this.dataGridView1.CurrentCell.RowIndex + 1, this.SelectedTable.Rows.Count);
            }
        }

        /// <summary>
        /// Switches the grid to another table. RowCount goes to zero before the table and columns
        /// change, so no cell is requested for a stale row. Setting the real RowCount after the
        /// columns exist makes the grid request values from the new table. With a null table, only
        /// the grid is cleared, and the buttons, label, error list and count are left as they were.
        /// SelectedTableChanged is raised on both paths.
        /// </summary>
        private void ShowSelectedTable(DataTable tbl)
        {
            // The grid is in virtual mode, so its columns come only from RebuildColumnHeaders and
            // AddColumnToGrid.
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.RowCount = 0;
            this._selectedTable = tbl;
            this.RebuildColumnHeaders(tbl);
            if (tbl == null)
            {
                if (this.SelectedTableChanged != null)
                {
                    this.SelectedTableChanged(this, new EventArgs());
                }
                return;
            }
            this.dataGridView1.RowCount = tbl.Rows.Count;

            this.ResetContextMenu(tbl);
            // Overwrites the table captions set by RebuildColumnHeaders with target field captions
            // where a column is mapped.
            this.InvalidateColumnHeaders();
            this.InvalidateSheetButtons();
            this.ResetNotMappedLabel();
            this.ResetErros();
            this.ResetCount();

            if (this.SelectedTableChanged != null)
            {
                this.SelectedTableChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Colours the button of the shown table blue and all other buttons in the default text
        /// colour. Every control in the panel is expected to be a Button, because the result of the
        /// cast is used directly.
        /// </summary>
        private void InvalidateSheetButtons()
        {
            for (int i = 0; i < this.flowLayoutPanel1.Controls.Count; i++)
            {
                Button btn = this.flowLayoutPanel1.Controls[i] as Button;
                if (btn.Tag != null)
                {
                    if (btn.Tag.Equals(this._selectedTable))
                    {
                        btn.ForeColor = Color.Blue;
                    }
                    else
                    {
                        btn.ForeColor = SystemColors.ControlText;
                    }
                }
            }
        }

        /// <summary>
        /// Проверить имеется ли хотя бы одна корректная разметка в любой таблице
        /// </summary>
        /// <returns>имеется ли хотя бы одна корректная разметка</returns>
        public bool IsAnyValidMappingExists()
        {
            // Tables without a collection, as after InitMapping without a target field set, have
            // no valid mapping.
            foreach (DataTable table in this._dataSet.Tables)
            {
                // The PropertyCollection indexer returns null for a missing key, and the as-cast
                // also gives null for another type. For example, with two tables where only the
                // second has every required field mapped, the method returns true. The data set
                // must have been given through InitMapping.
                SourceMappersCollection mappers = table.ExtendedProperties[SourceMappersCollection.SOURCE_MAPPER_PROPERTY] as SourceMappersCollection;

                if (mappers != null && mappers.IsAllRequiedMapped())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Создать экземпляр класса
        /// </summary>
        public MappingEditor()
        {
            // InitializeComponent must run before AppManager is assigned, because the setter adds
            // items to contextMenuColumnStrip.
            this.InitializeComponent();
        }

        /// <summary>
        /// Ссылка на менеджер приложения для получения доступа к его ресурсам
        /// </summary>
        public GingerAppManager AppManager
        {
            get
            {
                return this.getAppManager();
            }
            set
            {
                // Goes through setAppManager, so once a non-null manager is stored, every later
                // assignment is ignored.
                this.setAppManager(value);
            }
        }

        /// <summary>
        /// Все разметки данных выбранного источника
        /// </summary>
        public DataSet Source
        {
            get { return this._dataSet; }
        }

        /// <summary>
        /// Набор колонок, по которым нужно разметить входные данные источника
        /// </summary>
        public DataFieldSet TargetFieldSet
        {
            get { return this._targetDataFieldSet; }
        }

        /// <summary>
        /// Произвести разметку
        /// </summary>
        /// <param name="sourceDataSet">Источник данных для разметки колонок</param>
        /// <param name="targetDataFields">Набор колонок, по которым нужно разметить источник данных</param>
        /// <param name="initialMapping">Первоначальная разметка. Не используется.</param>
        public void InitMapping(DataSet sourceDataSet, DataFieldSet targetDataFields, string initialMapping = null)
        {
            // The field set must be stored first, because ResetMappers reads it. SetDataSet must
            // come before ResetMappers, which walks the new _dataSet. A repeated call discards
            // every earlier assignment in every table. The data set argument must not be null,
            // because its Tables are read below.
            this._targetDataFieldSet = targetDataFields;
            this.SetDataSet(sourceDataSet);
            this.ResetMappers();

            // With no tables nothing new is shown, and the grid stays as SetDataSet left it: no
            // rows and no columns.
            if (sourceDataSet.Tables.Count > 0)
            {
                this.ShowSelectedTable(sourceDataSet.Tables[0]);
            }
        }

        /// <summary>
        /// Создать строку сопоставлений для сохранения в хранимой настройке
        /// </summary>
        /// <returns>Строка сопоставлений для сохранения в хранимой настройке</returns>
        public string GetMappingSettings()
        {
            return string.Empty;
        }

        /// <summary>
        /// Получить сопоставления текущей таблицы
        /// </summary>
        /// <returns>Сопоставления текущей таблицы</returns>
        public SourceMappersCollection GetCurrentMappersCollection()
        {
            // Null either when no table is shown or when the shown table has no mapper collection.
            if (this._selectedTable == null)
            {
                return null;
            }
            else
            {
                return this.GetMapperByTable(this._selectedTable);
            }
        }

        /// <summary>
        /// Ссылка на текущую таблицу
        /// </summary>
        public DataTable SelectedTable
        {
            get { return this._selectedTable; }
        }

        /// <summary>
        /// видимость кнопки выполнить
        /// </summary>
        public bool RunButtonVisible
        {
            // The designer creates the button hidden, so a host sets this to true to offer it. A
            // click only raises RunButtonClick.
            get { return this.tsbRun.Visible; }
            set { this.tsbRun.Visible = value; }
        }

        /// <summary>
        /// Событие, возникающее при смене выбранной таблицы. Позволяет обновить данные в источнике данных для разметки
        /// </summary>
        public event EventHandler SelectedTableChanged;

        /// <summary>
        /// Событие кнопки выполнить
        /// </summary>
        public event EventHandler RunButtonClick;

        /// <summary>
        /// Runs each time the mapping menu opens. An item whose mapper reports both Single and
        /// Mapped is disabled, and every other mapper item is enabled again. The separator and
        /// "Сброс" have no mapper in Tag, so they are not touched.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Выключить повторную установку колонки с одним соответствием
            for (int i = 0; i < this.contextMenuStrip1.Items.Count; i++)
            {
                SourceMapper mp = this.contextMenuStrip1.Items[i].Tag as SourceMapper;
                if (mp != null)
                {
                    if (mp.Single && mp.Mapped)
                    {
                        this.contextMenuStrip1.Items[i].Enabled = false;
                    }
                    else
                    {
                        this.contextMenuStrip1.Items[i].Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the current grid column to the clicked mapper. Then the headers and the label
        /// are refreshed, and the grid is repainted so that CellValueNeeded and CellFormatting run
        /// again with the new mapping. The menu opens only from a header click on a grid with rows,
        /// after that click has made a cell current.
        /// </summary>
        private void MenuItemMap_Click(object sender, EventArgs e)
        {
            SourceMapper mapper = (SourceMapper)((ToolStripItem)sender).Tag;
            mapper.SetSourceIndex(this.GetSelectedColumnIndex());
            this.InvalidateColumnHeaders();
            this.ResetNotMappedLabel();
            this.dataGridView1.Invalidate();
        }

        /// <summary>
        /// Finds the mapper that holds the current column and removes the column from it. When no
        /// mapper holds that column, nothing changes.
        /// </summary>
        private void MenuClear_Click(object sender, EventArgs e)
        {
            SourceMapper mapper = this.GetMapperByCurrentGridColumn();
            if (mapper == null)
            {
                return;
            }
            mapper.RemoveSourceIndex(this.GetSelectedColumnIndex());
            this.InvalidateColumnHeaders();
            this.ResetNotMappedLabel();
            this.dataGridView1.Invalidate();
        }

        /// <summary>
        /// A left click on a header opens the mapping menu, and a right click opens the column
        /// command menu. Both menus open at the column's left edge, just below the header row. For
        /// example, a header rectangle with Left 120 and Top 0 and a header height of 23 gives grid
        /// point (120, 23), which is then converted to screen coordinates. A grid with no rows
        /// opens neither menu.
        /// </summary>
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DataGridView grid = this.dataGridView1;

                // 1. сделать активной ячейку в выбранном столбце
                int columnIndex = e.ColumnIndex;
                if (columnIndex < 0)
                {
                    return;
                }

                if (grid.RowCount < 1)
                {
                    return;
                }

                int rowIndex = grid.CurrentCell.RowIndex;
                // The current cell moves to the clicked column on the same row before the menu
                // opens, because every menu handler acts on the current cell's column. A grid with
                // rows is expected to have a current cell here.
                grid.CurrentCell = grid[columnIndex, rowIndex];

                // 2. показать контекстное меню в этой ячейке
                grid.GetColumnDisplayRectangle(e.ColumnIndex, true);
                Rectangle headerRect = grid.GetColumnDisplayRectangle(e.ColumnIndex, true);
                Point pnt = new Point(headerRect.Left, headerRect.Top + grid.ColumnHeadersHeight);

                this.contextMenuStrip1.Show(grid.PointToScreen(pnt));
            }
            else if (e.Button == MouseButtons.Right)
            {
                DataGridView grid = this.dataGridView1;

                // 1. сделать активной ячейку в выбранном столбце
                int columnIndex = e.ColumnIndex;
                if (columnIndex < 0)
                {
                    return;
                }

                if (grid.RowCount < 1)
                {
                    return;
                }

                int rowIndex = grid.CurrentCell.RowIndex;
                grid.CurrentCell = grid[columnIndex, rowIndex];

                // 2. показать контекстное меню в этой ячейке
                grid.GetColumnDisplayRectangle(e.ColumnIndex, true);
                Rectangle headerRect = grid.GetColumnDisplayRectangle(e.ColumnIndex, true);
                Point pnt = new Point(headerRect.Left, headerRect.Top + grid.ColumnHeadersHeight);

                this.contextMenuColumnStrip.Show(grid.PointToScreen(pnt));
            }
        }

        /// <summary>
        /// Decimal values are shown right-aligned with grouping. For example, 1234567.5 appears as
        /// "1 234 567.50", using the current culture's decimal separator. Colours then follow the
        /// mapping. A column that is unmapped, or a table that has no collection, is grey. A mapped
        /// value that fails IsValid is also grey. A valid value in a row the collection accepts as
        /// a whole gets the Info colours. A valid value in a row the collection rejects gets the
        /// normal colours.
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (this._selectedTable == null)
            {
                return;
            }

            if (e.RowIndex < 0 || e.RowIndex >= this._selectedTable.Rows.Count)
            {
                return;
            }

            if (e.Value is decimal)
            {
                e.CellStyle.Format = "### ### ##0.00";
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }

            SourceMappersCollection mapperCollection = this.GetMapperByTable(this._selectedTable);
            if (mapperCollection == null)
            {
                // показывать без подсветки, как есть
                e.CellStyle.ForeColor = SystemColors.GrayText;
                e.CellStyle.BackColor = SystemColors.Window;
                return;
            }

            // e.Value here is whatever CellValueNeeded supplied, which for a mapped column is the
            // mapper's validated value, not the raw cell.
            int sourceIndex = this._selectedTable.Columns.IndexOf(this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName);
            SourceMapper mapper = mapperCollection.GetMapperBySourceIndex(sourceIndex);
            if (mapper == null)
            {
                e.CellStyle.ForeColor = SystemColors.GrayText;
                e.CellStyle.BackColor = SystemColors.Window;
                return;
            }

            if (mapper.IsValid(e.Value))
            {
                if (mapper.MappersCollection.IsValid(this._selectedTable.Rows[e.RowIndex]))
                {
                    e.CellStyle.BackColor = SystemColors.Info;
                    e.CellStyle.ForeColor = SystemColors.InfoText;
                }
                else
                {
                    e.CellStyle.ForeColor = SystemColors.WindowText;
                    e.CellStyle.BackColor = SystemColors.Window;
                }
            }
            else
            {
                e.CellStyle.ForeColor = SystemColors.GrayText;
                e.CellStyle.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Virtual mode asks for every visible cell here. Grid row i is read from table row i,
        /// which holds because nothing in this control sorts the grid and RowCount is reset after
        /// each deletion. An unmapped column, or a table with no collection, shows the raw value; a
        /// mapped column shows GetValidatedValue of it.
        /// </summary>
        private void dataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (this._selectedTable == null)
            {
                return;
            }

            if (e.RowIndex < 0 || e.RowIndex >= this._selectedTable.Rows.Count)
            {
                return;
            }

            SourceMappersCollection mapperCollection = this.GetMapperByTable(this._selectedTable);
            if (mapperCollection == null)
            {
                // нет сопоставлений
                e.Value = this._selectedTable.Rows[e.RowIndex][this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName];
                return;
            }

            // сопоставления есть
            SourceMapper mapper = mapperCollection.GetMapperBySourceIndex(this._selectedTable.Columns.IndexOf(this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName));
            if (mapper == null)
            {
                // колонка не сопоставлялась
                e.Value = this._selectedTable.Rows[e.RowIndex][this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName];
                return;
            }

            e.Value = mapper.GetValidatedValue(this._selectedTable.Rows[e.RowIndex][this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName]);
        }

        /// <summary>
        /// Appends a grid column for a table column that already exists. Unlike
        /// RebuildColumnHeaders, it does not count the column against the 65000 FillWeight budget.
        /// </summary>
        private void AddColumnToGrid(DataColumn column)
        {
            DataGridViewTextBoxColumn aCol = new DataGridViewTextBoxColumn();
            aCol.DataPropertyName = column.ColumnName;
            aCol.HeaderText = column.Caption;
            aCol.SortMode = DataGridViewColumnSortMode.Programmatic;

            this.dataGridView1.Columns.Add(aCol);
            // Moves to row 0 of the new column when the grid has at least one row.
            if (this.dataGridView1.RowCount > 0)
            {
                // Makes the new column current on row 0, which scrolls it into view and lets the
                // column commands act on it straight away.
                this.dataGridView1.CurrentCell = this.dataGridView1[aCol.Index, 0];
            }
        }

        /// <summary>
        /// Asks for an integer, starting at 0, and shows in the grid the column that
        /// DataUtils.AddColumnWithValue returns for the selected table. A cancelled dialog adds
        /// nothing. A table must be shown.
        /// </summary>
        private void menuAddIntegerColumn_Click(object sender, EventArgs e)
        {
            if (InputUtils.EditInteger(0, Properties.Resources.strInputValue, Properties.Resources.strAddColumnDescriptionInTableWithValue, out int value, null))
            {
                this.AddColumnToGrid(DataUtils.AddColumnWithValue(this.SelectedTable, typeof(int), value, null));
            }
        }

        private void menuAddDecimalColumn_Click(object sender, EventArgs e)
        {
            // Same flow as the integer column, with a decimal value that starts at 0.
            if (InputUtils.EditDecimal(0, Properties.Resources.strInputValue, Properties.Resources.strAddColumnDescriptionInTableWithValue, out decimal value, null))
            {
                this.AddColumnToGrid(DataUtils.AddColumnWithValue(this.SelectedTable, typeof(decimal), value, null));
            }
        }

        private void menuAddDateTimeColumn_Click(object sender, EventArgs e)
        {
            // Same flow again; the dialog starts at the current local date and time.
            if (InputUtils.EditDateTime(DateTime.Now, Properties.Resources.strInputValue, Properties.Resources.strAddColumnDescriptionInTableWithValue, out DateTime value, null))
            {
                this.AddColumnToGrid(DataUtils.AddColumnWithValue(this.SelectedTable, typeof(DateTime), value, null));
            }
        }

        private void menuAddStringColumn_Click(object sender, EventArgs e)
        {
            // Same flow with a short string that starts empty.
            if (InputUtils.EditStringShort("", Properties.Resources.strInputValue, Properties.Resources.strAddColumnDescriptionInTableWithValue, out string value))
            {
                this.AddColumnToGrid(DataUtils.AddColumnWithValue(this.SelectedTable, typeof(string), value, null));
            }
        }

        /// <summary>
        /// Checked means "data only": Checked is flipped first and then passed negated, so a
        /// checked button hides the columns that are empty in every row, and an unchecked button
        /// shows all columns again.
        /// </summary>
        private void tsbViewDataOnly_Click(object sender, EventArgs e)
        {
            this.tsbViewDataOnly.Checked = !this.tsbViewDataOnly.Checked;
            this.ViewColumnsWithoutValues(!this.tsbViewDataOnly.Checked);
        }

        /// <summary>
        /// Deletes every row in which the chosen column is null, DBNull, or has an empty ToString.
        /// The user picks the column from the grid columns, listed by HeaderText. For example, for
        /// values "a", DBNull and "" only the first row is kept, and RowCount becomes 1.
        /// </summary>
        private void deleteWithEmptyValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<DataGridViewColumn> mappingFields = new List<DataGridViewColumn>();
            for (int c = 0; c < this.dataGridView1.Columns.Count; c++)
            {
                mappingFields.Add(this.dataGridView1.Columns[c]);
            }
            if (InputUtils.SelectItem(mappingFields.ToArray(), "Выберите колонку", "Будут удалены строки если пустое значение в колонке:", out object selected, "HeaderText"))
            {
                string name = ((DataGridViewColumn)selected).DataPropertyName;
                // Rows are collected first and deleted afterwards, so that Delete does not disturb
                // the index walk over Rows.
                List<DataRow> forDelete = new List<DataRow>();

                for (int i = 0; i < this._selectedTable.Rows.Count; i++)
                {
                    if (this._selectedTable.Rows[i][name].IsNullOrDBNull())
                    {
                        forDelete.Add(this._selectedTable.Rows[i]);
                    }
                    else if (string.IsNullOrEmpty(this._selectedTable.Rows[i][name].ToString()))
                    {
                        forDelete.Add(this._selectedTable.Rows[i]);
                    }
                }

                foreach (DataRow dr in forDelete)
                {
                    dr.Delete();
                }

                forDelete.Clear();

                // AcceptChanges drops the rows marked Deleted, so Rows.Count falls and grid row i
                // again matches table row i once RowCount is reset. It also commits every other
                // pending change in the table.
                this._selectedTable.AcceptChanges();
                this.ResetErros();
                this.dataGridView1.RowCount = this._selectedTable.Rows.Count;
                this.dataGridView1.Invalidate();
            }
        }

        /// <summary>
        /// Deletes the rows that the grid reports in SelectedRows, such as rows picked by their
        /// headers. A row with only some of its cells selected is not in SelectedRows and is kept.
        /// Each grid row index is used directly as the table row index.
        /// </summary>
        private void deleteSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<DataRow> forDelete = new List<DataRow>();

            foreach (DataGridViewRow r in this.dataGridView1.SelectedRows)
            {
                forDelete.Add(this._selectedTable.Rows[r.Index]);
            }

            foreach (DataRow dr in forDelete)
            {
                dr.Delete();
            }

            forDelete.Clear();

            this._selectedTable.AcceptChanges();
            this.ResetErros();
            this.dataGridView1.RowCount = this._selectedTable.Rows.Count;
            this.dataGridView1.Invalidate();
        }

        /// <summary>
        /// Runs the mappers' CheckErrors on the shown table, which returns an error count. A
        /// message box appears only when that count is above zero. The list and the grid are then
        /// refreshed so that cell error icons are requested again. The shown table is expected to
        /// have a mapper collection.
        /// </summary>
        private void tsbCheckData_Click(object sender, EventArgs e)
        {
            SourceMappersCollection mi = this.GetMapperByTable(this._selectedTable);
            int nErrors = mi.CheckErrors(this._selectedTable);
            if (nErrors > 0)
            {
                MessageBox.Show("Найдено ошибок: " + nErrors.ToString());
            }

            this.ResetErros();
            this.dataGridView1.Invalidate();
        }

        /// <summary>
        /// Gives a cell an error icon only in a mapped column, and only when the row has an error
        /// set on that column. For example, uniqueness errors set by
        /// appendUniqueCountToolStripMenuItem_Click on an unmapped column produce no icons in the
        /// grid.
        /// </summary>
        private void dataGridView1_CellErrorTextNeeded(object sender, DataGridViewCellErrorTextNeededEventArgs e)
        {
            if (this._selectedTable == null)
            {
                return;
            }

            if (e.RowIndex < 0 || e.RowIndex >= this._selectedTable.Rows.Count)
            {
                return;
            }

            SourceMappersCollection mapperCollection = this.GetMapperByTable(this._selectedTable);
            if (mapperCollection == null)
            {
                return;
            }

            if (mapperCollection.GetMapperBySourceIndex(this._selectedTable.Columns.IndexOf(this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName)) == null)
            {
                return;
            }

            if (this._selectedTable.Rows[e.RowIndex].HasErrors)
            {
                DataColumn dc = this._selectedTable.Columns[this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName];
                if (this._selectedTable.Rows[e.RowIndex].GetColumnsInError().Contains(dc))
                {
                    e.ErrorText = this._selectedTable.Rows[e.RowIndex].GetColumnError(dc);
                }
            }
        }

        /// <summary>
        /// Deletes every row with HasErrors, which is true for a row error or for an error on any
        /// of its columns, whether or not the error list showed that row.
        /// </summary>
        private void deleteWithErrorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<DataRow> forDelete = new List<DataRow>();

            for (int i = 0; i < this._selectedTable.Rows.Count; i++)
            {
                if (this._selectedTable.Rows[i].HasErrors)
                {
                    forDelete.Add(this._selectedTable.Rows[i]);
                }
            }

            foreach (DataRow dr in forDelete)
            {
                dr.Delete();
            }

            forDelete.Clear();

            this._selectedTable.AcceptChanges();
            this.ResetErros();
            this.dataGridView1.RowCount = this._selectedTable.Rows.Count;
            this.dataGridView1.Invalidate();
        }

        /// <summary>
        /// Moves the grid to the row of the clicked error and keeps the current column. IndexOf
        /// returns -1 for a row no longer in the table, and such a row is ignored.
        /// </summary>
        private void listView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.listView1.SelectedItems.Count > 0)
                {
                    DataRow dr = (DataRow)this.listView1.SelectedItems[0].Tag;
                    int index = this._selectedTable.Rows.IndexOf(dr);
                    if (index >= 0 && index < this.dataGridView1.RowCount)
                    {
                        this.dataGridView1.CurrentCell = this.dataGridView1[this.dataGridView1.CurrentCell.ColumnIndex, index];
                    }
                }
            }
        }

        /// <summary>
        /// The opposite of deleteWithEmptyValuesToolStripMenuItem_Click: a row is deleted when the
        /// chosen column holds a value that is not null and whose ToString is not empty. For the
        /// values "a", DBNull and "", only the first row is deleted.
        /// </summary>
        private void deleteNotEmptyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<DataGridViewColumn> mappingFields = new List<DataGridViewColumn>();
            for (int c = 0; c < this.dataGridView1.Columns.Count; c++)
            {
                mappingFields.Add(this.dataGridView1.Columns[c]);
            }
            if (InputUtils.SelectItem(mappingFields.ToArray(), "Выберите колонку", "Будут удалены строки если есть НЕпустое значение в колонке:", out object selected, "HeaderText"))
            {
                string name = ((DataGridViewColumn)selected).DataPropertyName;
                List<DataRow> forDelete = new List<DataRow>();

                for (int i = 0; i < this._selectedTable.Rows.Count; i++)
                {
                    if (!this._selectedTable.Rows[i][name].IsNullOrDBNull())
                    {
                        if (!string.IsNullOrEmpty(this._selectedTable.Rows[i][name].ToString()))
                        {
                            forDelete.Add(this._selectedTable.Rows[i]);
                        }
                    }
                }

                foreach (DataRow dr in forDelete)
                {
                    dr.Delete();
                }

                forDelete.Clear();

                this._selectedTable.AcceptChanges();
                this.ResetErros();
                this.dataGridView1.RowCount = this._selectedTable.Rows.Count;
                this.dataGridView1.Invalidate();
            }
        }

        /// <summary>
        /// Each move to a new cell rewrites the position text, including after a jump typed into
        /// that same box.
        /// </summary>
        private void dataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            this.ResetCount();
        }

        /// <summary>
        /// Pressing Enter jumps to the typed 1-based row number in the current column. For example,
        /// typing 5 moves to row index 4, and CellEnter then rewrites the box as "5 из N". Numbers
        /// larger than the row count are skipped.
        /// </summary>
        private void toolStripTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.SelectedTable == null)
            {
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                if (int.TryParse(this.toolStripTextBox1.Text, out int newPos))
                {
                    // Only numbers up to the row count are tried; an exception while moving leaves
                    // the position unchanged.
                    if (newPos <= this.SelectedTable.Rows.Count)
                    {
                        try
                        {
                            this.dataGridView1.CurrentCell = this.dataGridView1[this.dataGridView1.CurrentCell.ColumnIndex, newPos - 1];
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only passes the click on to the host through RunButtonClick; the control itself does
        /// nothing else.
        /// </summary>
        private void tsbRun_Click(object sender, EventArgs e)
        {
            if (this.RunButtonClick != null)
            {
                this.RunButtonClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Null when the grid has no current cell, for example when the shown table has no rows.
        /// </summary>
        private DataGridViewColumn getCurrentColumn()
        {
            if (this.dataGridView1.CurrentCell == null)
            {
                return null;
            }

            return this.dataGridView1.Columns[this.dataGridView1.CurrentCell.ColumnIndex];
        }

        /// <summary>
        /// Sends the message through the field set's AppManager when both the field set and that
        /// manager are present, not through this control's AppManager. Otherwise a message box is
        /// shown with the icon for the level. Any level other than the three listed shows nothing.
        /// </summary>
        private void sendMessage(string msg, string capt, MessageLevel level)
        {
            if (this._targetDataFieldSet != null && this._targetDataFieldSet.AppManager != null)
            {
                this._targetDataFieldSet.AppManager.SendPopupMessage(msg, capt, level);
                return;
            }

            if (level == MessageLevel.Information)
            {
                MessageBox.Show(msg, capt, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (level == MessageLevel.Warning)
            {
                MessageBox.Show(msg, capt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (level == MessageLevel.Error)
            {
                MessageBox.Show(msg, capt, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Marks duplicate values in the current column. Rows are grouped by their ValueToString
        /// text, ignoring case under the current culture and skipping empty values. Every row in a
        /// group of two or more gets a column error. The count reported is the number of rows, not
        /// the number of distinct values. For example, "abc", "ABC", "x" and "" flag the first two
        /// rows and report 2.
        /// </summary>
        private void appendUniqueCountToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewColumn column = this.getCurrentColumn();
            if (column == null)
            {
                return;
            }

            DataColumn dataColumn = this._selectedTable.Columns[column.DataPropertyName];
            Dictionary<string, List<DataRow>> gb = new Dictionary<string, List<DataRow>>(StringComparer.CurrentCultureIgnoreCase);
            foreach (DataRow row in this._selectedTable.Rows)
            {
                String key = row[dataColumn].ValueToString();
                if (!string.IsNullOrEmpty(key))
                {
                    if (gb.ContainsKey(key))
                    {
                        gb[key].Add(row);
                    }
                    else
                    {
                        List<DataRow> list = new List<DataRow>();
                        list.Add(row);
                        gb.Add(key, list);
                    }
                }
            }
            int dublicates = 0;
            foreach (string key in gb.Keys)
            {
                if (gb[key].Count > 1)
                {
                    foreach (DataRow row in gb[key])
                    {
                        String ErrorMessage = $"Значение {key} не является уникальным";
                        // SetColumnError replaces any earlier error text on that cell. Grid icons
                        // for these errors appear only if the column is mapped; see
                        // dataGridView1_CellErrorTextNeeded.
                        row.SetColumnError(dataColumn, ErrorMessage);
                        dublicates++;
                    }
                }
            }
            if (dublicates > 0)
            {
                sendMessage($"Найдено {dublicates} повторных значений", "Проверка уникальности", MessageLevel.Warning);
            }
            else
            {
                sendMessage("Повторных значений не обнаружено", "Проверка уникальности", MessageLevel.Information);
            }
            this.ResetErros();
        }

        /// <summary>
        /// Deletes rows by the same empty rule as deleteWithEmptyValuesToolStripMenuItem_Click, but
        /// the column is the current one, which the right-click header handler set before the menu
        /// opened, so no dialog is shown.
        /// </summary>
        private void removeRowsWithEmptyValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewColumn column = this.getCurrentColumn();
            if (column == null)
            {
                return;
            }

            string name = column.DataPropertyName;
            List<DataRow> forDelete = new List<DataRow>();

            for (int i = 0; i < this._selectedTable.Rows.Count; i++)
            {
                if (this._selectedTable.Rows[i][name].IsNullOrDBNull())
                {
                    forDelete.Add(this._selectedTable.Rows[i]);
                }
                else if (string.IsNullOrEmpty(this._selectedTable.Rows[i][name].ToString()))
                {
                    forDelete.Add(this._selectedTable.Rows[i]);
                }
            }

            foreach (DataRow dr in forDelete)
            {
                dr.Delete();
            }
            forDelete.Clear();

            this._selectedTable.AcceptChanges();
            this.ResetErros();
            this.dataGridView1.RowCount = this._selectedTable.Rows.Count;
            this.dataGridView1.Invalidate();
        }
    }
}

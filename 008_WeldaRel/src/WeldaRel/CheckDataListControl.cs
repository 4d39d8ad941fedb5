/*
 * Shows an imported list, taken from the clipboard, the program's record exchange or an Excel
 * sheet, in a virtual-mode grid and compares it with a Ginger data collection through a wrapped
 * CheckDataList. The user links list columns to collection fields from a header menu and picks a
 * key field. Each mapping change re-runs the check once a link exists. The check sets each row's
 * status bullet and lists keys that were not found beside the grid. Toolbar menus then delete rows
 * by check result or write values into the collection, and events ask the host to refresh, reload
 * or jump to a collection row. Grid column 0 is always the status image, so grid column i shows
 * list column i - 1.
 */
using GingerCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
namespace WeldaRel
{
  public class CheckDataListControl : UserControl
  {
    /// <summary>
    /// Holds the loaded rows, the column-to-field mappings, the key field and the check results.
    /// The grid only reads from it on demand.
    /// </summary>
    private CheckDataList _checkDataList = new CheckDataList();
    /// <summary>
    /// Default header font, kept so that unmapped headers can go back to plain after being shown in
    /// bold.
    /// </summary>
    private Font _defaultHeaderFont;
    private IContainer components;
    private ToolStrip toolStrip1;
    private FlowLayoutPanel flowLayoutPanel1;
    private Panel panel1;
    private ToolStripButton tsbLoadFromExchange;
    private ToolStripButton toolStripButton2;
    private ToolStripButton tsbRunChek;
    private SplitContainer splitContainer1;
    private DataGridView dataGridView1;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripSeparator toolStripSeparator1;
    private Label label1;
    private ToolStripDropDownButton tsbKeyField;
    private ToolStripButton tsbOnlyMapped;
    private ToolStripDropDownButton toolStripButton6;
    private ToolStripMenuItem writeValuesFromColumnToolStripMenuItem;
    private ToolStripMenuItem writeValueToEqualToolStripMenuItem;
    private ListBox listBox1;
    private Panel pnlMissingKeysCaptionContainer;
    private Label labelMissingKeysCaption;
    private ToolStripMenuItem appendNotFoundToolStripMenuItem;
    private ToolStripDropDownButton toolStripButton5;
    private ToolStripMenuItem deleteAllEqualToolStripMenuItem;
    private ToolStripMenuItem deleteAllNOTEqualToolStripMenuItem;
    private ToolStripButton tsbLoadExcel;
    private ContextMenuStrip contextMenuStrip2;
    private ToolStripMenuItem deleteRowToolStripMenuItem;
    private ToolStripMenuItem mnuLeaveOnlyNotEqual;
    private ToolStripMenuItem mnuDeleteNotFoundInCollectionToolStripMenuItem;
    /// <summary>
    /// Header text for a column with no linked field; {0} is the column name from the source.
    /// </summary>
    private static string NOT_MAPPED_HEADER = "{0} (не размечено)";
    /// <summary>
    /// Status-bar text; {0} is the row count.
    /// </summary>
    private static string ROW_COUNT = "{0} запись(ей)";

    /// <summary>
    /// Wires the CheckDataList events that drive the UI. Columns, row count, the check button state
    /// and mapping-triggered re-checks all follow from these events.
    /// </summary>
    public CheckDataListControl()
    {
      this.InitializeComponent();
      this.dataGridView1.AutoGenerateColumns = false;
      this.dataGridView1.RowHeadersVisible = false;
      // The missing-keys panel stays hidden until a check actually finds missing keys.
      this.splitContainer1.Panel2Collapsed = true;
      this.flowLayoutPanel1.Visible = false;
      this.label1.Text = string.Empty;
      // Matches list item height to grid row height so the two panes line up row for row.
      this.listBox1.ItemHeight = this.dataGridView1.RowTemplate.Height;
      // Captured before any header font is replaced, so it is the true default.
      this._defaultHeaderFont = this.dataGridView1.ColumnHeadersDefaultCellStyle.Font;
      this._checkDataList.OnError +=  new EventHandler<StringEventArgs>(this.CheckDataList_OnError);
      this._checkDataList.OnRowsCountChanged +=  new EventHandler(this.CheckDataList_OnRowsCountChanged);
      this._checkDataList.OnCheckStateChanged +=  new EventHandler(this.CheckDataList_OnCheckStateChanged);
      this._checkDataList.OnColumnsChanged +=  new EventHandler(this.CheckDataList_OnColumnsChanged);
      this._checkDataList.OnMappingChanged +=  new EventHandler(this.CheckDataList_OnMappingChanged);
    }

    /// <summary>
    /// Headers are refreshed first, so bold and underline reflect the new mapping. The check
    /// re-runs only when IsLinkMapped reports a usable link.
    /// </summary>
    private void CheckDataList_OnMappingChanged(object sender, EventArgs e)
    {
      this.ResetColumnsHeader();
      if (!this._checkDataList.IsLinkMapped())
        return;
      this.RunCheck();
    }

    private void CheckDataList_OnColumnsChanged(object sender, EventArgs e)
    {
      this.ResetColumns();
    }

    private void CheckDataList_OnCheckStateChanged(object sender, EventArgs e)
    {
      // After a check the button stays disabled until the list reports its check state changed
      // again.
      this.tsbRunChek.Enabled = !this._checkDataList.WasChecked;
    }

    private void CheckDataList_OnRowsCountChanged(object sender, EventArgs e)
    {
      // In virtual mode the grid holds no data. Setting RowCount makes it ask CellValueNeeded for
      // each visible cell.
      this.dataGridView1.RowCount =  this._checkDataList.Count;
      this.label1.Text = string.Format(CheckDataListControl.ROW_COUNT,  this.dataGridView1.RowCount);
    }

    /// <summary>
    /// Re-raises list errors with this control as sender so hosts subscribe in one place.
    /// </summary>
    private void CheckDataList_OnError(object sender, StringEventArgs e)
    {
      EventHandler<StringEventArgs> onError = this.OnError;
      if (onError == null)
        return;
      onError(this,  new StringEventArgs(e.Value));
    }

    /// <summary>
    /// Clears the list before switching collections, so old rows and mappings never meet new
    /// fields. With a null collection it returns before the menus are rebuilt.
    /// </summary>
    public void SetCollection(IGingerDataObjectsCollection collection)
    {
      this._checkDataList.Clear();
      this._checkDataList.Collection = collection;
      if (this._checkDataList.Collection == null)
        return;
      this.contextMenuStrip1.Items.Clear();
      this.tsbKeyField.DropDownItems.Clear();
      // Adds one item per data field to two menus: the header link menu and the key dropdown. Each
      // item carries its DataField in Tag for the click handlers.
      for (int index = 0; index <  this._checkDataList.Collection.DataFields.Count; ++index)
      {
        ToolStripItem toolStripItem1 =  this.contextMenuStrip1.Items.Add( this._checkDataList.Collection.DataFields[index].Caption);
        toolStripItem1.Tag = ( object) this._checkDataList.Collection.DataFields[index];
        toolStripItem1.Click +=  new EventHandler(this.MenuLink_Click);
        ToolStripItem toolStripItem2 =  this.tsbKeyField.DropDownItems.Add( this._checkDataList.Collection.DataFields[index].Caption);
        toolStripItem2.Tag = ( object) this._checkDataList.Collection.DataFields[index];
        toolStripItem2.Click +=  new EventHandler(this.MenuKey_Click);
      }
      // The "-" text adds a separator, followed by the item that removes the current column's
      // link.
      this.contextMenuStrip1.Items.Add("-");
      this.contextMenuStrip1.Items.Add("Сброс").Click +=  new EventHandler(this.MenuReleaseLink_Click);
    }

    /// <summary>
    /// A Tag that is not a DataField sets a null key, and the button caption goes back to the
    /// default text.
    /// </summary>
    private void MenuKey_Click(object sender, EventArgs e)
    {
      this._checkDataList.KeyField = ((ToolStripItem) sender).Tag as DataField;
      if (this._checkDataList.KeyField == null)
        this.tsbKeyField.Text = "Связать";
      else
        this.tsbKeyField.Text =  this._checkDataList.KeyField.Caption;
    }

    /// <summary>
    /// Works on CurrentCell's column, which the header click moved to the clicked column. The
    /// mapping is removed first, then Tags are re-read, then headers are redrawn from those Tags.
    /// </summary>
    private void MenuReleaseLink_Click(object sender, EventArgs e)
    {
      this._checkDataList.RemoveMapping(this.dataGridView1.Columns[this.dataGridView1.CurrentCell.ColumnIndex].Tag as DataField);
      this.ResetColumnsMapping();
      this.ResetColumnsHeader();
    }

    /// <summary>
    /// Grid column index minus 1 gives the list column. For example, a click on grid column 3 maps
    /// list column 2 to the chosen field.
    /// </summary>
    private void MenuLink_Click(object sender, EventArgs e)
    {
      this._checkDataList.AddMapping(((ToolStripItem) sender).Tag as DataField,  this.dataGridView1.CurrentCell.ColumnIndex - 1);
      this.ResetColumnsMapping();
      this.ResetColumnsHeader();
    }

    /// <summary>
    /// Opens the link menu just below the clicked header. Column 0, the status column, and an empty
    /// grid are ignored, because CurrentCell needs a row to move to.
    /// </summary>
    private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;
      DataGridView dataGridView = this.dataGridView1;
      if (e.ColumnIndex < 1 || dataGridView.RowCount < 1)
        return;
      int rowIndex = dataGridView.CurrentCell.RowIndex;
      // Moves CurrentCell to the clicked column while keeping the row; the menu handlers read the
      // column from there.
      dataGridView.CurrentCell = dataGridView[e.ColumnIndex, rowIndex];
      Rectangle columnDisplayRectangle = dataGridView.GetColumnDisplayRectangle(e.ColumnIndex, true);
      this.contextMenuStrip1.Show(dataGridView.PointToScreen(new Point(columnDisplayRectangle.Left, columnDisplayRectangle.Top + dataGridView.ColumnHeadersHeight)));
    }

    /// <summary>
    /// Rebuilds every grid column from the list: the status image column first, then one text
    /// column per list column. With zero list columns the grid stays empty.
    /// </summary>
    private void ResetColumns()
    {
      this.dataGridView1.Columns.Clear();
      if ( this._checkDataList.ColumnsCount == 0)
        return;
      DataGridViewImageColumn dataGridViewImageColumn = new DataGridViewImageColumn();
      dataGridViewImageColumn.Width = 25;
      dataGridViewImageColumn.Resizable = DataGridViewTriState.NotSet;
      this.dataGridView1.Columns.Add( (DataGridViewColumn) dataGridViewImageColumn);
      for (int index1 = 0; index1 <  this._checkDataList.ColumnsCount; ++index1)
      {
        string columnNameInSource =  this._checkDataList.GetColumnNameInSource(index1);
        // Column names are "Column0", "Column1" and so on by list index, and DataPropertyName
        // keeps the source name for header text.
        int index2 =  this.dataGridView1.Columns.Add("Column" + (object) index1, columnNameInSource);
        this.dataGridView1.Columns[index2].DataPropertyName = columnNameInSource;
        this.dataGridView1.Columns[index2].HeaderText = string.Format(CheckDataListControl.NOT_MAPPED_HEADER,  this.dataGridView1.Columns[index2].DataPropertyName);
      }
      // Freezing the status column keeps it visible during horizontal scrolling.
      dataGridViewImageColumn.Frozen = true;
      this.ResetColumnsMapping();
      this.ResetColumnsHeader();
    }

    /// <summary>
    /// Copies each list column's mapped field, or null, into the Tag of grid column index; the
    /// offset of 1 skips the status column. Header, formatting and cell-value code all read
    /// mappings from these Tags.
    /// </summary>
    private void ResetColumnsMapping()
    {
      for (int index = 1; index <  this.dataGridView1.Columns.Count; ++index)
        this.dataGridView1.Columns[index].Tag = ( object) this._checkDataList.GetMappedField(index - 1);
    }

    /// <summary>
    /// An unmapped column shows the "not mapped" text in the default font. A mapped column shows
    /// the field caption in bold, and the key field's column is bold and underlined.
    /// </summary>
    private void ResetColumnsHeader()
    {
      for (int index = 1; index <  this.dataGridView1.Columns.Count; ++index)
      {
        DataField tag = this.dataGridView1.Columns[index].Tag as DataField;
        if (tag == null)
        {
          this.dataGridView1.Columns[index].HeaderText = string.Format(CheckDataListControl.NOT_MAPPED_HEADER,  this.dataGridView1.Columns[index].DataPropertyName);
          this.dataGridView1.Columns[index].HeaderCell.Style.Font =  this._defaultHeaderFont;
        }
        else
        {
          this.dataGridView1.Columns[index].HeaderText = tag.Caption;
          if (tag.Equals(( object)  this._checkDataList.KeyField))
            this.dataGridView1.Columns[index].HeaderCell.Style.Font = new Font( this._defaultHeaderFont, FontStyle.Bold | FontStyle.Underline);
          else
            this.dataGridView1.Columns[index].HeaderCell.Style.Font = new Font( this._defaultHeaderFont, FontStyle.Bold);
        }
      }
    }

    /// <summary>
    /// Only columns without a linked field are toggled; mapped columns always stay visible.
    /// </summary>
    private void ShowHideNotMappedColumns(bool value)
    {
      for (int index = 1; index <  this.dataGridView1.Columns.Count; ++index)
      {
        if (!(this.dataGridView1.Columns[index].Tag is DataField))
          this.dataGridView1.Columns[index].Visible = value;
      }
    }

    private void toolStripButton2_Click(object sender, EventArgs e)
    {
      this.LoadFromClipboard();
    }

    /// <summary>
    /// Virtual-mode value source. Indexes outside the list are ignored, because the grid can ask
    /// while the list is being changed.
    /// </summary>
    private void dataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
      if (e.RowIndex < 0 || e.RowIndex >=  this._checkDataList.Count)
        return;
      if (e.ColumnIndex == 0)
      {
        // Turns the row status into a bullet image: red shows pink, green shows green, yellow
        // shows yellow and gray shows red. Any other status leaves the cell empty.
        switch ( this._checkDataList.GetRowStatus( this._checkDataList.Collection, e.RowIndex))
        {
          case CheckDataList.CheckRowStatus.red:
            e.Value = ( object) Properties.Resources.bullet_pink;
            break;
          case CheckDataList.CheckRowStatus.green:
            e.Value = ( object) Properties.Resources.bullet_green;
            break;
          case CheckDataList.CheckRowStatus.yellow:
            e.Value = ( object) Properties.Resources.bullet_yellow;
            break;
          case CheckDataList.CheckRowStatus.gray:
            e.Value = ( object) Properties.Resources.bullet_red;
            break;
        }
      }
      else
      {
        // Null and DBNull show as empty text. Mapped columns are formatted through the field, and
        // the raw value is kept if that formatting throws.
        object obj =  this._checkDataList.GetValue(e.RowIndex, e.ColumnIndex - 1);
        if (ValueUtils.IsNullOrDBNull(obj))
        {
          e.Value = ( object) string.Empty;
        }
        else
        {
          DataField tag = this.dataGridView1.Columns[e.ColumnIndex].Tag as DataField;
          if (tag == null)
          {
            e.Value = obj;
          }
          else
          {
            try
            {
              e.Value = ( object) tag.GetDisplayValue(obj);
            }
            catch
            {
              e.Value = obj;
            }
          }
        }
      }
    }

    private void toolStripButton5_Click(object sender, EventArgs e)
    {
      if (this._checkDataList.Collection == null)
        return;
      object obj;
      if (!InputUtils.SelectItemInList( this._checkDataList.Collection.DataFields.ToArray(), "Привязка", "Выберите столбец в таблицах по значениям которых надо связать записи", out obj, "Caption", null,  this._checkDataList.KeyField, null))
        return;
      this._checkDataList.KeyField = obj as DataField;
      this.ResetColumnsHeader();
    }

    /// <summary>
    /// Finds the collection index of this row's key and sends it to the host through
    /// OnCollectionRowFind.
    /// </summary>
    private void dataGridView1_RowEnter(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex < 0 || e.RowIndex >=  this._checkDataList.Count)
        return;
      int num =  this._checkDataList.Collection.IndexOf( this._checkDataList.GetCollectionRowKey(e.RowIndex));
      EventHandler<IntegerEventArgs> collectionRowFind = this.OnCollectionRowFind;
      if (collectionRowFind == null)
        return;
      collectionRowFind(this,  new IntegerEventArgs(num));
    }

    public event EventHandler<IntegerEventArgs> OnCollectionRowFind;

    public event EventHandler<StringEventArgs> OnError;

    public event EventHandler OnCollectionRefreshRequied;

    public event EventHandler OnCollectionReloadRequied;

    /// <summary>
    /// Clears the missing-keys list first. If the list's RunCheck returns false, the method stops
    /// there and the panel keeps its current state.
    /// </summary>
    private void RunCheck()
    {
      this.listBox1.Items.Clear();
      if (!this._checkDataList.RunCheck())
        return;
      this.listBox1.Items.AddRange( this._checkDataList.GetMissingCollectionKeys());
      if (this.listBox1.Items.Count == 0)
      {
        // Without missing keys the side panel collapses and the grid takes the full width.
        this.splitContainer1.Panel2Collapsed = true;
      }
      else
      {
        this.labelMissingKeysCaption.Text = string.Format("{0} не найдены:",  this._checkDataList.KeyField.Caption);
        this.splitContainer1.Panel2Collapsed = false;
      }
      // The grid caches nothing in virtual mode, so invalidating it redraws bullets and colours
      // from the new results.
      this.dataGridView1.Invalidate();
    }

    private void toolStripButton4_Click(object sender, EventArgs e)
    {
      this.RunCheck();
    }

    /// <summary>
    /// Scans the collection in order and reports the first row whose key value, compared as a
    /// string, equals the clicked missing key. Duplicates after that row are never reached.
    /// </summary>
    private void listBox1_Click(object sender, EventArgs e)
    {
      if (this.listBox1.SelectedIndex < 0)
        return;
      for (int index = 0; index <  this._checkDataList.Collection.Count; ++index)
      {
        if ( this._checkDataList.Collection.GetValue( this._checkDataList.KeyField, index).ToString().Equals( this.listBox1.Items[this.listBox1.SelectedIndex].ToString()))
        {
          this.OnCollectionRowFind?.Invoke( this,  new IntegerEventArgs(index));
          break;
        }
      }
    }

    /// <summary>
    /// Rows are split on CRLF and cells on tab, which is the layout of text copied from a
    /// spreadsheet. Grid rows are dropped first and come back through OnRowsCountChanged.
    /// </summary>
    public void LoadFromClipboard()
    {
      if (!Clipboard.ContainsText())
        return;
      this.dataGridView1.RowCount = 0;
      this._checkDataList.LoadStrings(Clipboard.GetText().Split(new string[1]
      {
        "\r\n"
      }, StringSplitOptions.None), "\t");
    }

    public void LoadFromDataTable(System.Data.DataTable tbl)
    {
    }

    /// <summary>
    /// The button works as a toggle; when it is checked, unmapped columns are hidden.
    /// </summary>
    private void tsbOnlyMapped_Click(object sender, EventArgs e)
    {
      this.tsbOnlyMapped.Checked = !this.tsbOnlyMapped.Checked;
      this.ShowHideNotMappedColumns(!this.tsbOnlyMapped.Checked);
    }

    /// <summary>
    /// Collects the collection fields whose IsInEdit is true; these are the write targets offered
    /// to the user.
    /// </summary>
    private DataField[] SelectEditableFields()
    {
      List<DataField> objList = new List<DataField>();
      foreach (DataField dataField in  this._checkDataList.Collection.DataFields)
      {
        if (dataField.IsInEdit)
          objList.Add(dataField);
      }
      return objList.ToArray();
    }

    /// <summary>
    /// Returns null when the user cancels the selection.
    /// </summary>
    private DataField SelectEditableField(string caption)
    {
      string message = "Выберите поле для записи значения";
      object obj;
      if (InputUtils.SelectItem(( object[]) this.SelectEditableFields(), caption, message, out obj, "Caption"))
        return obj as DataField;
      return (DataField) null;
    }

    /// <summary>
    /// The key column gets dark blue text and returns early, so it never takes the yellow-row
    /// colours. Other mapped cells in yellow-status rows show red on light yellow, and unmapped
    /// columns keep their style.
    /// </summary>
    private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      if (e.ColumnIndex < 1 || e.ColumnIndex >=  this.dataGridView1.Columns.Count)
        return;
      if (this.dataGridView1.Columns[e.ColumnIndex].Tag is DataField tag)
      {
        if (tag.Equals(( object)  this._checkDataList.KeyField))
        {
          e.CellStyle.ForeColor = Color.DarkBlue;
          e.FormattingApplied = true;
          return;
        }
        if (e.RowIndex >= 0 && e.RowIndex <  this._checkDataList.Count && this._checkDataList.GetRowStatus( this._checkDataList.Collection, e.RowIndex) == CheckDataList.CheckRowStatus.yellow)
        {
          e.CellStyle.BackColor = Color.LightYellow;
          e.CellStyle.ForeColor = Color.Red;
          e.FormattingApplied = true;
        }
      }
    }

    /// <summary>
    /// Asks for a mapped field that has values and passes it to WriteValuesToExists. Exceptions
    /// become OnError, and the host is asked to refresh whether or not the write succeeded.
    /// </summary>
    private void writeValuesFromColumnToolStripMenuItem_Click(object sender, EventArgs e)
    {
      string message = "Будут записаны значения для не сопадающих записей";
      object obj;
      if (!InputUtils.SelectItem( this._checkDataList.GetMappedWithValuesDataFields(), "Выберите поле", message, out obj, "Caption"))
        return;
      DataField dataField = obj as DataField;
      if (dataField == null)
        MessageBox.Show("Поле не распознано", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      try
      {
        this._checkDataList.WriteValuesToExists(dataField,  this._checkDataList.Collection);
      }
      catch (Exception ex)
      {
        EventHandler<StringEventArgs> onError = this.OnError;
        if (onError != null)
          onError(this,  new StringEventArgs(ex.Message));
      }
      this.dataGridView1.Invalidate();
      EventHandler collectionRefreshRequied = this.OnCollectionRefreshRequied;
      if (collectionRefreshRequied == null)
        return;
      collectionRefreshRequied(this,  new EventArgs());
    }

    private void writeValueToNotEqualToolStripMenuItem_Click(object sender, EventArgs e)
    {
      DataField editableField =  this.SelectEditableField("Записать в различия");
      if (editableField == null)
        return;
      if (editableField.FieldSet == null)
      {
        EventHandler<StringEventArgs> onError = this.OnError;
        if (onError == null)
          return;
        onError(this,  new StringEventArgs("Поле должно принадлежать набору"));
      }
      else
      {
        if (editableField.FieldSet.AppManager == null)
        {
          EventHandler<StringEventArgs> onError = this.OnError;
          if (onError != null)
            onError(this,  new StringEventArgs("У поля нет ссылки на менеджер приложения"));
          return;
        }
        ValueController valueController = new ValueController(editableField);
        if (!editableField.FieldSet.AppManager.EditValueController(valueController, ( IGingerValuesContext) null))
          return;
        this._checkDataList.WriteValueToExistsNotEqual(editableField,  this._checkDataList.Collection, valueController.Value);
      }
    }

    /// <summary>
    /// Checks that the chosen field belongs to a field set that has an application manager, letting
    /// the manager edit a value. The value is then written through WriteValueToExistsEqual.
    /// </summary>
    private void writeValueToEqualToolStripMenuItem_Click(object sender, EventArgs e)
    {
      DataField editableField =  this.SelectEditableField("Записать в совпадения");
      if (editableField == null)
        return;
      if (editableField.FieldSet == null)
      {
        EventHandler<StringEventArgs> onError = this.OnError;
        if (onError == null)
          return;
        onError(this,  new StringEventArgs("Поле должно принадлежать набору"));
      }
      else
      {
        if (editableField.FieldSet.AppManager == null)
        {
          EventHandler<StringEventArgs> onError = this.OnError;
          if (onError != null)
            onError(this,  new StringEventArgs("У поля нет ссылки на менеджер приложения"));
          return;
        }
        ValueController valueController = new ValueController(editableField);
        // A false result from the manager's editor stops the method before any write.
        if (!editableField.FieldSet.AppManager.EditValueController(valueController, ( IGingerValuesContext) null))
          return;
        this._checkDataList.WriteValueToExistsEqual(editableField,  this._checkDataList.Collection, valueController.Value);
      }
    }

    /// <summary>
    /// Does nothing when the collection does not allow additions. The finally block asks the host
    /// to reload even after a failed append.
    /// </summary>
    private void appendNotFoundToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (!this._checkDataList.Collection.AllowAdd)
        return;
      try
      {
        this._checkDataList.WriteNotFoundValuesAppend( this._checkDataList.Collection);
      }
      catch (Exception ex)
      {
        EventHandler<StringEventArgs> onError = this.OnError;
        if (onError != null)
          onError(this,  new StringEventArgs(ex.Message));
      }
      finally
      {
        EventHandler collectionReloadRequied = this.OnCollectionReloadRequied;
        if (collectionReloadRequied != null)
          collectionReloadRequied(this,  new EventArgs());
      }
    }

    /// <summary>
    /// The grid is emptied before the bulk delete, and RunCheck afterwards recomputes statuses and
    /// missing keys for the rows that remain. The three handlers below follow the same order.
    /// </summary>
    private void deleteAllEqualToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.dataGridView1.RowCount = 0;
      this.Cursor = Cursors.WaitCursor;
      this._checkDataList.DeleteAllEquals( this._checkDataList.Collection);
      this.Cursor = Cursors.Default;
      this.RunCheck();
    }

    private void deleteAllNOTEqualToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.dataGridView1.RowCount = 0;
      this.Cursor = Cursors.WaitCursor;
      this._checkDataList.DeleteAllNotEquals( this._checkDataList.Collection);
      this.Cursor = Cursors.Default;
      this.RunCheck();
    }

    /// <summary>
    /// Loads the program's exchange table under the name "Exchange". The table is emptied and
    /// disposed once LoadDataTable returns.
    /// </summary>
    private void tsbLoadFromExchange_Click(object sender, EventArgs e)
    {
      System.Data.DataTable exchangeContextTable =  this._checkDataList.Collection.DataFields.AppManager.GetExchangeContextTable();
      if (exchangeContextTable == null)
        return;
      exchangeContextTable.TableName = "Exchange";
      this._checkDataList.LoadDataTable(exchangeContextTable);
      DataUtils.EmptyDataTable(exchangeContextTable);
      exchangeContextTable.Dispose();
    }

    /// <summary>
    /// Only the first sheet is loaded: a workbook with no sheets gives an error, and extra sheets
    /// give a warning.
    /// </summary>
    private void tsbLoadExcel_Click(object sender, EventArgs e)
    {
      GingerAppManager appManager =  this._checkDataList.Collection.DataFields.AppManager;
      DataSet ds;
      if (!appManager.LoadDatasetFromFile(out ds, (string) null))
        return;
      if (ds.Tables.Count == 0)
      {
        appManager.SendMessage("В книге нет листов", "Ошибка", MessageLevel.Error, false, false);
      }
      else
      {
        if (ds.Tables.Count > 1)
          appManager.SendMessage("Поддерживается только один лист", "Внимание!", MessageLevel.Warning, false, false);
        this._checkDataList.LoadDataTable(ds.Tables[0]);
        DataUtils.EmptyDataSet(ds);
        ds.Dispose();
      }
    }

    /// <summary>
    /// Removes the list row under the current cell and repaints; with no current cell nothing
    /// happens.
    /// </summary>
    private void deleteRowToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.dataGridView1.CurrentCell == null)
        return;
      int rowIndex = this.dataGridView1.CurrentCell.RowIndex;
      this._checkDataList.RemoveAt(rowIndex);
      this.dataGridView1.Invalidate();
    }

    private void mnuLeaveOnlyNotEqual_Click(object sender, EventArgs e)
    {
      this.dataGridView1.RowCount = 0;
      this.Cursor = Cursors.WaitCursor;
      this._checkDataList.LeaveNotEqualOnly( this._checkDataList.Collection);
      this.Cursor = Cursors.Default;
      this.RunCheck();
    }

    private void mnuDeleteNotFoundInCollectionToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.dataGridView1.RowCount = 0;
      this.Cursor = Cursors.WaitCursor;
      this._checkDataList.DeleteNotFoundInCollection( this._checkDataList.Collection);
      this.Cursor = Cursors.Default;
      this.RunCheck();
    }

    /// <summary>
    /// Disposes the designer container, which owns both context menus.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The layout depends on the order controls are added. Docking works from the last control
    /// added, so the toolbar sits at the very top, then the flow panel, the status panel at the
    /// bottom, and the split container fills what is left.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.toolStrip1 = new ToolStrip();
      this.tsbLoadFromExchange = new ToolStripButton();
      this.toolStripButton2 = new ToolStripButton();
      this.tsbLoadExcel = new ToolStripButton();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.tsbKeyField = new ToolStripDropDownButton();
      this.tsbOnlyMapped = new ToolStripButton();
      this.tsbRunChek = new ToolStripButton();
      this.toolStripButton5 = new ToolStripDropDownButton();
      this.deleteAllEqualToolStripMenuItem = new ToolStripMenuItem();
      this.deleteAllNOTEqualToolStripMenuItem = new ToolStripMenuItem();
      this.mnuLeaveOnlyNotEqual = new ToolStripMenuItem();
      this.toolStripButton6 = new ToolStripDropDownButton();
      this.writeValuesFromColumnToolStripMenuItem = new ToolStripMenuItem();
      this.writeValueToEqualToolStripMenuItem = new ToolStripMenuItem();
      this.appendNotFoundToolStripMenuItem = new ToolStripMenuItem();
      this.flowLayoutPanel1 = new FlowLayoutPanel();
      this.panel1 = new Panel();
      this.label1 = new Label();
      this.splitContainer1 = new SplitContainer();
      this.dataGridView1 = new DataGridView();
      this.contextMenuStrip2 = new ContextMenuStrip(this.components);
      this.deleteRowToolStripMenuItem = new ToolStripMenuItem();
      this.listBox1 = new ListBox();
      this.pnlMissingKeysCaptionContainer = new Panel();
      this.labelMissingKeysCaption = new Label();
      this.contextMenuStrip1 = new ContextMenuStrip(this.components);
      this.mnuDeleteNotFoundInCollectionToolStripMenuItem = new ToolStripMenuItem();
      this.toolStrip1.SuspendLayout();
      this.panel1.SuspendLayout();
      ((ISupportInitialize) this.splitContainer1).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((ISupportInitialize) this.dataGridView1).BeginInit();
      this.contextMenuStrip2.SuspendLayout();
      this.pnlMissingKeysCaptionContainer.SuspendLayout();
      this.SuspendLayout();
      this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new ToolStripItem[9]
      {
        (ToolStripItem) this.tsbLoadFromExchange,
        (ToolStripItem) this.toolStripButton2,
        (ToolStripItem) this.tsbLoadExcel,
        (ToolStripItem) this.toolStripSeparator1,
        (ToolStripItem) this.tsbKeyField,
        (ToolStripItem) this.tsbOnlyMapped,
        (ToolStripItem) this.tsbRunChek,
        (ToolStripItem) this.toolStripButton5,
        (ToolStripItem) this.toolStripButton6
      });
      this.toolStrip1.Location = new Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new Size(645, 25);
      this.toolStrip1.TabIndex = 0;
      this.toolStrip1.Text = "toolStrip1";
      this.tsbLoadFromExchange.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.tsbLoadFromExchange.Image = (Image) Properties.Resources.table_multiple_16;
      this.tsbLoadFromExchange.ImageTransparentColor = Color.Magenta;
      this.tsbLoadFromExchange.Name = "tsbLoadFromExchange";
      this.tsbLoadFromExchange.Size = new Size(23, 22);
      this.tsbLoadFromExchange.Text = "Обмен записями";
      this.tsbLoadFromExchange.ToolTipText = "Загрузить данные из обмена записями программы";
      this.tsbLoadFromExchange.Click +=  new EventHandler(this.tsbLoadFromExchange_Click);
      this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButton2.Image = (Image) Properties.Resources.paste_plain_16;
      this.toolStripButton2.ImageTransparentColor = Color.Magenta;
      this.toolStripButton2.Name = "toolStripButton2";
      this.toolStripButton2.Size = new Size(23, 22);
      this.toolStripButton2.Text = "Буфер обмена";
      this.toolStripButton2.ToolTipText = "Загрузить данные из буфера обмена";
      this.toolStripButton2.Click +=  new EventHandler(this.toolStripButton2_Click);
      this.tsbLoadExcel.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.tsbLoadExcel.Image = (Image) Properties.Resources.table_excel_16;
      this.tsbLoadExcel.ImageTransparentColor = Color.Magenta;
      this.tsbLoadExcel.Name = "tsbLoadExcel";
      this.tsbLoadExcel.Size = new Size(23, 22);
      this.tsbLoadExcel.Text = "Загрузить Excel";
      this.tsbLoadExcel.ToolTipText = "Загрузить из файла Excel";
      this.tsbLoadExcel.Click +=  new EventHandler(this.tsbLoadExcel_Click);
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new Size(6, 25);
      this.tsbKeyField.Image = (Image) Properties.Resources.table_link_16;
      this.tsbKeyField.ImageTransparentColor = Color.Magenta;
      this.tsbKeyField.Name = "tsbKeyField";
      this.tsbKeyField.Size = new Size(78, 22);
      this.tsbKeyField.Text = "Связать";
      this.tsbOnlyMapped.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.tsbOnlyMapped.Image = (Image) Properties.Resources.table_select_column_16;
      this.tsbOnlyMapped.ImageTransparentColor = Color.Magenta;
      this.tsbOnlyMapped.Name = "tsbOnlyMapped";
      this.tsbOnlyMapped.Size = new Size(23, 22);
      this.tsbOnlyMapped.Text = "Только размеченные";
      this.tsbOnlyMapped.Click +=  new EventHandler(this.tsbOnlyMapped_Click);
      this.tsbRunChek.Image = (Image) Properties.Resources.table_error_16;
      this.tsbRunChek.ImageTransparentColor = Color.Magenta;
      this.tsbRunChek.Name = "tsbRunChek";
      this.tsbRunChek.Size = new Size(87, 22);
      this.tsbRunChek.Text = "Проверить";
      this.tsbRunChek.Click +=  new EventHandler(this.toolStripButton4_Click);
      this.toolStripButton5.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButton5.DropDownItems.AddRange(new ToolStripItem[4]
      {
        (ToolStripItem) this.deleteAllEqualToolStripMenuItem,
        (ToolStripItem) this.mnuDeleteNotFoundInCollectionToolStripMenuItem,
        (ToolStripItem) this.deleteAllNOTEqualToolStripMenuItem,
        (ToolStripItem) this.mnuLeaveOnlyNotEqual
      });
      this.toolStripButton5.Image = (Image) Properties.Resources.clear_16;
      this.toolStripButton5.ImageTransparentColor = Color.Magenta;
      this.toolStripButton5.Name = "toolStripButton5";
      this.toolStripButton5.Size = new Size(29, 22);
      this.toolStripButton5.Text = "toolStripButton5";
      this.deleteAllEqualToolStripMenuItem.Name = "deleteAllEqualToolStripMenuItem";
      this.deleteAllEqualToolStripMenuItem.Size = new Size(310, 22);
      this.deleteAllEqualToolStripMenuItem.Text = "Удалить все совпадения в списке";
      this.deleteAllEqualToolStripMenuItem.ToolTipText = "Удаляет все совпадающие по ключу и значениям";
      this.deleteAllEqualToolStripMenuItem.Click +=  new EventHandler(this.deleteAllEqualToolStripMenuItem_Click);
      this.deleteAllNOTEqualToolStripMenuItem.Name = "deleteAllNOTEqualToolStripMenuItem";
      this.deleteAllNOTEqualToolStripMenuItem.Size = new Size(310, 22);
      this.deleteAllNOTEqualToolStripMenuItem.Text = "Удалить все НЕ совпадающие в списке";
      this.deleteAllNOTEqualToolStripMenuItem.ToolTipText = "Удаляет все записи с отсутствующими ключами или не совпадающими значениями";
      this.deleteAllNOTEqualToolStripMenuItem.Click +=  new EventHandler(this.deleteAllNOTEqualToolStripMenuItem_Click);
      this.mnuLeaveOnlyNotEqual.Name = "mnuLeaveOnlyNotEqual";
      this.mnuLeaveOnlyNotEqual.Size = new Size(310, 22);
      this.mnuLeaveOnlyNotEqual.Text = "Оставить только расхождения в значениях";
      this.mnuLeaveOnlyNotEqual.ToolTipText = "Оставляет только совпадающие по ключу но отличающиеся по значениям";
      this.mnuLeaveOnlyNotEqual.Click +=  new EventHandler(this.mnuLeaveOnlyNotEqual_Click);
      this.toolStripButton6.DropDownItems.AddRange(new ToolStripItem[3]
      {
        (ToolStripItem) this.writeValuesFromColumnToolStripMenuItem,
        (ToolStripItem) this.writeValueToEqualToolStripMenuItem,
        (ToolStripItem) this.appendNotFoundToolStripMenuItem
      });
      this.toolStripButton6.Image = (Image) Properties.Resources.table_save_16;
      this.toolStripButton6.ImageTransparentColor = Color.Magenta;
      this.toolStripButton6.Name = "toolStripButton6";
      this.toolStripButton6.Size = new Size(86, 22);
      this.toolStripButton6.Text = "Записать";
      this.writeValuesFromColumnToolStripMenuItem.Name = "writeValuesFromColumnToolStripMenuItem";
      this.writeValuesFromColumnToolStripMenuItem.Size = new Size(206, 22);
      this.writeValuesFromColumnToolStripMenuItem.Text = "Из колонки в списке";
      this.writeValuesFromColumnToolStripMenuItem.Click +=  new EventHandler(this.writeValuesFromColumnToolStripMenuItem_Click);
      this.writeValueToEqualToolStripMenuItem.Name = "writeValueToEqualToolStripMenuItem";
      this.writeValueToEqualToolStripMenuItem.Size = new Size(206, 22);
      this.writeValueToEqualToolStripMenuItem.Text = "Значение для найденых";
      this.writeValueToEqualToolStripMenuItem.Click +=  new EventHandler(this.writeValueToEqualToolStripMenuItem_Click);
      this.appendNotFoundToolStripMenuItem.Name = "appendNotFoundToolStripMenuItem";
      this.appendNotFoundToolStripMenuItem.Size = new Size(206, 22);
      this.appendNotFoundToolStripMenuItem.Text = "Добавить не найденные";
      this.appendNotFoundToolStripMenuItem.Click +=  new EventHandler(this.appendNotFoundToolStripMenuItem_Click);
      this.flowLayoutPanel1.Dock = DockStyle.Top;
      this.flowLayoutPanel1.Location = new Point(0, 25);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new Size(645, 33);
      this.flowLayoutPanel1.TabIndex = 1;
      this.panel1.Controls.Add((Control) this.label1);
      this.panel1.Dock = DockStyle.Bottom;
      this.panel1.Location = new Point(0, 291);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(645, 21);
      this.panel1.TabIndex = 2;
      this.label1.AutoSize = true;
      this.label1.Location = new Point(3, 3);
      this.label1.Name = "label1";
      this.label1.Size = new Size(35, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "label1";
      this.splitContainer1.Dock = DockStyle.Fill;
      this.splitContainer1.FixedPanel = FixedPanel.Panel2;
      this.splitContainer1.Location = new Point(0, 58);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Panel1.Controls.Add((Control) this.dataGridView1);
      this.splitContainer1.Panel2.Controls.Add((Control) this.listBox1);
      this.splitContainer1.Panel2.Controls.Add((Control) this.pnlMissingKeysCaptionContainer);
      this.splitContainer1.Size = new Size(645, 233);
      this.splitContainer1.SplitterDistance = 400;
      this.splitContainer1.TabIndex = 3;
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.ContextMenuStrip = this.contextMenuStrip2;
      this.dataGridView1.Dock = DockStyle.Fill;
      this.dataGridView1.Location = new Point(0, 0);
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.Size = new Size(400, 233);
      this.dataGridView1.TabIndex = 0;
      this.dataGridView1.VirtualMode = true;
      this.dataGridView1.CellFormatting +=  new DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
      this.dataGridView1.CellValueNeeded +=  new DataGridViewCellValueEventHandler(this.dataGridView1_CellValueNeeded);
      this.dataGridView1.ColumnHeaderMouseClick +=  new DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
      this.dataGridView1.RowEnter +=  new DataGridViewCellEventHandler(this.dataGridView1_RowEnter);
      this.contextMenuStrip2.Items.AddRange(new ToolStripItem[1]
      {
        (ToolStripItem) this.deleteRowToolStripMenuItem
      });
      this.contextMenuStrip2.Name = "contextMenuStrip2";
      this.contextMenuStrip2.Size = new Size(159, 26);
      this.deleteRowToolStripMenuItem.Name = "deleteRowToolStripMenuItem";
      this.deleteRowToolStripMenuItem.Size = new Size(158, 22);
      this.deleteRowToolStripMenuItem.Text = "Удалить строку";
      this.deleteRowToolStripMenuItem.Click +=  new EventHandler(this.deleteRowToolStripMenuItem_Click);
      this.listBox1.Dock = DockStyle.Fill;
      this.listBox1.FormattingEnabled = true;
      this.listBox1.Location = new Point(0, 19);
      this.listBox1.Name = "listBox1";
      this.listBox1.Size = new Size(241, 214);
      this.listBox1.TabIndex = 1;
      this.listBox1.Click +=  new EventHandler(this.listBox1_Click);
      this.pnlMissingKeysCaptionContainer.Controls.Add((Control) this.labelMissingKeysCaption);
      this.pnlMissingKeysCaptionContainer.Dock = DockStyle.Top;
      this.pnlMissingKeysCaptionContainer.Location = new Point(0, 0);
      this.pnlMissingKeysCaptionContainer.Name = "pnlMissingKeysCaptionContainer";
      this.pnlMissingKeysCaptionContainer.Size = new Size(241, 19);
      this.pnlMissingKeysCaptionContainer.TabIndex = 0;
      this.labelMissingKeysCaption.Dock = DockStyle.Fill;
      this.labelMissingKeysCaption.Location = new Point(0, 0);
      this.labelMissingKeysCaption.Name = "labelMissingKeysCaption";
      this.labelMissingKeysCaption.Size = new Size(241, 19);
      this.labelMissingKeysCaption.TabIndex = 0;
      this.labelMissingKeysCaption.Text = "label2";
      this.labelMissingKeysCaption.TextAlign = ContentAlignment.MiddleLeft;
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new Size(61, 4);
      this.mnuDeleteNotFoundInCollectionToolStripMenuItem.Name = "mnuDeleteNotFoundInCollectionToolStripMenuItem";
      this.mnuDeleteNotFoundInCollectionToolStripMenuItem.Size = new Size(310, 22);
      this.mnuDeleteNotFoundInCollectionToolStripMenuItem.Text = "Удалить все НЕ найденные";
      this.mnuDeleteNotFoundInCollectionToolStripMenuItem.ToolTipText = "Удаляет отсутствующие по ключу записи";
      this.mnuDeleteNotFoundInCollectionToolStripMenuItem.Click +=  new EventHandler(this.mnuDeleteNotFoundInCollectionToolStripMenuItem_Click);
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add((Control) this.splitContainer1);
      this.Controls.Add((Control) this.panel1);
      this.Controls.Add((Control) this.flowLayoutPanel1);
      this.Controls.Add((Control) this.toolStrip1);
      this.MinimumSize = new Size(450, 170);
      this.Name = nameof (CheckDataListControl);
      this.Size = new Size(645, 312);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((ISupportInitialize) this.splitContainer1).EndInit();
      this.splitContainer1.ResumeLayout(false);
      ((ISupportInitialize) this.dataGridView1).EndInit();
      this.contextMenuStrip2.ResumeLayout(false);
      this.pnlMissingKeysCaptionContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}

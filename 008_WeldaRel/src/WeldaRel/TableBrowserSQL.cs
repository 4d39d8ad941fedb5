/*
 * A grid browser over either a raw SQL query or a whole database table, built on
 * TableBrowserDataView. SetSQL loads a query result with every editing action switched off.
 * SetTable loads a table, enables add, edit, delete and import according to the connector's
 * permission set, and builds _fields, which the dialogs and imports require. Edits change only the
 * in-memory DataTable until ExecutePost sends the changes through the connector and reloads.
 * Clipboard, file and multi-row paste imports all pass through a mapping dialog onto the editable
 * fields and then append rows by matching column names.
 */
using System;
using System.Data;
using System.Windows.Forms;

using GingerCore;
using GingerCore.Config;
using GingerCore.Data;

namespace WeldaRel
{
	public class TableBrowserSQL : TableBrowserDataView, IFilterable
	{

		/// <summary>
		/// Set only by SetTable; ExecutePost uses its FullName as the target of the post.
		/// </summary>
		NativeInfoTable _nativeInfoTable;
		/// <summary>
		/// Stays null unless SetTable loaded the table, and the dialog and import methods return
		/// early while it is null.
		/// </summary>
		DataFieldSet _fields;

		public event EventHandler FilteredChange;

		/// <summary>
		/// Only editable fields are offered as targets, and they are cloned so that mapping cannot
		/// alter _fields. tblSource must not already belong to another DataSet, because
		/// DataSet.Tables.Add rejects such a table.
		/// </summary>
		void LoadTable(DataTable tblSource)
		{
			if (_fields == null) return;
			DataFieldSet dfs = new DataFieldSet(Connector.AppManager);
			for (int i = 0; i < _fields.Count; i++)
				if (_fields[i].Editable) dfs.Add(_fields[i].Clone());
			if (dfs.Count == 0) return;
			DataSet ds = new DataSet("ImportData");
			ds.Tables.Add(tblSource);
			if (GetAppManager().VisualComponentsManager.ExecuteMappingDialog(ds, dfs, null, null, null))
			{
				GetAppManager().WaitBegin("Подготовка");
				DataTable table = SourceMappersCollection.CreateTargetTable(ds, dfs, null, null);
				GetAppManager().SendProgressStart("Импорт", table.Rows.Count, true);
				for (int r = 0; r < table.Rows.Count; r++)
				{
					DataRow newRow = Table.NewRow();
					// Values are copied by column name, and unmatched target columns keep their
					// defaults. For example, if Table has A, B, C and the mapped table has A, C,
					// then B stays DBNull.
					foreach (DataColumn tbldc in Table.Columns)
					{
						int ind = table.Columns.IndexOf(tbldc.ColumnName);
						if (ind >= 0) newRow[tbldc] = table.Rows[r][ind];
					}
					Table.Rows.Add(newRow);
					GetAppManager().SendProgressStep(r);
				}
				GetAppManager().SendProgressEnd();
				GridView.ResetView();
				GetAppManager().WaitEnd();
			}
		}

		/// <summary>
		/// Same flow as LoadTable, but it takes a whole DataSet, so a file with several tables can
		/// be mapped as a whole.
		/// </summary>
		void LoadDataSet(DataSet ds)
		{
			if (_fields == null) return;
			DataFieldSet dfs = new DataFieldSet(Connector.AppManager);
			for (int i = 0; i < _fields.Count; i++)
				if (_fields[i].Editable) dfs.Add(_fields[i].Clone());
			if (dfs.Count == 0) return;
			if (GetAppManager().VisualComponentsManager.ExecuteMappingDialog(ds, dfs, null, null, null))
			{
				GetAppManager().WaitBegin("Подготовка");
				DataTable table = SourceMappersCollection.CreateTargetTable(ds, dfs, null, null);
				GetAppManager().SendProgressStart("Импорт", table.Rows.Count, true);
				for (int r = 0; r < table.Rows.Count; r++)
				{
					DataRow newRow = Table.NewRow();
					foreach (DataColumn tbldc in Table.Columns)
					{
						int ind = table.Columns.IndexOf(tbldc.ColumnName);
						if (ind >= 0) newRow[tbldc] = table.Rows[r][ind];
					}
					Table.Rows.Add(newRow);
					GetAppManager().SendProgressStep(r);
				}
				GetAppManager().SendProgressEnd();
				GridView.ResetView();
				GetAppManager().WaitEnd();
			}
		}

		#region IDataSource

		public IDataConnector Connector { get; private set; }
		public string SQL { get; private set; }
		public DataTable Table { get; private set; }

		#endregion

		#region IFilterable

		public bool AllowFilter
		{
			get { return true; }
		}
		public bool Filtered { get; set; }
		public IGingerFilterEngine Filter
		{
			get { return _filterBuilder; }
		}

		/// <summary>
		/// Must run after Table is filled, because the filter fields are read from Table's current
		/// columns.
		/// </summary>
		void InitFilterBuilder()
		{
			DataFieldsFilterBuilder fb = new DataFieldsFilterBuilder(this);
			DataFieldSet fields = new DataFieldSet(Connector.AppManager);
			fields.RetrieveDataTable(Table, false);
			fb.SetDataFields(fields);
			SetFilterBuilder(fb, false);
		}
		#endregion

		/// <summary>
		/// Query results are read-only, so every editing action is disabled. The previous table is
		/// emptied and disposed before it is replaced. If FillTable fails, the grid keeps its old
		/// view.
		/// </summary>
		public void SetSQL(IDataConnector connector, string sql)
		{
			AllowAdd = false;
			AllowEdit = false;
			AllowDelete = false;
			AllowImport = false;
			Connector = connector;
			SQL = sql;
			if (Table != null)
			{
				DataUtils.EmptyDataTable(Table);
				Table.Dispose();
			}
			Table = new DataTable("Query");
			if (Connector.FillTable(Table, SQL))
			{
				GridView.SetDataView(new DataView(Table));
				InitFilterBuilder();
				GridView.TotalVisible = false;
			}
		}

		public void SetTable(IDataConnector connector, NativeInfoTable table)
		{
			Connector = connector;
			SQL = "Select * from " + Connector.GetSQLName(table);
			_nativeInfoTable = table;
			DataPermissionSet dps;
			// If the access lookup fails or selecting is not allowed, the method returns before
			// Table is replaced, so nothing is loaded.
			if (connector.GetTableAccess(table.FullName, out dps))
			{
				if (!dps.AllowSelect) return;
				AllowAdd = dps.AllowInsert;
				AllowImport = dps.AllowInsert;
				AllowEdit = dps.AllowUpdate;
				AllowDelete = dps.AllowDelete;
			}
			else return;
			Table = new DataTable();
			if (Connector.FillTable(Table, SQL))
			{
				GridView.SetDataView(new DataView(Table));
				InitFilterBuilder();
				GridView.TotalVisible = false;
				_fields = new DataFieldSet(connector.AppManager);
				_fields.RetrieveDataTable(Table, true);
				Grid.BoldUnsavedRows = true;
				Grid.CellValuePushed += new DataGridViewCellValueEventHandler(Grid_CellValuePushed);
			}
			DelayedSave = true;
		}
    
		/// <summary>
		/// Writes grid edits into the DataView row at the same index. Row indices outside the view
		/// and columns without a matching table column are ignored. Conversion errors are reported
		/// as messages instead of being thrown.
		/// </summary>
		private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			DataView dv = GetDataView();
			if (dv == null) return;
			if (e.RowIndex < 0) return;
			if (e.RowIndex >= dv.Count) return;
			if (dv.Table.Columns.IndexOf(Grid.Columns[e.ColumnIndex].DataPropertyName)>=0)
			{
				try
				{
					dv[e.RowIndex].Row[Grid.Columns[e.ColumnIndex].DataPropertyName] = e.Value;
				}
				catch(Exception ex)
				{
					GetAppManager().SendMessage(ex, "Error", MessageLevel.Error);
				}
			}
		}

		/// <summary>
		/// Same as ExecuteAddDialog, except the dialog is prefilled from the pasted exchange
		/// context.
		/// </summary>
		void ExecuteAddDialogWithValues(GingerContext context)
		{
			if (_fields == null) return;
			ValueControllerSet vcs = new ValueControllerSet(_fields);
			foreach (DataField field in _fields)
				if (!field.Editable) vcs.Remove(field.FieldName);
			vcs.SetContextValues(context);
			if (_fields.AppManager.VisualComponentsManager.ExecuteValuesDialog(
				vcs,
				"Добавление", 
				WeldaRel.Properties.Resources.strInputValues,
				InputDialogType.Default
				))
			{
				DataRow newRow = Table.NewRow();
				vcs.FillDataRow(newRow);
				Table.Rows.Add(newRow);
				GridView.ResetView();
			}
		}

		protected override void ExecuteAddDialog()
		{
			if (_fields == null) return;
			ValueControllerSet vcs = new ValueControllerSet(_fields);
			foreach (DataField field in _fields)
				if (!field.Editable) vcs.Remove(field.FieldName);
			if (_fields.AppManager.VisualComponentsManager.ExecuteValuesDialog(
				vcs,
				"Добавление", 
				WeldaRel.Properties.Resources.strInputValues,
				InputDialogType.Default
				))
			{
				DataRow newRow = Table.NewRow();
				vcs.FillDataRow(newRow);
				Table.Rows.Add(newRow);
				GridView.ResetView();
			}
		}

		/// <summary>
		/// Unlike the add dialogs, this keeps non-editable fields in the value set, and it writes
		/// the values back into the current row in place.
		/// </summary>
		protected override void ExecuteEditDialog()
		{
			if (_fields == null) return;
			DataRow current = GetCurrentRow();
			if (current == null) return;
			ValueControllerSet vcs = new ValueControllerSet(_fields);
			vcs.SetRowValues(current);
			if (_fields.AppManager.VisualComponentsManager.ExecuteValuesDialog(
				vcs,
				"Изменение", 
				WeldaRel.Properties.Resources.strInputValues,
				InputDialogType.Default
				))
			{
				vcs.FillDataRow(current);
				Grid.Invalidate();
			}
		}

		protected override void ExecuteDeleteDialog()
		{
			DataRow current = GetCurrentRow();
			if (current == null) return;
			// DataRow.Delete marks an existing row Deleted until the next post; a row added since
			// the last load is removed outright.
			current.Delete();
			GridView.ResetView();
		}

		protected override void ExecutePost()
		{
			// With no pending changes it just reloads. If PostTable fails there is no reload, so
			// the pending edits stay visible.
			if (Table.GetChanges() != null)
			{
				if (Connector.PostTable(_nativeInfoTable.FullName, Table, true))
					ExecuteRefresh();
			}
			else ExecuteRefresh();
		}

		protected override void ExecuteRefresh()
		{
			// The grid row count is zeroed first so the grid does not read rows while the table is
			// cleared. AcceptChanges then drops pending row states before refilling, and the new
			// count is taken from the view, so it reflects any filter.
			Grid.RowCount = 0;
			Table.Rows.Clear();
			Table.AcceptChanges();
			Connector.FillTable(Table, SQL);
			Grid.RowCount = GridView.GetDataView().Count;
		}

		protected override void ExecuteExchangeCopy()
		{
			Connector.AppManager.SetExchangeContext(GetSelectedRows());
		}

		protected override void ExecuteExchangePaste()
		{
			// One copied row opens a prefilled add dialog; several copied rows go through the
			// mapping import.
			if (Connector.AppManager.ExchangeContextCount == 0) return;
			if (Connector.AppManager.ExchangeContextCount == 1)
				ExecuteAddDialogWithValues(Connector.AppManager.GetExchangeContext());
			if (Connector.AppManager.ExchangeContextCount > 1)
			{
				LoadTable(Connector.AppManager.GetExchangeContextTable());
				GridView.ResetView();
			}
		}

		protected override void ExecuteImportClipboardDialog()
		{
			if (!Clipboard.ContainsText()) return;
			// Text is split into lines on CRLF with blank lines dropped, and into columns on tabs.
			// For example, "a\tb\r\nc\td" gives 2 rows of 2 columns.
			DataTable dt = DataUtils.TableFromTextLines(Clipboard.GetText().Split(new string[] {"\r\n"},StringSplitOptions.RemoveEmptyEntries), "\t", false);
			dt.TableName = "Clipboard";
			LoadTable(dt);
			GridView.ResetView();
		}

		protected override void ExecuteImportFileDialog()
		{
			DataSet ds;
			if (Connector.AppManager.LoadDatasetFromFile(out ds))
			{
				LoadDataSet(ds);
				GridView.ResetView();
			}
		}

		/// <summary>
		/// Sets one value in the current cell's column across all selected rows. If the current
		/// cell's row is among them, its value is prefilled. For example, with rows 2, 5 and 7
		/// selected and the cursor on row 5, row 5's value is shown and all three rows receive the
		/// result.
		/// </summary>
		protected override void ExecutePackEditDialog()
		{
			string column = Grid.Columns[Grid.CurrentCell.ColumnIndex].DataPropertyName;
			int index = Grid.CurrentCell.RowIndex;
            
			DataField df = GingerAppManager.CreateDataField(Table.Columns[column]);
			DataRow[] rows = new DataRow[Grid.SelectedRows.Count];
			DataView dv = GetDataView();
			object value = null;
			for (int i = 0; i < Grid.SelectedRows.Count; i++)
			{
				int ind = Grid.SelectedRows[i].Index;
				rows[i] = dv[ind].Row;
				if (ind == index) value = rows[i][df.FieldName];
			}
			using (PackEditForm form = new PackEditForm())
			{
				form.Initialize(df, rows.Length);
				if (value != null) form.SetValue(value);
				form.StartPosition = FormStartPosition.CenterScreen;
				if (form.ShowDialog() == DialogResult.OK)
				{
					foreach (DataRow r in rows) r[column] = form.GetValue();
					GridView.ResetView();
					if (index < Grid.RowCount) Grid.GoTo(index);
				}
			}
		}

		/// <summary>
		/// Reads the manager through Connector, so SetSQL or SetTable must run before any base
		/// action calls this.
		/// </summary>
		protected override GingerAppManager GetAppManager()
		{
			return Connector.AppManager;
		}

	}
}

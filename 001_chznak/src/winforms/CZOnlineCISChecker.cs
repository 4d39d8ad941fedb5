/*
 * Lists the document's CIS codes in a virtual-mode grid and checks them against a CZService.
 * SetAppManager must run first: it takes the component configuration, applies it to the
 * Configurable properties, shows the write button only when an update command is set, and builds
 * the grid columns from CZCisCheckItem. SetDocument then loads one CZCisCheckItem per row of the
 * select command into _lst and finds the service for the document. The grid reads every cell
 * straight from _lst. Check actions store service results on the items and repaint, and the write
 * action stores GTD values through the update command and reloads them from the database.
 */
using GingerCore;
using GingerCore.Config;
using WeldaRel;
using WeldaRel.Grids;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace chznak.winforms
{
    public partial class CZOnlineCISChecker : UserControl, IGingerDocumentVisualComponent
    {
        #region Initialization

        public CZOnlineCISChecker()
        {
            InitializeComponent();
        }

        IGingerDocument _document;

        public IGingerDocument Document
        {
            get { return _document; }
            // Setting the document goes through SetDocument, so every assignment reloads the list.
            set { SetDocument(value); }
        }

        /// <summary>
        /// _config is set only by a successful SetAppManager, and these members read from it.
        /// </summary>
        public int ConfigID { get { return _config.ID; } }

        public GingerAppManager AppManager { get; private set; }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        /// <summary>
        /// Drops only the app manager. _lst, the document and the service stay referenced.
        /// </summary>
        public void Release()
        {
            if (AppManager != null)
            {
                AppManager = null;
            }
        }

        /// <summary>
        /// The command IDs are filled from configuration in SetAppManager. The select command's
        /// result must contain columns named CIS and ProductName, which SetDocument and
        /// ResetGTDFRomDB read by name.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.SelectRows)]
        public int SelectCISCommandID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ScalarSelect)]
        public int GetServiceIDByDocumentID { get; set; }

        /// <summary>
        /// A value of 0 or less hides the write button.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Exec)]
        [PropertyDescription("RecID - CIS, RecVal - GTD из ЧЗ")]
        public int UpdateGTDFromCZCommandID { get; set; }

        /// <summary>
        /// If this is empty, or names a column that is not in the select result, no database GTD is
        /// read.
        /// </summary>
        [Configurable]
        [PropertyDescription("Имя поля с GTD в записях БД")]
        public String GTDFieldName { get; set; }

        private ConfigGingerComponent _config;

        /// <summary>
        /// Returns false when value is null, or when config is not a ConfigGingerComponent; in the
        /// second case the error is reported to the app manager. The configured properties are
        /// applied before the button visibility and the columns, because both depend on them.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            this.AppManager = value;
            if (AppManager == null)
                return false;
            if (config is ConfigGingerComponent)
                _config = (ConfigGingerComponent)config;
            else
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            _config.GetExtendedConfigProperties().Apply(this);

            tsbWriteGTD.Visible = UpdateGTDFromCZCommandID > 0;
            InitGridColumns();
            return true;
        }

        /// <summary>
        /// Only CZCisCheckItem properties marked with PropertyVisibleAttribute become columns.
        /// CellValueNeeded looks up each column's DataPropertyName as a CZCisCheckItem property
        /// name, so the columns built here must carry those names.
        /// </summary>
        private void InitGridColumns()
        {
            gingerDataGridView1.Columns.Clear();
            DataFieldSet dfs = new DataFieldSet(AppManager);
            
            foreach (PropertyInfo property in ReflectionUtils.ExtractPropertiesByAttribute(typeof(CZCisCheckItem), typeof(PropertyVisibleAttribute)))
            {
                DataField df = GingerAppManager.CreateDataField(property);
                dfs.Add(df);
            }
            GridUtils.ResetColumnsByDataFields(gingerDataGridView1, dfs, false);
            GridUtils.StyleGingerGridDefault(gingerDataGridView1);
        }

        /// <summary>
        /// Writes only when the item has a GTD and its database value is blank. For example, GTD
        /// set and GTDDB empty gives one update call with the CIS and the GTD; if GTDDB is already
        /// filled, nothing is written.
        /// </summary>
        private void UpdateGTDFromCZ(CZCisCheckItem item)
        {
            if (String.IsNullOrWhiteSpace(item.GTD))
                return;
            if (!String.IsNullOrWhiteSpace(item.GTDDB))
                return;
            _document.AppManager.ExecuteInplaceEdit(UpdateGTDFromCZCommandID, item.CIS, item.GTD);
        }

        /// <summary>
        /// Re-runs the select and copies the GTD column back onto the matching items by CIS, so the
        /// grid shows what the database now holds. Without a usable GTDFieldName, no item is
        /// changed.
        /// </summary>
        private void ResetGTDFRomDB()
        {
            DataTable table = AppManager.ExecuteSelectCommand(SelectCISCommandID, _document.ValuesController.GetContext());
            if (table == null)
                return;
            int index = -1;
            if (!String.IsNullOrWhiteSpace(GTDFieldName))
                index = table.Columns.IndexOf(GTDFieldName);

            if (index >= 0)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    FindItem(table.Rows[i]["CIS"].ToString()).GTDDB = table.Rows[i][index].ToString();
                }
            }
            DataUtils.EmptyDataTable(table);
            table.Dispose();
        }

        #endregion

        /// <summary>
        /// Holds one item per row of the select result, in row order; grid row i shows _lst[i].
        /// </summary>
        private List<CZCisCheckItem> _lst = new List<CZCisCheckItem>();

        /// <summary>
        /// Clears the list and the grid first, so a null document or a null select result leaves an
        /// empty grid. The toolbar check button stays disabled unless a CZService is found for the
        /// document's service ID, with 0 passed to ValueAsInteger as the default.
        /// </summary>
        public void SetDocument(IGingerDocument value)
        {
            _lst.Clear();
            gingerDataGridView1.RowCount = 0;
            if (value == null)
                return;
            this._document = value;

            DataTable t = AppManager.ExecuteSelectCommand(SelectCISCommandID, _document.ValuesController.GetContext());
            if (t == null)
                return;
            int indexGTD = -1;
            if (!String.IsNullOrWhiteSpace(GTDFieldName))
                indexGTD = t.Columns.IndexOf(GTDFieldName);

            for (int i = 0; i < t.Rows.Count; i++)
            {
                CZCisCheckItem item = new CZCisCheckItem();
                item.CIS = t.Rows[i]["CIS"].ToString();
                item.ProductNameDB = t.Rows[i]["ProductName"].ToString();
                if (indexGTD >= 0)
                    item.GTDDB = t.Rows[i][indexGTD].ToString();
                _lst.Add(item);
            }
            DataUtils.EmptyDataTable(t);
            t.Dispose();
            // RowCount is set only after the list is complete, because in virtual mode the grid
            // then asks for each cell through CellValueNeeded.
            gingerDataGridView1.RowCount = _lst.Count;
            toolStripButton1.Enabled = false;
            int serviceid = ValueUtils.ValueAsInteger(AppManager.ExecuteScalar(GetServiceIDByDocumentID, _document.ValuesController.GetContext()), 0);
            _service = AppManager.GetService(serviceid) as CZService;
            if (_service == null)
                return;
            toolStripButton1.Enabled = true;
        }

        /// <summary>
        /// Searches linearly for an exact, case-sensitive CIS match and returns the first match, or
        /// null if there is none.
        /// </summary>
        private CZCisCheckItem FindItem(String cis)
        {
            foreach (CZCisCheckItem item in _lst)
            {
                if (item.CIS.Equals(cis))
                    return item;
            }

            return null;
        }

        CZService _service;

        /// <summary>
        /// Sends every item in one call, then only repaints the grid, so results show up through
        /// the items the service received.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            _service.CheckCisInfoProduct(_lst.ToArray());
            gingerDataGridView1.Invalidate();
        }

        /// <summary>
        /// Resolves the column's property by name through reflection on every cell request. Columns
        /// with no matching property stay blank, and row indexes outside _lst are ignored.
        /// </summary>
        private void gingerDataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < _lst.Count)
            {
                PropertyInfo property = typeof(CZCisCheckItem).GetProperty(gingerDataGridView1.Columns[e.ColumnIndex].DataPropertyName);
                if (property != null)
                    e.Value = property.GetValue(_lst[e.RowIndex]);


            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (_service == null)
                return;
            _service.CheckCisInfo(_lst.ToArray());
            gingerDataGridView1.Invalidate();
        }

        /// <summary>
        /// Checks only the row of the current cell and stores the first returned result. A null or
        /// empty answer leaves the previous InfoProduct in place.
        /// </summary>
        private void сверитьСЧЗToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_service == null || gingerDataGridView1.CurrentCell == null)
                return;
            int index = gingerDataGridView1.CurrentCell.RowIndex;
            String cis = _lst[index].CIS;

            CZCisInfoProduct[] t = _service.GetCisInfoProducts(new String[] { cis });
            if (t != null && t.Length > 0)
                _lst[index].InfoProduct = t[0];


            gingerDataGridView1.InvalidateRow(index);
        }

        /// <summary>
        /// Works like the row check above, but stores the first CZCisInfo in Info.
        /// </summary>
        private void проверитьТДToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_service == null || gingerDataGridView1.CurrentCell == null)
                return;
            int index = gingerDataGridView1.CurrentCell.RowIndex;
            String cis = _lst[index].CIS;
            CZCisInfo[] t = _service.GetCisInfos(new String[] { cis });
            if (t != null && t.Length > 0)
                _lst[index].Info = t[0];
            gingerDataGridView1.InvalidateRow(index);
        }

        /// <summary>
        /// Asks the service to show the current row's CIS.
        /// </summary>
        private void подробнееToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_service == null || gingerDataGridView1.CurrentCell == null)
                return;
            int index = gingerDataGridView1.CurrentCell.RowIndex;
            String cis = _lst[index].CIS;
            _service.ViewCISInfo(cis);
        }

        /// <summary>
        /// Ignores header clicks (row index -1) and does nothing when no service was found.
        /// </summary>
        private void gingerDataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _lst.Count || _service == null)
                return;
            ViewCheckItem(_lst[e.RowIndex]);
        }

        /// <summary>
        /// Shows the stored results when there are any, InfoProduct first and then Info, titled
        /// with the database product name. With neither stored, it asks the service to show the CIS
        /// directly.
        /// </summary>
        private void ViewCheckItem(CZCisCheckItem item)
        {
            List<CZObject> list = new List<CZObject>();
            if (item.InfoProduct != null)
            {
                list.Add(item.InfoProduct);
            }
            if (item.Info != null)
                list.Add(item.Info);

            if (list.Count == 0)
            {
                _service.ViewCISInfo(item.CIS);
            } else
            {
                _service.ViewCZObjects(list.ToArray(), item.ProductNameDB);
            }

        }

        /// <summary>
        /// Shows only an Info result already stored; it does not query the service.
        /// </summary>
        private void информацияОТДToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_service == null || gingerDataGridView1.CurrentCell == null)
                return;
            int index = gingerDataGridView1.CurrentCell.RowIndex;
            if (_lst[index].Info != null)
                _service.ViewCZObject(_lst[index].Info);
        }

        /// <summary>
        /// Collects every CIS in list order and passes them to GetCisTestQuery in one call.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            if (_service == null)
                return;
            List<String> lst = new List<string>(_lst.Count);
            foreach (CZCisCheckItem item in _lst)
                lst.Add(item.CIS);
            _service.GetCisTestQuery(lst.ToArray());
        }

        /// <summary>
        /// Asks for confirmation, then runs UpdateGTDFromCZ for each item and reloads the database
        /// GTD values, so the GTDDB column shows what was written.
        /// </summary>
        private void tsbWriteGTD_Click(object sender, EventArgs e)
        {
            String msg = "Будут записаны номера ТД из ЧЗ в документ, если там он пустой.";
            if (_document.AppManager.Confirm(msg))
            {
                foreach (CZCisCheckItem item in _lst)
                    UpdateGTDFromCZ(item);
                ResetGTDFRomDB();
                gingerDataGridView1.Invalidate();
            }
        }
    }
}

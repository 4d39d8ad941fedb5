/*
 * Lets the user pick a data connector and one of its tables, map columns from a dataset loaded
 * from a file onto that table's columns, and bulk-post the mapped rows into the table. The
 * connector is chosen first, because the table list and the table's columns both come from it.
 * Choosing a table builds _targetDataFieldSet from its columns. The two buttons then use that
 * field set: one to start the mapping editor, the other to build the target DataTable that is
 * posted. Every handler does nothing once Release has cleared AppManager.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    public class TableDirectImportControl : UserControl, IVisualGingerElement
    {
        /// <summary>
        /// Written only through SetConnector, so the first selector's text always shows this
        /// connector's display name, or is empty when it is null.
        /// </summary>
        IDataConnector _selectedConnector;

        private void SetConnector(IDataConnector connector)
        {
            _selectedConnector = connector;

            if (_selectedConnector == null)
            {
                textBoxAction1.Text = "";
                return;
            }
            textBoxAction1.Text = _selectedConnector.GetDisplayName();
        }

        private IDataConnector GetConnector()
        {
            return _selectedConnector;
        }

        NativeInfoTable _selectedTable;

        DataFieldSet _targetDataFieldSet;

        /// <summary>
        /// Clearing the table also clears the target field set. Otherwise _selectedConnector must
        /// already be set, because the columns are read from it, and each column becomes one data
        /// field in the column order returned.
        /// </summary>
        private void SetTable(NativeInfoTable tbl)
        {
            _selectedTable = tbl;

            if (_selectedTable == null)
            {
                textBoxAction2.Text = string.Empty;
                _targetDataFieldSet = null;
                return;
            }

            textBoxAction2.Text = _selectedTable.TableName;
            _targetDataFieldSet = new DataFieldSet(AppManager);

            NativeInfoColumn[] cols = _selectedConnector.GetNativeInfoColumns(_selectedTable);

            _targetDataFieldSet = new DataFieldSet(AppManager);

            for (int i = 0; i < cols.Length; i++)
            {
                _targetDataFieldSet.Add(cols[i].ToDataField());
            }
        }

        private NativeInfoTable GetTable()
        {
            return _selectedTable;
        }

        public TableDirectImportControl()
        {
            InitializeComponent();
        }

        public TableDirectImportControl(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        [Browsable(false)]
        public GingerAppManager AppManager { get; set; }

        [Browsable(false)]
        public IDataConnector SelectedConnector { get { return GetConnector(); } set { this.SetConnector(value); } }

        [Browsable(false)]
        public NativeInfoTable SelectedTable { get { return GetTable(); } set { SetTable(value); } } 

        
        #region IVisualGingerElement Members

        public bool Closeable { get { return true; } }

        public string Caption { get { return "Импорт данных"; } }

        #endregion

        /// <summary>
        /// Clearing AppManager turns every event handler into a no-op, since each one returns early
        /// when it is null.
        /// </summary>
        public void Release()
        {
            AppManager = null;
        }

        private void textBoxAction1_ButtonSelectClick(object sender, EventArgs e)
        {
            if (AppManager == null)
                return;

            ConfigDataConnector[] arr = AppManager.ConfigManager.DataConnectors.GetItems();

            object res;

            if (AppManager.VisualComponentsManager.SelectItem(
                arr,
                "Выберите коннектор",
                string.Empty,
                out res,
                "DisplayName",
                true,
                null,
                this.SelectedConnector))
            {
                // The selection list holds only ConfigDataConnector items, so a direct cast is
                // used. The live connector is then looked up through AppManager by the config's
                // ID.
                ConfigDataConnector cfg = (ConfigDataConnector)res;

                this.SelectedConnector = AppManager.GetDataConnector(cfg.ID);
            }
        }

        private void textBoxAction2_ButtonSelectClick(object sender, EventArgs e)
        {
            if (AppManager == null)
                return;

            // No connector means there is no table list to show, so the click is ignored without a
            // message.
            if (SelectedConnector == null)
                return;

            NativeInfoTable[] arr = SelectedConnector.GetNativeInfoTables();
            

            object res;

            if (AppManager.VisualComponentsManager.SelectItem(
                arr,
                "Выберите таблицу",
                string.Empty,
                out res,
                "TableName",
                true,
                null,
                this.SelectedTable))
            {
                // The `as` cast yields null for anything that is not a NativeInfoTable, and that
                // clears the table and its field set.
                SelectedTable = res as NativeInfoTable;
            }
        }

        /// <summary>
        /// Warns the user about a missing connector or table. The mapping editor is set up with the
        /// loaded dataset and the table's field set only when LoadDatasetFromFile reports success.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (AppManager == null)
                return;

            if (this.SelectedConnector == null)
            {
                AppManager.SendMessage("Не выбран коннектор", "Ошибка", MessageLevel.Warn);
                return;
            }

            if (SelectedTable == null)
            {
                AppManager.SendMessage("Не выбрана таблица", "Ошибка", MessageLevel.Warn);
                return;
            }

            System.Data.DataSet ds;

            if (this.AppManager.LoadDatasetFromFile(out ds))
            {
                this.mappingEditor1.InitMapping(ds, _targetDataFieldSet);
            }
        }

        /// <summary>
        /// Unlike button1, this handler skips silently on a missing manager, connector or table. It
        /// builds the target DataTable from the editor's mapping source, passes the checkBox2 state
        /// to ExecuteBulkPost, and closes this control only when the post succeeds.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (AppManager == null || SelectedConnector == null || SelectedTable == null)
                return;

            DataTable table = SourceMappersCollection.CreateTargetTable(this.mappingEditor1.Source, _targetDataFieldSet);

            if (SelectedConnector.ExecuteBulkPost(table, SelectedTable.TableName, checkBox2.Checked))
            {
                this.AppManager.SendMessage("Данные успешно загружены", SelectedConnector.GetDisplayName(), MessageLevel.Information);
                this.AppManager.VisualComponentsManager.Close(this);
            }
            else
            {
                this.AppManager.SendMessage("Ошибка загрузки данных", SelectedConnector.GetDisplayName(), MessageLevel.Error);
            }
        }

        private IContainer components;
        private Panel pnlHead;
        private MappingEditor mappingEditor1;
        private TextBoxAction textBoxAction1;
        private TextBoxAction textBoxAction2;
        private Label label2;
        private Label label1;
        private Button button1;
        private Button button2;
        private CheckBox checkBox2;

        /// <summary>
        /// Disposes the designer components container when it exists, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a top header panel holds both selectors, the two buttons and the
        /// checkbox, and the mapping editor fills the rest. The editor is added before the panel,
        /// so the docked panel takes its top strip first and the editor fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHead = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.textBoxAction2 = new TextBoxAction();
            this.textBoxAction1 = new TextBoxAction();
            this.mappingEditor1 = new MappingEditor();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.pnlHead.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHead
            // 
            this.pnlHead.Controls.Add(this.button2);
            this.pnlHead.Controls.Add(this.checkBox2);
            this.pnlHead.Controls.Add(this.label2);
            this.pnlHead.Controls.Add(this.label1);
            this.pnlHead.Controls.Add(this.button1);
            this.pnlHead.Controls.Add(this.textBoxAction2);
            this.pnlHead.Controls.Add(this.textBoxAction1);
            this.pnlHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHead.Location = new System.Drawing.Point(0, 0);
            this.pnlHead.Name = "pnlHead";
            this.pnlHead.Size = new System.Drawing.Size(874, 57);
            this.pnlHead.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(197, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Таблица";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Коннектор";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(440, 31);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(101, 20);
            this.button1.TabIndex = 2;
            this.button1.Text = "Выбрать данные";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBoxAction2
            // 
            this.textBoxAction2.AllowContentCopy = false;
            this.textBoxAction2.AllowCreate = false;
            this.textBoxAction2.AllowDismiss = false;
            this.textBoxAction2.AllowSelect = true;
            this.textBoxAction2.DrawAsTextBox = false;
            this.textBoxAction2.EnableHotKeys = false;
            this.textBoxAction2.Location = new System.Drawing.Point(200, 31);
            this.textBoxAction2.Name = "textBoxAction2";
            this.textBoxAction2.Size = new System.Drawing.Size(223, 20);
            this.textBoxAction2.TabIndex = 1;
            this.textBoxAction2.Text = "textBoxAction2";
            this.textBoxAction2.ButtonSelectClick += new System.EventHandler(this.textBoxAction2_ButtonSelectClick);
            // 
            // textBoxAction1
            // 
            this.textBoxAction1.AllowContentCopy = false;
            this.textBoxAction1.AllowCreate = false;
            this.textBoxAction1.AllowDismiss = false;
            this.textBoxAction1.AllowSelect = true;
            this.textBoxAction1.DrawAsTextBox = false;
            this.textBoxAction1.EnableHotKeys = false;
            this.textBoxAction1.Location = new System.Drawing.Point(13, 31);
            this.textBoxAction1.Name = "textBoxAction1";
            this.textBoxAction1.Size = new System.Drawing.Size(172, 20);
            this.textBoxAction1.TabIndex = 0;
            this.textBoxAction1.Text = "textBoxAction1";
            this.textBoxAction1.ButtonSelectClick += new System.EventHandler(this.textBoxAction1_ButtonSelectClick);
            // 
            // mappingEditor1
            // 
            this.mappingEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mappingEditor1.Location = new System.Drawing.Point(0, 57);
            this.mappingEditor1.Name = "mappingEditor1";
            this.mappingEditor1.Size = new System.Drawing.Size(874, 429);
            this.mappingEditor1.TabIndex = 1;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(547, 34);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(160, 17);
            this.checkBox2.TabIndex = 6;
            this.checkBox2.Text = "Вставлять идентификатор";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(713, 28);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(134, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "Загрузить";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // TableDirectImportControl
            // 
            this.Controls.Add(this.mappingEditor1);
            this.Controls.Add(this.pnlHead);
            this.Name = "TableDirectImportControl";
            this.Size = new System.Drawing.Size(874, 486);
            this.pnlHead.ResumeLayout(false);
            this.pnlHead.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

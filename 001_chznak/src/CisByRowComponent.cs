/*
 * A WinForms control that lists the CIS codes attached to one parent row and lets the user add
 * codes by scanning or typing them. SetAppManager must run first: it applies the configuration,
 * creates the data presentation, binds the columns to the configured field names and puts the grid
 * in virtual mode over that presentation. Until then `_config`, `_presentation` and `AppManager`
 * are null. The add button passes the extracted code to AddCIS, which either marks an existing
 * code through the configured commands or appends a new row. Subclasses supply the parent row id
 * and the label captions through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using GingerCore.Config;
using GingerCore;
using WeldaRel;
using WeldaRel.Grids;

namespace chznak {
    [ConfigDescription("Проверка добавдение и удаление CIS в строке накладной")]
    public class CisByRowComponent : UserControl, IVisualGingerComponent {
        /// <summary>
        /// Takes two format arguments: the scanned count first, the expected count second.
        /// </summary>
        protected static string FORMAT_QUANT = "Отсканировано {0} из {1}";

        private ConfigGingerComponent _config;
        /// <summary>
        /// Row source the grid reads from in virtual mode; null before SetAppManager succeeds and
        /// again after Release.
        /// </summary>
        protected IDataPresentation _presentation;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Button btnAdd;
        private TextBox textBox1;
        private GingerDataObjectsGridView gingerDataGridView1;
        private DataGridViewCheckBoxColumn colChecked;
        private DataGridViewButtonColumn colInfo;
        private DataGridViewTextBoxColumn colCIS;
        private DataGridViewButtonColumn colDelete;
        private Panel panel4;
        protected Label lblQuant;
        protected Label lblProduct;

        /// <summary>
        /// The base version only blanks both labels. Requery calls it after switching the select
        /// context, so an override sees the new parent row.
        /// </summary>
        protected virtual void SetProductLabelCaption() {
            this.lblProduct.Text = string.Empty;
            this.lblQuant.Text = string.Empty;
        }

        /// <summary>
        /// A non-positive id blanks the labels and leaves the presentation context alone, so the
        /// grid keeps showing its previous rows. For example, Requery(0) clears the captions but
        /// not the list.
        /// </summary>
        protected virtual void Requery(int parentRowID) {
            if (parentRowID <= 0) {
                this.lblProduct.Text = string.Empty;
                this.lblQuant.Text = string.Empty;
                return;
            }
            this._presentation.SetSelectContext(new GingerContext(this.RowContextName, parentRowID));
            this.SetProductLabelCaption();
        }

        /// <summary>
        /// Called last in SetAppManager, and its result becomes that method's result. Returning
        /// false therefore reports failure after the grid is already bound.
        /// </summary>
        protected virtual bool SetAppManagerExt() {
            return true;
        }

        /// <summary>
        /// The base returns -1, so AddCIS puts -1 into the context under RowContextName unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual int GetParentRowID() {
            return -1;
        }

        /// <summary>
        /// Walks the rows in order, comparing the string form of each CISFieldName value exactly
        /// with `cis`, and stops at the first match. It keeps the current column. When no cell is
        /// current, a match is found but the selection does not move.
        /// </summary>
        private void LocateCis(string cis) {
            if (string.IsNullOrEmpty(cis)) return;

            int colno = -1;
            if (gingerDataGridView1.CurrentCell != null) colno = gingerDataGridView1.CurrentCell.ColumnIndex;
            for (int i=0; i< _presentation.Count; ++i) {
                if (cis.Equals((_presentation.GetValue(CISFieldName, i)).ToString())) {
                    if (colno >= 0) gingerDataGridView1.CurrentCell = gingerDataGridView1[colno, i];
                    break;
                }
            }
        }

        private void AddCIS(string cis) {
            if (string.IsNullOrWhiteSpace(cis)) return;
            // The same context feeds the existence check, the set-checked command and the append,
            // so each one sees the parent row id and the code.
            GingerContext _cx = new GingerContext();
            _cx.Add(RowContextName, GetParentRowID());
            _cx.Add(CISFieldName, cis);
            // The existence check runs only when a command is configured; with id 0 every code
            // goes straight to the append branch. A nonzero scalar counts as "already present".
            if (0 != CheckCisExistanceCommandID &&
                ValueUtils.ValueAsInteger(this.AppManager.ExecuteScalar(CheckCisExistanceCommandID, _cx), -1) != 0) {
                // With no set-checked command, a repeated code only produces a message. In both
                // cases the grid then jumps to the existing row.
                if (SetCheckedCommandID != 0) {
                    AppManager.ExecuteCommand(SetCheckedCommandID, _cx);
                    _presentation.ExecuteRefresh();
                }
                else {
                    AppManager.SendMessage("Такой код уже введен!", GetDisplayName());
                }
                LocateCis(cis);
                return;
            }
            // ExecuteAppend returns the new row's index. The grid navigates only when that index
            // is within 0..Count-1, so a result of -1 leaves the selection where it was.
            if (_presentation.AllowAdd) {
                int n = _presentation.ExecuteAppend(_cx);
                if (n >= 0 && n < _presentation.Count) ((GingerDataGridView)gingerDataGridView1).GoTo(n);
            } else {
                AppManager.SendConfigurationError("Добавление не разрешено", GetDisplayName());
            }
        }

        public CisByRowComponent() {
            InitializeComponent();
            // Turning off auto-generation keeps the grid to the four designer columns, which
            // SetAppManager binds by DataPropertyName.
            this.gingerDataGridView1.AutoGenerateColumns = false;
        }

        public bool Closeable { get { return true; } }

        /// <summary>
        /// Reads `_config`, so it is valid only after SetAppManager has assigned a
        /// ConfigGingerComponent.
        /// </summary>
        public string Caption { get { return this._config.DisplayName; } }

        public int ConfigID { get { return this._config.ID; } }

        [Configurable]
        [PropertyDisplayName("Параметр - код строки")]
        [PropertyDescription("Название поля с кодом строки в контексте")]
        public string RowContextName { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле - название товара")]
        [PropertyDescription("Поле с названием товара в полученном заголовке")]
        public string ProductNameFieldName { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле - количество товара")]
        [PropertyDescription("Поле с количеством товара в полученном заголовке")]
        public string QuantFieldName { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле - CIS в таблице")]
        public string CISFieldName { get; set; }

        [Configurable(typeof(ConfigService))]
        [SelectType(typeof(CZService))]
        [PropertyDisplayName("Честный знак")]
        [PropertyDescription("Сервис честного знака")]
        public int CZServiceID { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле - отсканировано")]
        [PropertyDescription("Поле с отметкой проверки сканированием")]
        [ConfigOptional]
        [ConfigDisposable("")]
        public string CheckedFieldName { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Function)]
        [PropertyDisplayName("Команда - проверка существования кода")]
        [ConfigOptional]
        [ConfigDisposable(0)]
        public int CheckCisExistanceCommandID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteDataReader)]
        [PropertyDisplayName("Команда - установить проверено")]
        [ConfigOptional]
        [ConfigDisposable(0)]
        public int SetCheckedCommandID { get; set; }

        [Configurable(typeof(ConfigDataPresentation))]
        [PropertyDisplayName("Представление данных")]
        public int DataPresentationID { get; set; }

        public DataGridView Grid { get { return this.gingerDataGridView1; } }

        public TextBox TextBoxInput { get { return this.textBox1; } }

        public GingerAppManager AppManager { get; private set; }

        public bool AllowCloseNow() {
            return true;
        }

        public string GetDescription() {
            return this._config.Description;
        }

        public string GetDisplayName() {
            return this._config.DisplayName;
        }

        public string GetParametersTitle() {
            return string.Empty;
        }

        public virtual void RefreshView() {
            this._presentation.ExecuteRefresh();
        }

        /// <summary>
        /// Releases the presentation and drops both references. After this, RefreshView and the
        /// grid handlers need SetAppManager to be called again.
        /// </summary>
        public virtual void Release() {
            if (this._presentation != null) {
                this._presentation.Release();
                this._presentation = null;
            }
            if (this.AppManager != null) this.AppManager = null;
        }

        /// <summary>
        /// Works in order. Configured properties are applied before RowContextName,
        /// DataPresentationID and CISFieldName are checked. Each failed check sends a configuration
        /// error and returns false, leaving whatever was assigned before it in place.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config) {
            this.AppManager = value;
            if (this.AppManager == null) return false;
            this._config = config as ConfigGingerComponent;
            if (this._config == null) {
                this.AppManager.SendConfigurationError(this, config);
                return false;
            }

            this._config.GetExtendedConfigProperties().Apply(this);

            if (string.IsNullOrWhiteSpace(RowContextName)) {
                this.AppManager.SendConfigurationError("Не задано поле RowContextName");
                return false;
            }

            this._presentation = this.AppManager.CreateDataPresentation(this.DataPresentationID);
            if (this._presentation == null) {
                this.AppManager.SendConfigurationError("Не удалось создать представление данных", GetDisplayName());
                return false;
            }

            if (string.IsNullOrWhiteSpace(CISFieldName)) {
                this.AppManager.SendConfigurationError("Не задано поле CIS");
                return false;
            }

            // The checked column is hidden when no field is configured for it. The delete column
            // appears only if the presentation allows removal.
            colCIS.DataPropertyName = CISFieldName;
            if (string.IsNullOrWhiteSpace(CheckedFieldName)) {
                colChecked.Visible = false;
            } else {
                colChecked.DataPropertyName = CheckedFieldName;
            }
            colDelete.Visible = _presentation.AllowRemove;


            // In virtual mode the grid pulls cell values from the presentation instead of holding
            // its own copy.
            this.gingerDataGridView1.VirtualMode = true;
            this.gingerDataGridView1.KeepExistingColumns = true;
            this.gingerDataGridView1.DataList = this._presentation;

            // Styling is optional; when no styler is available, the grid keeps its designer look.
            VisualStyler _vs = VisualStyler.TryGetVisualStyler(this.AppManager);
            if (_vs != null) _vs.Apply(this.gingerDataGridView1);

            return this.SetAppManagerExt();
        }

        /// <summary>
        /// The "?" button opens the code's info through the configured service. It silently does
        /// nothing if CZServiceID does not resolve to a CZService. The "X" button removes the row
        /// by its index with no confirmation.
        /// </summary>
        private void gingerDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            if (gingerDataGridView1.Columns[e.ColumnIndex].Equals(colInfo)) {
                if (!(this.AppManager.GetService(this.CZServiceID) is CZService _service)) return;
                _service.ViewCISInfo((_presentation.GetValue(CISFieldName, e.RowIndex)).ToString());
            } else if (gingerDataGridView1.Columns[e.ColumnIndex].Equals(colDelete)) {
                _presentation.ExecuteRemove(e.RowIndex);
            }
        }

        /// <summary>
        /// The raw text box contents pass through ExtractCIS before AddCIS. The text box is not
        /// cleared here.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            string _cis = CZService.ExtractCIS(textBox1.Text);
            AddCIS(_cis);
        }

        /// <summary>
        /// Only the displayed text of the CIS column changes; the presentation value stays as
        /// stored. Null and DBNull cells keep their default display.
        /// </summary>
        private void gingerDataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            if (gingerDataGridView1.Columns[e.ColumnIndex].Equals(this.colCIS)) {
                if (ValueUtils.IsNullOrDBNull(e.Value)) return;
                e.Value = CZService.FormattedCIS(e.Value.ToString());
                e.FormattingApplied = true;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked controls are laid out in reverse order of addition. panel3 is added first, so it
        /// fills the space left between the labels panel at the top and the input panel at the
        /// bottom.
        /// </summary>
        private void InitializeComponent() {
            this.panel1 = new Panel();
            this.lblQuant = new Label();
            this.lblProduct = new Label();
            this.panel2 = new Panel();
            this.btnAdd = new Button();
            this.textBox1 = new TextBox();
            this.panel3 = new Panel();
            this.gingerDataGridView1 = new GingerDataObjectsGridView();
            this.colChecked = new DataGridViewCheckBoxColumn();
            this.colInfo = new DataGridViewButtonColumn();
            this.colCIS = new DataGridViewTextBoxColumn();
            this.colDelete = new DataGridViewButtonColumn();
            this.panel4 = new Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.lblQuant);
            this.panel1.Controls.Add(this.lblProduct);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(428, 49);
            this.panel1.TabIndex = 0;
            // 
            // lblQuant
            // 
            this.lblQuant.AutoEllipsis = true;
            this.lblQuant.Dock = DockStyle.Fill;
            this.lblQuant.Location = new System.Drawing.Point(0, 23);
            this.lblQuant.Name = "lblQuant";
            this.lblQuant.Size = new System.Drawing.Size(428, 26);
            this.lblQuant.TabIndex = 1;
            this.lblQuant.Text = "label1";
            this.lblQuant.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProduct
            // 
            this.lblProduct.AutoEllipsis = true;
            this.lblProduct.Dock = DockStyle.Top;
            this.lblProduct.Location = new System.Drawing.Point(0, 0);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(428, 23);
            this.lblProduct.TabIndex = 0;
            this.lblProduct.Text = "label1";
            this.lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnAdd);
            this.panel2.Controls.Add(this.textBox1);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 439);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(428, 34);
            this.panel2.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.Location = new System.Drawing.Point(377, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(48, 19);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "+";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox1.Location = new System.Drawing.Point(3, 6);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(368, 20);
            this.textBox1.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.gingerDataGridView1);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 49);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(428, 390);
            this.panel3.TabIndex = 2;
            // 
            // gingerDataGridView1
            // 
            this.gingerDataGridView1.AllowUserToAddRows = false;
            this.gingerDataGridView1.AllowUserToDeleteRows = false;
            this.gingerDataGridView1.AllowUserToResizeColumns = false;
            this.gingerDataGridView1.AllowUserToResizeRows = false;
            this.gingerDataGridView1.BoldUnsavedRows = false;
            this.gingerDataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gingerDataGridView1.ColumnHeadersVisible = false;
            this.gingerDataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                this.colChecked,
                this.colInfo,
                this.colCIS,
                this.colDelete});
            this.gingerDataGridView1.Dock = DockStyle.Fill;
            this.gingerDataGridView1.DoubleBuffered = true;
            this.gingerDataGridView1.EditableCellBorderStyleAdvanced = false;
            this.gingerDataGridView1.Location = new System.Drawing.Point(0, 20);
            this.gingerDataGridView1.Name = "gingerDataGridView1";
            this.gingerDataGridView1.ReadOnly = true;
            this.gingerDataGridView1.RowHeadersVisible = false;
            this.gingerDataGridView1.SelectedCellBackColor = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellBackColorReadOnly = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleBottom = DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleLeft = DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleRight = DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleTop = DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEnable = false;
            this.gingerDataGridView1.SelectedCellForeColor = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.SelectedCellForeColorReadOnly = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.Size = new System.Drawing.Size(428, 370);
            this.gingerDataGridView1.TabIndex = 1;
            this.gingerDataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.gingerDataGridView1_CellContentClick);
            this.gingerDataGridView1.CellFormatting += new DataGridViewCellFormattingEventHandler(this.gingerDataGridView1_CellFormatting);
            // 
            // colChecked
            // 
            this.colChecked.HeaderText = "Column1";
            this.colChecked.Name = "colChecked";
            this.colChecked.ReadOnly = true;
            this.colChecked.Resizable = DataGridViewTriState.False;
            this.colChecked.Width = 25;
            // 
            // colInfo
            // 
            this.colInfo.HeaderText = "Column1";
            this.colInfo.Name = "colInfo";
            this.colInfo.ReadOnly = true;
            this.colInfo.Resizable = DataGridViewTriState.False;
            this.colInfo.Text = "?";
            this.colInfo.UseColumnTextForButtonValue = true;
            this.colInfo.Width = 25;
            // 
            // colCIS
            // 
            this.colCIS.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colCIS.HeaderText = "Column1";
            this.colCIS.Name = "colCIS";
            this.colCIS.ReadOnly = true;
            this.colCIS.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // colDelete
            // 
            this.colDelete.HeaderText = "Column1";
            this.colDelete.Name = "colDelete";
            this.colDelete.ReadOnly = true;
            this.colDelete.Resizable = DataGridViewTriState.False;
            this.colDelete.Text = "X";
            this.colDelete.UseColumnTextForButtonValue = true;
            this.colDelete.Width = 25;
            // 
            // panel4
            // 
            this.panel4.Dock = DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(428, 20);
            this.panel4.TabIndex = 0;
            // 
            // CisByRowComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "CisByRowComponent";
            this.Size = new System.Drawing.Size(428, 473);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

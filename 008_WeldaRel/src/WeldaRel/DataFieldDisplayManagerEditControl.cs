/*
 * Provides a user control for choosing which fields of a data field set are shown and in what
 * order, and for saving that choice. SetFields builds a DataFieldDisplayManager from the field set
 * and loads its stored state by configuration ID, while SetDisplayManager swaps in an existing
 * manager; both size the grid to the manager's DisplayList. The grid runs in virtual mode, so
 * CellValueNeeded reads every cell from DisplayList and clicks act on the list entries directly.
 * Apply saves the list through the application manager and then raises OnApply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    public class DataFieldDisplayManagerEditControl : UserControl, IVisualGingerElement
    {
        public bool Closeable
        {
            get { return true; }
        }

        public string Caption
        {
            get
            {
                return "Настройка полей";
            }
        }

        /// <summary>
        /// Assigned only in SetFields and cleared by Release; btnApply_Click saves only while it is
        /// set.
        /// </summary>
        private GingerAppManager _appManager;
        private DataFieldDisplayManager _displayManager;

        /// <summary>
        /// Configuration ID used both to load and to save the display settings; SetFields rejects
        /// zero.
        /// </summary>
        private int _settingID;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colVisible;
        private System.Windows.Forms.DataGridViewImageColumn colTypeImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFieldCaption;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFormatterType;
        private System.Windows.Forms.DataGridViewImageColumn colMoveUp;
        private System.Windows.Forms.DataGridViewImageColumn colMoveDown;

        /// <summary>
        /// Raised after Apply is pressed whenever a display manager is present, whether or not a
        /// save took place.
        /// </summary>
        public event EventHandler OnApply;

        public DataFieldDisplayManagerEditControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false without touching the grid if the field set has no application manager (a
        /// message box is shown) or if settingsConfigID is zero (reported as a configuration
        /// error). On success the manager's state is loaded from that configuration entry before
        /// RowCount is set, so the first CellValueNeeded calls already see the stored order and
        /// visibility.
        /// </summary>
        public bool SetFields(DataFieldSet dfs, int settingsConfigID)
        {
            _settingID = settingsConfigID;
            _appManager = dfs.AppManager;
            if (_appManager == null)
            {
                MessageBox.Show("Необходима ссылка на менеджер приложения в наборе полей");
                return false;
            }
            if (_settingID==0)
            {
                _appManager.SendConfigurationError("Не указан идентификатор в конфигурации для записи настроек");
                return false;
            }

            _displayManager = new DataFieldDisplayManager(dfs);
            _displayManager.Load(_appManager, settingsConfigID);
            dataGridView1.RowCount = _displayManager.DisplayList.Count;

            return true;
        }

        /// <summary>
        /// Sets neither _appManager nor _settingID, so Apply saves this manager only if SetFields
        /// ran earlier. RowCount drops to zero first so the previous manager's rows are discarded
        /// and every row is rebuilt and re-queried from the new list.
        /// </summary>
        public bool SetDisplayManager(DataFieldDisplayManager mng)
        {
            if (mng == null)
            {
                throw new Exception("Display manager is null");
            }

            dataGridView1.RowCount = 0;
            _displayManager = mng;    
            dataGridView1.RowCount = _displayManager.DisplayList.Count;

            return true;
        }

        /// <summary>
        /// In virtual mode the grid stores no cell values and calls this for each cell it paints.
        /// Out-of-range rows and header cells (index -1) leave the value unset. Columns are told
        /// apart by comparing against the column fields; the move icons show an arrow only when the
        /// entry can move that way, otherwise the forbidden image.
        /// </summary>
        private void dataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (_displayManager == null)
            {
                return;
            }
            if (e.RowIndex >= _displayManager.DisplayList.Count)
            {
                return;
            }
            if (e.RowIndex < 0)
            {
                return;
            }
            if (e.ColumnIndex < 0)
            {
                return;
            }

            if (dataGridView1.Columns[e.ColumnIndex].Equals(colVisible))
            {
                e.Value = _displayManager.DisplayList[e.RowIndex].Visible;
                return;
            }
            if (dataGridView1.Columns[e.ColumnIndex].Equals(colTypeImage))
            {
                e.Value = VisualComponentManagerWinForms.GetFieldImageBehaviourIcon(_displayManager.DisplayList[e.RowIndex].Field, true);
                return;
            }

            if (dataGridView1.Columns[e.ColumnIndex].Equals(colFieldCaption))
            {
                e.Value = _displayManager.DisplayList[e.RowIndex].Field.Caption;
                return;
            }

            if (dataGridView1.Columns[e.ColumnIndex].Equals(colMoveUp))
            {
                if (_displayManager.DisplayList[e.RowIndex].CanMoveUp)
                {
                    e.Value = Properties.Resources.arrow_up_green;
                }
                else
                {
                    e.Value = Properties.Resources.forbidden;
                }
                return;
            }

            if (dataGridView1.Columns[e.ColumnIndex].Equals(colMoveDown))
            {
                if (_displayManager.DisplayList[e.RowIndex].CanMoveDown)
                {
                    e.Value = Properties.Resources.arrow_down_green;
                }
                else
                {
                    e.Value = Properties.Resources.forbidden;
                }
                return;
            }
        }

        private void dataGridView1_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {

        }

        /// <summary>
        /// The grid and its columns are read-only, so checkbox and arrow clicks are acted on here
        /// rather than through cell editing, with the same bounds checks as CellValueNeeded.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (_displayManager == null)
            {
                return;
            }
            if (e.RowIndex >= _displayManager.DisplayList.Count)
            {
                return;
            }
            if (e.RowIndex < 0)
            {
                return;
            }
            if (e.ColumnIndex < 0)
            {
                return;
            }

            if (dataGridView1.Columns[e.ColumnIndex].Equals(colVisible))
            {
                // Flips the entry's flag in DisplayList; the checkbox shows the new value when the
                // cell is next painted and asks for it.
                _displayManager.DisplayList[e.RowIndex].Visible = !_displayManager.DisplayList[e.RowIndex].Visible;
                return;
            }

            if (dataGridView1.Columns[e.ColumnIndex].Equals(colMoveUp))
            {
                if (_displayManager.DisplayList[e.RowIndex].CanMoveUp)
                {
                    _displayManager.DisplayList[e.RowIndex].MoveUp();
                    // Invalidate makes the grid repaint and re-request every visible cell, which
                    // reflects the new order. The current cell then moves one row up, so when the
                    // clicked row was the current one it stays on the moved entry.
                    dataGridView1.Invalidate();
                    dataGridView1.CurrentCell = dataGridView1[dataGridView1.CurrentCell.ColumnIndex, dataGridView1.CurrentCell.RowIndex - 1];
                }
                return;
            }

            if (dataGridView1.Columns[e.ColumnIndex].Equals(colMoveDown))
            {
                if (_displayManager.DisplayList[e.RowIndex].CanMoveDown)
                {
                    _displayManager.DisplayList[e.RowIndex].MoveDown();
                    // Mirrors the move-up case, shifting the current cell one row down.
                    dataGridView1.Invalidate();
                    dataGridView1.CurrentCell = dataGridView1[dataGridView1.CurrentCell.ColumnIndex, dataGridView1.CurrentCell.RowIndex + 1];
                }
                return;
            }        
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (_displayManager!=null)
            {
                if (_appManager != null)
                {
                    _displayManager.Save(_appManager, _settingID);
                }


                if (OnApply != null)
                {
                    OnApply(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Showing the format column makes the caption column size to its contents and the format
        /// column take the remaining width; hiding it gives that width back to the caption column.
        /// </summary>
        private void SetAllowCustomFormat(bool value)
        {
            if (value)
            {
                colFieldCaption.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                colFormatterType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                colFormatterType.Visible = true;
            }
            else
            {
                colFieldCaption.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                colFormatterType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colFormatterType.Visible = false;
            }
        }

        public bool AllowCustomFormat
        {
            get { return colFormatterType.Visible; }
            set { SetAllowCustomFormat(value); }
        }

        public DataFieldDisplayManager DisplayManager
        {
            get { return _displayManager; }
        }

        /// <summary>
        /// Drops the application manager reference, after which Apply no longer saves.
        /// </summary>
        public void Release()
        {
            if (_appManager != null)
	        {
                _appManager = null;
	        }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid fills the upper panel and the Apply button sits in a panel
        /// docked at the bottom. The grid is read-only, in virtual mode, with full-row selection,
        /// no user-added or deleted rows and no resizing, and its three cell handlers are wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.colVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colTypeImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.colFieldCaption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFormatterType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMoveUp = new System.Windows.Forms.DataGridViewImageColumn();
            this.colMoveDown = new System.Windows.Forms.DataGridViewImageColumn();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnApply);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 327);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(300, 42);
            this.panel2.TabIndex = 1;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApply.Location = new System.Drawing.Point(3, 6);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(93, 30);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Применить";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dataGridView1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 327);
            this.panel1.TabIndex = 2;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colVisible,
            this.colTypeImage,
            this.colFieldCaption,
            this.colFormatterType,
            this.colMoveUp,
            this.colMoveDown});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(300, 327);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.VirtualMode = true;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView1_CellValueNeeded);
            this.dataGridView1.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView1_CellValuePushed);
            // 
            // colVisible
            // 
            this.colVisible.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colVisible.HeaderText = "";
            this.colVisible.MinimumWidth = 25;
            this.colVisible.Name = "colVisible";
            this.colVisible.ReadOnly = true;
            this.colVisible.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colVisible.ToolTipText = "Видимость";
            this.colVisible.Width = 25;
            // 
            // colTypeImage
            // 
            this.colTypeImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colTypeImage.HeaderText = "";
            this.colTypeImage.MinimumWidth = 25;
            this.colTypeImage.Name = "colTypeImage";
            this.colTypeImage.ReadOnly = true;
            this.colTypeImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colTypeImage.ToolTipText = "Тип";
            this.colTypeImage.Width = 25;
            // 
            // colFieldCaption
            // 
            this.colFieldCaption.HeaderText = "Поле";
            this.colFieldCaption.Name = "colFieldCaption";
            this.colFieldCaption.ReadOnly = true;
            this.colFieldCaption.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFieldCaption.ToolTipText = "Поле с данными";
            // 
            // colFormatterType
            // 
            this.colFormatterType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colFormatterType.HeaderText = "Формат";
            this.colFormatterType.Name = "colFormatterType";
            this.colFormatterType.ReadOnly = true;
            this.colFormatterType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colFormatterType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colMoveUp
            // 
            this.colMoveUp.HeaderText = "";
            this.colMoveUp.MinimumWidth = 25;
            this.colMoveUp.Name = "colMoveUp";
            this.colMoveUp.ReadOnly = true;
            this.colMoveUp.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colMoveUp.ToolTipText = "Передвинуть вперед";
            this.colMoveUp.Width = 25;
            // 
            // colMoveDown
            // 
            this.colMoveDown.HeaderText = "";
            this.colMoveDown.MinimumWidth = 25;
            this.colMoveDown.Name = "colMoveDown";
            this.colMoveDown.ReadOnly = true;
            this.colMoveDown.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colMoveDown.ToolTipText = "Передвинуть назад";
            this.colMoveDown.Width = 25;
            // 
            // DataFieldDisplayManagerEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.MinimumSize = new System.Drawing.Size(300, 0);
            this.Name = "DataFieldDisplayManagerEditControl";
            this.Size = new System.Drawing.Size(300, 369);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

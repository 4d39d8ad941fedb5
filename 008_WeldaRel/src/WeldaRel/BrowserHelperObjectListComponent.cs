/*
 * Hosts a filter box and a virtual-mode grid that shows an IGingerDataObjectsCollection. SetList
 * is the entry point. It resolves the application manager, styles the grid and binds the list. It
 * then detects an optional row-image field, and from then on serves cell values and row images on
 * demand from the list by column DataPropertyName and row index. Typing in the filter box waits
 * half a second, then passes the current text to the overridable FilterTextChanged, which does
 * nothing here. Enter or Down in the filter box moves focus to the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using WeldaRel.Grids;

namespace WeldaRel
{
    public partial class BrowserHelperObjectListComponent : UserControl
    {
        /// <summary>
        /// Set from the first list whose DataFields are managed; later SetList calls keep the
        /// manager already held.
        /// </summary>
        [Browsable(false)]
        public GingerAppManager AppManager { get; protected set; }

        [Browsable(false)]
        public GingerDataObjectsGridView Grid
        {
            get
            {
                return gingerDataObjectsGridView1;
            }
        }

        /// <summary>
        /// Row-image field found by DetectRowImageField; while it is null, Grid_RowImageNeed
        /// returns no image.
        /// </summary>
        private IDataFieldRowImage _fieldRowImage;
        /// <summary>
        /// Images keyed by config image resource ID, cleared and refilled by each SetRowImageField
        /// call.
        /// </summary>
        private Dictionary<int, Image> _rowImageDict = new Dictionary<int, Image>();
        public bool KeepExistingColumns
        {
            get { return Grid.KeepExistingColumns; }
            set { Grid.KeepExistingColumns = value; }
        }

        public BrowserHelperObjectListComponent()
        {
            InitializeComponent();
        }

        public void SetList(IGingerDataObjectsCollection list)
        {
            if (list == null)
            {
                return;
            }

            // A list with null DataFields throws only when no manager is known yet; unmanaged
            // fields leave AppManager null, and the next check throws.
            if (AppManager == null)
            {
                if (list.DataFields == null)
                {
                    throw new Exception("В источнике не определены поля!");
                }
                else if (list.DataFields.IsManaged == true)
                {
                    AppManager = list.DataFields.AppManager;
                }
            }

            if (AppManager == null)
            {
                throw new Exception("Для контрола требуется менеджер приложения");
            }

            Grid.VirtualMode = true;
            Grid.DoubleBuffered = true;

            GridUtils.StyleGingerGridDefault(Grid);

            // Detect and apply visual styler
            VisualStyler visualStyler = VisualStyler.TryGetVisualStyler(list);
            if (visualStyler != null)
            {
                Grid.ApplyVisualStyler(visualStyler);
            }

            Grid.AllowUserToOrderColumns = list.DataFields.IsReOrdable;
            Grid.AllowUserToResizeRows = false;
            Grid.AllowUserToResizeColumns = true;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.RowHeadersWidth = Grid.RowTemplate.Height;
            Grid.RowHeadersVisible = false;
            Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // DataList must be set before DetectRowImageField, which reads the row-image field
            // from Grid.DataList.DataFields.
            Grid.DataList = list;
            DetectRowImageField();
            Grid.CellValueNeeded += Grid_CellValueNeeded;

            Grid.ResetList();
        }

        /// <summary>
        /// Virtual mode supplies only row and column indexes, so the value is fetched from the
        /// bound list by the column's DataPropertyName and the row index.
        /// </summary>
        private void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DataGridViewColumn viewColumn = Grid.Columns[e.ColumnIndex];
            e.Value = Grid.DataList.GetValue(viewColumn.DataPropertyName, e.RowIndex);
        }

        private void Grid_RowImageNeed(object sender, ObjectIntegerEventArgs e)
        {
            if (_fieldRowImage == null)
            {
                e.ValueObject = null;
                return;
            }

            // The raw field value of row e.ValueInteger is mapped to an image resource ID, then
            // looked up in the cache; an ID that was not cached yields no image.
            int imageId = _fieldRowImage.GetConfigImageResourceID(Grid.DataList.GetValue(_fieldRowImage.FieldName, e.ValueInteger));
            if (_rowImageDict.ContainsKey(imageId))
            {
                e.ValueObject = _rowImageDict[imageId];
            }
            else
            {
                e.ValueObject = null;
            }
        }
        private void SetRowImageField(DataFieldRowImageBool field)
        {
            _rowImageDict.Clear();

            if (field == null)
            {
                return;
            }

            // Zero means no image. The dictionary was just cleared, so Add cannot collide here.
            // The next two use the indexer instead, so if FalseImage equals NotSetImage (say both
            // are 5), the entry is overwritten rather than throwing.
            if (field.NotSetImage != 0)
            {
                _rowImageDict.Add(field.NotSetImage, VisualComponentManagerWinForms.GetImage(field.NotSetImage, AppManager.ConfigManager));
            }

            if (field.FalseImage != 0)
            {
                _rowImageDict[field.FalseImage] = VisualComponentManagerWinForms.GetImage(field.FalseImage, AppManager.ConfigManager);
            }

            if (field.TrueImage != 0)
            {
                _rowImageDict[field.TrueImage] = VisualComponentManagerWinForms.GetImage(field.TrueImage, AppManager.ConfigManager);
            }

            Grid.ColumnImageRowVisible = true;
            _fieldRowImage = field;
            Grid.RowImageNeed += Grid_RowImageNeed;
        }

        private void SetRowImageField(DataFieldRowImageDict field)
        {
            _rowImageDict.Clear();

            if (field == null)
            {
                return;
            }

            ConfigItemsDictionary<ConfigImageResource> field_dic = field.GetDictionary();
            // Keys are used only to reach the entries; the cache is keyed by each entry's own ID.
            foreach (int k in field_dic.Keys)
            {
                _rowImageDict[field_dic[k].ID] = VisualComponentManagerWinForms.GetImage(field_dic[k]);
            }

            Grid.ColumnImageRowVisible = true;
            _fieldRowImage = field;
            Grid.RowImageNeed += Grid_RowImageNeed;
        }

        protected void DetectRowImageField()
        {
            if (Grid == null)
            {
                return;
            }

            // Only DataFieldRowImageBool and DataFieldRowImageDict are handled; any other
            // row-image field type is ignored.
            DataField field = Grid.DataList.DataFields.GetRowImageField();

            if (field == null)
            {
                return;
            }
            else if (field is DataFieldRowImageBool)
            {
                SetRowImageField((DataFieldRowImageBool)field);
            }
            else if (field is DataFieldRowImageDict)
            {
                SetRowImageField((DataFieldRowImageDict)field);
            }
        }

        public void SetFocusToFirst()
        {
            textBox1.Focus();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            filterTextChanged();
        }

        private async Task filterTextChanged()
        {
            // Each change starts its own delay, and the text is read after it. The handler
            // therefore sees the text current at that moment, not the text that raised the event.
            await Task.Delay(500);

            FilterTextChanged(textBox1.Text);
        }

        /// <summary>
        /// Override to apply the filter; the base does nothing.
        /// </summary>
        protected virtual void FilterTextChanged(string filterText)
        {
            //Overridable
        }

        private void btnClearFilter_Click(object sender, EventArgs e)
        {
            // Clearing raises TextChanged, so the emptied filter goes through the same delayed
            // path.
            textBox1.Text = string.Empty;
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Down)
            {
                // Suppressing the key keeps Enter or Down from acting in the text box as focus
                // moves to the grid.
                e.SuppressKeyPress = true;
                e.Handled = true;
                Grid.Focus();
            }
        }
    }
}

/*
 * A user control that lists ProductKI items in a virtual-mode grid and lets the user enter codes
 * to tick items off or, in input mode, to add new ones. Fill replaces the backing list and sets
 * the grid's row count, and the grid then pulls every cell value through CellValueNeeded, so the
 * list and RowCount must be kept in step after each add or remove. ExecuteAddDialog matches an
 * entered code against the list, marks or appends the item, raises ListChanged, refreshes the
 * status text and moves the current cell to that item. The remove and "?" button columns act
 * through CellContentClick, and the "?" button passes the row's CIS out through OnCISInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using chznak;
using GingerCore;
using WeldaRel.Grids;

namespace chznak.winforms
{
    public partial class CheckList : UserControl
    {
        public CheckList()
        {
            InitializeComponent();

            // The font is bold and two points larger than the grid's default, and CellFormatting
            // applies it to the product-name cell of the current row.
            _productSelectedFont = new Font(gingerDataGridView1.DefaultCellStyle.Font.FontFamily, gingerDataGridView1.DefaultCellStyle.Font.Size + 2, FontStyle.Bold);

            InitGrid();
        }

        /// <summary>
        /// False is check mode, where entered codes must already be in the list and are marked
        /// checked; true lets unknown codes be appended and rows be removed.
        /// </summary>
        private bool _inputMode = false;

        private void SetInputMode(bool value)
        {
            _inputMode = value;
            // The remove button column is shown only in input mode; the null check covers a call
            // made before InitGrid has created the column.
            if (colRemove != null)
                colRemove.Visible = _inputMode;
        }


        /// <summary>
        /// ResetStatus reads _inputMode directly, while InputMode and the code that goes through it
        /// call this virtual method, so an override changes those paths but not the status text.
        /// </summary>
        protected virtual bool GetInputMode()
        {
            return _inputMode;

        }

        /// <summary>
        /// Backing store for the virtual grid: row i shows _list[i], so every change to its count
        /// has to be followed by setting RowCount.
        /// </summary>
        protected System.Collections.Generic.List<ProductKI> _list = new System.Collections.Generic.List<ProductKI>();

        private void InitGrid()
        {
            // Column order matters: CellValueNeeded serves values by index (0 checked, 1 product
            // name, 2 CIS), Locate selects column 2, and CellFormatting finds the name column by
            // its DataPropertyName.
            DataGridViewCheckBoxColumn chCheck = new DataGridViewCheckBoxColumn();
            chCheck.DataPropertyName = "Checked";
            chCheck.Resizable = DataGridViewTriState.False;
            chCheck.Width = 50;
            gingerDataGridView1.Columns.Add(chCheck);
            DataGridViewTextBoxColumn pName = new DataGridViewTextBoxColumn();
            pName.DataPropertyName = "ProductName";
            pName.Width = 400;
            gingerDataGridView1.Columns.Add(pName);
            DataGridViewTextBoxColumn cName = new DataGridViewTextBoxColumn();
            cName.DataPropertyName = "sgtin";
            cName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            gingerDataGridView1.Columns.Add(cName);

            // The two button columns are recognised in CellContentClick by reference, not by
            // index.
            colRemove = new DataGridViewButtonColumn
            {
                Text = "X",
                UseColumnTextForButtonValue = true,
                Width = 45,
                Resizable = DataGridViewTriState.False
            };
            gingerDataGridView1.Columns.Add(colRemove);
            colHelp = new DataGridViewButtonColumn
            {
                Text = "?",
                UseColumnTextForButtonValue = true,
                Width = 45,
                Resizable = DataGridViewTriState.False
            };
            gingerDataGridView1.Columns.Add(colHelp);
            WeldaRel.GridUtils.StyleGingerGridDefault(gingerDataGridView1);
        }

        /// <summary>
        /// Matches by prefix, so an entered code is found when it starts with an item's CIS;
        /// "ABC123xyz" matches an item whose CIS is "ABC123". The first matching item in list order
        /// is returned.
        /// </summary>
        private ProductKI FindKI(string ki)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (ki.StartsWith(_list[i].CIS))
                    return _list[i];
            }
            return null;
        }

        /// <summary>
        /// Does nothing when the item is not in the list or its row does not exist in the grid yet.
        /// </summary>
        private void Locate(ProductKI prod)
        {
            int ndx = _list.IndexOf(prod);
            if (ndx < 0)
                return;
            if (ndx >= gingerDataGridView1.RowCount)
                return;
            gingerDataGridView1.CurrentCell = gingerDataGridView1[2, ndx];
        }

        private int GetCheckedCount()
        {
            int nch = 0;
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].Checked)
                    nch++;
            }
            return nch;
        }

        public bool InputMode
        {
            get
            {
                return GetInputMode();
            }
            set
            {
                SetInputMode(value);
            }
        }

        /// <summary>
        /// Returns true for an empty list.
        /// </summary>
        public bool IsAllChecked()
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (!_list[i].Checked)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The list keeps the same item references the caller passed, so checking an item changes
        /// the caller's object; this method does not refresh the status text or raise ListChanged.
        /// </summary>
        public void Fill(ProductKI[] items)
        {
            _list.Clear();
            _list.AddRange(items);
            gingerDataGridView1.RowCount = _list.Count;


        }

        public ProductKI[] GetProductKI()
        {
            return _list.ToArray();
        }

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        public int CountChecked
        {
            get
            {
                return GetCheckedCount();
            }
        }

        /// <summary>
        /// The dialog gets the control's width and is placed so that its bottom edge sits at the
        /// screen point PointToScreen(Location).
        /// </summary>
        public bool ExecuteAddDialog(bool recurse)
        {
            InputCodeForm frmIn = new InputCodeForm();
            frmIn.StartPosition = FormStartPosition.Manual;
            frmIn.Width = Width;
            frmIn.Top = PointToScreen(Location).Y - frmIn.Height;
            frmIn.Left = PointToScreen(Location).X;

            // Cancel or an empty code returns false. With recurse set, each accepted code reopens
            // the dialog, so entry goes on until the user cancels; the new-code branch returns the
            // result of that chain, while the found-code branches ignore it and return true.
            if (frmIn.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(frmIn.Code))
            {
                var ki = FindKI(frmIn.Code);
                if (ki == null)
                {
                    if (InputMode)
                    {
                        // New items get a fixed product name and start out checked.
                        ki = new ProductKI
                        {
                            CIS = frmIn.Code,
                            ProductName = "парфюмерия",
                            Checked = true
                        };
                        _list.Add(ki);
                        gingerDataGridView1.RowCount = _list.Count;
                        ListChanged?.Invoke(this, new System.EventArgs());
                        ResetStatus();
                        Locate(ki);
                        if (recurse)
                        {
                            frmIn.Dispose();
                            return ExecuteAddDialog(true);
                        }

                        return true;
                    }
                    else
                    {
                        MessageBox.Show("Такой код не найден!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    return false;
                }
                else
                {
                    if (InputMode)
                    {
                        Locate(ki);

                        // In input mode a code that is already listed is only located and
                        // reported; nothing changes and ListChanged is not raised.
                        MessageBox.Show("Код уже просканирован", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        if (recurse)
                        {
                            frmIn.Dispose();
                            ExecuteAddDialog(true);
                        }

                        return true;
                    }

                    // In check mode the item is marked and ListChanged is raised even when it was
                    // checked already.
                    ki.Checked = true;
                    ListChanged?.Invoke(this, new System.EventArgs());
                    ResetStatus();
                    Locate(ki);
                    if (recurse)
                    {
                        frmIn.Dispose();
                        ExecuteAddDialog(true);
                    }
                    return true;
                }
            }

            return false;
        }

        public event System.EventHandler ListChanged;
        public event EventHandler<StringEventArgs> OnCISInfo;

        /// <summary>
        /// In check mode the label shows checked items out of the total, in input mode only the
        /// total.
        /// </summary>
        protected void ResetStatus()
        {
            if (!_inputMode)
                lblTotal.Text = "Проверено " + CountChecked.ToString() + " из " + Count.ToString();
            else
                lblTotal.Text = "Всего кодов: " + Count.ToString();

        }

        public string[] GetCheckedCISs()
        {
            List<string> cis_list = new List<string>();
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].Checked)
                {
                    cis_list.Add(_list[i].CIS);
                }
            }
            return cis_list.ToArray();
        }


        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            ExecuteAddDialog(true);
        }

        // -----------------------------------------------------------------------------------------------------
        //
        // the product list grid ops
        //
        // -----------------------------------------------------------------------------------------------------
        private void gingerDataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Indexes outside the list are ignored in case the grid asks for a row the list no
            // longer has.
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
                return;
            if (e.ColumnIndex == 0)
                e.Value = _list[e.RowIndex].Checked;
            if (e.ColumnIndex == 1)
                e.Value = _list[e.RowIndex].ProductName;
            if (e.ColumnIndex == 2)
                e.Value = _list[e.RowIndex].CIS;
        }


        private void gingerDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
                return;
            // Removal is refused in check mode; in input mode later rows shift up by one and
            // ListChanged is raised, but the status text is not refreshed here.
            if (gingerDataGridView1.Columns[e.ColumnIndex].Equals(colRemove))
            {
                if (!InputMode)
                {
                    MessageBox.Show("Удаление в режиме проверки не допускается!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                _list.RemoveAt(e.RowIndex);
                gingerDataGridView1.RowCount = _list.Count;
                gingerDataGridView1.Invalidate();
                ListChanged?.Invoke(this, new System.EventArgs());
                return;
            }
            if (gingerDataGridView1.Columns[e.ColumnIndex].Equals(colHelp))
            {
                OnCisInfoNeed(_list[e.RowIndex].CIS);
            }
        }
        private void gingerDataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
                return;
            // Checked rows are drawn green in every column, while the enlarged font goes only to
            // the product-name cell of the current row.
            if (_list[e.RowIndex].Checked)
            {
                e.CellStyle.ForeColor = Color.Green;
            }
            if (gingerDataGridView1.Columns[e.ColumnIndex].DataPropertyName.Equals("ProductName") &&
                e.RowIndex == gingerDataGridView1.CurrentCell.RowIndex)
            {
                e.CellStyle.Font = _productSelectedFont;
            }
        }

        /// <summary>
        /// Virtual so that a derived control can handle info requests itself; the base raises
        /// OnCISInfo with the clicked row's CIS.
        /// </summary>
        protected virtual void OnCisInfoNeed(string cis)
        {
            OnCISInfo?.Invoke(this, new StringEventArgs(cis));
        }

    }
}

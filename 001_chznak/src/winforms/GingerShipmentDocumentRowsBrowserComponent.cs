/*
 * Shows a document's child table in a grid and adds columns that look up each row's GTIN in the
 * attached shipment document, showing its state icon, incoming name, quantity, unit price and code
 * count. SetColumnsEx adds the columns and hooks the grid events. SetDocument captures the
 * shipment and may add a convert button. The grid then pulls these values row by row through
 * Grid_CellValueNeeded. Clicks on the name column bind a row to an unused shipment product's GTIN
 * or clear it. The convert button runs a configured command for each chosen row and then reloads
 * the table. The handlers use Shipment without a null check, so they rely on SetDocument having
 * set it first.
 */
using chznak.Properties;
using GingerCore;
using GingerCore.Config;
using WeldaRel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace chznak.winforms
{
    /// <summary>
    /// The description attribute is the text shown for this component in configuration.
    /// </summary>
    [ConfigDescriptionAttribute("Дочерняя таблица документа с данными из запроса к источнику и привязанным ShipmentDocument")]
    public class GingerShipmentDocumentRowsBrowserComponent : DocumentChildTableControllerBrowserComponent
    {
        /// <summary>
        /// Guards the subscription to CellContentClick and CellValueNeeded so that repeated
        /// SetColumnsEx calls attach each handler once. Subscription happens only in the branch
        /// that creates the name column.
        /// </summary>
        private bool selectShipmentProductEventMapped = false;

        /// <summary>
        /// These data property names identify the extra columns, both when checking whether they
        /// exist and when the handlers decide which value a cell gets.
        /// </summary>
        private static string SHIPMENT_STATE = "ShipmentState";
        private static string SHIPMENT_PRODUCT_NAME = "ShipmentProductName";
        private static string SHIPMENT_DECLARED_QUANT = "ShipmentDeclaredQuant";
        private static string SHIPMENT_CODES_COUNT = "ShipmentCodesCount";
        private static string SHIPMENT_PRICE = "ShipmentPrice";

        /// <summary>
        /// Each field stays null when the grid already held a column bound to that property,
        /// because then this component creates none.
        /// </summary>
        DataGridViewLableEntityActionButtonsColumn _columnShipmentName = null;
        DataGridViewTextBoxColumn _columnShipmentDeclaredQuant = null;
        DataGridViewTextBoxColumn _columnShipmentCodesCount = null;
        DataGridViewTextBoxColumn _columnShipmentPrice = null;
        DataGridViewImageColumn _columnShipmentState = null;

        /// <summary>
        /// Hook from the base browser component where extra columns are set up.
        /// </summary>
        protected override void SetColumnsEx()
        {
            AddRequiedColumns();
        }

        /// <summary>
        /// Every column is added only if no grid column is bound to its property name, so calling
        /// this again adds no duplicates. The state icon goes first at index 0. The rest are
        /// appended in the order name, quantity, price, code count.
        /// </summary>
        private void AddRequiedColumns()
        {

            if (!GridUtils.GridContainsDataProperty(Grid, SHIPMENT_STATE))
            {
                _columnShipmentState = new DataGridViewImageColumn();
                _columnShipmentState.DataPropertyName = SHIPMENT_STATE;
                _columnShipmentState.ReadOnly = true;
                _columnShipmentState.Width = 25;
                _columnShipmentState.Resizable = DataGridViewTriState.False;
                _columnShipmentState.SortMode = DataGridViewColumnSortMode.NotSortable;
                Grid.Columns.Insert(0, _columnShipmentState);
            }

            if (!GridUtils.GridContainsDataProperty(Grid, SHIPMENT_PRODUCT_NAME))
            {
                _columnShipmentName = new DataGridViewLableEntityActionButtonsColumn();
                _columnShipmentName.HeaderText = "Вход. название";
                _columnShipmentName.DataPropertyName = SHIPMENT_PRODUCT_NAME;
                _columnShipmentName.AllowNew = false;
                _columnShipmentName.AllowSelect = true;
                _columnShipmentName.AllowDismiss = true;
                _columnShipmentName.ReadOnly = false;
                _columnShipmentName.SortMode = DataGridViewColumnSortMode.NotSortable;
                Grid.Columns.Add(_columnShipmentName);

                if (!selectShipmentProductEventMapped)
                {
                    Grid.CellContentClick += Grid_CellContentClick;
                    Grid.CellValueNeeded += Grid_CellValueNeeded;
                    selectShipmentProductEventMapped = true;
                }
            }

            if (!GridUtils.GridContainsDataProperty(Grid, SHIPMENT_DECLARED_QUANT))
            {
                _columnShipmentDeclaredQuant = new DataGridViewTextBoxColumn();
                _columnShipmentDeclaredQuant.HeaderText = "Кол-во";
                _columnShipmentDeclaredQuant.DataPropertyName = SHIPMENT_DECLARED_QUANT;
                _columnShipmentDeclaredQuant.ReadOnly = true;
                _columnShipmentDeclaredQuant.SortMode = DataGridViewColumnSortMode.NotSortable;
                Grid.Columns.Add(_columnShipmentDeclaredQuant);
            }

            if (!GridUtils.GridContainsDataProperty(Grid, SHIPMENT_PRICE))
            {
                _columnShipmentPrice = new DataGridViewTextBoxColumn();
                _columnShipmentPrice.HeaderText = "Цена";
                _columnShipmentPrice.DataPropertyName = SHIPMENT_PRICE;
                _columnShipmentPrice.ReadOnly = true;
                _columnShipmentPrice.SortMode = DataGridViewColumnSortMode.NotSortable;
                Grid.Columns.Add(_columnShipmentPrice);
            }
            if (!GridUtils.GridContainsDataProperty(Grid, SHIPMENT_CODES_COUNT))
            {
                _columnShipmentCodesCount = new DataGridViewTextBoxColumn();
                _columnShipmentCodesCount.HeaderText = "Всего кодов";
                _columnShipmentCodesCount.DataPropertyName = SHIPMENT_CODES_COUNT;
                _columnShipmentCodesCount.ReadOnly = true;
                _columnShipmentCodesCount.SortMode = DataGridViewColumnSortMode.NotSortable;
                Grid.Columns.Add(_columnShipmentCodesCount);
            }
        }

        /// <summary>
        /// Short form of the state check working from a GTIN string alone: empty gives unknown, a
        /// GTIN absent from the shipment gives forbidden, anything else gives check2.
        /// </summary>
        System.Drawing.Image GetStateImage(string gtin)
        {
            if(string.IsNullOrEmpty(gtin))
            {
                return Resources.unknown;
            }
            if(!Shipment.ContainsGTIN(gtin))
            {
                return Resources.forbidden;
            }  

            return Resources.check2;
        }

        /// <summary>
        /// Picks the state icon for a row. No GTIN column gives null (no image); a null or blank
        /// GTIN gives unknown; a GTIN not in the shipment gives forbidden. For example, GTIN "A" in
        /// the shipment with STOREDGTIN "B" gives warning, with STOREDGTIN empty gives replace2,
        /// and with "A" gives check2.
        /// </summary>
        System.Drawing.Image GetStateImage(DataRow row)
        {
            if (row.Table.Columns.IndexOf("GTIN") < 0) return null;
            if (GingerCore.ValueUtils.IsNullOrDBNull(row["GTIN"])) return Resources.unknown;

            string gtin = row["GTIN"].ToString();
            if(string.IsNullOrWhiteSpace(gtin)) return Resources.unknown;

            if (!Shipment.ContainsGTIN(gtin)) return Resources.forbidden;

            // Without a configured convert command, the stored GTIN is not compared and any
            // shipment match counts as fine.
            if (!AppManager.ConfigManager.Commands.Exists(this.ConvertProductCommandID))
            {
                return Resources.check2;
            }
            if (row.Table.Columns.IndexOf("STOREDGTIN") < 0) return Resources.check2;
            if (GingerCore.ValueUtils.IsNullOrDBNull(row["STOREDGTIN"])) return Resources.replace2;

            string storedgtin = row["STOREDGTIN"].ToString();
            if (string.IsNullOrWhiteSpace(storedgtin)) return Resources.replace2;
            if (gtin.Equals(storedgtin)) return Resources.check2;
            return Resources.warning;
        }

        /// <summary>
        /// Supplies values for the shipment columns when the grid asks for them. The grid row index
        /// is used as a position in the data view, so the view's sort and filter decide which
        /// DataRow is read.
        /// </summary>
        private void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DataView dataview = GetDataView();
            if (e.RowIndex < 0 || e.RowIndex >= dataview.Count) return;

            DataRow dataRow = dataview[e.RowIndex].Row;
            // Unlike GetStateImage, this indexes "GTIN" directly, so the table needs that column.
            object gtinObj = dataRow["GTIN"];
            string gtin = string.Empty;
            if (!GingerCore.ValueUtils.IsNullOrDBNull(gtinObj)) gtin = gtinObj.ToString();

            // The state column is filled before the empty GTIN check, so rows without a GTIN still
            // show the unknown icon.
            if (Grid.Columns[e.ColumnIndex].DataPropertyName.Equals(SHIPMENT_STATE))
            {
                e.Value = GetStateImage(dataRow);
            }

            if (string.IsNullOrEmpty(gtin)) { return; }

            ShipmentProduct product = Shipment.FindProductByGTIN(gtin);

            // Rows whose GTIN matches no shipment product leave the other shipment cells without a
            // value.
            if (product == null) { return; }

            if (Grid.Columns[e.ColumnIndex].DataPropertyName.Equals(SHIPMENT_PRODUCT_NAME))
            {
                e.Value = product.ProductName;
            }
            else if (Grid.Columns[e.ColumnIndex].DataPropertyName.Equals(SHIPMENT_DECLARED_QUANT))
            {
                e.Value = product.DeclaredQuantaty;
            }
            else if (Grid.Columns[e.ColumnIndex].DataPropertyName.Equals(SHIPMENT_PRICE))
            {
                // Unit price is the total with tax divided by the declared quantity, e.g. 1200 /
                // 10 = 120.
                e.Value = (product.SumWithNDS / product.DeclaredQuantaty);
            }
            else if (Grid.Columns[e.ColumnIndex].DataPropertyName.Equals(SHIPMENT_CODES_COUNT))
            {
                // Code count is the number of entries in the product's KIList.
                e.Value = product.KIList.Count;
            }
        }

        /// <summary>
        /// Offers only shipment products whose GTIN is not already in the table, so one product is
        /// not bound to two rows. Returns null when the user cancels the dialog.
        /// </summary>
        private ShipmentProduct SelectShipmentProduct()
        {
            List<ShipmentProduct> productList = new List<ShipmentProduct>();

            foreach (ShipmentProduct product in Shipment.products_list)
            {
                string gtin = product.GetGTIN();
                // A null GTIN is treated as empty, and single quotes are doubled for the DataTable
                // filter syntax, e.g. O'X becomes 'O''X'.
                if (TableController.Table.Select("GTIN = '" + (gtin ?? string.Empty).Replace("'", "''") + "'").Length == 0)
                {
                    productList.Add(product);
                }
            }

            object[] list = productList.ToArray();

            if (WeldaRel.InputUtils.SelectItem(list, "Товар в УПД", "Выберите товар для привязки GTIN", out object selectedProduct, "ProductName"))
            {
                return selectedProduct as ShipmentProduct;
            }

            return null;
        }

        /// <summary>
        /// Set only by SetDocument, from a GingerShipmentDocument.
        /// </summary>
        public ShipmentDocument Shipment
        {
            get;
            private set;
        }

        /// <summary>
        /// Matches the exact type, so a subclass of GingerShipmentDocument is not treated as a
        /// shipment document. For other document types Shipment keeps its previous value.
        /// </summary>
        public override void SetDocument(IGingerDocument value)
        {
            base.SetDocument(value);
            if(value.GetType().Equals(typeof(GingerShipmentDocument)))
            {
                this.Shipment = ((GingerShipmentDocument)value).Shipment;
                // The button is created at most once, and only if the convert command exists when
                // the document is set.
                if(this.Shipment != null && this._btnRunConvert == null)
                {
                    if (AppManager.ConfigManager.Commands.Exists(this.ConvertProductCommandID))
                    {
                        this._btnRunConvert = new ToolStripButton("Конвертировать", Resources.replace2);
                        this._btnRunConvert.ToolTipText = "Создать маркированный товар";
                        this.toolStrip1.Items.Insert(0, _btnRunConvert);
                        this._btnRunConvert.Click += BtnRunConvert_Click;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a display name with its row so the selection dialog can show DisplayName and hand
        /// back the row.
        /// </summary>
        class RowHolder
        {
            public RowHolder(string dName, DataRow row)
            {
                DisplayName = dName;
                Row = row;
            }

            public string DisplayName { get;  }
            public DataRow Row { get; }
        }
        
        /// <summary>
        /// Identifier of the configured command run for each row on convert. The attribute lets it
        /// be chosen from configured commands.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        public int ConvertProductCommandID { get; set; }

        ToolStripButton _btnRunConvert = null;

        /// <summary>
        /// Walks all rows of the underlying table rather than the view, so rows hidden by a filter
        /// are offered too. It lists the rows CanConvert accepts and lets the user pick several. It
        /// runs the command on each pick in order and stops at the first failure. The table is
        /// reloaded whenever the dialog was confirmed, even after an early stop.
        /// </summary>
        private void BtnRunConvert_Click(object sender, EventArgs e)
        {
            List<RowHolder> rowHolders = new List<RowHolder>();
            foreach(DataRow row in GetDataView().Table.Rows)
            {
                if (CanConvert(row))
                {
                    // Reads ProductName directly, so the table needs that column.
                    rowHolders.Add(new RowHolder( row["ProductName"].ToString() , row));
                }
            }
            object[] list = rowHolders.ToArray();

            if (WeldaRel.InputUtils.SelectItems(list, "Конвертация", "Выберите товар для создания с новыми GTIN", out List<object> selectedRows, rowHolders.ToArray() , "DisplayName"))
            {
                for(int i = 0; i < selectedRows.Count; i++)
                {
                    DataRow row = (selectedRows[i] as RowHolder).Row;
                    if(!AppManager.ExecuteCommand(this.ConvertProductCommandID, new GingerContext(row), null))
                    {
                        break;
                    }
                }
                this.TableController.LoadData();
            }
        }

        /// <summary>
        /// Accepts a row whose GTIN is in the shipment, unless its stored GTIN is present and equal
        /// to it. Rows without a GTIN column, with a blank GTIN, or with a GTIN the shipment lacks
        /// are refused.
        /// </summary>
        private bool CanConvert(DataRow row)
        {
            if (row.Table.Columns.IndexOf("GTIN") < 0) return false;
            if (GingerCore.ValueUtils.IsNullOrDBNull(row["GTIN"])) return false;

            string gtin = row["GTIN"].ToString();
            if (string.IsNullOrWhiteSpace(gtin)) return false;

            if (!Shipment.ContainsGTIN(gtin)) return false;

            if (!AppManager.ConfigManager.Commands.Exists(this.ConvertProductCommandID))
            {
                return true;
            }
            if (row.Table.Columns.IndexOf("STOREDGTIN") < 0) return true;
            if (GingerCore.ValueUtils.IsNullOrDBNull(row["STOREDGTIN"])) return true;

            string storedgtin = row["STOREDGTIN"].ToString();
            if (string.IsNullOrWhiteSpace(storedgtin)) return true;

            if (gtin.Equals(storedgtin)) return false;
            return true;
        }

        /// <summary>
        /// Handles the action buttons of the name column; clicks on other columns are ignored. The
        /// cell is cast with as and used without a null check, so it relies on the name column
        /// holding action button cells.
        /// </summary>
        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataView dataview = GetDataView();
            if (e.RowIndex < 0 || e.RowIndex >= dataview.Count) return;

            if (Grid.Columns[e.ColumnIndex].DataPropertyName.Equals(SHIPMENT_PRODUCT_NAME))
            {
                DataGridViewLableEntityActionButtonCell cell = Grid[e.ColumnIndex, e.RowIndex] as DataGridViewLableEntityActionButtonCell;
                if (cell.Action == EntityAction.New)
                {
                    ShipmentProduct prod = SelectShipmentProduct();
                    if (prod != null)
                    {
                        DataField field = TableController.DataFields.Find("GTIN");
                        // The GTIN is written through TableController.SetValue. The row is then
                        // invalidated so that CellValueNeeded computes the shipment columns again
                        // from the new GTIN.
                        TableController.SetValue(dataview[e.RowIndex].Row, field, prod.GetGTIN());
                        Grid.InvalidateRow(e.RowIndex);
                    }                    
                }
                else if (cell.Action == EntityAction.Dismiss)
                {
                    if(MessageBox.Show("Вы действительно хотите удалить GTIN" , "Подтвердите", MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        DataField field = TableController.DataFields.Find("GTIN");
                        // Dismiss writes an empty string, not DBNull. The state icon then shows
                        // unknown through its blank check.
                        TableController.SetValue(dataview[e.RowIndex].Row, field, string.Empty);
                        Grid.InvalidateRow(e.RowIndex);
                    }                    
                }
            }
        }
    }
}

/*
 * Fills a grid with one row per product of a shipment document and shows the total count of
 * positions and codes in a label. Each row keeps its product in the row's Tag, so a click can find
 * that product again. The product column and its two button columns are shown or hidden together
 * from UseDefineProductID, both at construction and on each change of the property. A click on a
 * button raises OnDefine or OnDismiss with the row's product and then refills that row. Formatting
 * of the product column's cells is passed to OnProductFormatting.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace chznak.winforms
{
    /// <summary>
    /// The goods lines of a shipment: GTIN, name, quantity, sums, customs declaration, country
    /// and the number of codes. With UseDefineProductID each line also shows the product it is
    /// bound to, with buttons to choose it (OnDefine) and to clear it (OnDismiss); the caller
    /// formats the product through OnProductFormatting.
    /// </summary>
    public partial class ShipmentDocumentRowsViewer : UserControl
    {
        /// <summary>
        /// The document last passed to SetShipmentDocument, or null when the grid is empty.
        /// </summary>
        private ShipmentDocument _document;
        private bool _useDefineProductID;

        public ShipmentDocumentRowsViewer()
        {
            InitializeComponent();
            // _useDefineProductID is still false here, so the product, choose and clear columns
            // start hidden.
            SetDefineColumnsVisible();
        }

        public DataGridView Grid
        {
            get { return gridRows; }
        }

        public ToolStrip ToolStrip
        {
            get { return toolStrip1; }
        }

        public bool UseDefineProductID
        {
            get { return _useDefineProductID; }
            set
            {
                _useDefineProductID = value;
                SetDefineColumnsVisible();
            }
        }

        public event EventHandler<ShipmentProductEventArgs> OnDefine;

        public event EventHandler<ShipmentProductEventArgs> OnDismiss;

        public event EventHandler<DataGridViewCellFormattingEventArgs> OnProductFormatting;

        public void SetShipmentDocument(ShipmentDocument document)
        {
            _document = document;
            // Rows are cleared before the null check, so a null document leaves both the grid and
            // the total label empty.
            gridRows.Rows.Clear();
            if (_document == null)
            {
                lblTotal.Text = string.Empty;
                return;
            }
            int codes = 0;
            foreach (ShipmentProduct product in _document.products_list)
            {
                int index = gridRows.Rows.Add();
                gridRows.Rows[index].Tag = product;
                FillRow(gridRows.Rows[index], product);
                // Codes are summed over all lines. For example, two lines with 3 and 5 codes give
                // 2 positions and 8 codes in the label.
                codes += product.CodeCount;
            }
            lblTotal.Text = "Позиций: " + _document.products_list.Count.ToString() + ", кодов: " + codes.ToString();
        }

        private void FillRow(DataGridViewRow row, ShipmentProduct product)
        {
            row.Cells[colGTIN.Index].Value = product.GetGTIN();
            row.Cells[colName.Index].Value = product.ProductName;
            row.Cells[colProduct.Index].Value = product.ProductID;
            row.Cells[colQuantity.Index].Value = product.DeclaredQuantaty.ToString("0.###", CultureInfo.CurrentCulture);
            row.Cells[colSum.Index].Value = product.SumWithNDS.ToString("N2", CultureInfo.CurrentCulture);
            row.Cells[colGTD.Index].Value = product.GTD;
            // A country code of 0 stands for no code, and the country name is shown in its place.
            row.Cells[colCountry.Index].Value = product.CountryCode == 0 ? product.CountryName : product.CountryCode.ToString();
            row.Cells[colCodes.Index].Value = product.CodeCount;
            row.Cells[colDefine.Index].Value = "...";
            row.Cells[colDismiss.Index].Value = "X";
        }

        private void SetDefineColumnsVisible()
        {
            colProduct.Visible = _useDefineProductID;
            colDefine.Visible = _useDefineProductID;
            colDismiss.Visible = _useDefineProductID;
        }

        private void gridRows_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks come with RowIndex -1. Rows whose Tag holds no ShipmentProduct are
            // ignored as well.
            if (e.RowIndex < 0 || !(gridRows.Rows[e.RowIndex].Tag is ShipmentProduct product))
            {
                return;
            }
            if (e.ColumnIndex == colDefine.Index)
            {
                OnDefine?.Invoke(this, new ShipmentProductEventArgs(product));
            }
            else if (e.ColumnIndex == colDismiss.Index)
            {
                OnDismiss?.Invoke(this, new ShipmentProductEventArgs(product));
            }
            else
            {
                return;
            }
            // The row is refilled after the handler has run, so any change the handler made to the
            // product, such as a bound or cleared ProductID, shows at once. Clicks in other
            // columns return above and refill nothing.
            FillRow(gridRows.Rows[e.RowIndex], product);
        }

        private void gridRows_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only data cells of the product column are passed on. Header cells, with RowIndex -1,
            // and all other columns keep the grid's own formatting.
            if (e.ColumnIndex == colProduct.Index && e.RowIndex >= 0)
            {
                OnProductFormatting?.Invoke(this, e);
            }
        }
    }
}

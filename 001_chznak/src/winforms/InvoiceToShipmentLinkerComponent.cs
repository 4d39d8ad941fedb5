/*
 * Links rows of the current document's child table to products read from a shipment XML document,
 * so that each row gets a product name, GTD, country code and a list of codes. The XML comes from
 * a file, from the incoming documents of the CZ service, or from the copy stored for the document
 * when SetDocument runs. It is parsed into _shipDoc, and its text is kept in _shipmentSource for
 * the save button. The grid's context menu or a double-click lets the user pick a product and
 * writes it to the current row through configured commands, then refreshes the row. SetDocument
 * clears all three state fields, and it must resolve _serviceCZ before loading from the service
 * works.
 */
using GingerCore;
using GingerCore.Config;
using WeldaRel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace chznak.winforms
{
    public partial class InvoiceToShipmentLinkerComponent : DocumentChildTableControllerBrowserComponent
    {
        /// <summary>
        /// Returns the id of the CZ service for the document; SetDocument passes it the document's
        /// value context and treats 0 as "no service".
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteScalar)]
        public int GetCZServiceIDCommand { get; set; }
        /// <summary>
        /// Returns the stored XML source for the document; null or DBNull means there is nothing to
        /// preload.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteScalar)]
        public int ShipmentDocumentSourceCommand { get; set; }
        /// <summary>
        /// Receives the document key, the XML source and shipment_id, keyed by the configured field
        /// names.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteNonQuery)]
        public int SaveShipmentSourceCommand { get; set; }
        /// <summary>
        /// Receives RowID plus the product name, GTD and country code for a single table row.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteNonQuery)]
        public int SetShipmentRowCommand { get; set; }
        /// <summary>
        /// Receives a table of RowID/code pairs, with one row per code of the chosen product.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteNonQuery)]
        public int SetShipmentCISInRowCommand { get; set; }

        /// <summary>
        /// NativeNameField is used both as a command context key and as a column of the grid's
        /// table, which ProductNameExists reads.
        /// </summary>
        [Configurable] public string NativeNameField { get; set; }
        [Configurable] public string GTDField { get; set; }
        [Configurable] public string CountryCodeField { get; set; }
        [Configurable] public string CISField { get; set; }
        [Configurable] public string ShipmentSourceField { get; set; }
        [Configurable] public string ShipmentFileNameField { get; set; }

        /// <summary>
        /// Set only after a successful parse, so the text saved to the database is the text
        /// _shipDoc came from.
        /// </summary>
        private string _shipmentSource;
        private CZService _serviceCZ;
        private ShipmentDocument _shipDoc = null;
        /// <summary>
        /// On malformed XML it reports the exception and returns false, leaving the earlier state
        /// as it was. _shipDoc is assigned before the null check, so a document the loader rejects
        /// clears the previously loaded one.
        /// </summary>
        private bool LoadShipDoc(string content)
        {
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(content);
            }
            catch (Exception ex)
            {
                AppManager.SendMessage(ex, GetDisplayName(), GingerCore.MessageLevel.Error);
                return false;
            }
            _shipDoc = CZDocLoader.LoadUpdXMLDocument(xmlDocument);
            if (_shipDoc == null)
            {
                return false;
            }
            // The raw string is kept unchanged for saving.
            _shipmentSource = content;

            return true;
        }

        /// <summary>
        /// Same flow as LoadShipDoc, but it reads the XML from a file path.
        /// </summary>
        private bool LoadShipDocFromFile(string fielName)
        {
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(fielName);
            }
            catch (Exception ex)
            {
                AppManager.SendMessage(ex, GetDisplayName(), GingerCore.MessageLevel.Error);
                return false;
            }
            _shipDoc = CZDocLoader.LoadUpdXMLDocument(xmlDocument);
            if (_shipDoc == null)
            {
                return false;
            }
            // OuterXml is the text as XmlDocument serialises it again, so it may differ in
            // whitespace from the file on disk.
            _shipmentSource = xmlDocument.OuterXml;

            return true;
        }

        ToolStripDropDownButton _btnSelectSource;
        ToolStripButton _btnViewShipDoc;
        ToolStripButton _btnSaveShipDoc;
        /// <summary>
        /// Each button is inserted at index 0, which pushes the earlier ones right, so the final
        /// order is Загрузить, Просмотр, Сохранить в БД, then the toolbar's existing items.
        /// </summary>
        private void InitButtons()
        {
            _btnSaveShipDoc = new ToolStripButton("Сохранить в БД");
            _btnSaveShipDoc.Click += BtnSaveShipDoc_Click;
            this.toolStrip1.Items.Insert(0, _btnSaveShipDoc);

            _btnViewShipDoc = new ToolStripButton("Просмотр");
            _btnViewShipDoc.Click += BtnViewShipDoc_Click;
            this.toolStrip1.Items.Insert(0, _btnViewShipDoc);

            _btnSelectSource = new ToolStripDropDownButton("Загрузить");
            this.toolStrip1.Items.Insert(0, _btnSelectSource);
            ToolStripItem menuItem;
            menuItem = _btnSelectSource.DropDownItems.Add("Из файла");
            menuItem.Click += BtnFromFile_Click;
            menuItem = _btnSelectSource.DropDownItems.Add("Из Честного Знака");
            menuItem.Click += BtnFromCZ_Click;
        }
        
        private void BtnSaveShipDoc_Click(object sender, EventArgs e)
        {
            // Saving needs a parsed document, because shipment_id goes into the file-name field.
            if (_shipDoc == null)
            {
                AppManager.SendMessage("Исходный документ не загружен", GetDisplayName(), GingerCore.MessageLevel.Warning);
                return;
            }
            GingerContext context = new GingerContext();
            context.Add(Document.KeyFieldName, Document.PrimaryKeyValue);
            context.Add(ShipmentSourceField, _shipmentSource);
            context.Add(ShipmentFileNameField, _shipDoc.shipment_id);

            // The confirmation is shown only when the command returns true; a false result adds no
            // message here.
            if (AppManager.ExecuteCommand(SaveShipmentSourceCommand, context))
            {
                AppManager.SendMessage("Исходный документ сохранен.", GetDisplayName(), GingerCore.MessageLevel.Info);
            }
        }

        private void BtnViewShipDoc_Click(object sender, EventArgs e)
        {
            if (_shipDoc == null)
            {
                AppManager.SendMessage("Исходный документ не загружен", GetDisplayName(), GingerCore.MessageLevel.Warning);
                return;
            }
            // The viewer fills a modal form, and ShowDialog blocks until the user closes it.
            ShipmentDocumentRowsViewer control = new ShipmentDocumentRowsViewer();
            control.SetShipmentDocument(_shipDoc);
            control.Dock = DockStyle.Fill;

            Form frm = new Form()
            {
                Text = "Просмотр: " + _shipDoc.shipment_id,
                AutoSizeMode = AutoSizeMode.GrowOnly,
                Controls = { control }
            };
            frm.ShowDialog();
        }
        private void BtnFromCZ_Click(object sender, EventArgs e)
        {
            // Without a resolved service, which only SetDocument sets, nothing can be listed.
            if (_serviceCZ == null)
            {
                AppManager.SendMessage("Сервис Честного Знака не настроен", GetDisplayName(), GingerCore.MessageLevel.Warning);
                return;
            }
            List<CZDoc> input = new List<CZDoc>();
            _serviceCZ.GetInputDocuments(input);
            object selected;
            // The picker shows senderName as the title and docDate, status and type as details;
            // the code continues only when it returns true.
            if (InputUtils.SelectItemInList(input.ToArray(), "Поступления в ЧЗ", "Выберите приходный документ для загрузки содержимого", out selected, "senderName", new string[] { "docDate", "status", "type" }))
            {
                CZDoc doc = selected as CZDoc;
                // Only documents of this type are fetched by number and parsed; LoadShipDoc
                // reports parse errors itself.
                if (doc.type == "UNIVERSAL_TRANSFER_DOCUMENT")
                {
                    LoadShipDoc(_serviceCZ.GetDocumentContent(doc.number));
                }
                else
                {
                    AppManager.SendMessage("Unsupported type", _serviceCZ.GetDisplayName(), GingerCore.MessageLevel.Warning);
                }
            }
        }
        private void BtnFromFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "XML files|*.xml";
                // Only a successful parse repaints the grid; a failed one has already been
                // reported by LoadShipDocFromFile.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (LoadShipDocFromFile(dlg.FileName))
                    {
                        Grid.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// A row matches only if its name is non-null and equal to ProductName, ignoring case under
        /// the current culture, and its CisCount equals CodeCount. For example, "Milk" with
        /// CisCount 10 matches product "MILK" with 10 codes, but not with 12.
        /// </summary>
        private bool ProductNameExists(ShipmentProduct prod)
        {
            foreach (DataRow dr in TableController.Table.Rows)
            {
                if (!ValueUtils.IsNullOrDBNull(dr[NativeNameField])
                    && dr[NativeNameField].ToString().Equals(prod.ProductName, StringComparison.CurrentCultureIgnoreCase)
                    && ValueUtils.ValueAsInteger(dr["CisCount"], 0) == prod.CodeCount)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// With all false, products already matched by some row are left out. With all true, every
        /// product is offered. An empty list is still passed to the picker.
        /// </summary>
        private ShipmentProduct SelectShipmentProduct(bool all = false)
        {
            if (_shipDoc == null)
            {
                AppManager.SendMessage("Исходный документ не загружен", GetDisplayName(), GingerCore.MessageLevel.Warning);
                return null;
            }
            string[] descMembers = new string[] { "CodeCount", "PriceWithNDS", "GTD", "CountryCode" };
            List<ShipmentProduct> input = new List<ShipmentProduct>();
            if (!all)
            {
                for(int i = 0; i < _shipDoc.products_list.Count; i++)
                {
                    if (!ProductNameExists(_shipDoc.products_list[i]))
                    {
                        input.Add(_shipDoc.products_list[i]);
                    }
                }
            }
            else
            {
                input.AddRange(_shipDoc.products_list.ToArray());
            }
            object selected;
            if (InputUtils.SelectItemInList(input.ToArray(), "Выберите позицию", "Будут импортированы коды, тд и код страны", out selected, "ProductName", descMembers))
            {
                return selected as ShipmentProduct;
            }

            return null;
        }
        /// <summary>
        /// Builds one table row per code: a product with 3 codes gives 3 rows, each carrying the
        /// same RowID. Because &amp;&amp; short-circuits, the codes command runs only if the row
        /// command succeeds.
        /// </summary>
        private bool SetShipmentProduct(int RowID, ShipmentProduct prod)
        {
            GingerContext context = new GingerContext();
            context.Add("RowID", RowID);
            context.Add(NativeNameField, prod.ProductName);
            context.Add(GTDField, prod.GTD);
            context.Add(CountryCodeField, prod.CountryCode);

            DataTable table = new DataTable();
            table.Columns.Add("RowID", typeof(int));
            table.Columns.Add(CISField, typeof(string));
            for(int i =0; i < prod.KIList.Count; i++)
            {
                DataRow dr = table.NewRow();
                dr[0] = RowID;
                dr[1] = prod.KIList[i];
                table.Rows.Add(dr);
            }
            // Marks the built rows Unchanged before the table is handed to the command.
            table.AcceptChanges();

            return AppManager.ExecuteCommand(SetShipmentRowCommand, context)
                && AppManager.ExecuteCommand(SetShipmentCISInRowCommand, table);
        }
        public override void SetDocument(GingerCore.IGingerDocument value)
        {
            // The base runs first, and the state is then cleared so nothing from the previous
            // document survives. Each early return below leaves the later fields null.
            base.SetDocument(value);
            _shipDoc = null;
            _shipmentSource = null;
            _serviceCZ = null;
            if (value == null)
            {
                return;
            }

            int idService = ValueUtils.ValueAsInteger(AppManager.ExecuteScalar(GetCZServiceIDCommand, value.ValuesController.GetContext()));
            if (idService == 0)
            {
                return;
            }

            _serviceCZ = AppManager.GetService(idService) as CZService;
            if (_serviceCZ == null)
            {
                return;
            }

            // The stored source is read only once a CZ service is resolved; a null or DBNull
            // result leaves _shipDoc null.
            object value1 = AppManager.ExecuteScalar(ShipmentDocumentSourceCommand, value.ValuesController.GetContext());
            if (ValueUtils.IsNullOrDBNull(value1))
            {
                return;
            }
            LoadShipDoc(value1.ToString());
        }
        /// <summary>
        /// "Сопоставить" goes in bold at the top and offers only unmatched products. "весь список"
        /// is appended at the bottom and offers every product.
        /// </summary>
        protected override void AdditionInitialize()
        {
            ToolStripMenuItem item;
            item = new ToolStripMenuItem("Сопоставить");
            item.Font = new Font(Grid.ContextMenuStrip.Font, FontStyle.Bold);
            Grid.ContextMenuStrip.Items.Insert(0, item);
            item.Click += MenuRemainsView_Click;

            ToolStripItem allItem = Grid.ContextMenuStrip.Items.Add("Сопоставить (весь список)");
            allItem.Click += MenuAllView_Click;
        }

        /// <summary>
        /// InitializeComponent must run first so the toolbar and grid exist before buttons and
        /// handlers are attached.
        /// </summary>
        public InvoiceToShipmentLinkerComponent()
        {
            this.InitializeComponent();
            InitButtons();
            this.Grid.CellDoubleClick += Grid_CellDoubleClick;
        }

        /// <summary>
        /// Aborts without a message if no product is chosen, no row is current, or its RowID is
        /// missing or 0.
        /// </summary>
        private void SetShipmentProductAndRefresh(bool selectAll)
        {
            ShipmentProduct prod = SelectShipmentProduct(selectAll);
            if (prod == null)
            {
                return;
            }
            DataRow dr = GetCurrentRow();
            if (dr == null)
            {
                return;
            }
            int rid = ValueUtils.ValueAsInteger(dr["RowID"], 0);
            if (rid == 0)
            {
                return;
            }

            if (SetShipmentProduct(rid, prod))
            {
                // Re-reading the single row is tried first; if RefreshRow returns false, the whole
                // table is reloaded instead.
                if (TableController.RefreshRow(dr))
                {
                    Grid.Invalidate();
                    return;
                }

                // The cell position is captured before Reload and restored by index afterwards, so
                // the cursor returns to the same row and column numbers.
                int currentRow = Grid.CurrentCell.RowIndex;
                int currentCol = Grid.CurrentCell.ColumnIndex;
                Reload();
                Grid.CurrentCell = Grid[currentCol, currentRow];
            }
        }
        private void MenuRemainsView_Click(object sender, EventArgs e)
        {
            SetShipmentProductAndRefresh(false);
        }
        private void MenuAllView_Click(object sender, EventArgs e)
        {
            SetShipmentProductAndRefresh(true);
        }
        /// <summary>
        /// Uses the grid's current row rather than the clicked cell from e, the same as the
        /// "Сопоставить" menu item.
        /// </summary>
        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            SetShipmentProductAndRefresh(false);
        }
    }
}

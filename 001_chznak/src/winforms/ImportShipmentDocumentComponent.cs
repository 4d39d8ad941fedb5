/*
 * Loads a shipment document from XML, shows its rows, resolves its supplier and recipient, and
 * writes it into the application as a new document through configured commands. The XML comes from
 * one of three places: a file picked by the user, a document listed by a CZService, or a call to
 * LoadContent. After parsing, the component shares state in _content, _shipDoc, _dateExists,
 * _partnerID and _ourID. SetShipDoc refreshes the labels and runs the existence check and both
 * detections. OK runs CheckShipDoc, then creates the title, the rows and the CIS codes in that
 * order, and opens the result. SetAppManager must run first, because nearly every path uses
 * AppManager and the configured command IDs.
 */
#region Using

using GingerCore;
using GingerCore.Config;
using GingerCore.Generic;
using WeldaRel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Xml;
using static GingerCore.ValueUtils;

#endregion Using

namespace chznak.winforms
{
    [ConfigDisplayName("Импорт УПД")]
    [ConfigDescription("Визуальный компонент импорта упд как приходной накладной")]
    public partial class ImportShipmentDocumentComponent : UserControl, IVisualGingerComponent
    {
        /// <summary>
        /// Set only by SetAppManager. Caption, ConfigID, GetDisplayName and GetDescription read it,
        /// so they need SetAppManager to have succeeded.
        /// </summary>
        private ConfigGingerComponent _config;
        /// <summary>
        /// Parsed document. Null until a load succeeds, and LoadShipDoc sets it back to null when
        /// the UPD loader returns null.
        /// </summary>
        private ShipmentDocument _shipDoc;
        /// <summary>
        /// Supplier code. Zero means unresolved: CheckShipDoc blocks the import on zero, and
        /// lblPost_Click only acts on zero.
        /// </summary>
        private int _partnerID;
        /// <summary>
        /// Zero when no recipient detection command is configured, -1 when detection returned no
        /// ContextOurID, otherwise the detected or user-picked code.
        /// </summary>
        private int _ourID;
        /// <summary>
        /// Raw XML text of the current document. The title command receives it under
        /// ContextFileContent.
        /// </summary>
        private string _content;
        /// <summary>
        /// True only when a UPD date was found. It drives the date label and whether CreateTitle
        /// falls back to DateTime.Now.
        /// </summary>
        private bool _dateExists;

        /// <summary>
        /// Created in SetAppManager only when product definition is on and SelectProductComponentID
        /// is positive. While it is null, OnDefine uses the product reference book picker instead.
        /// </summary>
        private IObjectSelector _selectorComponent;

        /// <summary>
        /// Assigned in SetAppManager and cleared in Release.
        /// </summary>
        public GingerAppManager AppManager { get; private set; }

        #region Configuration

        /// <summary>
        /// Every Context* property is a key name used inside GingerContext objects passed to
        /// commands. This key carries shipment_id to the existence check and to the title command.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Параметр - идентификатор файла")]
        [PropertyDescription("Имя идентификатора файла в контексте")]
        public string ContextIdentFile { get; set; }

        /// <summary>
        /// When this is blank, the raw XML is not put into the title context at all.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Параметр - содержимое файла")]
        public string ContextFileContent { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - дата документа")]
        public string ContextDocDate { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - код контрагента")]
        public string ContextPartnerID { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - ИНН контрагента")]
        public string ContextPartnerINN { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - код нашей фирмы")]
        public string ContextOurID { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - ИНН нашей фирмы")]
        public string ContextOurINN { get; set; }

        /// <summary>
        /// Under the non-ReturnID insert path the title command returns the new document ID under
        /// this key. The same key passes that ID to each row command.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Параметр - номер документа")]
        public string ContextNewDocID { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - название товара")]
        public string ContextNativeName { get; set; }

        /// <summary>
        /// Added to the row context only while UseDefineProduct is on.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Параметр - код номенклатуры")]
        [PropertyDefaultValue("ProductID")]
        public string ContextProductID { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - количество")]
        public string ContextQuant { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - цена")]
        public string ContextPrice { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - ГТД")]
        public string ContextGTD { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - код страны")]
        public string ContextCountryCode { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - название страны")]
        public string ContextCountryName { get; set; }

        /// <summary>
        /// Receives the new row ID from the non-ReturnID row insert, and passes the row ID to the
        /// CIS command.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Параметр - код записи накладной")]
        public string ContextNewRowID { get; set; }

        [Configurable]
        [PropertyDisplayName("Параметр - CIS")]
        public string ContextCIS { get; set; }

        /// <summary>
        /// Key read from the partner detection result. If it is absent, PartnerName is left as it
        /// was.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Поле - название контрагента")]
        [PropertyDefaultValue("PartnerName")]
        [PropertyDescription("Поле в справочнике контрагентов отображаемое как название поставщика")]
        public string FieldPartnerName { get; set; }

        /// <summary>
        /// Scalar result 0 means the document is not loaded yet. Any other value, including a
        /// result ValueAsInteger cannot convert (default -1), counts as already loaded.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.SelectValue)]
        [PropertyDisplayName("Команда проверки существования документа")]
        public int CheckExistsCommand { get; set; }


        /// <summary>
        /// Expected to put ContextPartnerID into the context for the sender INN. If it is not
        /// configured, a warning is sent and the supplier stays 0.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Select)]
        [PropertyDisplayName("Команда определения контрагента")]
        public int DetectPartnerIDCommand { get; set; }

        /// <summary>
        /// When this command exists, an unresolved supplier becomes clickable, and CheckShipDoc
        /// offers to bind the INN.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Execute)]
        [PropertyDisplayName("Команда привязки ИНН к контрагенту")]
        public int SetPartnerINNCommand { get; set; }

        /// <summary>
        /// Whether this command exists decides if a recipient is required anywhere: detection, the
        /// check before import, and the title context.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Select)]
        [PropertyDisplayName("Команда определения нашй фирмы")]
        public int DetectOurIDCommand { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteInsert)]
        [PropertyDisplayName("Команда импорта документа")]
        [PropertyDescription("Команда создания заголовка документа из загруженных данных")]
        public int ImportTitleCommand { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteInsert)]
        [PropertyDisplayName("Команда импорта строки")]
        [PropertyDescription("Команда создания строки документа из загруженных данных")]
        public int ImportRowCommand { get; set; }

        /// <summary>
        /// Executed once per code in a row's KIList, and only for rows that were created
        /// successfully.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Execute)]
        [PropertyDisplayName("Команда загрузки CIS")]
        [PropertyDescription("Загрузка привязанного к строке кода маркировки")]
        public int ImportCISCommand { get; set; }

        [Configurable(typeof(ConfigDocument))]
        [PropertyDisplayName("Тип импортируемого документа")]
        public int DocumentTypeID { get; set; }

        [Configurable(typeof(ConfigReferenceBook))]
        [PropertyDisplayName("Справочник контрагентов")]
        public int PartnerReferenceID { get; set; }

        [Configurable(typeof(ConfigReferenceBook))]
        [PropertyDisplayName("Справочник наших фирм")]
        public int OurFirmReferenceID { get; set; }

        [Configurable(typeof(ConfigReferenceBook))]
        [PropertyDisplayName("Справочник номенклатуры")]
        public int ProductReferenceID { get; set; }

        [Configurable(typeof(ConfigGingerComponent))]
        [SelectType(typeof(IObjectSelector))]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Подбор номенклатуры")]
        [PropertyDescription("Компонент для подбора номенклатуры. Если не задан, то будет использован справочник номенклатуры. Требуется только, если включено определение товара.")]
        public int SelectProductComponentID { get; set; }

        /// <summary>
        /// Chooses between ExecuteInsertCommandReturnID and ExecuteInsertCommand, the latter
        /// reading the new ID back from ContextNewDocID or ContextNewRowID.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Использовать ReturnID")]
        [PropertyDescription("Для команд создания заголовка и строк использовать метод 'InsertCommandWithReturnID")]
        [PropertyDefaultValue(false)]
        public bool UseReturnIDInsertCommands { get; set; }

        [Configurable]
        [PropertyDisplayName("Определять товар")]
        [PropertyDescription("Определять товар в документе. Импорт без определения товара будет невозможен")]
        public bool UseDefineProduct 
        {
            // Stored on the viewer itself, so the grid and this component always agree.
            // Configuration applied in SetAppManager overwrites the designer's initial true.
            get { return shipmentDocumentRowsViewer1.UseDefineProductID; }
            set { shipmentDocumentRowsViewer1.UseDefineProductID = value; }
        }

        /// <summary>
        /// Zero leaves product cells unformatted in the grid.
        /// </summary>
        [Configurable(typeof(ConfigEntityInfo))]
        [PropertyDisplayName("Сущность номенклатуры")]
        [PropertyDescription("Менеджер сущностей для получения отображаемого вида номенклатуры. Требуется только, если включено определение товара")]
        public int ProductEntityID { get; set; }

        /// <summary>
        /// If no service with this ID exists, every registered CZService is queried instead.
        /// </summary>
        [Configurable(typeof(ConfigService))]
        [SelectType(typeof(CZService))]
        [PropertyDisplayName("Сервис Честного Знака")]
        [PropertyDescription("Если указан то будет использоваться именно этот сервис из нескольких")]
        [ConfigOptional]
        public int CZServiceID { get; set; }


        #endregion Configuration

        public ImportShipmentDocumentComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true unconditionally, so SetAppManager's result depends only on the AppManager
        /// and configuration checks before it.
        /// </summary>
        bool ValidateRequied()
        {
            return true;
        }

        #region Interface implementation

        /// <summary>
        /// Reports that the component may always be closed.
        /// </summary>
        public bool Closeable
        {
            get
            {
                return true;
            }
        }

        public string Caption
        {
            get
            {
                return _config.DisplayName;
            }
        }

        public int ConfigID
        {
            get
            {
                return _config.ID;
            }
        }

        #endregion Interface implementation

        #region Load functions

        /// <summary>
        /// With XmlResolver set to null, no external resources such as DTDs are fetched. The stored
        /// content is the re-serialized OuterXml, not the file's original bytes, and LoadShipDoc
        /// parses it again.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog d = new OpenFileDialog())
            {
                d.Filter = "XML|*.xml";
                if (d.ShowDialog() == DialogResult.OK)
                {
                    var x = new XmlDocument { XmlResolver = null };
                    x.Load(d.FileName);
                    _content = x.OuterXml;
                    LoadShipDoc();
                }
            }
        }

        /// <summary>
        /// Parses _content as a UPD. A null result returns before SetShipDoc, so neither the labels
        /// nor the detections run.
        /// </summary>
        private void LoadShipDoc()
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(_content);

            _shipDoc = CZDocLoader.LoadUpdXMLDocument(doc);
            if (_shipDoc == null)
                return;
            // Replaces shipment_id with the file ID read from the UPD. That ID feeds the existence
            // check, the identifier label and the title command.
            _shipDoc.shipment_id = CZDocLoader.GetUpdFileID(doc);
            DateTime? d = CZDocLoader.GetUDPDate(doc);
            if (d.HasValue)
            {
                _shipDoc.move_document_date = d.Value;
                _dateExists = true;
            }
            else
            {
                _dateExists = false;
            }
            SetShipDoc();
        }

        /// <summary>
        /// Used for LP_SHIP_GOODS_XML documents. No date is read from this format, so _dateExists
        /// is false and the title gets the current time.
        /// </summary>
        private void LoadShipDocGoodsXML(string content)
        {
            if (string.IsNullOrEmpty(content))
                return;
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            _content = content;
            doc.LoadXml(_content);
            _shipDoc = CZDocLoader.LoadTransferXMLDocument(doc);
            _dateExists = false;
            SetShipDoc();
        }

        /// <summary>
        /// Gate before import, checked in this order: product mapping, supplier, recipient. Each
        /// failure shows a message and returns false, so nothing is written.
        /// </summary>
        private bool CheckShipDoc()
        {
            if (_shipDoc == null)
                return false;

            if(UseDefineProduct)
            {
                // Counts undefined rows. For example, with 3 rows of which one is undefined, cnt
                // is 1 and the error names 1 unmatched item.
                int cnt = 0;
                foreach (var prod in _shipDoc.products_list)
                    if (!prod.IsDefined())
                        cnt++;
                if(cnt>0)
                {
                    string msg = "Требуется сопоставить товары с номенклатурой! \r\n Не сопоставлено " + cnt.ToString();
                    AppManager.SendMessage(msg, GetDisplayName(), MessageLevel.Error);
                    return false;
                }
            }

            // With no binding command, an unresolved supplier simply blocks the import. With one,
            // the user picks a partner, the sender INN is bound to it, detection reruns, and the
            // whole check recurses so products and recipient are validated again.
            if (_partnerID == 0 )
            {
                MessageBox.Show("Контрагент не определен!");
                if (!AppManager.ConfigManager.Commands.Exists(SetPartnerINNCommand))
                    return false;
                CompaundItem item;
                if (AppManager.SelectCompaundItem(PartnerReferenceID, out item))
                {
                    // A picked key that is not a positive integer aborts without binding.
                    int id = ValueAsInteger(item.Key);
                    if (id <= 0)
                        return false;
                    GingerContext context = new GingerContext();
                    context.Add(ContextPartnerINN, _shipDoc.trade_participant_inn_sender);
                    context.Add(ContextPartnerID, item.Key);
                    if (AppManager.ExecuteCommand(SetPartnerINNCommand, context))
                    {
                        DetectPartnerID();
                        return CheckShipDoc();
                    }
                }
                return false;
            }
            // The recipient is demanded only when a detection command is configured, and the user
            // is prompted only while no positive _ourID is resolved.
            if(AppManager.ConfigManager.Commands.Exists(DetectOurIDCommand))
            if (_ourID <= 0)
            {
                    MessageBox.Show("Получатель не определен!");
                    CompaundItem item;
                    if (AppManager.SelectCompaundItem(OurFirmReferenceID, out item))
                    {
                        _ourID = ValueAsInteger(item.Key);
                    }
                    if (_ourID <= 0)
                        return false;
            }

            return true;
        }

        /// <summary>
        /// Must run after _shipDoc is set. The existence check runs after the date label, and on a
        /// hit it replaces the identifier text with a red warning. Partner and recipient detection
        /// come last and also need AppManager.
        /// </summary>
        private void SetShipDoc()
        {
            shipmentDocumentRowsViewer1.SetShipmentDocument(_shipDoc);
            lblDocIdent.Text = "Идентификатор: " + _shipDoc.shipment_id;
            if (_dateExists)
            {
                lblDocDate.Text = "Дата: " + _shipDoc.move_document_date.ToShortDateString();
                lblDocDate.ForeColor = SystemColors.ControlText;
            }
            else
            {
                lblDocDate.Text = "ДОКУМЕНТ НЕ ИМЕЕТ ДАТЫ!!!";
                lblDocDate.ForeColor = Color.Red;
            }

            if (ShipDocExists())
            {
                lblDocIdent.ForeColor = Color.Red;
                lblDocIdent.Text = "ДОКУМЕНТ УЖЕ ЗАГРУЖЕН! (" + _shipDoc.shipment_id + ")";
            }
            else
            {
                lblDocIdent.ForeColor = SystemColors.ControlText;
            }

            DetectPartnerID();
            DetectOurID();
        }

        /// <summary>
        /// ValueAsInteger defaults to -1, so a null or non-numeric scalar counts as existing. For
        /// example, null gives -1, which returns true.
        /// </summary>
        private bool ShipDocExists()
        {
            GingerContext context = new GingerContext(ContextIdentFile, _shipDoc.shipment_id);
            int res = ValueAsInteger(AppManager.ExecuteScalar(CheckExistsCommand, context), -1);
            if (res == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Resolves the supplier from the sender INN. The ID is read back from the same context
        /// object that was passed to ExecuteContext, after checking that the returned context
        /// contains ContextPartnerID.
        /// </summary>
        private void DetectPartnerID()
        {
            if (!AppManager.ConfigManager.Commands.Exists(DetectPartnerIDCommand))
            {
                AppManager.SendMessage("Процедура поиска контрагента не определена!", "ВНИМАНИЕ!", MessageLevel.Warn);
                _partnerID = 0;
                lblPost.Text = "ИНН: " + _shipDoc.trade_participant_inn_sender;
            }
            else
            {
                GingerContext context = new GingerContext(ContextPartnerINN, _shipDoc.trade_participant_inn_sender);
                if (AppManager.ExecuteContext(DetectPartnerIDCommand, context).Contains(ContextPartnerID))
                {
                    _partnerID = ValueAsInteger(context[ContextPartnerID]);
                    if (context.Contains(FieldPartnerName))
                        _shipDoc.PartnerName = context.GetStringOrEmpty(FieldPartnerName) + " ИНН: " + _shipDoc.trade_participant_inn_sender; 
                }
                else
                {
                    _partnerID = 0;
                    _shipDoc.PartnerName = "Поставщик не определен! ИНН: " + _shipDoc.trade_participant_inn_sender;
                }
            }


            // The font and cursor are reset first, so an underline from an earlier document does
            // not persist. The underline and hand cursor appear only when lblPost_Click could
            // actually bind the INN.
            if (_partnerID == 0)
            {
                lblPost.Font = new Font(this.Font, FontStyle.Regular);
                lblPost.Cursor = Cursors.Default;
                lblPost.Text = _shipDoc.PartnerName;
                lblPost.ForeColor = Color.Red;
                if (AppManager.ConfigManager.Commands.Exists(SetPartnerINNCommand))
                {
                    lblPost.Text += " (нажмите, чтобы добавить сведения)";
                    lblPost.Font = new Font(this.Font, FontStyle.Underline);
                    lblPost.Cursor = Cursors.Hand;
                }
            }
            else
            {
                lblPost.Text = "Поставщик: " + _shipDoc.PartnerName;
                lblPost.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Resolves our firm from the receiver INN. With no command configured, _ourID becomes 0
        /// and the label is greyed out to say no recipient is needed.
        /// </summary>
        private void DetectOurID()
        {
            if (!AppManager.ConfigManager.Commands.Exists(DetectOurIDCommand))
            {
                lblOurID.Text = "Определение получателя не требуется";
                lblOurID.ForeColor = Color.Gray;
                _ourID = 0;
                return;
            }

            GingerContext context = new GingerContext(ContextOurINN, _shipDoc.trade_participant_inn_receiver);
            if (AppManager.ExecuteContext(DetectOurIDCommand, context).Contains(ContextOurID))
                _ourID = ValueAsInteger(context[ContextOurID]);
            else
                _ourID = -1;

            // A detected 0 is shown in normal colour, yet CheckShipDoc still prompts for it
            // because it tests _ourID <= 0.
            if (_ourID < 0)
            {
                lblOurID.ForeColor = Color.Red;
            }
            else
            {
                lblOurID.ForeColor = SystemColors.ControlText;
            }

            lblOurID.Text = "Код получателя: " + _ourID.ToString();
        }

        #endregion Load functions

        /// <summary>
        /// Returns the new document ID, or 0 when no document is loaded or the insert fails.
        /// Without a UPD date, DateTime.Now is sent as the document date.
        /// </summary>
        private int CreateTitle()
        {
            if (_shipDoc == null)
                return 0;
            GingerContext context = new GingerContext();
            context.Add(ContextIdentFile, _shipDoc.shipment_id);
            if (_dateExists)
                context.Add(ContextDocDate, _shipDoc.move_document_date);
            else
                context.Add(ContextDocDate, DateTime.Now);
            if(!string.IsNullOrWhiteSpace(ContextFileContent))
                context.Add(ContextFileContent, _content);
            context.Add(ContextPartnerID, _partnerID);
            context.Add(ContextPartnerINN, _shipDoc.trade_participant_inn_sender);
            // ContextOurID is sent only under the same condition under which CheckShipDoc demanded
            // a recipient.
            if (AppManager.ConfigManager.Commands.Exists(DetectOurIDCommand))
                context.Add(ContextOurID, _ourID);

            if (UseReturnIDInsertCommands)
            {
                object res;
                if (AppManager.ExecuteInsertCommandReturnID(AppManager.ConfigManager.Commands.Find(ImportTitleCommand), context, out res))
                    return ValueAsInteger(res);
                else
                    return 0;
            }
            else
            {
                if (AppManager.ExecuteInsertCommand(AppManager.ConfigManager.Commands.Find(ImportTitleCommand), context, ContextNewDocID))
                    return ValueAsInteger(context[ContextNewDocID]);
                else
                    return 0;
            }
        }

        /// <summary>
        /// The command's result is ignored, so a failed CIS insert does not stop the loop in
        /// CreatePrihodDocument.
        /// </summary>
        private void AppendCIS (string CIS, int rowID)
        {
            GingerContext context = new GingerContext();
            context.Add(ContextCIS, CIS);
            context.Add(ContextNewRowID, rowID);
            AppManager.ExecuteCommand(ImportCISCommand, context);
        }
        /// <summary>
        /// Returns the new row ID, or 0 on failure. The price is the total with VAT divided by the
        /// declared quantity; for example, 1200 over 4 gives 300.
        /// </summary>
        private int CreateRow(ShipmentProduct prod, int docID)
        {
            GingerContext context = new GingerContext();
            context.Add(ContextNativeName, prod.ProductName);
            context.Add(ContextQuant, prod.DeclaredQuantaty);
            context.Add(ContextPrice, prod.SumWithNDS / prod.DeclaredQuantaty);
            context.Add(ContextGTD, prod.GTD);
            context.Add(ContextCountryCode, prod.CountryCode);
            context.Add(ContextCountryName, prod.CountryName);
            context.Add(ContextNewDocID, docID);
            if(UseDefineProduct)
                context.Add(ContextProductID, prod.ProductID);

            if (UseReturnIDInsertCommands)
            {
                object res;
                if (AppManager.ExecuteInsertCommandReturnID(AppManager.ConfigManager.Commands.Find(ImportRowCommand), context, out res))
                    return ValueAsInteger(res);
                else
                    return 0;
            }
            else
            {
                if (AppManager.ExecuteInsertCommand(AppManager.ConfigManager.Commands.Find(ImportRowCommand), context, ContextNewRowID))
                    return ValueAsInteger(context[ContextNewRowID]);
                else
                    return 0;
            }
        }

        /// <summary>
        /// The title is created first because every row needs its docID. A row that returns 0 skips
        /// its CIS codes, but the remaining rows are still processed. The title ID is returned, or
        /// 0 when the title failed.
        /// </summary>
        private int CreatePrihodDocument()
        {
            int docID = CreateTitle();
            if(docID>0)
            {
                foreach (var row in _shipDoc.products_list)
                {
                    int rowID = CreateRow(row, docID);
                    if(rowID>0)
                    {
                        foreach (string cis in row.KIList)
                            AppendCIS(cis, rowID);
                    }
                }
            }
            return docID;
        }

        /// <summary>
        /// The wait cursor is restored in finally, even if creation or opening throws.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!CheckShipDoc())
                return;
            try
            {
                Cursor = Cursors.WaitCursor;
                int id = CreatePrihodDocument();
                AppManager.OpenDocument(DocumentTypeID, id);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Closing goes through VisualComponentsManager rather than disposing the control directly.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            AppManager.VisualComponentsManager.Close(this);
        }

        /// <summary>
        /// Public entry for UPD text. Null or empty text is ignored and the current document is
        /// kept.
        /// </summary>
        public void LoadContent(string content)
        {
            if (string.IsNullOrEmpty(content))
                return;
            _content = content;
            LoadShipDoc();
        }

        /// <summary>
        /// Collects incoming documents from the chosen service or from all CZServices, and lets the
        /// user pick one by senderName with date, status and type columns. Content is fetched from
        /// the service named by the document's ServiceID, then dispatched by type; other types
        /// produce only a warning.
        /// </summary>
        private void btnImportCZ_Click(object sender, EventArgs e)
        {
            IGingerService[] services;
            List<CZDoc> docs = new List<CZDoc>();
            if (AppManager.ConfigManager.Services.Exists(CZServiceID))
            {
                services = new CZService[1] { AppManager.GetService(CZServiceID) as CZService };
            }
            else
            {
                services = AppManager.GetServices(typeof(CZService));
            }

            foreach (CZService service in services)
            {
                List<CZDoc> dlist = new List<CZDoc>();
                service.GetInputDocuments(dlist);
                docs.AddRange(dlist.ToArray());
            }
            object res;
            if (InputUtils.SelectItemInList(docs.ToArray(), "Поступления в ЧЗ", "Выберите приходный документ для загрузки содержимого", out res, "senderName",
                new string[] { "docDate", "status", "type" }))
            {
                CZDoc doc = res as CZDoc;
                CZService service = AppManager.GetService(doc.ServiceID) as CZService;

                switch (doc.type)
                {
                    case "UNIVERSAL_TRANSFER_DOCUMENT":
                        LoadContent(service.GetDocumentContent(doc.number));
                        break;
                    case "LP_SHIP_GOODS_XML":
                        LoadShipDocGoodsXML(service.GetDocumentContent(doc.number));
                        break;
                    default:
                        AppManager.SendMessage("Unsupported type", service.GetDisplayName(), MessageLevel.Warn);
                        break;
                }
            }
        }

        /// <summary>
        /// Every condition must hold before the partner picker opens. Short-circuit order means the
        /// dialog is shown only when the supplier is unresolved, an INN exists and the binding
        /// command is configured.
        /// </summary>
        private void lblPost_Click(object sender, EventArgs e)
        {
            CompaundItem item;
            if (_partnerID == 0 && _shipDoc != null && !string.IsNullOrWhiteSpace(_shipDoc.trade_participant_inn_sender) && 
                AppManager.ConfigManager.Commands.Exists(SetPartnerINNCommand) && 
                AppManager.SelectCompaundItem(PartnerReferenceID, out item))
            {
                GingerContext context = new GingerContext(ContextPartnerID, item.Key);
                context.Add(ContextPartnerINN, _shipDoc.trade_participant_inn_sender);
                if (AppManager.ExecuteCommand(AppManager.ConfigManager.Commands.Find(SetPartnerINNCommand), context))
                {
                    DetectPartnerID();
                }
            }
        }

        #region Visual component interface implementation

        /// <summary>
        /// Never blocks closing.
        /// </summary>
        public bool AllowCloseNow()
        {
            return true;
        }

        /// <summary>
        /// Has nothing to redraw on request.
        /// </summary>
        public void RefreshView()
        {
        }

        /// <summary>
        /// Must be called before any other use of the component. Applying the extended properties
        /// sets every Configurable property, including UseDefineProduct on the viewer, so the
        /// selector is created only after that. It returns false when the manager is null or the
        /// config is not a ConfigGingerComponent.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
                return false;
            _config = config as ConfigGingerComponent;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            _config.GetExtendedConfigProperties().Apply(this);
            lblDisplayName.Text = _config.DisplayName;
            lblDescription.Text = _config.Description;
            WeldaRel.VisualStyler style = WeldaRel.VisualStyler.TryGetVisualStyler(AppManager);
            if (style != null)
            {
                BackColor = style.ControlBackColor;
                style.ApplyOKButton(btnOk);
                style.ApplyCancelButton(btnCancel);
                style.Apply(shipmentDocumentRowsViewer1.Grid);
            }

            if (UseDefineProduct && SelectProductComponentID > 0)
            {
                _selectorComponent = AppManager.CreateComponent(SelectProductComponentID) as IObjectSelector;
            }

            //MenuItems
            ConfigMenuItem[] items = AppManager.ConfigManager.GetMenuItems(GingerObjectCategory.ComponentOnly, ConfigID, true, AppManager.DevelopeMode);
            // Group items become drop-down buttons holding their children, and all other items are
            // added flat. Every clickable item keeps its ConfigMenuItem in Tag for MenuItem_Click.
            if(items != null)
                for(int i=0; i<items.Length; i++)
                {
                    if(items[i].Action == MenuActionType.Group)
                    {
                        ToolStripDropDownButton b = new ToolStripDropDownButton(items[i].DisplayName, VisualComponentManagerWinForms.GetImage(items[i]));
                        shipmentDocumentRowsViewer1.ToolStrip.Items.Add(b);
                        ConfigMenuItem[] childs = AppManager.ConfigManager.GetChildMenuItems(items[i], AppManager.DevelopeMode);
                        if(childs !=null)
                            for(int j=0; j<childs.Length; j++)
                            {
                                ToolStripItem ti = b.DropDownItems.Add(childs[j].DisplayName, VisualComponentManagerWinForms.GetImage(childs[j]));
                                ti.Tag = childs[j];
                                ti.Click += MenuItem_Click;
                            }
                    }
                    else
                    {
                        Image img = VisualComponentManagerWinForms.GetImage(items[i]);
                        ToolStripItem ti = shipmentDocumentRowsViewer1.ToolStrip.Items.Add(items[i].DisplayName, img);
                        ti.Tag = items[i];
                        ti.Click += MenuItem_Click;
                    }
                }

            return ValidateRequied();
        }

        /// <summary>
        /// Runs the menu action with the current document under the key "ShipmentDocument", which
        /// may be null when nothing is loaded. The grid is then invalidated so any product changes
        /// made by the action are redrawn.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            ConfigMenuItem item = (sender as ToolStripItem).Tag as ConfigMenuItem;
            if (item == null)
                return;

            GingerContext context = new GingerContext("ShipmentDocument", _shipDoc);

            AppManager.ConfigMenuExec(item, context);

            shipmentDocumentRowsViewer1.Grid.Invalidate();
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        public string GetDescription()
        {
            return _config.Description;
        }

        /// <summary>
        /// Drops the manager reference; the component needs SetAppManager again before further use.
        /// </summary>
        public void Release()
        {
            if (AppManager != null)
                AppManager = null;
        }

        #endregion Visual component interface implementation

        /// <summary>
        /// Adds _ourID to the product's context before picking. Without a selector, the reference
        /// book picker opens preselected on the current ProductID. With one, the selector is
        /// searched by product name, and a null result leaves ProductID unchanged.
        /// </summary>
        private void shipmentDocumentRowsViewer1_OnDefine(object sender, ShipmentProductEventArgs e)
        {
            var tctx = e.Product.GetContext();
            tctx.Add(ContextOurID, _ourID);
            if (_selectorComponent == null)
            {
            CompaundItem item;
            if (AppManager.SelectCompaundItem(ProductReferenceID, out item, e.Product.ProductID, tctx))
            {
                e.Product.ProductID = item.Key.ToString();
            }
            }
            else
            {
                object newvalue;
                if (_selectorComponent.Select(new GingerContext(ContextNativeName, e.Product.ProductName), out newvalue) && newvalue != null)
                {
                    e.Product.ProductID = newvalue.ToString();
                }
            }
        }

        /// <summary>
        /// Resets the product's ID to the string "0".
        /// </summary>
        private void shipmentDocumentRowsViewer1_OnDismiss(object sender, ShipmentProductEventArgs e)
        {
            e.Product.ProductID = "0";
        }

        /// <summary>
        /// Replaces each product cell value with the entity formatter's display value, but only
        /// when an entity is configured.
        /// </summary>
        private void shipmentDocumentRowsViewer1_OnProductFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (ProductEntityID == 0)
                return;

            e.Value = AppManager.GetEntityManager(ProductEntityID).Formatter.GetDisplayValue(e.Value);
        }
    }
}

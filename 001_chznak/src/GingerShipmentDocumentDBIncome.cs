/*
 * Links an incoming shipment record to the XML document stored for it in the database, and tracks
 * which marking codes have been accepted against it. On load, the stored XML is parsed into
 * Shipment, and then the accepted-code list is read from a local text file or from the database,
 * depending on AcceptedListInLocalFile. The public methods act on that shared Shipment state: they
 * replace or blank the stored XML, save the accepted list, copy the document's codes into the
 * accepted list, and import the document's product rows (optionally with their linked codes) into
 * the database. Each database step goes through configured command IDs with the current
 * ValuesController context, so those commands must be set up for the methods that use them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using GingerCore;
using GingerCore.Config;
using System.Windows.Forms;
using System.Xml;

namespace chznak
{

    /// <summary>
    /// Интеграция с документом приемки.
    /// </summary>
    [ConfigDescription("Приемочный документ на маркированный товар")]
    public class GingerShipmentDocumentDBIncome : DocumentController
    {

        /// <summary>
        /// Parsed shipment document for the current record, including its product rows and the
        /// in-memory list of accepted codes; a new instance is created before every load.
        /// </summary>
        public ShipmentDocument Shipment { get; private set; }

        /// <summary>
        /// Команда получения содержимого документа
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.SelectScalar), PropertyDescription("Команада получения содержимого документа")]
        public int GetShipmentContentCommandID { get; set; }

        /// <summary>
        /// Receives the raw XML text for DocumentID; UploadContent writes a file's XML through it
        /// and RemoveContent writes an empty string.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.Update)]
        public int SetShipmentContentCommandID { get; set; }

        /// <summary>
        /// Receives the file identifier read from the ИдФайл attribute on upload, or an empty
        /// string on removal.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.Update)]
        public int SetShipmentFileCommandID { get; set; }

        /// <summary>
        /// Returns the accepted codes for the current context; LoadAcceptedList reads only the
        /// first column of each row.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.SelectTable), ConfigDisposable(false)]
        public int GetAcceptedListCommandID { get; set; }

        /// <summary>
        /// Inserts the table built in SaveAcceptedCIS, which holds one row per code with the
        /// AcceptedCISFieldName and KeyFieldName columns.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.InsertTable), ConfigDisposable(false)]
        public int AddAcceptedCisCommandID { get; set; }

        /// <summary>
        /// Deletes the stored accepted codes; SaveAcceptedCIS runs it before re-inserting, and
        /// ClearAcceptedList runs it on its own.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.Delete), ConfigDisposable(false)]
        public int ClearAcceptedListCommandID { get; set; }

        /// <summary>
        /// Column name for the code in the table passed to AddAcceptedCisCommandID; it is also that
        /// table's primary key.
        /// </summary>
        [Configurable]
        public string AcceptedCISFieldName { get; set; }

        /// <summary>
        /// Команда удаления ВСЕХ записей заказа
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.Delete), PropertyDescription("Команда удаления ВСЕХ записей заказа")]
        public int DeleteExistsRowsCommandID { get; set; }

        /// <summary>
        /// Команда импорта записи заказа из ShipmentDocument
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.InsertTable), PropertyDescription("Команда импорта записи заказа из ShipmentDocument")]
        public int ImportRowCommandID { get; set; }

        /// <summary>
        /// Имя параметра контекста для кода товара
        /// </summary>
        [Configurable, ConfigImportant, PropertyDisplayName("Контекст ProductID"), PropertyDescription("Название параметра без '@'")]
        public string ImportProductIDContextName { get; set; }

        /// <summary>
        /// Имя параметра контекста для штринхода
        /// </summary>
        [Configurable, ConfigImportant, PropertyDisplayName("Контекст GTIN"), PropertyDescription("Название параметра без '@'")]
        public string ImportGTINContextName { get; set; }

        /// <summary>
        /// Имя параметра контекста для количество
        /// </summary>
        [Configurable, ConfigImportant, PropertyDisplayName("Контекст Quant"), PropertyDescription("Название параметра без '@'")]
        public string ImportQuantContextName { get; set; }

        /// <summary>
        /// Имя параметра контекста для цены
        /// </summary>
        [Configurable, ConfigImportant, PropertyDisplayName("Контекст Price"), PropertyDescription("Название параметра без '@'")]
        public string ImportPriceContextName { get; set; }

        /// <summary>
        /// Имя параметра контекста для ГТД
        /// </summary>
        [Configurable, PropertyDisplayName("Контекст GTD"), PropertyDescription("Название параметра без '@'")]
        public string ImportGTDContextName { get; set; }

        /// <summary>
        /// Имя параметра контекста для кода страны
        /// </summary>
        [Configurable, PropertyDisplayName("Контекст CountryCode"), PropertyDescription("Название параметра без '@'")]
        public string ImportCountryCodeContextName { get; set; }

        /// <summary>
        /// Имя параметра контекста для имени страны
        /// </summary>
        [Configurable, PropertyDisplayName("Контекст CountryName"), PropertyDescription("Название параметра без '@'")]
        public string ImportCountryNameContextName { get; set; }

        /// <summary>
        /// Команда для определения товарной позиции
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.SelectScalar), PropertyDescription("Команда определения товарной позиции по GTIN (и контексту документа)")]
        public int DetectProductCommandID { get; set; }


        /// <summary>
        /// Команда для проверки наличия в БД записей
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.SelectScalar), PropertyDisplayName("Проверка наличия записей в БД"), PropertyDescription("Скалярная команда которая возвращает количество записей в базе данных")]
        public int DetectRowExistanceCommandID { get; set; }

        /// <summary>
        /// Команда для удаления всех кодов документа
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.Delete), PropertyDisplayName("Удаление сохраненных кодов в БД"), PropertyDescription("Команда выполныет очистку сохраненных кодов"), ConfigDisposable(false)]
        public int ClearDocumentCISCommandID { get; set; }

        /// <summary>
        /// Команда для записи всех кодов документа
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.InsertTable), PropertyDisplayName("Импорт в принятые коды в БД из документа"), PropertyDescription("Команда импорта для записи развернутой информации с кодами документа в БД"), ConfigDisposable(false)]
        public int SaveDocumentCISCommandID { get; set; }

        /// <summary>
        /// Просканированные коды хранить в локальном файле или в БД
        /// </summary>
        [Configurable, PropertyDescription("Просканированные коды записываются в локальный файл")]
        public bool AcceptedListInLocalFile { get; set; }

        /// <summary>
        /// Записывать коды в БД одновременно с сохранением записей
        /// </summary>
        [Configurable, PropertyDescription("Записывать коды в БД одновременно с импортом записей")]
        public bool SaveCisWithPriem { get; set; }

        /// <summary>
        /// When greater than zero, ImportPriemRows switches to a two-step insert: first the rows
        /// with returned RowIDs, then one (code, RowID) pair per linked code.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand)), ConfigCommandMethod(CommandMethod.InsertTable), PropertyDescription("Записать привязанные коды к записи документа. Два параметра: @RowID и @CIS)")]
        public int ImportLinkedCISForRowCommandID { get; set; }

        [ConfigurableAttribute(typeof(ConfigService)), PropertyDescription("Сервис честного знака")]
        public int CZServiceID { get; set; }

        /// <summary>
        /// Builds a per-document path under the application's home folder. For example, DocumentID
        /// 42 gives AcceptedCIS/42.txt, and the folder is created on first use.
        /// </summary>
        private string GetLocalAcceptedCISFileName()
        {
            string fn = DocumentID.ToString() + ".txt";
            string dp = Path.Combine(AppManager.HomePath, "AcceptedCIS");
            if (!Directory.Exists(dp))
            {
                Directory.CreateDirectory(dp);
            }
            return Path.Combine(dp, fn);
        }

        private void LoadAcceptedList()
        {
            // The list is cleared first so that both sources replace its contents instead of
            // appending to a stale list.
            Shipment.accepted_cis_lis.Clear();
            if (AcceptedListInLocalFile)
            {
                string fn = GetLocalAcceptedCISFileName();
                if (File.Exists(fn))
                {
                    // Each line of the file is one code, which matches the format
                    // File.WriteAllLines produces in SaveAcceptedCIS.
                    Shipment.accepted_cis_lis.AddRange(File.ReadAllLines(fn));
                }
                return;
            }

            // In database mode a null table leaves the list empty.
            DataTable dataTable = AppManager.ExecuteSelectCommand(GetAcceptedListCommandID, ValuesController.GetContext());
            if (dataTable == null)
            {
                return;
            }
            for (int i = 0; i < dataTable.Rows.Count; ++i)
            {
                Shipment.accepted_cis_lis.Add(dataTable.Rows[i][0].ToString());
            }
            dataTable.EmptyDataTable();
            dataTable.Dispose();
        }

        private int DBRowsCount()
        {
            // -1 is the fallback when the scalar cannot be read as an integer; ImportPriemRows
            // treats any negative value as failure and 0 as "no rows".
            return AppManager.ExecuteScalar(DetectRowExistanceCommandID, ValuesController.GetContext()).ValueAsInteger(-1);
        }

        protected override void LoadDataBefore()
        {
            base.LoadDataBefore();
            // Starting from an empty document means that if the stored XML is missing, blank or
            // unparsable, Shipment holds no data from a previous record.
            Shipment = new();
        }

        protected override void LoadDataAfter()
        {
            base.LoadDataAfter();
            // The stored XML is read as a scalar; a null, DBNull or whitespace value leaves
            // Shipment empty and skips loading the accepted list.
            object ret = AppManager.ExecuteScalar(GetShipmentContentCommandID, ValuesController.GetContext());
            if (ret.IsNullOrDBNull())
            {
                return;
            }
            string xmlstr = ret.ToString();
            if (string.IsNullOrWhiteSpace(xmlstr))
            {
                return;
            }
            XmlDocument doc = new();
            try
            {
                // Parse errors are reported and end the load, so the accepted list is not loaded
                // for a document that failed to parse.
                doc.LoadXml(xmlstr);
            }
            catch (Exception ex)
            {
                AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                return;
            }
             // The loader's result replaces the empty instance, and the accepted list is loaded
             // into it afterwards, because LoadAcceptedList writes into Shipment.accepted_cis_lis.
             Shipment=CZDocLoader.LoadUpdXMLDocument(doc);
            LoadAcceptedList();
        }

        /// <summary>
        /// Присвоить содержимое заказа
        /// </summary>
        public void UploadContent()
        {
            // Both update commands must be configured before anything is written, so the content
            // and its file id are never set half-way by a missing command.
            if (!AppManager.CheckCommandAvailable(SetShipmentContentCommandID))
            {
                AppManager.SendConfigurationError("Не задана команда обновления контента");
                return;
            }
            if (!AppManager.CheckCommandAvailable(SetShipmentFileCommandID))
            {
                AppManager.SendConfigurationError("Не задана команда обновления идентификатора");
                return;
            }
            if (!AppManager.Confirm("Это административная операция для исключительных случаев. Проверка загружаемого файла не производится. Уверены что хотите ее выполнить?", MessageLevel.Warning))
            {
                return;
            }
            using (OpenFileDialog opd = new())
            {
                opd.Filter = "XML File|*.xml";
                if (opd.ShowDialog() == DialogResult.OK)
                {
                    XmlDocument doc = new();
                    doc.Load(opd.FileName);

                    // The whole file is stored as OuterXml. The file id is written only when the
                    // content update reports success, and only if a Файл node with an ИдФайл
                    // attribute is found; after that the record is reloaded to parse the new
                    // content.
                    if (AppManager.ExecuteInplaceEdit(SetShipmentContentCommandID, DocumentID, doc.OuterXml))
                    {
                        if (XMLUtils.FindDocumentSingleNode(doc, "Файл", out XmlNode node) && XMLUtils.FindAttributeValue(node, "ИдФайл", out string fileid))
                        {
                            AppManager.ExecuteInplaceEdit(SetShipmentFileCommandID, this.DocumentID, fileid);
                        }
                        LoadData();
                    }
                }
            }
        }

        public void RemoveContent()
        {
            if (!AppManager.CheckCommandAvailable(SetShipmentContentCommandID))
            {
                AppManager.SendConfigurationError("Не задана команда обновления контента");
                return;
            }
            if (!AppManager.CheckCommandAvailable(SetShipmentFileCommandID))
            {
                AppManager.SendConfigurationError("Не задана команда обновления идентификатора");
            }
            // After confirmation, the content and the file id are both set to empty strings, and
            // LoadData then leaves Shipment empty because the blank content is skipped.
            if(!AppManager.Confirm("Это административная операция для исключительных случаев. Уверены что хотите ее выполнить?", MessageLevel.Warning)) {
                return;
            }
            AppManager.ExecuteInplaceEdit(SetShipmentContentCommandID, DocumentID, "");
            AppManager.ExecuteInplaceEdit(SetShipmentFileCommandID, DocumentID, "");
            LoadData();
        }

        public void UploadCheckListFromContent() {
            // Fills the accepted list with every code in the loaded document, through
            // WriteCISFromSource.
            if (!AppManager.Confirm("Это административная операция для исключительных случаев. Коды приемки будут заполнены из исходного документа. Уверены что хотите ее выполнить?", MessageLevel.Warning))
            {
                return;
            }
            WriteCISFromSource();
        }

        /// <summary>
        /// Записать и сохраниить список кодов
        /// </summary>
        /// <param name="cis"></param>
        public void SaveAcceptedCIS(string[] cis)
        {
            // Local mode overwrites the per-document file with exactly the given codes and then
            // reloads them into Shipment.
            if (AcceptedListInLocalFile)
            {
                File.WriteAllLines(GetLocalAcceptedCISFileName(), cis);
                LoadAcceptedList();
                return;
            }
            GingerContext context = ValuesController.GetContext();
            DataTable dt = new();
            // The table has the code column first and the document key second; roq[0] and roq[1]
            // below rely on this order.
            dt.Columns.Add(AcceptedCISFieldName, typeof(string));
            dt.Columns.Add(KeyFieldName);
            // Making the code column the primary key makes Rows.Add throw on a repeated code; the
            // method then reports the error and returns before the stored list is cleared.
            dt.PrimaryKey = new DataColumn[] { dt.Columns[AcceptedCISFieldName] };
            for (int i = 0; i < cis.Length; ++i)
            {
                DataRow roq = dt.NewRow();
                roq[0] = cis[i];
                roq[1] = DocumentID;
                try
                {
                    dt.Rows.Add(roq);
                }
                catch (Exception ex)
                {
                    AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                    return;
                }
            }
            // The insert runs only if the clear command succeeds, so the new codes never pile up
            // on top of the old ones. The list is reloaded in every case, so Shipment reflects
            // whatever the database now holds.
            if (AppManager.ExecuteCommand(ClearAcceptedListCommandID, ValuesController.GetContext(), null))
            {
                AppManager.ExecuteInsertCommand(AddAcceptedCisCommandID, dt);
                dt.EmptyDataTable();
                dt.Dispose();
            }
            LoadAcceptedList();
        }

        /// <summary>
        /// Записать и сохраниить список принятых кодов
        /// </summary>
        public bool SaveCisFromShipmentDocument()
        {
            // Takes the document's code table, stamps every row with DocumentID in an added key
            // column, and counts codes absent from the accepted list. For example, 10 codes with 8
            // accepted gives "Пропущено: 2 из 10".
            DataTable cis = Shipment.GetCISTable();
            cis.Columns.Add(KeyFieldName);
            int noaccept = 0;
            for (int i = 0; i < cis.Rows.Count; ++i)
            {
                if (!Shipment.accepted_cis_lis.Contains(cis.Rows[i][CZService.DN_CIS].ToString()))
                {
                    noaccept++;
                }
                cis.Rows[i][KeyFieldName] = DocumentID;
            }
            // AcceptChanges marks the added and edited rows as unchanged before the table is
            // handed to the insert command.
            cis.AcceptChanges();
            if (noaccept > 0)
            {
                // Declining the warning returns false without touching the database. Otherwise the
                // method returns true after the clear and insert, whatever those commands report.
                if (!AppManager.Confirm("Не все коды приняты. Пропущено: " + noaccept.ToString() + " из " + cis.Rows.Count.ToString() + ". ", MessageLevel.Warning))
                {
                    cis.EmptyDataTable();
                    cis.Dispose();
                    return false;
                }
            }

            if (AppManager.ExecuteCommand(ClearDocumentCISCommandID, ValuesController.GetContext(), null))
            {
                AppManager.ExecuteInsertCommand(SaveDocumentCISCommandID, cis);
            }
            cis.EmptyDataTable();
            cis.Dispose();
            return true;
        }

        /// <summary>
        /// Записать и сохраниить список кодов
        /// </summary>
        public void SaveAcceptedList()
        {
            // Writes the current in-memory accepted list back to its store, file or database,
            // through SaveAcceptedCIS.
            SaveAcceptedCIS(Shipment.accepted_cis_lis.ToArray());
        }

        /// <summary>
        /// Записать список кодов из XML-документа как приемочные
        /// </summary>
        public void WriteCISFromSource()
        {
            // Treats every code in the source document as accepted. The event is raised after
            // SaveAcceptedCIS returns, including when that method stopped early on a duplicate
            // code.
            SaveAcceptedCIS(Shipment.GetCIS());

            CISFromSourceComplete?.Invoke(this, new EventArgs());
        }

        public event EventHandler CISFromSourceComplete;

        /// <summary>
        /// Удалить все записи заказа локально и в БД
        /// </summary>
        public void ClearPriemRows()
        {
            // Deletes the document's rows and, when codes are saved together with rows, also the
            // saved codes, so a following ImportPriemRows does not leave codes from an earlier
            // import.
            AppManager.ExecuteCommand(DeleteExistsRowsCommandID, ValuesController.GetContext(), null);
            if (SaveCisWithPriem)
            {
                AppManager.ExecuteCommand(ClearDocumentCISCommandID, ValuesController.GetContext(), null);
            }
            RaiseDocumentContentChanged();
        }

        /// <summary>
        /// Записать строки из XML в БД 
        /// </summary>
        public void ImportPriemRows()
        {
            // A negative count means the existence check failed, and the import stops. A positive
            // count needs confirmation because ClearPriemRows later deletes those rows.
            int existrowscount = DBRowsCount();
            if (existrowscount < 0)
            {
                AppManager.SendMessage("Не удалось определить наличие предыдущих записепй! Продолжение невозможно", GetDisplayName(), MessageLevel.Error, false, false);
                return;
            }
            if (existrowscount > 0 && !AppManager.Confirm("Уже есть записи документа в БД. Если продожить они будут удалены.", MessageLevel.Warning))
            {
                return;
            }
            DataTable dt = new();
            // The first four columns are product, quantity, price and document key, in that fixed
            // order, because dr[0]..dr[3] below are set by index; optional columns are appended
            // after them so they do not shift these positions.
            dt.Columns.Add(ImportProductIDContextName);
            dt.Columns.Add(ImportQuantContextName, typeof(int));
            dt.Columns.Add(ImportPriceContextName, typeof(decimal));
            dt.Columns.Add(KeyFieldName);
            // RowID starts at -1 and is the column the insert command fills back when linked codes
            // are imported; CISes carries each row's codes as a string array.
            dt.Columns.Add("RowID", typeof(int)).DefaultValue = -1;
            dt.Columns.Add("CISes", typeof(string[]));
            if (!string.IsNullOrWhiteSpace(ImportCountryCodeContextName))
            {
                dt.Columns.Add(ImportCountryCodeContextName, typeof(int));
            }
            if (!string.IsNullOrWhiteSpace(ImportCountryNameContextName))
            {
                dt.Columns.Add(ImportCountryNameContextName);
            }
            if (!string.IsNullOrWhiteSpace(ImportGTDContextName))
            {
                dt.Columns.Add(ImportGTDContextName);
            }
            // The document key is checked before the loop so that no product lookups run for a
            // record without an ID.
            object DocKeyValue = ValuesController.GetValue(KeyFieldName);
            if (DocKeyValue.IsNullOrDBNull())
            {
                AppManager.SendMessage("Не удалось определить ID документа", GetDisplayName(), MessageLevel.Error, false, false);
                return;
            }
            for (int i = 0; i < Shipment.products_list.Count; ++i)
            {
                ShipmentProduct sp = Shipment.products_list[i];
                // Products with zero declared quantity are skipped, which also keeps the
                // unit-price division below from dividing by zero.
                if (sp.DeclaredQuantaty == 0)
                {
                    continue;
                }
                // Each product gets a fresh context carrying its GTIN, so the lookup command sees
                // the document context plus only that product's GTIN.
                GingerContext gc = ValuesController.GetContext();
                gc.Add(ImportGTINContextName, sp.GetGTIN());
                object productobj = AppManager.ExecuteScalar(DetectProductCommandID, gc);
                // One unresolved product aborts the whole import. Because this happens before
                // ClearPriemRows, the existing database rows stay untouched.
                if (productobj.IsNullOrDBNull())
                {
                    AppManager.SendMessage("Не удалось определить номенклатуру для " + sp.ProductName, GetDisplayName(), MessageLevel.Error, false, false);
                    dt.EmptyDataTable();
                    dt.Dispose();
                    return;
                }
                DataRow dr = dt.NewRow();
                dr[0] = productobj;
                dr[1] = sp.DeclaredQuantaty;
                // The unit price is derived from the line total. For example, SumWithNDS 1200 over
                // DeclaredQuantaty 10 gives a price of 120.
                dr[2] = sp.SumWithNDS / sp.DeclaredQuantaty;
                dr[3] = DocKeyValue;
                if (!string.IsNullOrWhiteSpace(ImportCountryCodeContextName))
                {
                    dr[ImportCountryCodeContextName] = sp.CountryCode;
                }
                if (!string.IsNullOrWhiteSpace(ImportCountryNameContextName))
                {
                    dr[ImportCountryNameContextName] = sp.CountryName;
                }
                if (!string.IsNullOrWhiteSpace(ImportGTDContextName))
                {
                    dr[ImportGTDContextName] = sp.GTD;
                }
                dr["RowID"] = -1;
                dr["CISes"] = sp.KIList.ToArray();
                dt.Rows.Add(dr);
            }

            // Existing rows (and saved codes when SaveCisWithPriem is set) are deleted only after
            // every product has been resolved into dt.
            ClearPriemRows();


            bool insert;
            if (ImportLinkedCISForRowCommandID > 0)
            {
                // The insert is asked to return RowIDs into dt. Each row whose RowID ends up
                // positive expands into one linkedcis row per code; for example, RowID 57 with 3
                // codes gives 3 (code, 57) rows. Rows left at -1 contribute none.
                insert = AppManager.ExecuteInsertCommand(ImportRowCommandID, dt, "RowID", false); //для записи в привязанные коды нужны RowIDs
                DataTable linkedcis = new();
                linkedcis.Columns.Add("CIS", typeof(string));
                linkedcis.Columns.Add("RowID", typeof(int));
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string[] cis = dt.Rows[i]["CISes"] as string[];
                    int rowsid = dt.Rows[i]["RowID"].ValueAsInteger(-1);
                    if (rowsid > 0)
                    {
                        for (int j = 0; j < cis.Length; j++)
                        {
                            DataRow dr = linkedcis.NewRow();
                            dr["CIS"] = cis[j];
                            dr["RowID"] = rowsid;
                            linkedcis.Rows.Add(dr);
                        }
                    }

                }
                // insert is overwritten here, so in this branch it reports only the result of the
                // linked-code insert.
                insert = AppManager.ExecuteInsertCommand(ImportLinkedCISForRowCommandID, linkedcis);
                linkedcis.EmptyDataTable();
            }
            else
            {
                // Without a linked-code command the same table is inserted in one call, including
                // its RowID and CISes columns.
                insert = AppManager.ExecuteInsertCommand(ImportRowCommandID, dt);
            }
            dt.EmptyDataTable();
            dt.Dispose();

            // When codes are saved together with rows, insert takes the result of
            // SaveCisFromShipmentDocument, which is false only if the user cancels at the
            // unaccepted-codes warning.
            if (SaveCisWithPriem)
            {
                insert = SaveCisFromShipmentDocument();
            }


            if (insert)
            {
                AppManager.SendMessage("Новые записи успешно записаны.", GetDisplayName(), MessageLevel.Information, false, false);
            }
            else
            {
                AppManager.SendMessage("Не получен положительный ответ от сервера БД. Проверьте результат", GetDisplayName(), MessageLevel.Warning, false, false);
            }

            // Listeners are notified even when the final message is a warning, so views reload
            // whatever the database now holds.
            RaiseDocumentContentChanged();
        }

        public void ClearAcceptedList()
        {
            // Local mode deletes the per-document file, and the reload then leaves the list empty
            // because the file no longer exists.
            if (AcceptedListInLocalFile)
            {
                string fn = GetLocalAcceptedCISFileName();
                if (File.Exists(fn))
                {
                    File.Delete(fn);
                }
                LoadAcceptedList();
                return;
            }
            // In database mode the list is reloaded only when the clear command reports success;
            // otherwise the in-memory list is kept as it was.
            if (AppManager.ExecuteCommand(ClearAcceptedListCommandID, ValuesController.GetContext(), null))
            {
                AppManager.SendMessage("Приемочные коды удалены из БД", GetDisplayName(), MessageLevel.Information, false, false);
                LoadAcceptedList();
            }
        }

        public void ViewSource() {
            // Reads the stored XML again from the database instead of using the parsed Shipment,
            // so the saved file shows the content as stored. Blank content exits silently.
            string content = AppManager.ExecuteScalar(GetShipmentContentCommandID, ValuesController.GetContext()).ValueToString();
            if (string.IsNullOrWhiteSpace(content))
            {
                return;
            }
            XmlDocument doc = new();
            doc.LoadXml(content);
            // The content is parsed before saving, so the file is written by XmlDocument.Save and
            // then opened with the shell's default handler.
            if (AppManager.SelectFileNameToSave("XML|*.xml", out string filename, ".xml")) {
                doc.Save(filename);
                ShellUtils.OpenFile(filename);
            }
        }
    }
}

/*
 * Builds XML exports of a document's header values and table rows, with a list of codes under each
 * row, either as one file per document or as one pack file holding many documents. Each property
 * marked with ExportXMLAttribute holds a key or column name to read, and the property name without
 * "Field" becomes the element name. CreateExportXMLDocument and FillContentNode both run the
 * configured title and rows commands against the document's context, gather the mapped fields by
 * reflection, can take the invoice date and number from XML content, and append a DocumentContent
 * element with the header children first and a Rows element after them. InvoicePackXMLExport
 * selects documents and creates a single-document export component for each one; that component
 * appends its DocumentContent under a shared DocumentContents root, and the root is saved at the
 * end. SetDocument has to be called before FillContentNode, because that method reads Document
 * directly.
 */
using edoupd820.VER503_26.ON_NSCHFDOPPR;
using GingerCore;
using GingerCore.BuisnessObjects;
using GingerCore.Config;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace edoupd820
{
    #region InvoiceXMLExport
    /// <summary>
    /// Marks a property as an export field; Part decides whether the property's value is looked up
    /// as a key of the title context (title) or as a column of the rows table (row), and the export
    /// methods read it through reflection.
    /// </summary>
    public class ExportXMLAttribute : Attribute
    {
        public ExportPart Part { get; }

        public ExportXMLAttribute(ExportPart part)
        {
            this.Part = part;
        }
    }

    /// <summary>
    /// Registers the base generator under a configuration description; it adds no members and only
    /// forwards to the parameterless base constructor.
    /// </summary>
    [ConfigDescription("Генератор Унивесального Передаточного Документа")]
    public class DocGenerator : edoupd820.VER503.UpdGenerator503
    {
        public DocGenerator()
            : base()
        {
        }
    }

    /// <summary>
    /// Exports one document set through SetDocument, either to its own file through Execute or into
    /// a caller's XML element through FillContentNode.
    /// </summary>
    public class InvoiceXMLExport : GingerComponentBase, IGingerDocumentExecutableComponent
    {

        /// <summary>
        /// Stays null until SetDocument is called; in that case CreateExportXMLDocument returns an
        /// empty XmlDocument with no root.
        /// </summary>
        public IGingerDocument Document { get; private set; }

        private GingerContext _executeContext = new GingerContext();
        public GingerContext ExecuteContext { get { return _executeContext; } }

        /// <summary>
        /// Configured command IDs: the title command gives one context of header values, the rows
        /// command gives a table, and the CIS command runs once per row. InitInstanceProperties
        /// requires the first three to exist, and a GetContentCommand of 0 turns off content
        /// reading.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.GetSelect)]
        public int GetTitleCommand { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.GetDatatable)]
        public int GetRowsCommand { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.GetDatatable)]
        public int GetCISCommand { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteToXmlPackContent)]
        public int GetContentCommand { get; set; }

        #region ShapkaReqvFields

        /// <summary>
        /// Each title property stores a key into the title context, not the exported value itself;
        /// for example DocumentNumField = "num" produces an element DocumentNum whose text is
        /// context["num"], and an empty or whitespace setting drops the field.
        /// </summary>
        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string DocumentDateField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string DocumentNumField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string SchetFactDateField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string SchetFactNumField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string SchetFactEdoField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string PartnerNameField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string PartnerNameFullField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string PartnerINNField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string PartnerKPPField { get; set; }

        /// <summary>
        /// Because of PropertyGingerSerialObject(Adress), the context value under this key is
        /// replaced with the formatted Adress value before the header is written.
        /// </summary>
        [Configurable]
        [ExportXML(ExportPart.title)] 
        [PropertyGingerSerialObject(typeof(Adress))]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string PartnerAdressField { get; set; }


        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string ContractNameField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string ContractNumField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string ContractDateField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.title)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetTitleCommand) })]
        public string CurrencyField { get; set; }
        #endregion

        #region TableRowFields

        /// <summary>
        /// Row properties name columns of the rows table; a name that matches no column is left out
        /// of every row without raising an error.
        /// </summary>
        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductNameField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductSKUField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductGUIDField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductEANField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductMeasureField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductQuantityField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductNDSField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductSumOfNDSField { get; set; }

        [Configurable]
        [ExportXML(ExportPart.row)] 
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.GetCommand, new string[] { nameof(GetRowsCommand) })]
        public string ProductSumField { get; set; }
        #endregion

        #region Options
        /// <summary>
        /// When true, SchetFactDate and SchetFactNum header entries are added and filled, where
        /// possible, from the content returned by GetContentCommand.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Считывать номер и дату СФ из контента")]
        [PropertyDescription("Должна быть указана команда получения контента упд")]
        public bool ReadSFFromContent { get; set; } = false;

        [Configurable]
        [PropertyDefaultValue(false)]
        public bool LockOnRegistered { get; set; }

        #endregion
        #region Export
        /// <summary>
        /// Appends one child per pair in list order, using Value as the element name and the
        /// context value under Key as the text; keys missing from the context produce no element.
        /// </summary>
        private void AddTitle(XmlNode parentNode, List<KeyValuePair<string, string>> titleFieldsList, GingerContext context)
        {
            foreach (KeyValuePair<string, string> titleField in titleFieldsList)
            {
                if (context.Contains(titleField.Key))
                {
                    XmlElement element = parentNode.OwnerDocument.CreateElement(titleField.Value);
                    element.InnerText = context[titleField.Key].ToString();
                    parentNode.AppendChild(element);
                }
            }
        }

        /// <summary>
        /// Always appends a Rows element, so an empty table still gives an empty Rows. Each Row
        /// gets its mapped columns in list order and then a CISES element; for example, with 2 rows
        /// and fields ProductName and ProductSum, the result is Rows/Row(ProductName, ProductSum,
        /// CISES) twice.
        /// </summary>
        private void AddRows(XmlNode parentNode, List<KeyValuePair<string, string>> rowFieldsList, DataTable tblSource)
        {
            XmlElement rowsElement = parentNode.OwnerDocument.CreateElement("Rows");
            parentNode.AppendChild(rowsElement);
            for (int i = 0; i < tblSource.Rows.Count; i++)
            {
                XmlElement rowElement = parentNode.OwnerDocument.CreateElement("Row");
                rowsElement.AppendChild(rowElement);

                foreach (KeyValuePair<string, string> rowField in rowFieldsList)
                {
                    int columnIndex = tblSource.Columns.IndexOf(rowField.Key);
                    if (columnIndex >= 0)
                    {
                        XmlElement fieldElement = parentNode.OwnerDocument.CreateElement(rowField.Value);
                        fieldElement.InnerText = tblSource.Rows[i][columnIndex].ToString();
                        rowElement.AppendChild(fieldElement);
                    }
                }

                // The CIS command runs with a context built from the current table row, so an
                // N-row table causes N extra command runs.
                string[] cises = AppManager.SelectStrings(GetCISCommand, new GingerContext(tblSource.Rows[i]), false);
                AddCIS(rowElement, cises);
            }
        }

        /// <summary>
        /// Always creates CISES under the row; an empty array leaves it with no CIS children.
        /// </summary>
        private void AddCIS(XmlNode rowNode, string[] cises)
        {
            XmlElement cisesElement = rowNode.OwnerDocument.CreateElement("CISES");
            rowNode.AppendChild(cisesElement);
            foreach (string cis in cises)
            {
                XmlElement cisElement = rowNode.OwnerDocument.CreateElement("CIS");
                cisElement.InnerText = cis;
                cisesElement.AppendChild(cisElement);
            }
        }

        /// <summary>
        /// Returns the input context unchanged at every step that fails: the command is unset, the
        /// result is null or empty, the XML does not parse, or the node is missing. Only when all
        /// of these succeed does it return a new context that carries the parsed invoice date and
        /// number.
        /// </summary>
        private GingerContext UpdateTitleContextFromXMLContent(GingerContext titleContext)
        {
            if (GetContentCommand == 0)
                return titleContext;

            object ectpGuidObj = AppManager.ExecuteScalar(GetContentCommand, Document.ValuesController.GetContext());

            if (ectpGuidObj == null)
                return titleContext;

            if (string.IsNullOrEmpty(ectpGuidObj.ToString()))
                return titleContext;

            string updPackContent = ectpGuidObj.ToString();

            XmlDocument xDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities that the content
            // refers to.
            xDoc.XmlResolver = null;

            try {
                xDoc.LoadXml(updPackContent);
            }
            catch (Exception e)
            {
                // A parse failure is reported only as a warning, and the export goes on with the
                // original header values.
                AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Warning);
                return titleContext;
            }

            // The leading // matches Документ/СвСчФакт at any depth, and only the first match is
            // used.
            XmlNode schetNode = xDoc.DocumentElement.SelectSingleNode(@"//Документ/СвСчФакт");

            if (schetNode == null)
                return titleContext;

            // The values are added to a new context joined from titleContext, so callers must use
            // the returned context to see them.
            GingerContext schetContext = new GingerContext();
            schetContext.Join(titleContext, true);

            if (XMLUtils.FindAttributeValue(schetNode, "ДатаДок", out string schetDateStr)) {
                // The date is added only when the attribute is present and DateTime.TryParse,
                // which uses the current culture, accepts it; otherwise SchetFactDate is not added
                // here.
                if (DateTime.TryParse(schetDateStr, out DateTime docdate)) {
                    schetContext.Add("SchetFactDate", docdate);
                }
            }

            // The number is stored as the raw attribute text, without parsing.
            if (XMLUtils.FindAttributeValue(schetNode, "НомерДок", out string schetNumStr)) {
                schetContext.Add("SchetFactNum", schetNumStr);
            }

            return schetContext;
        }

        /// <summary>
        /// Produces a standalone XmlDocument whose root is DocumentContent; Execute saves it as a
        /// file.
        /// </summary>
        private XmlDocument CreateExportXMLDocument()
        { 
            XmlDocument doc = new XmlDocument();

            if (Document == null)
                return doc;

            //in one string one row
            GingerContext contextTitle = AppManager.ExecuteContext(GetTitleCommand, Document.ValuesController.GetContext());
            //in one select - many rows
            DataTable tblRows = AppManager.ExecuteSelectCommand(GetRowsCommand, Document.ValuesController.GetContext());

            // Collects every property of the runtime type that carries ExportXMLAttribute.
            PropertyInfo[] props = ReflectionUtils.ExtractPropertiesByAttribute(GetType(), typeof(ExportXMLAttribute));

            List<KeyValuePair<string, string>> titleFieldsList = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> rowFieldsList = new List<KeyValuePair<string, string>>();

            foreach (PropertyInfo prop in props)
            {
                ExportXMLAttribute attrib = prop.GetCustomAttribute(typeof(ExportXMLAttribute)) as ExportXMLAttribute;
                object value = prop.GetValue(this);

                if (value == null)
                    continue;

                string str = value.ToString();

                if (string.IsNullOrWhiteSpace(str))
                    continue;

                // Replace removes every occurrence of "Field"; for example "ProductSKUField"
                // becomes the element name "ProductSKU".
                string displayName = prop.Name.Replace("Field", "");

                // Each pair is (source key or column, element name), the order that AddTitle and
                // AddRows expect.
                if (attrib.Part == ExportPart.title)
                {
                    titleFieldsList.Add(new KeyValuePair<string, string>(str, displayName));
                }
                else if (attrib.Part == ExportPart.row)
                {
                    rowFieldsList.Add(new KeyValuePair<string, string>(str, displayName));
                }

                // This changes contextTitle before AddTitle reads it, so the header element gets
                // the formatted object value instead of the raw string.
                if (ReflectionUtils.AttributeExists(prop, typeof(PropertyGingerSerialObjectAttribute)))
                {
                    string stringAdress = contextTitle.GetStringOrEmpty(str);
                    contextTitle.Add(str, ReflectionUtils.GetPropertyGingerSerialObjectFormattedValue(prop, stringAdress));
                }
            }
            // Key and element name are the same, so AddTitle copies these straight from the
            // context that UpdateTitleContextFromXMLContent returns.
            if (ReadSFFromContent) {
                titleFieldsList.Add(new KeyValuePair<string, string>("SchetFactDate", "SchetFactDate"));
                titleFieldsList.Add(new KeyValuePair<string, string>("SchetFactNum", "SchetFactNum"));
                contextTitle = UpdateTitleContextFromXMLContent(contextTitle);
            }

            XmlElement xmlContent = doc.CreateElement("DocumentContent");
            doc.AppendChild(xmlContent);

            AddTitle(xmlContent, titleFieldsList, contextTitle);
            AddRows(xmlContent, rowFieldsList, tblRows);

            return doc;
        }

        public bool ExecuteResult { get; private set; }

        /// <summary>
        /// Builds the XML and asks for a folder, starting from the last saved OutFolder. It then
        /// writes &lt;DocumentID&gt;.xml there, and on success saves the folder and opens it. If
        /// the folder dialog is cancelled, ExecuteResult stays false and nothing is written.
        /// </summary>
        public void Execute()
        {
            ExecuteResult = false;

            XmlDocument xmlDoc  = CreateExportXMLDocument();

            if (AppManager.SelectFolder(out string folder,AppManager.Settings.ReadStringProperty(ConfigID, "OutFolder", null)))
            {
                string fileName = Document.DocumentID.ToString() + ".xml";
                fileName = Path.Combine(folder, fileName);

                try
                {
                    // Save overwrites an existing file of the same name; a failure is reported as
                    // an error, ExecuteResult stays false and OutFolder is not updated.
                    xmlDoc.Save(fileName);
                }
                catch (Exception ex)
                {
                    AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                    return;
                }

                ExecuteResult = true;

                if (ExecuteResult)
                {
                    // Storing the folder under OutFolder makes the next Execute start the folder
                    // dialog there.
                    AppManager.Settings.SaveStringProperty(ConfigID, "OutFolder", folder);
                }

                ShellUtils.OpenFile(folder);
            }
        }

        public void SetDocument(IGingerDocument value)
        {
            Document = value;
        }

        /// <summary>
        /// Runs the same steps as CreateExportXMLDocument, but appends DocumentContent to the given
        /// element, so several documents can share one root; the element has to belong to an
        /// XmlDocument, because its OwnerDocument creates the new nodes.
        /// </summary>
        public void FillContentNode(XmlElement element)
        {
            //in one string one row
            GingerContext contextTitle = AppManager.ExecuteContext(GetTitleCommand, Document.ValuesController.GetContext());
            //in one select - many rows
            DataTable tblRows = AppManager.ExecuteSelectCommand(GetRowsCommand, Document.ValuesController.GetContext());

            PropertyInfo[] props = ReflectionUtils.ExtractPropertiesByAttribute(this.GetType(), typeof(ExportXMLAttribute));

            List<KeyValuePair<string, string>> titleFieldsList = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> rowFieldsList = new List<KeyValuePair<string, string>>();

            foreach (PropertyInfo prop in props)
            {
                ExportXMLAttribute attrib = prop.GetCustomAttribute(typeof(ExportXMLAttribute)) as ExportXMLAttribute;
                object value = prop.GetValue(this);

                if (value == null)
                    continue;

                string str = value.ToString();

                if (string.IsNullOrWhiteSpace(str))
                    continue;

                string displayName = prop.Name.Replace("Field", "");

                if (attrib.Part == ExportPart.title)
                {
                    titleFieldsList.Add(new KeyValuePair<string, string>(str, displayName));
                }
                else if (attrib.Part == ExportPart.row)
                {
                    rowFieldsList.Add(new KeyValuePair<string, string>(str, displayName));
                }

                if (ReflectionUtils.AttributeExists(prop, typeof(PropertyGingerSerialObjectAttribute)))
                {
                    string stringAdress = contextTitle.GetStringOrEmpty(str);
                    contextTitle.Add(str, ReflectionUtils.GetPropertyGingerSerialObjectFormattedValue(prop, stringAdress));
                }
            }
            if (ReadSFFromContent)
            {
                titleFieldsList.Add(new KeyValuePair<string, string>("SchetFactDate", "SchetFactDate"));
                titleFieldsList.Add(new KeyValuePair<string, string>("SchetFactNum", "SchetFactNum"));
                contextTitle = UpdateTitleContextFromXMLContent(contextTitle);
            }

            XmlElement xmlContent = element.OwnerDocument.CreateElement("DocumentContent");
            element.AppendChild(xmlContent);

            AddTitle(xmlContent, titleFieldsList, contextTitle);
            AddRows(xmlContent, rowFieldsList, tblRows);
        }

        #endregion

        /// <summary>
        /// Checks that the title, rows and CIS commands exist and reports all missing ones in one
        /// configuration error; GetContentCommand is not checked, since it may be left unset.
        /// </summary>
        protected override bool InitInstanceProperties()
        {
            StringBuilder err = new StringBuilder();
            if (!AppManager.ConfigManager.Commands.Exists(GetTitleCommand))
            {
                err.Append("Не определена команда получения реквизитов документа");
                err.Append("\r\n");
            }

            if (!AppManager.ConfigManager.Commands.Exists(GetRowsCommand))
            {
                err.Append("Не определена команда получения табличной части документа");
                err.Append("\r\n");
            }

            if (!AppManager.ConfigManager.Commands.Exists(GetCISCommand))
            {
                err.Append("Не определена команда получения кодов маркировки ");
            }


            if (err.Length > 0)
            {
                // The messages are joined with CRLF separators, so each missing command appears on
                // its own line.
                AppManager.SendConfigurationError(err.ToString());
                return false;
            }

            return true;
        }
    }
    #endregion

    /// <summary>
    /// Exports many documents into one XML file, using the configured single-document component for
    /// each row returned by the selection command.
    /// </summary>
    public class InvoicePackXMLExport : GingerComponentBase, IGingerExecutableComponent
    {
        private GingerContext _executeContext = new GingerContext();
        public GingerContext ExecuteContext { get { return _executeContext; } }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.GetDatatable)]
        public int SelectDocumentsCommandID { get; set; }

        [Configurable(typeof(ConfigGingerComponent))]
        public int SingleDocumentExportComponentID { get; set; }

        [Configurable(typeof(ConfigDocument))]
        public int DocumentTypeID { get; set; }

        public bool ExecuteResult { get; private set; }

        public void Execute()
        {
            ExecuteResult = false;

            //get context
            GingerContext context;
            // Asks for the selection command's parameters; if the dialog is cancelled, Execute
            // ends with ExecuteResult false.
            if (!AppManager.GetContextForCommandDialog(AppManager.ConfigManager.Commands.Find(SelectDocumentsCommandID), out context, ExecuteContext))
                return;

            DataTable tblDocs = AppManager.ExecuteSelectCommand(SelectDocumentsCommandID, context);

            if (tblDocs == null)
                return;

            if (tblDocs.Rows.Count == 0)
            {
                AppManager.SendMessage("Нет документов для выгрузки", GetDisplayName(), MessageLevel.Warning, false, false);
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlPackPart = xmlDoc.CreateElement("DocumentContents");
            xmlDoc.AppendChild(xmlPackPart);

            AppManager.WaitBegin("Формирование пакета докумиентов");
            for (int i = 0; i < tblDocs.Rows.Count; i++)
            {
                // The first column of each selected row is the key passed to GetDocument; a row
                // whose document is not found, or whose component is not an InvoiceXMLExport, adds
                // nothing but is still counted in the progress text.
                IGingerDocument document = AppManager.GetDocument(DocumentTypeID, tblDocs.Rows[i][0]);
                if (document != null)
                {
                    // Each document gets a new component instance, which is released after it has
                    // filled its part of the pack.
                    if (AppManager.CreateComponent(SingleDocumentExportComponentID) is InvoiceXMLExport ie)
                    {
                        ie.SetDocument(document);
                        ie.FillContentNode(xmlPackPart);
                        ie.Release();
                    }
                }

                AppManager.WaitUpdate(string.Format("Документ {0} из {1}", i, tblDocs.Rows.Count));
            }

            AppManager.WaitEnd();            
            // If the save dialog is cancelled, the built pack is discarded and ExecuteResult stays
            // false.
            if (!AppManager.SelectFileNameToSave("XML|*.xml", out string fileName, ".xml", null))
            {
                return;
            }

            // An exception from Save leaves Execute, and ExecuteResult remains false.
            xmlDoc.Save(fileName);
            ShellUtils.OpenFile(Path.GetDirectoryName(fileName));

            ExecuteResult = true;
        }

        /// <summary>
        /// No settings are checked here; a missing command or component appears only when Execute
        /// uses it.
        /// </summary>
        protected override bool InitInstanceProperties()
        {
            return true;
        }
    }
}

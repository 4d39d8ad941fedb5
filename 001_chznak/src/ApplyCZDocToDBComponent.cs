/*
 * Lets a user pick one outgoing document from a CZService list and passes its number, dates and
 * content, with the current document's ID, to a configured command. InitInstanceProperties
 * resolves _service from CZServiceID, and Execute depends on that having succeeded. SetDocument
 * must also be called before Execute, which reads Document.DocumentID. Execute can first drop
 * documents whose number the scalar check command already counts. It then fills a GingerContext
 * under the configured context names, runs ApplyCommandID and stores the outcome in ExecuteResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using WeldaRel;
using Newtonsoft.Json;

namespace chznak
{
    public class ApplyCZDocToDBComponent : GingerComponentBase, IGingerDocumentExecutableComponent
    {
        /// <summary>
        /// InitInstanceProperties looks up the service with this ID, and initialization fails
        /// unless it is a CZService.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigService))]
        
        public int CZServiceID { get; set; }

        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.Edit)]
        public int ApplyCommandID { get; set; }


        /// <summary>
        /// Optional: if no command with this ID is found, Execute keeps every listed document.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.Scalar)]
        public int CheckExistanceSchetFactNumCommandID { get; set; }

        /// <summary>
        /// Each of these context-name properties is the key under which Execute passes the matching
        /// value to the commands.
        /// </summary>
        [ConfigurableAttribute]
        public string SchetFactNumContextName { get; set; }

        [ConfigurableAttribute]
        public string SchetFactDateContextName { get; set; }

        [ConfigurableAttribute]
        public string SchetFactRecieveDateContextName { get; set; }

        [ConfigurableAttribute]
        public string SchetFactBodyContextName { get; set; }

        [ConfigurableAttribute]
        public string DocumentIDContextName { get; set; }

        [ConfigurableAttribute]
        [PropertyDefaultValueAttribute(false)]
        public bool LockOnRegistered { get; set; }

        private CZService _service;

        /// <summary>
        /// Gets the document to work on
        /// </summary>
        public IGingerDocument Document { get; private set; }

        readonly GingerContext _execContext = new GingerContext();

        /// <summary>
        /// Gets the execution context
        /// </summary>
        public GingerContext ExecuteContext
        {
            get
            {
                return _execContext;
            }
        }

        public bool ExecuteResult { get; private set; }

        public void Execute()
        {
            // Reset first so that every early return leaves ExecuteResult false.
            ExecuteResult = false;
            List<CZDoc> outDocList = new List<CZDoc>();
            // When the service reports failure, Execute returns without showing a message of its
            // own.
            if (!_service.GetOutputDocuments(outDocList))
            {
                return;
            }
            if (AppManager.ConfigManager.Commands.Find(CheckExistanceSchetFactNumCommandID) != null)
            {
                //remove existed docs
                var oldList = new List<CZDoc>(outDocList.Count);
                // Copy and clear so that the loop can refill outDocList with only the documents
                // whose count is 0. For example, counts of 0, 2 and 0 keep the first and third
                // documents.
                oldList.AddRange(outDocList.ToArray());
                outDocList.Clear();
                foreach (var doc in oldList)
                {
                    // A scalar result that cannot be read as an integer falls back to 0, so that
                    // document is kept.
                    var count = ValueUtils.ValueAsInteger(
                        AppManager.ExecuteScalar(CheckExistanceSchetFactNumCommandID, new GingerContext(SchetFactNumContextName, doc.number)), 0);
                    if (count == 0)
                    {
                        outDocList.Add(doc);
                    }
                }
            }


            object item;
            // The user picks from the filtered list, with the listed columns shown. The apply step
            // runs only when this call returns true.
            if (InputUtils.SelectItemInList(outDocList.ToArray(), "Исходящие документы", "Выберите зарегистрированный в ЧЗ документ", out item, "docDate", new string[] { "receiverName", "receivedAt","type", "status", "number" }))
            {
                CultureInfo DateCulture = new CultureInfo("en-US");

                DateTime schetFactDate;
                DateTime schetFactRecieveDate;
                CZDoc doc = item as CZDoc;
                GingerContext context = new GingerContext();
                // The value must match the pattern exactly: two-digit month and day, a four-digit
                // year and 24-hour time. Any other form stops Execute with an exception-level
                // message.
                if (!DateTime.TryParseExact(doc.docDate, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture,DateTimeStyles.None, out schetFactDate))
                {
                    AppManager.SendMessage("Не удается определить дату документа - " + doc.docDate, GetDisplayName(),
                        MessageLevel.Exception, false);
                    return;
                }
                if (!DateTime.TryParseExact(doc.receivedAt, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out schetFactRecieveDate))
                {
                    AppManager.SendMessage("Не удается определить дату приемки документа - " + doc.receivedAt, GetDisplayName(),
                        MessageLevel.Exception, false);
                    return;
                }
                context.Add(SchetFactNumContextName, doc.number);
                context.Add(SchetFactRecieveDateContextName, schetFactRecieveDate);
                context.Add(SchetFactDateContextName, schetFactDate);
                // Null or empty content ends Execute silently, with ExecuteResult still false.
                string body = _service.GetDocumentContent(doc.number);
                if (string.IsNullOrEmpty(body))
                {
                    return;
                }
                context.Add(SchetFactBodyContextName, body);
                context.Add(DocumentIDContextName, Document.DocumentID);
                // The command's return value becomes the component's result.
                ExecuteResult=AppManager.ExecuteCommand(ApplyCommandID, context);
                if (ExecuteResult)
                {
                    AppManager.SendMessage("Новые данные записаны. Обновите документ из базы", GetDisplayName(),
                    MessageLevel.Info, false);
                }
            }
        }

        /// <summary>
        /// Sets the document to work on
        /// </summary>
        /// <param name="value">Document to work on</param>
        public void SetDocument(IGingerDocument value)
        {
            Document = value;
        }

        protected override bool InitInstanceProperties()
        {
            _service = AppManager.GetService(CZServiceID) as CZService;
            // Returning false tells the base class that initialization failed.
            return _service != null;
        }
    }
}

/*
 * Every Select and Edit method returns a bool and hands the picked or edited value back through an
 * out parameter. The Show, View and Close calls act on screen and return at most a bool. Documents
 * are reached by object or by the type ID and key pair that IGingerDocument exposes. Several
 * members come as matching pairs: FormSaveLayout and FormRestoreLayout, and FormsTopMostDisable
 * and FormsTopMostRestore.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// Shows what the program asks for on screen: elements in the main window's panels or in
    /// windows of their own, documents, reference browsers, editors and dialogs. The main form
    /// sets the program's one (GingerAppManager.VisualComponentsManager).
    /// </summary>
    public interface IVisualElementManager
    {
        bool Close(IVisualGingerElement component);

        /// <summary>
        /// Location defaults to Main, the same default ShowText uses.
        /// </summary>
        bool Show(IVisualGingerElement component, VisualElementLocation location = VisualElementLocation.Main);

        /// <summary>
        /// Takes a configuration ID in place of a component, matching IGingerComponent.ConfigID,
        /// and has no default location.
        /// </summary>
        bool ShowOrActivate(int configID, VisualElementLocation location);

        /// <summary>
        /// IVisualGingerComponent is both an IGingerComponent and a tab element.
        /// </summary>
        IVisualGingerComponent FindVisualComponent(int componentID);

        void FormSaveLayout(Form f);

        void FormRestoreLayout(Form f);

        /// <summary>
        /// There is no out parameter, so any edited values can only come back through the given
        /// controllers.
        /// </summary>
        bool ExecuteValuesDialog(ValueControllerSet valueControllers, string caption, string description, InputDialogType inputType);

        /// <summary>
        /// Only the data set and target fields are required; the three optional strings default to
        /// null.
        /// </summary>
        bool ExecuteMappingDialog(DataSet mappingDataSet, DataFieldSet targetDataFields, string initialMappingSettings = null, string mappingDisplayName = null, string mappingDescription = null);

        /// <summary>
        /// Confirms by a row count and a container name, where the overload below takes a whole
        /// document.
        /// </summary>
        bool ConfirmDeleteDialog(int itemsCount, string containerName);

        bool ConfirmDeleteDialog(IGingerDocument doc);

        bool ConfirmToContinueDialog(string msg, MessageLevel level);

        /// <summary>
        /// Single-value counterpart of ExecuteValuesDialog, taking one ValueController.
        /// </summary>
        bool ExecuteValueDialog(ValueController vc, string caption, string description);

        /// <summary>
        /// initialKeyValue is an object key like IReferenceItem.KeyValue and defaults to null.
        /// </summary>
        bool SelectReferenceItem(IReferenceBook book, out IReferenceItem selectedItem, object initialKeyValue = null);

        /// <summary>
        /// initialRowIndex defaults to -1, the collection's value for no row, and mode defaults to
        /// Single. The chosen row comes back as a GingerContext rather than an index.
        /// </summary>
        bool SelectFromDataCollection(IGingerDataObjectsCollection collection, ConfigItem config, out GingerContext selectedContext, int initialRowIndex = -1, DataBrowserSelectionMode mode = DataBrowserSelectionMode.Single);

        bool SelectDataRow(IDataTableController controller, string searchDataPropertyName, out DataRow row, object initialKeyValue = null);

        /// <summary>
        /// Returns keys as strings, not IReferenceItem objects; initialValues defaults to null.
        /// </summary>
        bool SelectReferenceItemKeysCollection(IReferenceBook book, out string[] selectedItems, string[] initialValues = null);

        bool SelectFile(string filter, out string fileName, string initialFileName = null);

        /// <summary>
        /// Items can be any objects; displayPropertyName names the property shown for each, and
        /// inList defaults to false.
        /// </summary>
        bool SelectItem(object[] items, string caption, string description, out object selectedItem, string displayPropertyName, bool inList = false, string[] additionalProperties = null, object initialValue = null);

        bool ShowDocument(IGingerDocument document);

        /// <summary>
        /// Identifies the document by type ID and object key, the pair IGingerDocument gives as
        /// DocumentTypeID and DocumentID.
        /// </summary>
        void CloseDocument(int documentTypeID, object docID);

        bool ActivateDocument(int DocTypeID, object DocID);

        /// <summary>
        /// ShowWait, ShowWaitDuring and ShowWaitEnd form one set: the first two take a description,
        /// the last none.
        /// </summary>
        void ShowWait(string description);

        void ShowWaitDuring(string newDescription);

        void ShowWaitEnd();

        void ViewDataTableController(IDataTableController controller);

        IVisualGingerDataBrowser CreateDataBrowser(IGingerDataObjectsCollection collection, ConfigItem config, DataBrowserSelectionMode selectionMode = default(DataBrowserSelectionMode));

        /// <summary>
        /// Both browser methods default selectionMode to the enum's zero value; only this one adds
        /// an optional caption.
        /// </summary>
        IVisualGingerDataBrowser ViewDataCollection(IGingerDataObjectsCollection collection, ConfigItem config, DataBrowserSelectionMode selectionMode = default(DataBrowserSelectionMode), string caption = null);

        void ResetControllerView(int controllerConfigID, object keyValue = null);

        /// <summary>
        /// Unlike CloseDocument and ActivateDocument, the document key here is an int, not an
        /// object.
        /// </summary>
        void ReloadOpenedDocument(int documentTypeID, int docID);

        void ViewMessages(ErrorInfoItem[] items, VisualElementLocation location);

        void ViewMessageHTML(ErrorInfoItem errorItem);

        /// <summary>
        /// context defaults to null here, unlike EditByEditorType, where it must be passed.
        /// </summary>
        bool EditWithComponent(IDataFieldEditorComponent comp, object inValue, out object outValue, GingerContext context = null);

        bool EditByEditorType(DataFieldWithCustomEditor field, string initString, out string result, GingerContext context);

        void ShowConfigItemProperties(ConfigItem item);

        void ShowConfigItemsCollectionEditor(ConfigItem item, string propertyName);

        void ShowCommandEditor(ConfigCommand cmdInfo);

        void ShowEditorSQL(IDataConnector connector, string sql);

        void ShowScriptEditor(string script);

        void ShowEditorTableDB(IDataConnector connector, NativeInfoTable infoTable);

        bool EditConfigIDCollection(ConfigItem item, string property, out string newPropertyValue);

        bool EditConfigDictionary(ConfigItem item, string property, out string newPropertyValue);

        bool EditInteger(int value, string caption, string description, out int result);

        /// <summary>
        /// suggestValues is optional and defaults to null.
        /// </summary>
        bool EditStringShort(string value, string caption, string description, out string result, string[] suggestValues = null);

        void ShowBottomReferenceBrowser(int referenceID);

        void ShowMainPageReferenceBrowser(int referenceID);

        /// <summary>
        /// Mirrors IReferenceItemAcceptor.SetReferenceItem by taking an item and returning a bool.
        /// </summary>
        bool MainElementAcceptReferenceItem(IReferenceItem item);

        bool SelectFileNameToSave(string filter, out string fileName, string defaultExtension = null, string defaultFileName = null);

        bool SelectFolder(out string result, string initialPath = null);

        void ViewContent(string content, string caption = null);

        /// <summary>
        /// Unlike ViewContent, the caption is required and a location can be given, defaulting to
        /// Main.
        /// </summary>
        void ShowText(string content, string caption, VisualElementLocation location = VisualElementLocation.Main);

        void FormsTopMostDisable();

        void FormsTopMostRestore();

        string GetClipboardText();

        /// <summary>
        /// The caller must choose the location, since it has no default.
        /// </summary>
        bool ShowHelper(IHelper helper, VisualElementLocation location);
    }
}

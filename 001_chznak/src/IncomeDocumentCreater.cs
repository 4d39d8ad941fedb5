/*
 * Creates a database document from an XML file the user picks. Execute loads the file and fills
 * ExecuteContext through a mapping table of parameter names, XPath expressions and optional
 * attribute names. It runs the create command with that context and reads the new document's
 * identifier back from the context under DocumentParameterName. It then stores the file's XML
 * against that identifier, resolves the document type and, if configured, opens the document.
 * ExecuteResult becomes true only when the last step is reached; InitInstanceProperties checks
 * beforehand that the commands these steps need are available.
 */
using GingerCore;
using GingerCore.Config;
using System;
using System.Xml;

namespace chznak
{
  [ConfigDescription("Компонент создания приходного документа из XML файла")]
  public class IncomeDocumentCreater: GingerComponentBase, IGingerExecutableComponent
  {
    /// <summary>
    /// Reused across runs and cleared at the start of Execute, so values from a previous file do
    /// not carry over.
    /// </summary>
    private GingerContext _executeContext = new GingerContext();

    
    [Configurable(typeof(ConfigCommand))]
    [PropertyDescription("Получение таблицы с мэппингои параметров команды создания документа")]
    public int GetParametersMappingCommandID { get; set; }
    [Configurable(typeof(ConfigCommand))]
    [PropertyDescription("Команда записи нового документа в БД")]
    public int CreateDocumentCommandID { get; set; }
    [Configurable]
    [PropertyDescription("Имя параметра (без @) в команде создания документа для возврата идентификатора")]
    public string DocumentParameterName { get; set; }
    [Configurable(typeof(ConfigDocument))]
    [ConfigDisposable(0)]
    [PropertyDescription("Тип создаваемого документа")]
    public int DocumentTypeID { get; set; }
    [Configurable(typeof(ConfigCommand))]
    [ConfigDisposable(0)]
    [PropertyDescription("Скалярная команда возвращающая код типа создаваемого документа. Выполняется если тип не задан.")]
    public int GetDocumentTypeCommandID { get; set; }

    [Configurable(typeof(ConfigCommand))]
    [ConfigCommandMethod(CommandMethod.Update)]
    [PropertyDescription("Команда записи исходного документа в БД ")]
    public int WriteFileSourceCommandID { get; set; }
    [Configurable]
    [PropertyDescription("Следует ли открыть документ после выполнения" )]
    public bool OpenDocumentAfterExecute { get; set; }
    public GingerContext ExecuteContext
    {
      get
      {
        return _executeContext;
      }
    }
    public bool ExecuteResult { get; private set; }
    public void Execute()
    {
      // Reset first, so a cancelled file dialog or any early return reports failure.
      ExecuteResult = false;
      ExecuteContext.Clear();
      string fileName;
      if (!AppManager.SelectFile("XML Files|*.xml", out fileName))
        return;
      XmlDocument xmlIn = new XmlDocument();
      // With no resolver, Load does not fetch external DTDs or entities referenced by the file.
      xmlIn.XmlResolver = null;
      try
      {
        xmlIn.Load(fileName);
      }
      catch (Exception e)
      {
        AppManager.SendMessage(e, GetDisplayName(), GingerCore.MessageLevel.Error);
        ExecuteResult = false;
        return;
      }
      // получаем таблицу соединения названия поля для запроса и выражения x-path для получения состояния поля
      System.Data.DataTable parameterMapping = AppManager.ExecuteSelectCommand(GetParametersMappingCommandID, null);
      if (parameterMapping == null)
      {
        AppManager.SendMessage("Не удалось получить таблицу с мэппингом параметров", GetDisplayName(), GingerCore.MessageLevel.Error, false, false);
        ExecuteResult = false;
        return;
      }
      // Column 0 is the parameter name, column 1 the XPath, and column 2 an optional attribute
      // name. If column 2 is empty the node's inner text is used; otherwise the attribute value is
      // used. A node or attribute that is not found leaves its parameter out of the context.
      for (int i = 0; i < parameterMapping.Rows.Count; i++)
      {
        string parameterName = parameterMapping.Rows[i][0].ToString();
        String xmlPath = parameterMapping.Rows[i][1].ToString();
        XmlNode node;
        if (XMLUtils.FindDocumentSingleNode(xmlIn, xmlPath, out node))
        {
          if (ValueUtils.IsNullOrEmpty(parameterMapping.Rows[i][2]))
          {
            ExecuteContext.Add(parameterName, node.InnerText);
          }
          else
          {
            string attributeName = parameterMapping.Rows[i][2].ToString();
            string attributeValue;
            if (XMLUtils.FindAttributeValue(node, attributeName, out attributeValue))
            {
              ExecuteContext.Add(parameterName, attributeValue);
            }
          }
        }
      }
      // The create command is expected to write the new identifier into the context under
      // DocumentParameterName; the next check enforces this.
      if (!AppManager.ExecuteCommand(CreateDocumentCommandID, ExecuteContext))
      {
        ExecuteResult = false;
        return;
      }
      if (!ExecuteContext.Contains(DocumentParameterName))
      {
        AppManager.SendConfigurationError("В контексте команды создания документа отсутствует параметр идентификатора документа " + DocumentParameterName);
        ExecuteResult = false;
        return;
      }
      // записываем данные файла
      string xmlContent = xmlIn.OuterXml;
      // OuterXml re-serializes the parsed document, so the stored text is the DOM's markup rather
      // than the file's original bytes.
      if (!AppManager.ExecuteInplaceEdit(WriteFileSourceCommandID, ExecuteContext[DocumentParameterName], xmlContent))
      {
        AppManager.SendMessage("Не удалось записать содержимое файла в БД", GetDisplayName(), GingerCore.MessageLevel.Error, false, false);
        ExecuteResult = false;
        return;
      }
      // A configured type wins; when it is 0 the scalar command decides, and a result that is not
      // an integer becomes -1.
      int docTypeID = DocumentTypeID;
      if (docTypeID == 0)
      {
        docTypeID = ValueUtils.ValueAsInteger(AppManager.ExecuteScalar(GetDocumentTypeCommandID, ExecuteContext), -1);
      }
      if (OpenDocumentAfterExecute)
      {
        // The identifier is cast directly to int from the context value set by the create command.
        AppManager.OpenDocument(docTypeID, (int)ExecuteContext[DocumentParameterName]);
      }
      ExecuteResult = true;
    }
    protected override bool InitInstanceProperties()
    {
      if (!AppManager.CheckCommandAvailable(GetParametersMappingCommandID, true)) return false;
      if (!AppManager.CheckCommandAvailable(CreateDocumentCommandID, true)) return false;
      if (!AppManager.CheckCommandAvailable(WriteFileSourceCommandID, true)) return false;
      // The type command is required only when no type is configured, which matches the fallback
      // in Execute.
      if(DocumentTypeID == 0)
      {
        if (!AppManager.CheckCommandAvailable(GetDocumentTypeCommandID, true)) return false;
      }
      if (String.IsNullOrEmpty(DocumentParameterName)) return false;
      return true;
    }
  }
}

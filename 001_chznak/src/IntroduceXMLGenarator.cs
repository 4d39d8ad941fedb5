/*
 * Builds an XML file listing the document's marking codes with an INN, lets the user save it, and
 * opens the folder it was saved in. Execute reads the INN with a scalar command and the codes with
 * a query, both run in the document's context, so SetDocument must be called before Execute. Each
 * non-blank code becomes a product element under products_list inside a vvod_ostatky root.
 * ExecuteResult becomes true only after the file is saved.
 */
using GingerCore;
using GingerCore.Config;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace chznak
{
  /// <summary>
  /// Этот компонент формирует XML файл для чверки ввода остатков
  /// </summary>
  public class IntroduceXMLGenarator: GingerComponentBase, IGingerDocumentExecutableComponent
  {
    
    [Configurable(typeof(ConfigCommand))]
    [ConfigCommandMethod(CommandMethod.Scalar)]
    public int GetINNCommandID { get; set; }

    [Configurable(typeof(ConfigCommand))]
    [ConfigCommandMethod(CommandMethod.Query)]
    public int GetCISCommandID { get; set; }

    [Configurable]
    [PropertyDefaultValue(false)]
    public bool LockOnRegistered { get; set; }

    private GingerContext _executeContext = new GingerContext();

    private IGingerDocument _document;

    public IGingerDocument Document
    {
      get
      {
        return _document;
      }
    }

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
      ExecuteResult = false;
      IValuesController vc = _document.ValuesController;
      GingerContext con = vc.GetContext();
      // Convert.ToString turns a null scalar result into an empty string, which the blank check
      // below rejects.
      string inn = Convert.ToString(AppManager.ExecuteScalar(GetINNCommandID, con));
      if (String.IsNullOrWhiteSpace(inn))
      {
        AppManager.SendMessage("Не удалось определить ИНН", GetDisplayName(), GingerCore.MessageLevel.Error, false, false);
        return;
      }
      System.Data.DataTable tb = AppManager.ExecuteSelectCommand(GetCISCommandID, con);
      if(tb == null)
      {
        AppManager.SendMessage("Не удалось получить список кодов", GetDisplayName(), GingerCore.MessageLevel.Error, false, false);
        return;
      }
      // An empty code list stops the method with a message before any XML is built.
      if(tb.Rows.Count == 0)
      {
        AppManager.SendMessage("Список кодов пустой", GetDisplayName(), GingerCore.MessageLevel.Error, false, false);
        tb.Dispose();
        return;
      }
      // формрование XML
      XmlDocument doc = new XmlDocument();
      XmlDeclaration xmldecl;
      xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
      XmlElement root = doc.CreateElement("vvod_ostatky");
      // атрибуты для root
      XmlAttribute rootAttrib = doc.CreateAttribute("version");
      XmlText rootAttribValue = doc.CreateTextNode("2");
      rootAttrib.AppendChild(rootAttribValue);
      XmlAttribute rootAttrib1 = doc.CreateAttribute("action_id");
      XmlText rootAttribValue1 = doc.CreateTextNode("5.4");
      rootAttrib1.AppendChild(rootAttribValue1);
      root.Attributes.Append(rootAttrib);
      root.Attributes.Append(rootAttrib1);

      XmlElement innNode = doc.CreateElement("trade_participant_inn");
      innNode.InnerText = inn;
      root.AppendChild(innNode);

      XmlElement prodList = doc.CreateElement("products_list");
      root.AppendChild(prodList);
      for (int i = 0; i < tb.Rows.Count; i++)
      {
        // A product element is created for every row but appended only when the row's code is not
        // blank, so no empty products appear.
        XmlElement prod = doc.CreateElement("product");
        String ki = tb.Rows[i][0].ToString();
        if (!String.IsNullOrWhiteSpace(ki))
        {
          XmlElement kiNode = doc.CreateElement("ki");
          // Only the part returned by ExtractCIS is written, wrapped in CDATA so its characters
          // are not escaped.
          XmlCDataSection kiDataNode = doc.CreateCDataSection(CZService.ExtractCIS(ki));
          kiNode.AppendChild(kiDataNode);
          prod.AppendChild(kiNode);
          prodList.AppendChild(prod);
        }
      }

      doc.AppendChild(root);
      // The declaration is inserted after the root is appended so that it becomes the document's
      // first node.
      doc.InsertBefore(xmldecl, root);
      using (SaveFileDialog dlg = new SaveFileDialog())
      {
        dlg.Filter = "XML files|*.xml";
        DialogResult saveResult = dlg.ShowDialog();
        // On cancel no file is written and ExecuteResult stays false, but the table is still
        // emptied and disposed below.
        if (saveResult == DialogResult.OK)
        {
          doc.Save(dlg.FileName);
          ShellUtils.OpenFile(Path.GetDirectoryName(dlg.FileName));
          ExecuteResult = true;
        }
      }
      DataUtils.EmptyDataTable(tb);
      tb.Dispose();
    }
    public void SetDocument(IGingerDocument value)
    {
      _document = value;
    }

    protected override bool InitInstanceProperties()
    {
      return true;
    }
  }
}

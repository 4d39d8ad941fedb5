/*
 * Provides a document table presentation in which the user scans marking codes in a loop. Each
 * code is passed to a scalar command, and the returned row key is passed to InsureKey.
 * ExecuteInput rejects input while Caps Lock is on or the input language is not US English. The CZ
 * service is looked up lazily by CZServiceID.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace chznak
{
  [ConfigDisplayName("Ввод кодов маркировки")]
  [ConfigDescription("Сканирование кода маркировки и записи его в таблицу документа")]
  public class InputCISDataPresentationQueryTableDocument: DataPresentationQueryTableDocument
  {
    [DllImport("user32.dll")]
    static extern short GetKeyState(int keyCode);

    private bool IsNotEng()
    {
      // Compares against the en-US input language only, so any other layout, including another
      // English culture, counts as not English.
      return !InputLanguage.CurrentInputLanguage.Equals(InputLanguage.FromCulture(CultureInfo.GetCultureInfo("en-US")));
    }

    private bool IsCapsLock()
    {
      return Control.IsKeyLocked(Keys.CapsLock);
    }

    private bool ValidateInput()
    {
      if (IsCapsLock())
      {
        MessageBox.Show("Включен CAPS LOCK!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      if (IsNotEng())
      {
        MessageBox.Show("Язык ввода отличается от английского!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      return true;
    }

    private CZService _czService = null;
    private CZService getCZSerice()
    {
      // The lookup result is cached only when it is a CZService; otherwise the field stays null
      // and the lookup is retried on the next access.
      if (_czService == null)
      {
        _czService = AppManager.GetService(CZServiceID) as CZService;
      }
      return _czService;
    }
    [Configurable(typeof(ConfigService))]
    [SelectType(typeof(CZService))]
    [PropertyDisplayName("Сервис ЧЗ")]
    public int CZServiceID { get; set; }
    [Configurable(typeof(ConfigCommand))]
    [ConfigCommandMethod(CommandMethod.Scalar)]
    [PropertyDisplayName("Команда ввода кода")]
    [PropertyDescription("Скалярная команда должна возвращать ключ строки отображающей запись с добавленным кодом. (Напр код записи накладной)")]
    public int InputCISCommandID { get; set; }
    [Configurable]
    [PropertyDisplayName("Контекст - добавляемый CIS")]
    [PropertyDescription("Название параметра (без @) для команды добавления")]
    public string InputCISContextName { get; set; }

    public CZService ServiceCZ
    {
      get
      {
        return getCZSerice();
      }
    }
    [ConfigurableMethod("Сканирование")]
    public void ExecuteInput()
    {
      string d;
      while (CZService.ScanCode(out d, "Отсканируйте код. Escape - отмена"))
      {
        // A failed check shows a message box and discards the scan; the loop then asks for the
        // next one.
        if (ValidateInput()) 
        {
          string key = CZService.ExtractCIS(d);
          GingerContext con = Document.ValuesController.GetContext();
          // The extracted code is added to the document's context under the configured name,
          // written without @.
          con.Add(InputCISContextName, key);
          object resultKey;
          // InsureKey is called only when the command succeeds, and receives the key it returned.
          if (AppManager.ExecuteScalar(InputCISCommandID, con, out resultKey))
          {
            InsureKey(resultKey);
          }
          // The loop repeats after every scan, accepted or not, so scanning continues until
          // ScanCode returns false, for example on Escape.
        }
      }
    }
  }
}

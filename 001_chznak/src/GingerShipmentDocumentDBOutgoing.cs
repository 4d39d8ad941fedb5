/*
 * Builds a ShipmentDocument for an outgoing document from configured database commands, and stores
 * the identification codes a user accepts for it. CreateDocument runs the invoice command and
 * turns each row into a ShipmentProduct through CreateProduct. It then attaches identification
 * codes, either as ProductKI records or as plain strings matched to products by GTIN.
 * LoadDataBefore and LoadDataAfter rebuild the Shipment property whenever the document loads, and
 * LoadAcceptedList refreshes its accepted code list from the code-list command. SaveAcceptedCIS
 * replaces the stored codes by clearing them and inserting the new set, then reloads the list.
 */
using GingerCore;
using GingerCore.Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Windows.Forms;

namespace chznak
{
  [ConfigDescription("Документ на отгружаемый товар создающий ShipmentDocument")]
  public class GingerShipmentDocumentDBOutgoing : DocumentController, IShipmentDocumentFactory
  {
    /// <summary>
    /// LoadAcceptedList, LoadKI and CreateDocument all read this command. LoadAcceptedList uses
    /// only the first column, while LoadKI needs a DN_CIS column. The result shape must therefore
    /// suit whichever path UseExtendedKI selects.
    /// </summary>
    [Configurable(typeof(ConfigCommand))]
    [ConfigCommandMethod(CommandMethod.Query)]
    [PropertyDisplayName("Получить список КИ")]
    [PropertyDescription("Команда возвращающая список привязанных к документу кодов идентификации в одну колонку или развернуто+")]
    public int GetProductKIListCommandID { get; set; }
    [Configurable(typeof(ConfigCommand))]
    [ConfigCommandMethod(CommandMethod.InsertData)]
    [PropertyDisplayName("Добавить КИ")]
    [PropertyDescription("Команда добавляющая код идентификации с привязкой к этому документу в базу данных")]
    public int AppendProductKICommandID { get; set; }
    /// <summary>
    /// SaveAcceptedCIS runs this before the insert command, and inserts nothing if it reports
    /// failure.
    /// </summary>
    [Configurable(typeof(ConfigCommand))]
    [ConfigCommandMethod(CommandMethod.Execute)]
    [PropertyDisplayName("Удалить список КИ")]
    [PropertyDescription("Команда удаляющая ВСЕ коды идентификации с привязкой к этому документу из базы данных")]
    public int ClearProductKICommandID { get; set; }
    /// <summary>
    /// CreateDocument makes one ShipmentProduct from each row of this result, reading the columns
    /// named by the FieldName properties below.
    /// </summary>
    [Configurable(typeof(ConfigCommand))]
    [PropertyDisplayName("Получение записей накладной")]
    [PropertyDescription("Команда получающая записи накладной для формирования ShipmentDocument")]
    public int GetInvoiceCommandID { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле код товара")]
    [PropertyDescription("Имя поля с кодом товара (ProductID)")]
    public string FieldNameProductID { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле название товара")]
    [PropertyDescription("Имя поля с названием товара (ProductName)")]
    public string FieldNameProductName { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле GTIN товара")]
    [PropertyDescription("Имя поля с GTIN товара (GTIN)")]
    public string FieldNameGTIN { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле количество товара")]
    [PropertyDescription("Имя поля с количеством товара (Quant)")]
    public string FieldNameQuantaty { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле цены за единицу")]
    [PropertyDescription("Имя поля с ценой за единицу товара в рублях (Price)")]
    public string FieldNamePrice { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле ставка НДС")]
    [PropertyDescription("Имя поля с величиной НДС (NDS)")]
    public string FieldNameNDS { get; set; }
    [Configurable]
    [PropertyDisplayName("Цена включает НДС")]
    [PropertyDescription("Если ДА и Ставка НДС > 0 в ShipmentProduct записывается исходная цена - НДС")]
    public bool PriceIncludeNDS { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле ГТД")]
    [PropertyDescription("Имя поля с ГТД (GTD)")]
    public string FieldNameGTD { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле код страны")]
    [PropertyDescription("Имя поля с кодом страны (CountryCode)")]
    public string FieldNameCountryCode { get; set; }
    [Configurable]
    [PropertyDisplayName("Поле название страны")]
    [PropertyDescription("Имя поля с названием страны (CountryName)")]
    public string FieldNameCountryName { get; set; }
    /// <summary>
    /// Names the code column of the table passed to the insert command; that column is also the
    /// table's primary key.
    /// </summary>
    [Configurable]
    public string AcceptedCISFieldName { get; set; }

    /// <summary>
    /// When true, CreateDocument passes ProductKI records from LoadKI to FillProducts; otherwise it
    /// matches plain code strings to products by GTIN.
    /// </summary>
    [Configurable]
    [PropertyDisplayName("Разделять ГТД")]
    [PropertyDescription("Загружает сохраненные коды идентификации с учетом ГТД. Команда для получения кодов должна возвращать таблицу с колонками ГТД и пр.")]
    public bool UseExtendedKI { get; set; }
    [Configurable(typeof(ConfigService))]
    [PropertyDescription("Сервис честного знака")]
    public int CZServiceID { get; set; }
    protected override void LoadDataBefore()
    {
      base.LoadDataBefore();
      // Makes sure Shipment is not null before LoadDataAfter and LoadAcceptedList use it.
      Shipment = new ShipmentDocument();
    }
    protected override void LoadDataAfter()
    {
      base.LoadDataAfter();
      // CreateDocument returns null when the invoice command yields no table; in that case the
      // empty document from LoadDataBefore is kept.
      Shipment = CreateDocument() ?? Shipment;
      // Runs after the assignment so the codes land in the newly built document.
      LoadAcceptedList();
    }
    private ShipmentDocument _shipment = null;
    /// <summary>
    /// Получение связанного документа
    /// </summary>
    private ShipmentDocument GetShipmentDocument()
    {
      // Builds the document only on the first call; later calls return the cached instance.
      if (_shipment == null)
      {
        _shipment = CreateDocument();
      }
      // The accepted list is reloaded on every call, even when the document is cached.
      LoadAcceptedList();
      return _shipment;
    }
    /// <summary>
    /// Загружает список кодов идентификации, которые пользователь ввел при комплектации документа
    /// </summary>
    private void LoadAcceptedList()
    {
      // Cleared first so that repeated loads replace the list rather than append to it.
      Shipment.accepted_cis_lis.Clear();

      DataTable dt = AppManager.ExecuteSelectCommand(GetProductKIListCommandID, ValuesController.GetContext());
      if (dt == null)
        return;
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        Shipment.accepted_cis_lis.Add(dt.Rows[i][0].ToString());
      }
      // The table is emptied and disposed once its first-column values have been copied out as
      // strings.
      DataUtils.EmptyDataTable(dt);
      dt.Dispose();
    }
    
    private ProductKI[] LoadKI()
    {
      DataTable dt = AppManager.ExecuteSelectCommand(GetProductKIListCommandID, ValuesController.GetContext());
      if (dt == null)
        return new ProductKI[0];
      // A missing CIS column is handled like a null table: a configuration error is reported and
      // an empty array is returned, so no codes are attached.
      if (dt.Columns.IndexOf(CZService.DN_CIS) < 0)
      {
        AppManager.SendConfigurationError("Полученная таблица с кодами идентификации не содержит обязателльно поля '" + CZService.DN_CIS + "'");
        return new ProductKI[0];
      }
      ProductKI[] result = new ProductKI[dt.Rows.Count];
      for (int i =0; i < dt.Rows.Count; i++)
      {
        result[i] = new ProductKI();
        GingerContext row = new GingerContext(dt.Rows[i]);
        result[i].CIS = row.GetStringOrEmpty(CZService.DN_CIS);
        // CodeType and CountryCode use 0 as the fallback passed to ValueAsInteger; the string
        // fields use GetStringOrEmpty.
        result[i].CodeType = ValueUtils.ValueAsInteger(row.GetValueOrDBNull(CZService.DN_CODE_TYPE),0);
        result[i].CountryCode = ValueUtils.ValueAsInteger(row.GetValueOrDBNull(CZService.DN_COUNTRY_CODE), 0);
        result[i].CountryName = row.GetStringOrEmpty(CZService.DN_COUNTRY_NAME);
        // FullCode is read from the same DN_CIS column as CIS.
        result[i].FullCode = row.GetStringOrEmpty(CZService.DN_CIS);
        result[i].GTD = row.GetStringOrEmpty(CZService.DN_GTD);
        result[i].ProductName = row.GetStringOrEmpty(CZService.DN_PRODUCT_NAME);
      }
      return result;
    }

    #region IShipmentDocumentFactory impl
    public ShipmentDocument Shipment { get; private set; }
    /// <summary>
    /// Product, name, GTIN, quantity, price and NDS columns are always read by their configured
    /// names. GTD and the country fields are read only when their field names are not blank, and
    /// otherwise keep their defaults.
    /// </summary>
    public ShipmentProduct CreateProduct(DataRow row)
    {
      ShipmentProduct result = new ShipmentProduct();
      result.ProductID = ValueUtils.ValueToString(row[FieldNameProductID]);
      result.ProductName = ValueUtils.ValueToString(row[FieldNameProductName]);
      result.GTIN = ValueUtils.ValueToString(row[FieldNameGTIN]);
      result.DeclaredQuantaty = ValueUtils.ValueAsDecimal(row[FieldNameQuantaty], 0);
      result.NDS = ValueUtils.ValueAsDecimal(row[FieldNameNDS], 0);
      if (PriceIncludeNDS && result.NDS > 0)
      {
        decimal fullsum = ValueUtils.ValueAsDecimal(row[FieldNamePrice], 0) * result.DeclaredQuantaty;
        result.SumWithNDS = fullsum;
        // Takes out the VAT share contained in an inclusive sum. With price 120, quantity 2 and
        // NDS 20: SumWithNDS is 240, 240 / 120 * 20 = 40, so SumNotNDS is 200 and PriceNotNDS is
        // 100.
        result.SumNotNDS = result.SumWithNDS - result.SumWithNDS / (100 + result.NDS) * result.NDS;
        // With a zero quantity the net unit price is derived from the unit price itself.
        if (result.DeclaredQuantaty != 0)
          result.PriceNotNDS = result.SumNotNDS / result.DeclaredQuantaty;
        else
        {
          decimal price = ValueUtils.ValueAsDecimal(row[FieldNamePrice], 0);
          result.PriceNotNDS = price - price / (100 + result.NDS) * result.NDS;
        }
      }
      else
      {
        // When PriceIncludeNDS is false or NDS is not positive, the price is treated as net and no
        // VAT is added. For example, price 100, quantity 2 and NDS 20 give 200 for both sums.
        result.PriceNotNDS = ValueUtils.ValueAsDecimal(row[FieldNamePrice], 0);
        result.SumNotNDS = result.PriceNotNDS * result.DeclaredQuantaty;
        result.SumWithNDS = result.SumNotNDS;
      }
      if (!String.IsNullOrWhiteSpace(FieldNameGTD))
      {
        result.GTD = ValueUtils.ValueToString(row[FieldNameGTD]);
      }
      if (!String.IsNullOrWhiteSpace(FieldNameCountryCode))
      {
        result.CountryCode = ValueUtils.ValueAsInteger(row[FieldNameCountryCode], 0);
      }
      if (!String.IsNullOrWhiteSpace(FieldNameCountryName))
      {
        // The country name is written into CountryName.
        result.CountryName = ValueUtils.ValueToString(row[FieldNameCountryName]);
      }
      return result;
    }
    /// <summary>
    /// Builds a fresh document on each call without changing the Shipment property.
    /// </summary>
    public ShipmentDocument ShipmentDocumentProduce()
    {
      return CreateDocument();
    }
    #endregion
    public ShipmentDocument CreateDocument()

    {
      DataTable dt = AppManager.ExecuteSelectCommand(GetInvoiceCommandID, ValuesController.GetContext());
      if (dt == null)
        return null;
      ShipmentDocument result = new ShipmentDocument();
      // The document number comes from DocumentID, and both the move date and the transfer date
      // take DocumentDate.
      result.SDType = ShipmentDocumentType.internalDoc;
      result.move_document_number = DocumentID.ToString();
      // Sender and receiver INNs come from the OURINN and INN context values, with an empty string
      // when a value is absent.
      result.trade_participant_inn_sender = ValuesController.TryGetValue("OURINN", string.Empty).ToString();
      result.trade_participant_inn_receiver = ValuesController.TryGetValue("INN", string.Empty).ToString();
      result.move_document_date = DocumentDate;
      result.transfer_date = DocumentDate;
      // Cleared so that the list holds exactly one product per invoice row.
      result.products_list.Clear();
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        ShipmentProduct product = CreateProduct(dt.Rows[i]);
        result.products_list.Add(product);

      }
      if (UseExtendedKI)
      {
        result.FillProducts(LoadKI());
      }
      else
      {
        // Each code's GTIN is extracted, and the code is added to every product whose GTIN is
        // equal. Rows sharing a GTIN each receive it, and a code matching no product is not
        // attached anywhere.
        string[] list = AppManager.SelectStrings(GetProductKIListCommandID, ValuesController.GetContext(), false);
        foreach (string ki in list)
        {
          string gtin = CZService.ExtractGTIN(ki, false);
          foreach (ShipmentProduct product in result.products_list)
          {
            if (product.GetGTIN().Equals(gtin))
            {
              product.KIList.Add(ki);
            }
          }
        }
      }
      return result;

    }
    /// <summary>
    /// Сохранить коды маркировки введенны пользователем как связанные с документом (записать каждый)
    /// </summary>
    public void SaveAcceptedCIS(string[] cis)
    {
      ValuesController.GetContext();
      // Two columns hold the code and the document key. The primary key on the code column makes a
      // duplicate code in the input throw on Rows.Add.
      DataTable dt = new DataTable();
      dt.Columns.Add(AcceptedCISFieldName, typeof(string));
      dt.Columns.Add(KeyFieldName);
      dt.PrimaryKey = new DataColumn[] { dt.Columns[AcceptedCISFieldName] };
      for (int i = 0; i < cis.Length; i++)
      {
        DataRow row = dt.NewRow();
        row[0] = cis[i];
        row[1] = DocumentID;
        try
        {
          dt.Rows.Add(row);
        }
        catch (Exception e)
        {
          // On such an error the method returns before the clear command runs, so the stored codes
          // stay unchanged and the list is not reloaded.
          AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Error);
          return;
        }
      }

      // после подготовки всех строк добавляем их
      if (AppManager.ExecuteCommand(ClearProductKICommandID, ValuesController.GetContext()))
      {
        // The insert follows a successful clear, so the stored codes are replaced as a whole set
        // rather than merged.
        AppManager.ExecuteInsertCommand(AppendProductKICommandID, dt);
        DataUtils.EmptyDataTable(dt);
        dt.Dispose();
      }
      // Reads the codes back from the database, so the in-memory list shows what was actually
      // stored, including when the clear command failed.
      LoadAcceptedList();
    }
    /// <summary>
    /// Сохранить прогруженный список авторизованных кодов идентификации
    /// </summary>
    public void SaveAcceptedList()
    {
      // Saves the current in-memory list; SaveAcceptedCIS then replaces that list with what the
      // database returns.
      SaveAcceptedCIS(Shipment.accepted_cis_lis.ToArray());
    }
  }

}

/*
 * Builds an invoice-and-shipment XML file from the ON_NSCHFDOPPR schema classes, form version
 * 5.03, and saves it encoded as windows-1251 in a folder the user picks. Integer properties hold
 * ids of commands run through AppManager. String properties name fields in the contexts those
 * commands return, except that sender properties may hold either literal values or field names.
 * Execute first resolves the sender values, then merges recipient, address, bank and contract data
 * into one recipient context. CreateFile then assembles the header, the parties, the product table
 * with tax totals, the transfer details and the signer before the file is serialized.
 */
using DataServices;
using edoupd820.VER503_26.ON_NSCHFDOPPR;
using GingerCore;
using GingerCore.BuisnessObjects;
using GingerCore.Config;
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;

namespace edoupd820.VER503
{
    /// <summary>
    /// The host must call SetDocument before Execute on the same instance, because Execute reads
    /// Document and rewrites several configured properties in place.
    /// </summary>
    public class UpdGenerator503 : GingerCore.GingerComponentBase, GingerCore.IGingerExecutableComponent, GingerCore.IGingerDocumentExecutableComponent
    {
        /// <summary>
        /// Each integer property here holds the id of a command run through AppManager. For the
        /// sender and contract contexts, 0 means no command and that step is skipped. The number,
        /// recipient, product and code commands are run with whatever id is set. The scalar result
        /// becomes the document number, and each row of the product select becomes one invoice
        /// line.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.Scalar)]
        public int CommandGetNumber { get; set; }

        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.ContextCommand)]
        public int CommandGetSenderContext { get; set; }

        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.ContextCommand)]
        public int CommandGetRecipientContext { get; set; }

        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.Select)]
        public int CommandGetProductRows { get; set; }

        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.ContextCommand)]
        public int CommandGetDogovorContext { get; set; }

        /// <summary>
        /// This command is queried once per product row to list marking codes. In the default mode
        /// its parameters are the product ID and the GTIN, added under the names held by
        /// ProductIDInContext and ProductGTINInContext. With UseParentRowToGetCIS, the whole row
        /// context is passed instead. Each row it returns becomes one code.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.Select)]
        [PropertyDescriptionAttribute("Имена параметов в запрос такие же как имена полей код товара и gtin")]
        public int CommandGetCodes { get; set; }

        /// <summary>
        /// Names the recipient-context field that decides the identity block for both consignee and
        /// buyer. A value read as true gives the legal-entity block with INN, KPP and name. Any
        /// other value, including a missing one, which takes the false fallback, gives the ИП block
        /// built by GetIndividualPredprinimatel.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientIsCorparateInContext { get; set; }

        /// <summary>
        /// The recipient properties hold field names, not values. CreateSchetFact and CreateFile
        /// look each one up in the recipient context with GetStringOrEmpty. The same names serve
        /// both the consignee and the buyer, so both carry identical identity and bank data.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientFullNameInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientINNInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientRegistrationNumberInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientKPPInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientEdoIDInContext { get; set; }

        /// <summary>
        /// The account field gates the whole bank block. When its value is blank in the recipient
        /// context, the consignee and the buyer get no bank details, even if BIK or bank name are
        /// present. When this property is left blank and a serialized bank was found, Execute sets
        /// it to "RS".
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientBankRSInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientBankNameInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientBankBIKInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientBankKSInContext { get; set; }

        /// <summary>
        /// The ten address properties name recipient-context fields that GetRecipientAdressContext
        /// maps onto the keys КодРегион through Кварт. When RecipientAdressXML yields a serialized
        /// address, Execute fills each blank one with the matching Adress context key, such as
        /// "City" for RecipientAdressCity or "CodeRegion" for the region code. An address stored as
        /// one serialized field can therefore still reach the document.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressRegionCode { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressRegionName { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressPostalCode { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressCity { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressArea { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressVillage { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressStreet { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressBuilding { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressHousing { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressRoom { get; set; }

        /// <summary>
        /// Names the recipient-context field that holds a serialized address. When that field is
        /// non-blank, Execute parses it into an Adress, joins its context into the recipient
        /// context and fills in the blank address field names. When this property or the field is
        /// blank, the separate address fields are used as configured.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientAdressXML { get; set; }

        /// <summary>
        /// Works like RecipientAdressXML, but for a serialized Bank. Its keys BankName, RS,
        /// KorSchet and BIK become the defaults for the blank bank field-name properties.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetRecipientContext" })]
        public string RecipientBankXML { get; set; }

        /// <summary>
        /// Sender properties may hold a literal value or a field name. For every writable
        /// configurable property whose name starts with "Sender", FillSenderProperies treats the
        /// current text as a field name in the sender context. When that field exists and is not
        /// null, the property is replaced by the field's value; otherwise the text stays as a
        /// literal. This flag picks the legal-entity or ИП block for the seller, and when false it
        /// adds "ИП " to НаимЭконСубСост.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Отправитель юридическое лицо")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public bool SenderCorporated { get; set; }

        /// <summary>
        /// Execute requires this together with SenderINN and stops with a warning when either is
        /// blank after FillSenderProperies. GenerateFileID trims it into the second ID segment of
        /// the file name.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Идентификатор ЭДО отправителя")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderEdoID { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Название организации отправителя или Фамилия Имя Отчество инд. предпринимателя")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderFullName { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("ИНН отправителя")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderINN { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Если отправитель юридическое лицо то КПП")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderKPP { get; set; }

        /// <summary>
        /// Read only when SenderCorporated is false, where it becomes СвГосРегИП. SenderKPP is read
        /// only in the opposite case.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("для ип - номер свидетельства о регистрации")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderRegistrationNumber { get; set; }

        /// <summary>
        /// The sender address fields are overwritten from the parsed SenderAdress whenever that is
        /// non-blank. A value set here therefore reaches the document only when no serialized
        /// address is configured or found. GetSenderAdressContext leaves blank fields out.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Код региона в адресе отправителя (напр. для Москвы - 77)")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderRegionCode { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Название региона в адресе отправителя (Наименование субъекта Российской Федерации.)")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderRegionName { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderCity { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderStreet { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderBuilding { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Корпус в адресе")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderCorpus { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderPostalCode { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Квартира в адресе отправителя - что бы это не значило")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderQuartal { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Населенный пункт")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderVillage { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Район в адресе отправителя")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderArea { get; set; }

        /// <summary>
        /// Selects the tax handling for every product row and for the totals. When true, lines
        /// carry the Item22 rate with a 0.22 factor, and the totals use the line taxes. When false,
        /// lines are marked безНДС and the total tax is 0.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Отправитель с НДС")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public bool SenderNDS { get; set; }

        /// <summary>
        /// A blank account leaves out the seller's whole bank block, whatever the BIK,
        /// correspondent account and bank name hold. All four values are overwritten from the
        /// parsed SenderBank when that is non-blank.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Расчетный счет")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderBankRS { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Банк")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderBankName { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Банк - БИК")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderBankBIK { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Банк - Кор. счет")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderBankKorChet { get; set; }

        /// <summary>
        /// Phone and mail each become a one-element array only when non-blank. The Контакт element
        /// itself is always created, so it may be empty.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderContactPhone { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderContactMail { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderPodpisantDolgnost { get; set; }

        /// <summary>
        /// GetFio splits this into surname, name and patronymic for the signer. It must not be null
        /// when CreatePodpisant runs, because GetFio calls Split on it directly.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderPodpisantFIO { get; set; }

        /// <summary>
        /// Holds a serialized address, which FillSenderProperies parses with
        /// Adress.SetSerializeString. Because the name starts with "Sender", the value first goes
        /// through the same field-name lookup. When a sender command is set and the value is still
        /// blank, it is taken from the context field named by SenderAdressXML. When the context
        /// lacks that field, the text of SenderAdressXML itself is used.
        /// </summary>
        [ConfigurableAttribute(typeof(Adress))]
        public string SenderAdress { get; set; }

        /// <summary>
        /// Resolved the same way as SenderAdress, through SenderBankXML. It is parsed into BIK,
        /// correspondent account, bank name and account, which replace the four separate bank
        /// properties.
        /// </summary>
        [ConfigurableAttribute(typeof(Bank))]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderBank { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Поле с адресом в контекстной команде")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderAdressXML { get; set; }

        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Поле с банком в контекстной команде")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetSenderContext" })]
        public string SenderBankXML { get; set; }

        // ТОВАРЫ 
        [ConfigurableAttribute]
        [PropertyDefaultValueAttribute(false)]
        public bool LockOnRegistered { get; set; }

        /// <summary>
        /// Product properties name columns of the product rows. Each row is wrapped in its own
        /// context before CreateProductInfo reads it, so a blank or absent column gives an empty
        /// string or the 0 fallback.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductNameInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductQuantatyInContext { get; set; }

        /// <summary>
        /// Copied to ОКЕИ_Тов only when non-blank. The unit name is always written as "шт",
        /// whatever this code says.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        [PropertyDescriptionAttribute("Поле ОКЕИ товара в контексте")]
        public string ProductOKEIInContext { get; set; }

        /// <summary>
        /// The unit price of each row, read as a decimal with a 0 fallback. Whether it counts as
        /// net or gross depends on ProductPriceIncludeNDS, and that choice applies only when
        /// SenderNDS is true.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductPriceInContext { get; set; }


        /// <summary>
        /// Used three ways. It is the parameter name for the product ID in CommandGetCodes, and the
        /// column the ID is read from, as an integer with a 0 fallback. It is also the column whose
        /// text becomes КодТов when non-blank.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductIDInContext { get; set; }

        /// <summary>
        /// The value of this column is written to АртикулТов when non-blank.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductEANInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductGTINInContext { get; set; }

        /// <summary>
        /// When non-blank, this adds a single СвДТ entry with this number and the country code from
        /// ProductCountryCodeInContext. The country code is written nowhere else.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductGTDInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductCountryCodeInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetProductRows" })]
        public string ProductCountryNameInContext { get; set; }

        /// <summary>
        /// Chooses how CommandGetCodes gets its parameters. True passes the whole product row
        /// context, joined with the execution context, so any row column can feed the query. False
        /// passes only the product ID and the GTIN, plus the execution context.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Для получения кодов использовать параметр RowID из строки с записью накладной")]
        public bool UseParentRowToGetCIS { get; set; }

        /// <summary>
        /// Consulted only when SenderNDS is true. True treats the row price as gross and extracts
        /// the tax at 22/122 of the rounded line total. False treats the price as net and adds 22%.
        /// </summary>
        [ConfigurableAttribute]
        public bool ProductPriceIncludeNDS { get; set; }

        public string ProductNDSInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetCodes" })]
        public string CISValueInContext { get; set; }

        /// <summary>
        /// For each code row, a value that reads as integer 1 makes the code a НомУпак element.
        /// Every other value, including empty or non-numeric ones that fall back to 0, makes it a
        /// КИЗ element.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetCodes" })]
        [PropertyDescriptionAttribute("Поле в запросе возражающее тип кода (0 - КИЗ 1 - КодУпак")]
        public string CISTypeInContext { get; set; }

        // Договор
        [ConfigurableAttribute]
        [PropertyDescriptionAttribute("Отформатированное поле даты")]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetDogovorContext" })]
        public string DogovorDateInContext { get; set; }

        /// <summary>
        /// Execute reads the contract fields from the contract command's context and copies them
        /// into the recipient context under the same names, where CreatePeredacha reads them. A
        /// blank contract name makes CreatePeredacha write the no-basis marker, even if the number
        /// and date are present.
        /// </summary>
        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetDogovorContext" })]
        public string DogovorNameInContext { get; set; }

        [ConfigurableAttribute]
        [ConfigGetSuggestListMethodAttribute(ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter, new string[] { "CommandGetDogovorContext" })]
        public string DogovorNumberInContext { get; set; }

        /// <summary>
        /// Affects only the totals in CreateTableSchetFact, not the line amounts. With true, the
        /// total tax is the sum of the line taxes, and the net total is the gross total minus that
        /// tax. With false, the net total is the sum of the line nets, and the gross is recomputed
        /// as net × 1.22, so the tax can differ from the line taxes. For example, three lines of
        /// net 0.03 each have a line tax of 0.01 each, 0.03 in all. The total, however, is 0.09 ×
        /// 1.22 = 0.1098, rounded to 0.11, which gives a tax of 0.02.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDisplayNameAttribute("НДС от итоговой суммы с налогом")]
        [PropertyDescriptionAttribute("Если ДА - сумма с ндс - сумма без ндс = сумма налога, иначе - сумма без ндс + сумма налога = итоговая сумма")]
        public bool NDSFromSumWithNDS { get; set; }

        /// <summary>
        /// Exposes the shared context. The number, sender, recipient, contract and product commands
        /// receive it directly. The code queries receive it joined into their own parameter
        /// context.
        /// </summary>
        public GingerCore.GingerContext ExecuteContext
        {
            get
            {
                return _context;
            }
        }

        /// <summary>
        /// Set to the serializer's success flag only once a folder is chosen. It keeps its prior
        /// value, false on a new instance, when validation stops Execute or when no folder is
        /// picked.
        /// </summary>
        public bool ExecuteResult { get; private set; }

        /// <summary>
        /// Created once per instance and never replaced, so the values SetDocument joins into it
        /// persist for every later command.
        /// </summary>
        private GingerContext _context = new GingerContext();

        public IGingerDocument Document { get; private set; }

        /// <summary>
        /// Splits on spaces, dropping empty pieces, and assigns the first three pieces to surname,
        /// name and patronymic in that order. Further pieces are dropped, and missing ones stay
        /// unset. For example, "A  B" gives surname A and name B with no patronymic. The argument
        /// must not be null, because Split is called on it directly.
        /// </summary>
        private edoupd820.VER503_26.ON_NSCHFDOPPR.ФИОТип GetFio(string fullName)
        {
            string[] fioArr = fullName.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            ФИОТип fio = new ФИОТип();
            if (fioArr.Length > 0)
            {
                fio.Фамилия = fioArr[0].Trim();
            }
            if (fioArr.Length > 1)
            {
                fio.Имя = fioArr[1].Trim();
            }
            if (fioArr.Length > 2)
            {
                fio.Отчество = fioArr[2].Trim();
            }
            return fio;
        }

        private edoupd820.VER503_26.ON_NSCHFDOPPR.АдрРФТип GetAdressOtpavitel()
        {
            edoupd820.VER503_26.ON_NSCHFDOPPR.АдрРФТип adress = new edoupd820.VER503_26.ON_NSCHFDOPPR.АдрРФТип();
            if (!string.IsNullOrWhiteSpace(this.SenderCity))
            {
                adress.Город = this.SenderCity;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderBuilding))
            {
                adress.Дом = this.SenderBuilding;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderPostalCode))
            {
                adress.Индекс = this.SenderPostalCode;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderQuartal))
            {
                adress.Кварт = this.SenderQuartal;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderRegionCode))
            {
                adress.КодРегион = this.SenderRegionCode;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderRegionName))
            {
                adress.НаимРегион = this.SenderRegionName;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderCorpus))
            {
                adress.Корпус = this.SenderCorpus;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderVillage))
            {
                adress.НаселПункт = this.SenderVillage;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderArea))
            {
                adress.Район = this.SenderArea;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderStreet))
            {
                adress.Улица = this.SenderStreet;
            }
            return adress;
        }

        /// <summary>
        /// Builds the sender address as key/value pairs named after the АдрРФТип properties,
        /// skipping blank values, so that GetAdress can copy them onto a new address object. The
        /// recipient address uses the same key set.
        /// </summary>
        private GingerContext GetSenderAdressContext()
        {
            GingerContext context = new GingerContext();
            if (!string.IsNullOrWhiteSpace(this.SenderRegionCode))
            {
                context.Add("КодРегион", this.SenderRegionCode);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderRegionName))
            {
                context.Add("НаимРегион", this.SenderRegionName);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderPostalCode))
            {
                context.Add("Индекс", this.SenderPostalCode);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderCity))
            {
                context.Add("Город", this.SenderCity);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderArea))
            {
                context.Add("Район", this.SenderArea);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderVillage))
            {
                context.Add("НаселПункт", this.SenderVillage);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderStreet))
            {
                context.Add("Улица", this.SenderStreet);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderBuilding))
            {
                context.Add("Дом", this.SenderBuilding);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderCorpus))
            {
                context.Add("Корпус", this.SenderCorpus);
            }
            if (!string.IsNullOrWhiteSpace(this.SenderQuartal))
            {
                context.Add("Кварт", this.SenderQuartal);
            }
            return context;
        }

        /// <summary>
        /// Produces the same keys as GetSenderAdressContext, but looks each value up in the
        /// recipient context under the field name held by the matching recipient address property.
        /// After Execute joins a parsed Adress into that context, those names default to the Adress
        /// keys, so the values come from the serialized address.
        /// </summary>
        private GingerContext GetRecipientAdressContext(GingerContext poluchatelContext)
        {
            GingerContext context = new GingerContext();
            context.ImportStringKeyValue("КодРегион", this.RecipientAdressRegionCode, poluchatelContext, true);
            context.ImportStringKeyValue("НаимРегион", this.RecipientAdressRegionName, poluchatelContext, true);
            context.ImportStringKeyValue("Индекс", this.RecipientAdressPostalCode, poluchatelContext, true);
            context.ImportStringKeyValue("Город", this.RecipientAdressCity, poluchatelContext, true);
            context.ImportStringKeyValue("Район", this.RecipientAdressArea, poluchatelContext, true);
            context.ImportStringKeyValue("НаселПункт", this.RecipientAdressVillage, poluchatelContext, true);
            context.ImportStringKeyValue("Улица", this.RecipientAdressStreet, poluchatelContext, true);
            context.ImportStringKeyValue("Дом", this.RecipientAdressBuilding, poluchatelContext, true);
            context.ImportStringKeyValue("Корпус", this.RecipientAdressHousing, poluchatelContext, true);
            context.ImportStringKeyValue("Кварт", this.RecipientAdressRoom, poluchatelContext, true);
            return context;
        }

        /// <summary>
        /// Creates a new АдрРФТип on every call and fills its string properties from the context.
        /// CreateSchetFact calls it twice with the same recipient context, so the consignee and the
        /// buyer get separate but equal address objects.
        /// </summary>
        private edoupd820.VER503_26.ON_NSCHFDOPPR.АдрРФТип GetAdress(GingerContext context)
        {
            edoupd820.VER503_26.ON_NSCHFDOPPR.АдрРФТип adress = new edoupd820.VER503_26.ON_NSCHFDOPPR.АдрРФТип();
            context.FillStringProperties(adress, true);
            return adress;
        }


        /// <summary>
        /// Builds the ИП identity block: the INN goes to ИННФЛ, the registration text to
        /// СвГосРегИП, and the full name is split by GetFio.
        /// </summary>
        private УчастникТипИдСвСвИП GetIndividualPredprinimatel(string inn, string registration, string fio)
        {
            УчастникТипИдСвСвИП ipIndividual = new УчастникТипИдСвСвИП();
            ipIndividual.ИННФЛ = inn;
            ipIndividual.СвГосРегИП = registration;
            ipIndividual.ФИО = this.GetFio(fio);
            return ipIndividual;
        }

        /// <summary>
        /// Builds the legal-entity identity block from the INN, KPP and organisation name, copied
        /// as given.
        /// </summary>
        private edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипИдСвСвЮЛУч GetCorparate(string inn, string kpp, string naimen)
        {
            edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипИдСвСвЮЛУч corporated = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипИдСвСвЮЛУч();
            corporated.ИННЮЛ = inn;
            corporated.КПП = kpp;
            corporated.НаимОрг = naimen;
            return corporated;
        }

        private edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипБанкРеквСвБанк GetBank(string bik, string korschet, string bankName)
        {
            return new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипБанкРеквСвБанк()
            {
                БИК = bik,
                КорСчет = korschet,
                НаимБанк = bankName
            };
        }

        /// <summary>
        /// Builds the invoice section. The number comes from the scalar command run with the shared
        /// context, and the date comes from Document. Seller data come from the sender properties,
        /// and the consignor is marked онже. The consignee and the buyer are both built from the
        /// recipient context with identical data. The shipping-document reference repeats this
        /// document's own number and date.
        /// </summary>
        private ФайлДокументСвСчФакт CreateSchetFact(GingerContext contextPoluchatel)
        {
            // Read once and used for both the consignee and the buyer. A missing or unreadable
            // field falls back to false, which selects the ИП block.
            bool recipientIsCorparate = ValueUtils.ValueAsBool(contextPoluchatel.GetValueOrDBNull(this.RecipientIsCorparateInContext), false);
            ФайлДокументСвСчФакт document = new ФайлДокументСвСчФакт();
            // ValueToString converts whatever the scalar command returns. ДокПодтвОтгрНом below
            // reuses this number.
            document.НомерДок = ValueUtils.ValueToString(base.AppManager.ExecuteScalar(this.CommandGetNumber, _context));
            // Formatted as a two-digit day and month followed by a four-digit year, separated by
            // dots. The shipping-document reference below reuses the same string.
            document.ДатаДок = this.Document.DocumentDate.ToString("dd.MM.yyyy");
            document.ДенИзм = new ФайлДокументСвСчФактДенИзм();

            document.ДенИзм.КодОКВ = "643";
            document.ДенИзм.НаимОКВ = "Российский рубль";

            document.СвПрод = new УчастникТип[1];
            document.СвПрод[0] = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТип()
            {
                ИдСв = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипИдСв()
            };
            if (this.SenderCorporated)
            {
                // Юр лицо
                document.СвПрод[0].ИдСв.Item = this.GetCorparate(this.SenderINN, this.SenderKPP, this.SenderFullName);
            }
            else
            {
                // ИП
                document.СвПрод[0].ИдСв.Item = this.GetIndividualPredprinimatel(this.SenderINN, this.SenderRegistrationNumber, this.SenderFullName);
            }
            document.СвПрод[0].Адрес = new edoupd820.VER503_26.ON_NSCHFDOPPR.АдресТип();
            document.СвПрод[0].Адрес.Item = this.GetAdress(this.GetSenderAdressContext());

            // The bank block is added only when the account number is non-blank. BIK,
            // correspondent account and bank name alone do not produce it.
            if (!string.IsNullOrWhiteSpace(this.SenderBankRS))
            {
                document.СвПрод[0].БанкРекв = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипБанкРекв();
                document.СвПрод[0].БанкРекв.НомерСчета = this.SenderBankRS;
                document.СвПрод[0].БанкРекв.СвБанк = this.GetBank(this.SenderBankBIK, this.SenderBankKorChet, this.SenderBankName);
            }

            document.СвПрод[0].Контакт = new edoupd820.VER503_26.ON_NSCHFDOPPR.КонтактТип();
            if (!string.IsNullOrWhiteSpace(this.SenderContactPhone))
            {
                document.СвПрод[0].Контакт.Тлф = new string[] { this.SenderContactPhone };
            }
            if (!string.IsNullOrWhiteSpace(this.SenderContactMail))
            {
                document.СвПрод[0].Контакт.ЭлПочта = new string[] { this.SenderContactMail };
            }
            // The consignor is not described separately; the онже choice marks it as the seller
            // itself.
            document.ГрузОт = new ФайлДокументСвСчФактГрузОт[1];
            document.ГрузОт[0] = new edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументСвСчФактГрузОт()
            {
                Item = edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументСвСчФактГрузОтОнЖе.онже
            };

            document.ГрузПолуч = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТип[1];
            document.ГрузПолуч[0] = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТип();
            document.ГрузПолуч[0].ИдСв = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипИдСв();

            if (recipientIsCorparate)
            {
                document.ГрузПолуч[0].ИдСв.Item = this.GetCorparate(contextPoluchatel.GetStringOrEmpty(this.RecipientINNInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientKPPInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientFullNameInContext));
            }
            else
            {
                document.ГрузПолуч[0].ИдСв.Item = this.GetIndividualPredprinimatel(contextPoluchatel.GetStringOrEmpty(this.RecipientINNInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientRegistrationNumberInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientFullNameInContext));
            }
            // Built once and passed to GetAdress for both the consignee and the buyer.
            GingerContext poluchatAdressContext = this.GetRecipientAdressContext(contextPoluchatel);
            document.ГрузПолуч[0].Адрес = new edoupd820.VER503_26.ON_NSCHFDOPPR.АдресТип();
            document.ГрузПолуч[0].Адрес.Item = this.GetAdress(poluchatAdressContext);


            if (!string.IsNullOrWhiteSpace(contextPoluchatel.GetStringOrEmpty(this.RecipientBankRSInContext)))
            {
                document.ГрузПолуч[0].БанкРекв = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипБанкРекв();
                document.ГрузПолуч[0].БанкРекв.НомерСчета = contextPoluchatel.GetStringOrEmpty(this.RecipientBankRSInContext);
                document.ГрузПолуч[0].БанкРекв.СвБанк = this.GetBank(contextPoluchatel.GetStringOrEmpty(this.RecipientBankBIKInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientBankKSInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientBankNameInContext));
            }
            // This reference copies the number and date assigned above, so these lines must stay
            // after the НомерДок and ДатаДок assignments.
            document.ДокПодтвОтгрНом = new edoupd820.VER503_26.ON_NSCHFDOPPR.РеквДокТип[] { new edoupd820.VER503_26.ON_NSCHFDOPPR.РеквДокТип() };
            document.ДокПодтвОтгрНом[0].РеквДатаДок = document.ДатаДок;
            document.ДокПодтвОтгрНом[0].РеквНаимДок = "Счет-фактура и документ об отгрузке товаров (выполнении работ), передаче имущественных прав (документ об оказании услуг)";
            document.ДокПодтвОтгрНом[0].РеквНомерДок = document.НомерДок;
            document.СвПокуп = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТип[1];
            document.СвПокуп[0] = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТип();
            document.СвПокуп[0].ИдСв = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипИдСв();
            if (recipientIsCorparate)
            {
                document.СвПокуп[0].ИдСв.Item = this.GetCorparate(contextPoluchatel.GetStringOrEmpty(this.RecipientINNInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientKPPInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientFullNameInContext));
            }
            else
            {
                document.СвПокуп[0].ИдСв.Item = this.GetIndividualPredprinimatel(contextPoluchatel.GetStringOrEmpty(this.RecipientINNInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientRegistrationNumberInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientFullNameInContext));
            }
            document.СвПокуп[0].Адрес = new edoupd820.VER503_26.ON_NSCHFDOPPR.АдресТип();
            document.СвПокуп[0].Адрес.Item = this.GetAdress(poluchatAdressContext);

            if (!string.IsNullOrWhiteSpace(contextPoluchatel.GetStringOrEmpty(this.RecipientBankRSInContext)))
            {
                document.СвПокуп[0].БанкРекв = new edoupd820.VER503_26.ON_NSCHFDOPPR.УчастникТипБанкРекв();
                document.СвПокуп[0].БанкРекв.НомерСчета = contextPoluchatel.GetStringOrEmpty(this.RecipientBankRSInContext);
                document.СвПокуп[0].БанкРекв.СвБанк = this.GetBank(contextPoluchatel.GetStringOrEmpty(this.RecipientBankBIKInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientBankKSInContext), contextPoluchatel.GetStringOrEmpty(this.RecipientBankNameInContext));
            }
            return document;
        }

        /// <summary>
        /// Runs CommandGetCodes with a new context that holds the product ID and GTIN under their
        /// configured field names, joined with the shared context. Each result row becomes one
        /// marking code. A null or empty result returns null, which leaves НомСредИдентТов out of
        /// the line.
        /// </summary>
        private ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов GetDopSved(int productID, string gtin)
        {
            GingerContext selectContext = new GingerContext();
            selectContext.Add(this.ProductIDInContext, productID);
            selectContext.Add(this.ProductGTINInContext, gtin);
            selectContext.Join(this.ExecuteContext);
            DataTable table = base.AppManager.ExecuteSelectCommand(this.CommandGetCodes, selectContext);
            if (table == null)
            {
                return null;
            }
            if (table.Rows.Count == 0)
            {
                table.Dispose();
                return null;
            }
            ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов result = new ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов();
            // ItemsElementName and Items are parallel arrays sized to the row count. The name at
            // index i tells the serializer which element the string at index i becomes, so both
            // arrays must be filled for every i.
            result.ItemsElementName = new ItemsChoiceType[table.Rows.Count];
            result.Items = new string[table.Rows.Count];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (ValueUtils.ValueAsInteger(table.Rows[i][this.CISTypeInContext], 0) == 1)
                {
                    result.ItemsElementName[i] = ItemsChoiceType.НомУпак;
                }
                else
                {
                    result.ItemsElementName[i] = ItemsChoiceType.КИЗ;
                }
                result.Items[i] = table.Rows[i][this.CISValueInContext].ToString();
            }
            return result;
        }

        /// <summary>
        /// Converts the results the same way as GetDopSved, but the query receives the product
        /// row's own context, so any column in the row can serve as a parameter. The join changes
        /// the passed context object, and CreateProductInfo keeps reading from that object
        /// afterwards.
        /// </summary>
        private ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов GetDopSvedByContext(GingerContext selectContext)
        {
            selectContext.Join(this.ExecuteContext);
            DataTable table = base.AppManager.ExecuteSelectCommand(this.CommandGetCodes, selectContext);
            if (table == null)
            {
                return null;
            }
            if (table.Rows.Count == 0)
            {
                table.Dispose();
                return null;
            }
            ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов result = new ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов();
            result.ItemsElementName = new ItemsChoiceType[table.Rows.Count];
            result.Items = new string[table.Rows.Count];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (ValueUtils.ValueAsInteger(table.Rows[i][this.CISTypeInContext], 0) == 1)
                {
                    result.ItemsElementName[i] = ItemsChoiceType.НомУпак;
                }
                else
                {
                    result.ItemsElementName[i] = ItemsChoiceType.КИЗ;
                }
                result.Items[i] = table.Rows[i][this.CISValueInContext].ToString();
            }
            return result;
        }

        /// <summary>
        /// Fills one product line from a row context. That covers the name, quantity, 1-based line
        /// number, optional OKEI, price and amounts by tax mode, and optional customs declaration.
        /// It also adds marking codes, country name, product code and article. Every line is marked
        /// as having no excise. The СумНал set here holds either a decimal or the безНДС marker,
        /// and CreateTableSchetFact relies on that when summing.
        /// </summary>
        private ФайлДокументТаблСчФактСведТов CreateProductInfo(GingerContext context, int rowNum, bool nds)
        {
            ФайлДокументТаблСчФактСведТов tov = new ФайлДокументТаблСчФактСведТов();
            tov.Акциз = new СумАкцизТип()
            {
                Item = СумАкцизТипБезАкциз.безакциза
            };
            tov.НаимТов = context.GetStringOrEmpty(this.ProductNameInContext);

            // The quantity is read with a 0 fallback. It multiplies the price in every amount
            // below, so a quantity of 0 gives zero line totals.
            tov.КолТов = ValueUtils.ValueAsDecimal(context.GetValueOrDBNull(this.ProductQuantatyInContext), 0);
            tov.НаимЕдИзм = "шт";
            tov.КолТовSpecified = true;

            tov.НомСтр = rowNum.ToString();



            string okei = context.GetStringOrEmpty(this.ProductOKEIInContext);
            if (!string.IsNullOrWhiteSpace(okei))
            {
                tov.ОКЕИ_Тов = okei;
            }

            // The price and gross-amount flags are set in every tax mode; each branch sets the
            // net-amount flag itself.
            tov.ЦенаТовSpecified = true;
            tov.СтТовУчНалSpecified = true;

            if (nds)
            {
                tov.СтТовБезНДСSpecified = true;
                tov.НалСт = ФайлДокументТаблСчФактСведТовНалСт.Item22;
                if (this.ProductPriceIncludeNDS)
                {
                    // decimal.Round rounds half to even by default, so a midpoint such as 0.125
                    // becomes 0.12. This applies to every amount in this method.
                    tov.СтТовУчНал = decimal.Round(ValueUtils.ValueAsDecimal(context.GetValueOrDBNull(this.ProductPriceInContext), 0) * tov.КолТов, 2);
                    // The price from the row is treated as gross, so the tax is taken out at
                    // 22/122 of the line total. For example, price 122.00 and quantity 1 give a
                    // gross of 122.00, tax 22.00 and net 100.00. The unit price is then recomputed
                    // from net; with a quantity of 0 it is taken from the row price less tax.
                    decimal nalog = decimal.Round(tov.СтТовУчНал * 22 / 122, 2);
                    tov.СумНал = new СумНДСТип();
                    tov.СумНал.Item = decimal.Round(nalog, 2);
                    tov.СтТовБезНДС = decimal.Round(tov.СтТовУчНал - nalog, 2);
                    // Because the unit price is derived from net by division, price times quantity
                    // need not equal net. For example, a net of 100.00 over quantity 3 gives a
                    // price of 33.33, while 33.33 × 3 = 99.99.
                    tov.ЦенаТов = tov.КолТов == 0 ? decimal.Round(ValueUtils.ValueAsDecimal(context.GetValueOrDBNull(this.ProductPriceInContext), 0) * 100 / 122, 2) : decimal.Round(tov.СтТовБезНДС / tov.КолТов, 2);
                }
                else
                {
                    // In the net-price branch, price 10.00 and quantity 3 give net 30.00, tax
                    // 30.00 × 0.22 = 6.60 and gross 36.60.
                    tov.ЦенаТов = decimal.Round(ValueUtils.ValueAsDecimal(context.GetValueOrDBNull(this.ProductPriceInContext), 0), 2);
                    tov.СтТовБезНДС = decimal.Round(tov.ЦенаТов * tov.КолТов, 2);
                    decimal nalog = decimal.Round(tov.СтТовБезНДС * 0.22m, 2);
                    tov.СумНал = new СумНДСТип();
                    tov.СумНал.Item = decimal.Round(nalog, 2);
                    tov.СтТовУчНал = decimal.Round(tov.СтТовБезНДС + nalog, 2);
                }
            }
            else
            {
                // Without tax, gross equals net, and СумНал holds the безНДС marker instead of a
                // number.
                tov.ЦенаТов = decimal.Round(ValueUtils.ValueAsDecimal(context.GetValueOrDBNull(this.ProductPriceInContext), 0), 2);
                tov.СтТовБезНДС = decimal.Round(tov.ЦенаТов * tov.КолТов, 2);
                tov.СтТовБезНДСSpecified = true;
                tov.НалСт = ФайлДокументТаблСчФактСведТовНалСт.безНДС;
                tov.СтТовУчНал = decimal.Round(tov.СтТовБезНДС, 2);
                tov.СумНал = new СумНДСТип();
                tov.СумНал.Item = СумНДСТипБезНДС.безНДС;
            }
            // The country code is written only inside this declaration block, so rows without a
            // declaration number lose it.
            if (!string.IsNullOrWhiteSpace(context.GetStringOrEmpty(this.ProductGTDInContext)))
            {
                tov.СвДТ = new ФайлДокументТаблСчФактСведТовСвДТ[1];
                tov.СвДТ[0] = new ФайлДокументТаблСчФактСведТовСвДТ();
                tov.СвДТ[0].КодПроисх = context.GetStringOrEmpty(this.ProductCountryCodeInContext);
                tov.СвДТ[0].НомерДТ = context.GetStringOrEmpty(this.ProductGTDInContext);
            }

            // ДопСведТов is always created, even when none of its parts are filled below.
            tov.ДопСведТов = new edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументТаблСчФактСведТовДопСведТов();
            ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов dopSved = null;
            if (this.UseParentRowToGetCIS)
            {
                dopSved = this.GetDopSvedByContext(context);
            }
            else
            {
                dopSved = this.GetDopSved(ValueUtils.ValueAsInteger(context.GetValueOrDBNull(this.ProductIDInContext), 0), context.GetStringOrEmpty(this.ProductGTINInContext));
            }
            if (dopSved != null)
            {
                tov.ДопСведТов.НомСредИдентТов = new ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов[1] { dopSved };
            }
            if (!string.IsNullOrWhiteSpace(context.GetStringOrEmpty(this.ProductCountryNameInContext)))
            {
                tov.ДопСведТов.КрНаимСтрПр = new string[] { context.GetStringOrEmpty(this.ProductCountryNameInContext) };
            }
            // The ID column's text is written as КодТов. In the default code-query mode, the same
            // column was also read as an integer for the query.
            if (!string.IsNullOrWhiteSpace(context.GetStringOrEmpty(this.ProductIDInContext)))
            {
                tov.ДопСведТов.КодТов = context.GetStringOrEmpty(this.ProductIDInContext);
            }

            if (!string.IsNullOrWhiteSpace(context.GetStringOrEmpty(this.ProductEANInContext)))
            {
                string artikul = context.GetStringOrEmpty(this.ProductEANInContext);
                if (!string.IsNullOrWhiteSpace(artikul))
                {
                    tov.ДопСведТов.АртикулТов = artikul;
                }
            }

            return tov;
        }

        /// <summary>
        /// Runs the product command once with the shared context and builds one line per row,
        /// numbered from 1. Along the way it sums net, gross, quantity and, in tax mode, line tax.
        /// A null table returns an object with no lines and no totals, while an empty table gives a
        /// zero-length line array. Execute treats both cases as having no products and stops before
        /// saving.
        /// </summary>
        private ФайлДокументТаблСчФакт CreateTableSchetFact()
        {
            ФайлДокументТаблСчФакт tableSchet = new ФайлДокументТаблСчФакт();

            DataTable productTable = base.AppManager.ExecuteSelectCommand(this.CommandGetProductRows, this.ExecuteContext);

            if (productTable == null)
            {
                return tableSchet;
            }

            decimal stTovVsego = 0;
            decimal kolTovVsego = 0;
            decimal stTovUchNalVsego = 0;
            decimal nalogVsego = 0;

            tableSchet.СведТов = new ФайлДокументТаблСчФактСведТов[productTable.Rows.Count];
            for (int i = 0; i < productTable.Rows.Count; i++)
            {
                tableSchet.СведТов[i] = this.CreateProductInfo(new GingerContext(productTable.Rows[i]), i + 1, this.SenderNDS);
                stTovVsego += tableSchet.СведТов[i].СтТовБезНДС;
                stTovUchNalVsego += tableSchet.СведТов[i].СтТовУчНал;
                kolTovVsego += tableSchet.СведТов[i].КолТов;
                if (this.SenderNDS)
                {
                    // In tax mode, СумНал.Item is an object holding a decimal. It is turned into
                    // text and parsed back, using the current culture both ways. In untaxed mode
                    // it holds the безНДС marker, which would not parse, so this sum runs only
                    // when SenderNDS is true.
                    nalogVsego += decimal.Parse(tableSchet.СведТов[i].СумНал.Item.ToString(), System.Globalization.NumberStyles.Number);
                }
            }
            tableSchet.ВсегоОпл = new edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументТаблСчФактВсегоОпл();

            if (this.SenderNDS)
            {
                if (this.NDSFromSumWithNDS)
                {
                    // Line amounts are already rounded to 2 places, so these sums are exact. For
                    // example, gross lines of 122.00 and 61.00 with taxes of 22.00 and 11.00 give
                    // 183.00 gross, 33.00 tax and 150.00 net.
                    tableSchet.ВсегоОпл.СтТовБезНДСВсего = stTovUchNalVsego - nalogVsego;
                    tableSchet.ВсегоОпл.СтТовБезНДСВсегоSpecified = true;
                    tableSchet.ВсегоОпл.СтТовУчНалВсего = stTovUchNalVsego;
                    tableSchet.ВсегоОпл.СтТовУчНалВсегоSpecified = true;
                    tableSchet.ВсегоОпл.СумНалВсего = new СумНДСТип();
                    tableSchet.ВсегоОпл.СумНалВсего.Item = decimal.Round(nalogVsego, 2);
                }
                else
                {
                    tableSchet.ВсегоОпл.СтТовБезНДСВсего = stTovVsego;
                    tableSchet.ВсегоОпл.СтТовБезНДСВсегоSpecified = true;
                    tableSchet.ВсегоОпл.СтТовУчНалВсего = decimal.Round(stTovVsego * 1.22m, 2);
                    tableSchet.ВсегоОпл.СтТовУчНалВсегоSpecified = true;
                    tableSchet.ВсегоОпл.СумНалВсего = new СумНДСТип();
                    tableSchet.ВсегоОпл.СумНалВсего.Item = decimal.Round(tableSchet.ВсегоОпл.СтТовУчНалВсего - stTovVsego, 2);
                }
            }
            else
            {
                // Without tax, the totals carry net as gross and a numeric tax of 0, unlike the
                // lines, which carry the безНДС marker.
                tableSchet.ВсегоОпл.СтТовБезНДСВсего = stTovVsego;
                tableSchet.ВсегоОпл.СтТовБезНДСВсегоSpecified = true;
                tableSchet.ВсегоОпл.СтТовУчНалВсего = stTovVsego;
                tableSchet.ВсегоОпл.СтТовУчНалВсегоSpecified = true;
                tableSchet.ВсегоОпл.СумНалВсего = new СумНДСТип();
                tableSchet.ВсегоОпл.СумНалВсего.Item = 0m;
            }
            // The total quantity is the plain sum of the line quantities, whatever their units.
            tableSchet.ВсегоОпл.КолНеттоВс = kolTovVsego;
            tableSchet.ВсегоОпл.КолНеттоВсSpecified = true;
            return tableSchet;
        }

        /// <summary>
        /// Fills the transfer section. The transfer date is the current local date at call time,
        /// not the document date. Contract data come from the recipient context, where Execute
        /// copied them from the contract command.
        /// </summary>
        private ФайлДокументСвПродПер CreatePeredacha(GingerContext poluchatelContext)
        {
            ФайлДокументСвПродПер peredacha = new ФайлДокументСвПродПер();
            peredacha.СвПер = new ФайлДокументСвПродПерСвПер();
            peredacha.СвПер.СодОпер = "Товары переданы, работы сданы, услуги оказаны";
            peredacha.СвПер.ДатаПер = DateTime.Now.ToString("dd.MM.yyyy");
            if (!string.IsNullOrWhiteSpace(poluchatelContext.GetStringOrEmpty(this.DogovorNameInContext)))
            {
                peredacha.СвПер.Items = new object[] { new edoupd820.VER503_26.ON_NSCHFDOPPR.РеквДокТип() { РеквНаимДок = poluchatelContext.GetStringOrEmpty(this.DogovorNameInContext), РеквДатаДок = poluchatelContext.GetStringOrEmpty(this.DogovorDateInContext), РеквНомерДок = poluchatelContext.GetStringOrEmpty(this.DogovorNumberInContext) } };
            }
            else
            {
                peredacha.СвПер.Items = new object[1];
                peredacha.СвПер.Items[0] = ФайлДокументСвПродПерСвПерБезДокОснПер.Item1;
            }
            return peredacha;
        }

        /// <summary>
        /// Builds the signer from SenderPodpisantDolgnost and the split SenderPodpisantFIO, with
        /// fixed choices for signer type and the way authority is confirmed.
        /// </summary>
        private ФайлДокументПодписант CreatePodpisant()
        {
            return new edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументПодписант()
            {
                Должн = this.SenderPodpisantDolgnost,
                ФИО = this.GetFio(this.SenderPodpisantFIO),
                ТипПодпис = edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументПодписантТипПодпис.Item1,
                ТипПодписSpecified = true,
                СпосПодтПолном = edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументПодписантСпосПодтПолном.Item1

            };
        }

        /// <summary>
        /// Assembles the root element: file ID, form version and header fields with the current
        /// date and time. It then adds the invoice section, product table, transfer section and
        /// single signer, in that order. Each helper runs its own queries, so building the file
        /// issues the number, product and code commands even when the table turns out empty.
        /// </summary>
        private edoupd820.VER503_26.ON_NSCHFDOPPR.Файл CreateFile(GingerContext contextPoluchat)
        {

            string recipientEdoId = contextPoluchat.GetStringOrEmpty(this.RecipientEdoIDInContext);
            edoupd820.VER503_26.ON_NSCHFDOPPR.Файл result = new edoupd820.VER503_26.ON_NSCHFDOPPR.Файл();
            result.ИдФайл = this.GenerateFileID(recipientEdoId, false);
            result.ВерсФорм = edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлВерсФорм.Item503;
            result.ВерсФорм = edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлВерсФорм.Item503;
            result.ВерсПрог = "Джинджер7.1";
            result.Документ = new edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокумент();
            // Date and time come from two separate clock reads. The time uses dots as separators,
            // in the form HH.mm.ss.
            result.Документ.ДатаИнфПр = DateTime.Now.Date.ToString("dd.MM.yyyy");
            result.Документ.ВремИнфПр = DateTime.Now.ToString("HH.mm.ss");
            result.Документ.КНД = edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументКНД.Item1115131;
            result.Документ.Функция = edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументФункция.СЧФДОП;
            result.Документ.НаимДокОпр = "Счет-фактура и документ об отгрузке товаров (выполнении работ), передаче имущественных прав (документ об оказании услуг)";
            result.Документ.ПоФактХЖ = "Документ об отгрузке товаров (выполнении работ), передаче имущественных прав (документ об оказании услуг)";
            // НаимЭконСубСост is the full name as is for a legal entity. Otherwise it is prefixed
            // with "ИП ", so "A B C" becomes "ИП A B C".
            if (this.SenderCorporated)
            {
                result.Документ.НаимЭконСубСост = this.SenderFullName;
            }
            else
            {
                result.Документ.НаимЭконСубСост = "ИП " + this.SenderFullName;
            }
            result.Документ.СвСчФакт = this.CreateSchetFact(contextPoluchat);
            result.Документ.ТаблСчФакт = this.CreateTableSchetFact();
            result.Документ.СвПродПер = this.CreatePeredacha(contextPoluchat);
            result.Документ.Подписант = new edoupd820.VER503_26.ON_NSCHFDOPPR.ФайлДокументПодписант[1];
            result.Документ.Подписант[0] = this.CreatePodpisant();
            return result;
        }

        /// <summary>
        /// Joins the prefix, the trimmed recipient ID, the trimmed sender ID, the current date as
        /// yyyyMMdd and an upper-case hyphenated GUID, then a fixed tail chosen by notMark. For
        /// recipient "R1" and sender "S1" with the default false, the result has the form
        /// ON_NSCHFDOPPR_R1_S1_&lt;date&gt;_&lt;GUID&gt;_0_1_0_0_0_00. The GUID makes each ID
        /// unique, and the ID also becomes the file name. SenderEdoID must not be null; Execute
        /// checks that it is non-blank first.
        /// </summary>
        private string GenerateFileID(string recipientEdoID, bool notMark = false)
        {
            StringBuilder stb = new StringBuilder();
            stb.Append("ON_NSCHFDOPPR_");
            stb.Append(recipientEdoID.Trim());
            stb.Append("_");
            stb.Append(this.SenderEdoID.Trim());
            stb.Append("_");
            stb.Append(DateTime.Now.ToString("yyyyMMdd"));
            stb.Append("_");
            stb.Append(Guid.NewGuid().ToString("D").ToUpper());
            if (notMark)
            {
                stb.Append("_0_0_0_0_0_00");
            }
            else
            {
                stb.Append("_0_1_0_0_0_00");
            }
            return stb.ToString();
        }

        /// <summary>
        /// Resolves the sender settings in two stages. When a sender command is set, its context is
        /// fetched, and each matching property is replaced by the context value named by its
        /// current text. PropertyInfo.SetValue needs that value to match the property's type. Next,
        /// any serialized address and bank strings overwrite the separate address and bank
        /// properties. Because the properties change in place, a second call on the same instance
        /// treats the filled values as field names.
        /// </summary>
        private void FillSenderProperies()
        {
            if (this.CommandGetSenderContext != 0)
            {
                GingerContext context = base.AppManager.ExecuteContext(this.CommandGetSenderContext, this.ExecuteContext);
                PropertyInfo[] properies = ReflectionUtils.ExtractPropertiesByAttribute(this.GetType(), typeof(ConfigurableAttribute));
                foreach (PropertyInfo p in properies)
                {
                    if (p.Name.StartsWith("Sender"))
                    {
                        if (p.CanWrite)
                        {
                            // For bool properties, the current value becomes "True" or "False",
                            // and that text is then looked up as a field name.
                            string columnName = Convert.ToString(p.GetValue(this));
                            if (!string.IsNullOrWhiteSpace(columnName))
                            {
                                if (context.Contains(columnName) && ValueUtils.IsNullOrDBNull(context[columnName]) == false)
                                {
                                    p.SetValue(this, context[columnName]);
                                }
                            }
                        }
                    }
                }
                // This fallback runs only when a sender command is set; without one, SenderAdress
                // must already hold the serialized text.
                if (string.IsNullOrWhiteSpace(this.SenderAdress))
                {
                    if (context.Contains(this.SenderAdressXML))
                    {
                        this.SenderAdress = context[this.SenderAdressXML].ToString();
                    }
                    else
                    {
                        this.SenderAdress = this.SenderAdressXML;
                    }
                }
                if (string.IsNullOrWhiteSpace(this.SenderBank))
                {
                    if (context.Contains(this.SenderBankXML))
                    {
                        this.SenderBank = context[this.SenderBankXML].ToString();
                    }
                    else
                    {
                        this.SenderBank = this.SenderBankXML;
                    }
                }
            }
            // Every address property is assigned from the parsed object, including empty parts, so
            // the separately configured sender address fields are replaced in full.
            if (!string.IsNullOrWhiteSpace(this.SenderAdress))
            {
                Adress senderAdress = new Adress();
                senderAdress.SetSerializeString(this.SenderAdress);
                this.SenderArea = senderAdress.Area;
                this.SenderBuilding = senderAdress.Building;
                this.SenderCity = senderAdress.City;
                this.SenderCorpus = senderAdress.Housing;
                this.SenderPostalCode = senderAdress.PostalCode;
                this.SenderQuartal = senderAdress.Room;
                this.SenderRegionCode = senderAdress.CodeRegion;
                this.SenderStreet = senderAdress.Street;
                this.SenderVillage = senderAdress.Village;
                this.SenderRegionName = senderAdress.RegionName;
            }
            if (!string.IsNullOrWhiteSpace(this.SenderBank))
            {
                Bank senderBank = new Bank();
                senderBank.SetSerializeString(this.SenderBank);
                this.SenderBankBIK = senderBank.BIK;
                this.SenderBankKorChet = senderBank.KorSchet;
                this.SenderBankName = senderBank.BankName;
                this.SenderBankRS = senderBank.RS;
            }
        }

        /// <summary>
        /// Order matters here. Sender values are resolved and checked first. Next, the recipient
        /// context is built from the recipient command, the parsed bank and address, and the
        /// contract command. Only then is the document built, so CreateSchetFact, CreatePeredacha
        /// and GetRecipientAdressContext see the merged data. A document with no product lines is
        /// not saved. The folder prompt starts from the folder last saved in settings under
        /// OutFolder.
        /// </summary>
        public void Execute()
        {
            this.FillSenderProperies();
            // Checked after FillSenderProperies, so values taken from the sender context count.
            // Stopping here returns before any recipient or product query.
            if (string.IsNullOrWhiteSpace(this.SenderINN) || string.IsNullOrWhiteSpace(this.SenderEdoID))
            {
                base.AppManager.SendMessage("Не заполнены реквизиты продавца (ИНН, идентификатор ЭДО): УПД не сформирован", base.GetDisplayName(), MessageLevel.Warning);
                return;
            }
            GingerContext contextPoluchat = base.AppManager.ExecuteContext(this.CommandGetRecipientContext, this.ExecuteContext);
            if (!string.IsNullOrWhiteSpace(this.RecipientBankXML))
            {
                string bankSerial = contextPoluchat.GetStringOrEmpty(this.RecipientBankXML);
                if (!string.IsNullOrWhiteSpace(bankSerial))
                {
                    Bank bankRecipient = new Bank();
                    bankRecipient.SetSerializeString(bankSerial);
                    // The parsed bank's context is joined into the recipient context. Blank
                    // field-name properties then point at the Bank context keys, so that
                    // CreateSchetFact reads these values.
                    contextPoluchat.Join(bankRecipient.GetContext(), true);
                    if (string.IsNullOrWhiteSpace(this.RecipientBankNameInContext))
                    {
                        this.RecipientBankNameInContext = "BankName";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientBankRSInContext))
                    {
                        this.RecipientBankRSInContext = "RS";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientBankKSInContext))
                    {
                        this.RecipientBankKSInContext = "KorSchet";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientBankBIKInContext))
                    {
                        this.RecipientBankBIKInContext = "BIK";
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(this.RecipientAdressXML))
            {
                string adressSerial = contextPoluchat.GetStringOrEmpty(this.RecipientAdressXML);
                if (!string.IsNullOrWhiteSpace(adressSerial))
                {
                    Adress adress = new Adress();
                    adress.SetSerializeString(adressSerial);
                    contextPoluchat.Join(adress.GetContext(), true);
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressArea))
                    {
                        this.RecipientAdressArea = "Area";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressBuilding))
                    {
                        this.RecipientAdressBuilding = "Building";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressCity))
                    {
                        this.RecipientAdressCity = "City";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressHousing))
                    {
                        this.RecipientAdressHousing = "Housing";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressPostalCode))
                    {
                        this.RecipientAdressPostalCode = "PostalCode";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressRegionCode))
                    {
                        this.RecipientAdressRegionCode = "CodeRegion";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressRegionName))
                    {
                        this.RecipientAdressRegionName = "RegionName";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressRoom))
                    {
                        this.RecipientAdressRoom = "Room";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressStreet))
                    {
                        this.RecipientAdressStreet = "Street";
                    }
                    if (string.IsNullOrWhiteSpace(this.RecipientAdressVillage))
                    {
                        this.RecipientAdressVillage = "Village";
                    }
                }
            }

            // Contract values are copied only for configured fields that are present, under the
            // same names. They go into the recipient context, the only context CreatePeredacha
            // sees.
            if (this.CommandGetDogovorContext != 0)
            {
                GingerContext contextDogovor = base.AppManager.ExecuteContext(this.CommandGetDogovorContext, this.ExecuteContext);
                if (!string.IsNullOrWhiteSpace(this.DogovorDateInContext) && contextDogovor.Contains(this.DogovorDateInContext))
                {
                    contextPoluchat.Add(this.DogovorDateInContext, contextDogovor[this.DogovorDateInContext]);
                }
                if (!string.IsNullOrWhiteSpace(this.DogovorNameInContext) && contextDogovor.Contains(this.DogovorNameInContext))
                {
                    contextPoluchat.Add(this.DogovorNameInContext, contextDogovor[this.DogovorNameInContext]);
                }
                if (!string.IsNullOrWhiteSpace(this.DogovorNumberInContext) && contextDogovor.Contains(this.DogovorNumberInContext))
                {
                    contextPoluchat.Add(this.DogovorNumberInContext, contextDogovor[this.DogovorNumberInContext]);
                }
            }

            edoupd820.VER503_26.ON_NSCHFDOPPR.Файл document = this.CreateFile(contextPoluchat);
            // ТаблСчФакт is always non-null here. СведТов is null when the product command
            // returned no table and empty when it returned no rows.
            if (document.Документ.ТаблСчФакт.СведТов == null || document.Документ.ТаблСчФакт.СведТов.Length == 0)
            {
                base.AppManager.SendMessage("В документе нет строк с товарами: УПД не сформирован", base.GetDisplayName(), MessageLevel.Warning);
                return;
            }
            string folder;
            // When no folder is chosen, SelectFolder returns false; nothing is then written and
            // ExecuteResult stays unchanged.
            if (base.AppManager.SelectFolder(out folder, base.AppManager.Settings.ReadStringProperty(base.ConfigID, "OutFolder", null)))
            {
                string fn = document.ИдФайл + ".xml";
                fn = Path.Combine(folder, fn);
                string errorMessage;
                // Writes the whole file with windows-1251 encoding to the chosen folder, named
                // after ИдФайл with an .xml extension, and keeps the success flag.
                this.ExecuteResult = XMLIOUtils.Serialize(document, fn, out errorMessage, "windows-1251");
                if (this.ExecuteResult)
                {
                    // The folder is remembered only after a successful write, but it is opened in
                    // the shell either way.
                    base.AppManager.Settings.SaveStringProperty(base.ConfigID, "OutFolder", folder);
                }
                GingerCore.ShellUtils.OpenFile(folder);
            }
        }

        protected override bool InitInstanceProperties()
        {
            return true;
        }

        /// <summary>
        /// Stores the document whose date CreateSchetFact uses and joins the document's values into
        /// ExecuteContext. Calling it again joins another set of values into the same context
        /// object.
        /// </summary>
        public void SetDocument(IGingerDocument value)
        {
            this.Document = value;
            this.ExecuteContext.Join(value.ValuesController.GetContext(), true);
        }
    }


}

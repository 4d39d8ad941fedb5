using GingerCore;
using Newtonsoft.Json.Linq;

namespace chznak
{
    /// <summary>
    /// Состав чека.
    /// </summary>
    public class CZReceiptInfo : CZObject
    {
        //Методы
        /// <summary>
        /// Разбор доп данных.
        /// </summary>
        /// <returns></returns>
        private bool ParseItems()
        {
            // The items come from the receipt.items array in the body text; a missing body,
            // receipt or items node throws here.
            var bd = Newtonsoft.Json.Linq.JObject.Parse(this.body)["receipt"] as JObject;
            var arr = bd["items"] as Newtonsoft.Json.Linq.JArray;

            this.ReceiptItems = new CZReceiptItem[arr.Count];

            for (int i = 0; i < arr.Count; i++)
            {
                // An array element that is not an object becomes null before being passed to
                // ParseJsonObject.
                Newtonsoft.Json.Linq.JObject jo = arr[i] as Newtonsoft.Json.Linq.JObject;
                CZReceiptItem ri = new CZReceiptItem();

                ri.ParseJsonObject(jo);
                this.ReceiptItems[i] = ri;
            }
            return true;
        }

        //Region: Parameters
        /// <summary>
        /// номер.
        /// </summary>
        [PropertyDisplayName("Номер")]
        public string number { get; set; }

        /// <summary>
        /// дата.
        /// </summary>
        [PropertyDisplayName("Дата")]
        public string docDate { get; set; }

        /// <summary>
        /// время получения.
        /// </summary>
        [PropertyDisplayName("Получено в")]
        public string receivedAt { get; set; }

        /// <summary>
        /// тип.
        /// </summary>
        [PropertyDisplayName("Тип")]
        public string type { get; set; }

        /// <summary>
        /// статус.
        /// </summary>
        [PropertyDisplayName("Статус")]
        public string status { get; set; }

        /// <summary>
        /// сумма.
        /// </summary>
        [PropertyDisplayName("Всего")]
        public string total { get; set; }

        /// <summary>
        /// TAX.
        /// </summary>
        [PropertyDisplayName("Налог")]
        public string vat { get; set; }

        /// <summary>
        /// статус загрузки.
        /// </summary>
        [PropertyDisplayName("Статус загрузки")]
        public string downloadStatus { get; set; }

        /// <summary>
        /// ошибки загрузки.
        /// </summary>
        [PropertyDisplayName("Ошибки загрузки")]
        public string downloadDesc { get; set; }

        /// <summary>
        /// тело документа.
        /// </summary>
        [PropertyDisplayName("Исх. документ")]
        public string body { get; set; }

        /// <summary>
        /// контент в формате BASE64 - с чеком в ФНС.
        /// </summary>
        [PropertyDisplayName("Контент")]
        public string content { get; set; }

        /// <summary>
        /// файл PDF.
        /// </summary>
        [PropertyDisplayName("PDF файл")]
        public string pdfFile { get; set; }

        /// <summary>
        /// ошибки.
        /// </summary>
        [PropertyDisplayName("Ошибки")]
        public string docErrors { get; set; }

        /// <summary>
        /// Состав чека.
        /// </summary>
        [PropertyDisplayName("Товар в чеке")]
        [PropertyValueFormatterType(typeof(CZObjectFormatter))]
        public CZReceiptItem[] ReceiptItems { get; private set; }

        /// <summary>
        /// краткое описание.
        /// </summary>
        /// <returns></returns>
        public override string GetDisplayName()
        {
            return number;
        }

        /// <summary>
        /// дополнительная обработка.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool ParseJsonObject(Newtonsoft.Json.Linq.JObject obj)
        {
            // Items are parsed only after the base parser has filled body.
            if (!base.ParseJsonObject(obj))
                return false;

            return this.ParseItems();
        }
    }
}

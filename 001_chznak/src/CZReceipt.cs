using System;
using System.Text;
using GingerCore;
using Newtonsoft.Json.Linq;

namespace chznak
{
    /// <summary>
    /// Информация о чеке.
    /// </summary>
    public class CZReceipt : CZObject
    {
        /// <summary>
        /// идентификатор документа.
        /// </summary>
        [PropertyDisplayName("Идентификатор")]
        public string did { get; set; }

        /// <summary>
        /// дата документа в формате unix.
        /// </summary>
        [PropertyDisplayName("Дата")]
        public string receiptDate { get; set; }

        /// <summary>
        /// тип чека.
        /// </summary>
        [PropertyVisible(false)]
        public string type { get; set; }

        /// <summary>
        /// Статус.
        /// </summary>
        [PropertyDisplayName("Статус")]
        public string status { get; set; }

        /// <summary>
        /// ИНН продавца.
        /// </summary>
        [PropertyVisible(false)]
        public string senderInn { get; set; }

        /// <summary>
        /// Продавец.
        /// </summary>
        [PropertyDisplayName("Продавец")]
        public string senderName { get; set; }

        /// <summary>
        /// Сумма документа, умноженная на 100.
        /// </summary>
        public int total { get; set; }

        /// <summary>
        /// краткое описание.
        /// </summary>
        /// <returns></returns>
        public override string GetDisplayName()
        {
            StringBuilder sb = new StringBuilder();

            // This throws when type is null. Only the exact value "RECEIPT_RETURN" counts as a
            // return; any other type is shown as a retail sale.
            if (type.Equals("RECEIPT_RETURN"))
                sb.Append("Возврат от покупателя");
            else
                sb.Append("Розничная продажа");

            return sb.ToString();
        }

        /// <summary>
        /// сумма чека.
        /// </summary>
        /// <returns></returns>
        private decimal GetSumma()
        {
            // total is stored in hundredths, so 12345 gives 123.45.
            return total / 100m;
        }

        /// <summary>
        /// дата чека.
        /// </summary>
        /// <returns></returns>
        private DateTime GetDate()
        {
            // If the date text cannot be parsed, the current time is shown instead of failing.
            if (long.TryParse(receiptDate, out long unixSeconds))
                return DateTimeOffset.FromUnixTimeSeconds(unixSeconds).LocalDateTime;

            if (DateTime.TryParse(receiptDate, out DateTime dt))
                return dt;

            return DateTime.Now;
        }

        /// <summary>
        /// Сумма.
        /// </summary>
        [PropertyDisplayName("Сумма чека")]
        public decimal Summa { get => GetSumma(); }

        /// <summary>
        /// Дата.
        /// </summary>
        [PropertyDisplayName("Дата чека")]
        public DateTime Date { get => this.GetDate(); }

        /// <summary>
        /// категория.
        /// </summary>
        /// <returns></returns>
        public override string GetCategoryName()
        {
            return "Сведения о розничной продаже";
        }
    }
}

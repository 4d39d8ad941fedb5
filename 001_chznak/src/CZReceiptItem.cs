using GingerCore;

namespace chznak
{
    /// <summary>
    /// Строка по товару в чеке
    /// </summary>
    public class CZReceiptItem : CZObject
    {
        /// <summary>
        /// наименование.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// UIT.
        /// </summary>
        public string uit { get; set; }

        /// <summary>
        /// Цена.
        /// </summary>
        public int price { get; set; }

        /// <summary>
        /// количество.
        /// </summary>
        public int quantity { get; set; }

        /// <summary>
        /// сумма.
        /// </summary>
        public int sum { get; set; }

        /// <summary>
        /// краткое описание.
        /// </summary>
        /// <returns></returns>
        public override string GetDisplayName()
        {
            // Price and sum are stored in hundredths: a price of 150000 is shown as 1 500.00 when
            // the group separator is a space.
            decimal _price = this.price / 100m;
            decimal _sum = this.sum / 100m;

            return $"{this.name}: {this.quantity} x {_price.ToString("### ### ##0.00")} = {_sum.ToString("### ### ##0.00")}";
        }
    }
}

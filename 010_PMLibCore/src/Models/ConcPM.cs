namespace PMLibCore.Models
{
    /// <summary>
    /// Концентрация PriceMaster (тип продукта: туалетная вода, парфюмерная вода, ...)
    /// </summary>
    public class ConcPM : IPriceMasterGingerItem
    {
        public long ID { get; set; }

        public int PMID { get; set; }

        public string name { get; set; }

        /// <summary>
        /// Краткое название, как оно пишется в названиях товаров
        /// </summary>
        public string shortName { get; set; }
    }
}

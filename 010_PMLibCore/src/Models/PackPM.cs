namespace PMLibCore.Models
{
    /// <summary>
    /// Упаковка PriceMaster (тестер, миниатюра, набор, ...)
    /// </summary>
    public class PackPM : IPriceMasterGingerItem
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

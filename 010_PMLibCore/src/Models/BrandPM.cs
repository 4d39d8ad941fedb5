/*
 * Brand from the PriceMaster directory: local ID, PriceMaster ID and name.
 */
namespace PMLibCore.Models
{
    /// <summary>
    /// Бренд PriceMaster
    /// </summary>
    public class BrandPM : IPriceMasterGingerItem
    {
        public long ID { get; set; }

        public int PMID { get; set; }

        public string name { get; set; }
    }
}

/*
 * Gender from the PriceMaster directory: local ID, PriceMaster ID and name.
 */
namespace PMLibCore.Models
{
    /// <summary>
    /// Гендер PriceMaster
    /// </summary>
    public class GenderPM : IPriceMasterGingerItem
    {
        public long ID { get; set; }

        public int PMID { get; set; }

        public string name { get; set; }
    }
}

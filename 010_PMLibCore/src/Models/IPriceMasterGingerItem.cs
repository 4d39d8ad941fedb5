namespace PMLibCore.Models
{
    /// <summary>
    /// Значение справочника PriceMaster в локальном кеше: локальный ID, ID в PriceMaster и название
    /// </summary>
    public interface IPriceMasterGingerItem
    {
        /// <summary>
        /// Локальный ID
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// ID в PriceMaster
        /// </summary>
        int PMID { get; set; }

        /// <summary>
        /// Название
        /// </summary>
        string name { get; set; }
    }
}

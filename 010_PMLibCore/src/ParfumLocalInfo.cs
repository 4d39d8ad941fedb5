using PMLibCore.Models;

namespace PMLibCore
{
    /// <summary>
    /// Описание строки в локальных ID: упаковка и тип продукта переведены из PMID в ID локальных
    /// справочников; 0 и меньше - не определено
    /// </summary>
    public class ParfumLocalInfo
    {
        public ParfumLocalInfo(DefineInfoDataRow item)
        {
            RowID = item.KeyValue;
            PackID = item.PackPMID > 0 ? item.Service.GetLocalID(PriceMasterItemType.pack, item.PackPMID) : 0;
            ProductTypeID = item.ProductTypePMID > 0 ? item.Service.GetLocalID(PriceMasterItemType.conc, item.ProductTypePMID) : 0;
            Vol = item.Volume;
        }

        /// <summary>
        /// Ключ строки
        /// </summary>
        public object RowID { get; }

        /// <summary>
        /// Локальный ID упаковки
        /// </summary>
        public long PackID { get; }

        /// <summary>
        /// Локальный ID типа продукта
        /// </summary>
        public long ProductTypeID { get; }

        /// <summary>
        /// Объём, мл
        /// </summary>
        public decimal Vol { get; }
    }
}

using GingerCore;

namespace chznak
{
    /// <summary>
    /// Вспомогательный класс перцистенции.
    /// </summary>
    public class CZCisCheckItem
    {
        /// <summary>
        /// Товар в ЧЗ.
        /// </summary>
        /// <returns></returns>
        private string GetProductNameCZ()
        {
            if (this.InfoProduct == null)
                return string.Empty;

            return this.InfoProduct.productName;
        }

        /// <summary>
        /// Номер ТД.
        /// </summary>
        /// <returns></returns>
        private string GetGTD()
        {
            if (this.Info == null)
                return string.Empty;

            // When the registry returned an error and no declaration number, the error text is
            // shown in the declaration column instead.
            if (!string.IsNullOrEmpty(this.Info.errorMessage) && string.IsNullOrEmpty(this.Info.declarationRegNumber))
                return this.Info.errorMessage;

            return this.Info.declarationRegNumber;
        }

        /// <summary>
        /// Достает статус.
        /// </summary>
        /// <returns></returns>
        private string GetStatus()
        {
            // The product status is preferred; the code-info status is used only when no product
            // information is present.
            if (this.InfoProduct == null)
            {
                if (this.Info == null)
                    return string.Empty;

                CZCisStatusFormatter cF = new CZCisStatusFormatter();
                return cF.GetDisplayValue(this.Info.status);
            }

            CZCisStatusFormatter cf = new CZCisStatusFormatter();
            return cf.GetDisplayValue(this.InfoProduct.status);
        }

        /// <summary>
        /// Владелец.
        /// </summary>
        /// <returns></returns>
        private string GetOwner()
        {
            // The owner comes only from product information; code info alone gives an empty owner.
            if (InfoProduct == null)
                return string.Empty;

            return InfoProduct.ownerName;
        }

        //Region: Parameters
        /// <summary>
        /// код.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("CIS")]
        public string CIS { get; set; }

        /// <summary>
        /// товар в таблице.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Товар в программе")]
        public string ProductNameDB { get; set; }

        /// <summary>
        /// ТД в таблице.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("ТД в программе")]
        public string GTDDB { get; set; }

        /// <summary>
        /// товар в ЧЗ.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Товар в ЧЗ")]
        public string ProductNameCZ { get => GetProductNameCZ(); }
        
        /// <summary>
        /// номер ТД.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Номер ТД")]
        public string GTD { get => GetGTD(); }

        /// <summary>
        /// статус.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Статус")]
        public string Status { get => GetStatus(); }

        /// <summary>
        /// владелец.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Владелец")]
        public string Owner { get => GetOwner(); }

        /// <summary>
        /// Сведения о товаре.
        /// </summary>
        public CZCisInfoProduct InfoProduct { get; set; }

        /// <summary>
        /// Сведения о коде.
        /// </summary>
        public CZCisInfo Info { get; set; }
    }
}

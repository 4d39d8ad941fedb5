using GingerCore;

namespace chznak
{
    /// <summary>
    /// Информация о товаре по коду.
    /// </summary>
    public class CZCisInfoProduct : CZObject
    {
        /// <summary>
        /// Краткое описание.
        /// </summary>
        /// <returns></returns>
        public override string GetDisplayName()
        {
            // Parts that are null leave extra spaces, because interpolation writes null as an
            // empty string.
            return $"{this.brand} {this.productName} {this.producerName}";
        }

        //Region: Параметры
        /// <summary>
        /// Запрашиваемый код.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Запрашиваемый CIS")]
        [PropertyEditable(false)]
        public string requestedCis { get; set; }

        /// <summary>
        /// получаемый код.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("CIS")]
        [PropertyEditable(false)]
        public string cis { get; set; }

        /// <summary>
        /// GTIN.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("GTIN")]
        [PropertyEditable(false)]
        public string gtin { get; set; }

        /// <summary>
        /// Код ТН ВЭД.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Код ТН ВЭД")]
        [PropertyEditable(false)]
        public string tnVedEaes { get; set; }

        /// <summary>
        /// Классификация товаров.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Код группы ТН ВЭД")]
        [PropertyEditable(false)]
        public string tnVedEaesGroup { get; set; }

        /// <summary>
        /// Наименование вида товара.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Название")]
        [PropertyEditable(false)]
        public string productName { get; set; }

        /// <summary>
        /// Код группы.
        /// </summary>
        [PropertyVisible(false)]
        [PropertyDisplayName("Код группы")]
        [PropertyEditable(false)]
        public string productGroupId { get; set; }

        /// <summary>
        /// Группа.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Группа")]
        [PropertyEditable(false)]
        public string productGroup { get; set; }

        /// <summary>
        /// Бренд.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Бренд")]
        [PropertyEditable(false)]
        public string brand { get; set; }


        /// <summary>
        /// Дата производства и ввода в оборот.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Введен в оборот")]
        [PropertyEditable(false)]
        public string producedDate { get; set; }

        /// <summary>
        /// Дата эмиссии.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Эмиссия")]
        [PropertyEditable(false)]
        public string emissionDate { get; set; }


        /// <summary>
        /// тип эмиссии.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Тип эмиссии")]
        [PropertyEditable(false)]
        public string emissionType { get; set; }

        /// <summary>
        /// Тип.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Тип упаковки")]
        [PropertyEditable(false)]
        public string packageType { get; set; }

        /// <summary>
        /// ИНН.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("ИНН владельца")]
        [PropertyEditable(false)]
        public string ownerInn { get; set; }

        /// <summary>
        /// Владелец.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Владелец")]
        [PropertyEditable(false)]
        public string ownerName { get; set; }

        /// <summary>
        /// Код состояния карточки.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Статус")]
        [PropertyEditable(false)]
        [PropertyValueFormatterType(typeof(CZCisStatusFormatter))]
        public string status { get; set; }

        /// <summary>
        /// Код особого состояния карточки.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Особое состояние")]
        [PropertyEditable(false)]
        public string statusEx { get; set; }

        /// <summary>
        /// ИНН производителя.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("ИНН производителя")]
        [PropertyEditable(false)]
        public string producerInn { get; set; }

        /// <summary>
        /// Производитель.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Производитель")]
        [PropertyEditable(false)]
        public string producerName { get; set; }

        /// <summary>
        /// Сертификат.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Сертификат")]
        [PropertyEditable(false)]
        public string certDoc { get; set; }

        /// <summary>
        /// Тип сертификата.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Тип сертификата")]
        [PropertyEditable(false)]
        public string type { get; set; }

        /// <summary>
        /// Номер сертификата.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Номер сертификата")]
        [PropertyEditable(false)]
        public string number { get; set; }

        /// <summary>
        /// Дата сертификата.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Дата сертификата")]
        [PropertyEditable(false)]
        public string date { get; set; }

        /// <summary>
        /// категория.
        /// </summary>
        /// <returns></returns>
        public override string GetCategoryName()
        {
            // The category text groups these properties in the property view.
            return "Общедоступные сведения о KИ";
        }
    }
}

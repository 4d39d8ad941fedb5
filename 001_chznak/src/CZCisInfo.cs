/*
 * Holds the state of one marking code as returned by CZService: the requested code, the code
 * actually returned, GTIN, status, emission date, package type and the customs declaration number.
 * The declaration number is not a top-level field. ParseJsonObject runs the base parse first and
 * then reads it from specialAttributes.approvementDocument. Requested compares the requested and
 * returned codes so callers can tell a found code from a miss. GTD re-exposes the declaration
 * number with the DBReflected marker, next to cis, gtin, status and packageType.
 */
using GingerCore;
using Newtonsoft.Json.Linq;
using System;

namespace chznak
{
    /// <summary>
    /// Информация о состоянии кода КИ.
    /// </summary>
    public class CZCisInfo : CZObject
    {
        /// <summary>
        /// Проверка наличия информации.
        /// </summary>
        /// <returns></returns>
        private bool HasCIS()
        {
            // Compares without regard to case under the invariant culture, so "abc" and "ABC"
            // count as a match. requestedCis must be set before Requested is read, because Equals
            // is called on it.
            return (requestedCis.Equals(cis, StringComparison.InvariantCultureIgnoreCase));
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
        [DBReflected]
        public string cis { get; set; }

        /// <summary>
        /// GTIN.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("GTIN")]
        [PropertyEditable(false)]
        [DBReflected]
        public string gtin { get; set; }

        /// <summary>
        /// Код состояния карточки.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Статус")]
        [PropertyEditable(false)]
        [PropertyValueFormatterType(typeof(CZCisStatusFormatter))]
        [DBReflected]
        public string status { get; set; }

        /// <summary>
        /// Дата эмиссии.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Дата эмиссии")]
        [PropertyEditable(false)]
        public string emissionDate { get; set; }

        /// <summary>
        /// Тип.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Тип упаковки")]
        [PropertyEditable(false)]
        [DBReflected]
        public string packageType { get; set; }

        /// <summary>
        /// Номер ТД.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Номер ТД")]
        [PropertyEditable(false)]
        public string declarationRegNumber { get; set; }

        /// <summary>
        /// ТД в базе.
        /// </summary>
        [DBReflected]
        public string GTD { get => declarationRegNumber; }
        
        /// <summary>
        /// Признак совпадения запрошенного кода с полученным.
        /// </summary>
        public bool Requested { get => HasCIS(); }

        /// <summary>
        /// Краткое описание.
        /// </summary>
        /// <returns></returns>
        public override string GetDisplayName()
        {
            // The requested code, not the returned one, identifies the object, so a miss still
            // shows the code that was asked for.
            return requestedCis;
        }

        /// <summary>
        /// категория.
        /// </summary>
        /// <returns></returns>
        public override string GetCategoryName()
        {
            return "Сведения о КИ (упрощенный атрибутивный состав)";
        }

        /// <summary>
        /// переопределение базового разбора.
        /// </summary>
        /// <param name="jsonText"></param>
        /// <param name="silentErrorMode"></param>
        /// <returns></returns>
        public override bool ParseJsonObject(string jsonText, bool silentErrorMode = false)
        {
            // When the base parse fails, its result is returned unchanged and the nested lookup is
            // skipped.
            bool _pjr = base.ParseJsonObject(jsonText, silentErrorMode);

            if (!_pjr)
                return _pjr;

            // Each level is checked before it is read. For example,
            // {"specialAttributes":{"approvementDocument":{"declarationRegNumber":"X"}}} sets
            // declarationRegNumber to "X". If any key is missing, the value keeps whatever the
            // base parse left.
            if (_jobject.ContainsKey("specialAttributes"))
            {
                JObject specialAttributes = JObject.Parse(_jobject["specialAttributes"].ToString());
                if (specialAttributes.ContainsKey("approvementDocument"))
                {
                    JObject approvementDocument = JObject.Parse(specialAttributes["approvementDocument"].ToString());
                    if (approvementDocument.ContainsKey("declarationRegNumber"))
                    {
                        this.declarationRegNumber = approvementDocument["declarationRegNumber"].Value<string>();
                    }
                }
            }

            // Once the base parse has succeeded, the result is true whether or not the declaration
            // number was found.
            return true;
        }
    }
}

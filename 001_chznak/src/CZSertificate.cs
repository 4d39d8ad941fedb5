using GingerCore;

namespace chznak
{
    /// <summary>
    /// Информация о сертификате.
    /// </summary>
    public class CZSertificate : CZObject
    {
        /// <summary>
        /// номер сертификата.
        /// </summary>
        public string number { get; set; }

        /// <summary>
        /// дата создания сертификата.
        /// </summary>
        public string date { get; set; }

        /// <summary>
        /// тип сертификата.
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// краткое описание.
        /// </summary>
        /// <returns></returns>
        public override string GetDisplayName()
        {
            // The date is shown exactly as the text received.
            return $"{number} от {date}";
        }
    }
}

/*
 * Holds one row of the marking system's document lists. CZObject.ParseJsonObject fills its string
 * properties from the JSON answer, matching each key to the property of the same name. The seven
 * fields are marked visible and non-editable, so they become the columns of a CZObjectListViewer.
 * The service ID is kept apart from the JSON data.
 */
using GingerCore;

namespace chznak
{
    /// <summary>
    /// A document of the marking system's document lists (incoming or outgoing).
    /// </summary>
    public class CZDoc : CZObject
    {
        private int _serviceID;

        [PropertyVisible(true)]
        [PropertyDisplayName("Номер")]
        [PropertyEditable(false)]
        public string number { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Тип")]
        [PropertyEditable(false)]
        public string type { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Дата документа")]
        [PropertyEditable(false)]
        public string docDate { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Получен")]
        [PropertyEditable(false)]
        public string receivedAt { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Статус")]
        [PropertyEditable(false)]
        public string status { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Отправитель")]
        [PropertyEditable(false)]
        public string senderName { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Получатель")]
        [PropertyEditable(false)]
        public string receiverName { get; set; }

        /// <summary>
        /// The service (its configuration ID) the document was read from.
        /// </summary>
        public int ServiceID
        {
            get { return _serviceID; }
        }

        /// <summary>
        /// This is the only way to set ServiceID. ParseJsonObject skips that property because it
        /// has no setter, so the caller sets the ID after parsing.
        /// </summary>
        public void SetServiceID(int value)
        {
            _serviceID = value;
        }

        /// <summary>
        /// The document number labels the object in ToString and in a list with no shown columns.
        /// It stays null when the JSON had no "number" key.
        /// </summary>
        public override string GetDisplayName()
        {
            return number;
        }

        public override string GetCategoryName()
        {
            return "Документ";
        }
    }
}

/*
 * Shows one shipment document: header labels built from its parties, number and dates, and a check
 * list in input mode filled from the document's codes. SetShipmentDocument stores the document,
 * which Caption and GetShipmentDocument then read, and GetKI reads the codes back from the list.
 * The Apply and Reject buttons only raise events, so the host does the saving and closing.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using GingerCore;

namespace chznak.winforms
{
    /// <summary>
    /// Editor of a shipment: its parties and document, and its codes, to which the user adds
    /// codes with "Ввод". "Сохранить" (Apply) and "Закрыть" (Reject) are handled by the caller.
    /// </summary>
    public partial class ShipmentDocumentEditCtrl2 : UserControl, IVisualGingerElement
    {
        /// <summary>
        /// Null until SetShipmentDocument is called, so Caption falls back to plain "Отгрузка".
        /// </summary>
        private ShipmentDocument _document;

        public ShipmentDocumentEditCtrl2()
        {
            InitializeComponent();
            // Set after InitializeComponent, since checkList1 exists only from then on.
            checkList1.InputMode = true;
        }

        public string Caption
        {
            get
            {
                return _document == null ? "Отгрузка" : "Отгрузка " + _document.move_document_number;
            }
        }

        public bool Closeable
        {
            get { return true; }
        }

        public event EventHandler Apply;

        public event EventHandler Reject;

        public void SetShipmentDocument(ShipmentDocument document)
        {
            _document = document;
            // The partner name goes on the sender line when the document is incoming, otherwise on
            // the receiver line; an empty name adds nothing, not even a space.
            string partner = string.IsNullOrEmpty(document.PartnerName) ? string.Empty : " " + document.PartnerName;
            lblSender.Text = "Отправитель: " + document.trade_participant_inn_sender + (document.Incoming ? partner : string.Empty);
            lblReceiver.Text = "Получатель: " + document.trade_participant_inn_receiver + (document.Incoming ? string.Empty : partner)
                + (document.to_not_participant ? " (не участник оборота)" : string.Empty);
            lblDocument.Text = "Документ № " + document.move_document_number + " от "
                + document.move_document_date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture)
                + ", дата передачи " + document.transfer_date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            checkList1.Fill(document.GetKI(false));
        }

        public ShipmentDocument GetShipmentDocument()
        {
            return _document;
        }

        /// <summary>
        /// The codes of the list, those of the document and those entered.
        /// </summary>
        public ProductKI[] GetKI()
        {
            return checkList1.GetProductKI();
        }

        public void Release()
        {
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // With no handler attached, the click does nothing.
            Apply?.Invoke(this, EventArgs.Empty);
        }

        private void btnReject_Click(object sender, EventArgs e)
        {
            Reject?.Invoke(this, EventArgs.Empty);
        }
    }
}

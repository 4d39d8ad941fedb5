/*
 * Links records loaded from a source to marked goods by GTIN for an incoming shipment document,
 * and adds a Clear button that removes the loaded content and rebinds the view.
 */
using System;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace chznak.winforms
{
    [ConfigDescription("Дочерний компонент документа для связывания записей из источника с маркированным товаром по GTIN")]
    public class ChildShipmentDocumentRowsLinker : ShipmentDocumentRowsLinker, IGingerDocumentVisualComponent
    {
        private GingerShipmentDocumentDBIncome      _gingerShipDoc;


        /// <summary>
        /// The button exists before any document is set, but its handler needs SetDocument to have
        /// succeeded.
        /// </summary>
        public ChildShipmentDocumentRowsLinker()
        {
            var btnReject = new ToolStripButton("Очистить");
            toolStrip1.Items.Add(btnReject);
            btnReject.Click += BtnRemoveSource_Click;
        }

        //--------
        protected override void LoadSource()
        {
           // Content is uploaded into the document first, so the rebinding shows the new rows.
           _gingerShipDoc.UploadContent();
            SetShipmentDocument(_gingerShipDoc.Shipment);
        }
        //--------



        public IGingerDocument Document { get { return _gingerShipDoc; } }

        


        //-----------------------

        public void SetDocument(IGingerDocument value)
        {
            _gingerShipDoc = value as GingerShipmentDocumentDBIncome;

            if (_gingerShipDoc == null)
            {
                AppManager.SendConfigurationError("Only 'GingerShipmentDocumentDBIncome' is supported");
                return;
            }

            SetShipmentDocument(_gingerShipDoc.Shipment);
        }

        private void BtnRemoveSource_Click(object sender, EventArgs e)
        {
            // The shipment is rebound after removal so the view drops the cleared rows.
            _gingerShipDoc.RemoveContent();
            SetShipmentDocument(_gingerShipDoc.Shipment);
        }
    }
}

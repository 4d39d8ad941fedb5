using System;
using GingerCore;

namespace chznak.winforms
{
    /// <summary>
    /// A visual component showing the goods lines of a shipment; "Загрузить" reads the source
    /// again through LoadSource, which a subclass supplies.
    /// </summary>
    public partial class ShipmentDocumentRowsLinker : WeldaRel.VisualGingerComponentBase
    {
        public ShipmentDocumentRowsLinker()
        {
            InitializeComponent();
        }

        public void SetShipmentDocument(ShipmentDocument document)
        {
            rowsViewer.SetShipmentDocument(document);
        }

        protected virtual void LoadSource()
        {
        }

        private void btnLoadSource_Click(object sender, EventArgs e)
        {
            try
            {
                LoadSource();
            }
            catch (Exception ex)
            {
                AppManager?.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
            }
        }
    }
}

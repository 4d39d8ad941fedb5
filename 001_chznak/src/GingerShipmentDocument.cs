/*
 * Keeps a ShipmentDocument alongside the document's values. LoadDataBefore puts in a fresh one.
 * When the value named by ShipmentSourceFieldName holds text, LoadDataAfter parses it as XML and
 * replaces the fresh document with what CZDocLoader.LoadUpdXMLDocument builds.
 */
using GingerCore;
using GingerCore.Config;
using System;
using System.Linq;
using System.Xml;

namespace chznak
{
    public class GingerShipmentDocument : DocumentController
    {
        public ShipmentDocument Shipment {get; private set; }

        [ConfigurableAttribute][ConfigImportantAttribute]
        public string ShipmentSourceFieldName { get; set; }


        protected override void LoadDataBefore()
        {
            base.LoadDataBefore();
            Shipment = new ShipmentDocument();
        }


        protected override void LoadDataAfter()
        {
            base.LoadDataAfter();
            if (ValuesController.Contains(ShipmentSourceFieldName))
            {
                if (string.IsNullOrEmpty(ValuesController[ShipmentSourceFieldName].ValueAsString()))
                {
                    // An empty value leaves the fresh Shipment in place.
                    return;
                }
                var doc = new XmlDocument();
                try
                {
                    doc.LoadXml(ValuesController[ShipmentSourceFieldName].ValueAsString());
                }
                catch (Exception ex)
                {
                    // Invalid XML is reported as an error message, and the fresh Shipment is kept.
                    AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                    return;
                }
                Shipment = CZDocLoader.LoadUpdXMLDocument(doc);
            }
        }
    }
}

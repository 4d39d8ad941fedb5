namespace chznak
{
    /// <summary>
    /// A document that can produce the shipment of its goods and codes.
    /// </summary>
    public interface IShipmentDocumentFactory
    {
        ShipmentDocument ShipmentDocumentProduce();
    }
}

namespace chznak
{
    /// <summary>
    /// Where a shipment document comes from.
    /// </summary>
    public enum ShipmentDocumentType
    {
        /// <summary>
        /// Built from our own invoice.
        /// </summary>
        internalDoc = 0,

        /// <summary>
        /// Read from a UPD (format 5.03).
        /// </summary>
        upd = 1,

        /// <summary>
        /// Read from the marking system's shipment XML.
        /// </summary>
        transfer = 2
    }
}

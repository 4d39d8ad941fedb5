using System.Collections.Generic;

namespace chznak
{
    /// <summary>
    /// Receipts to be linked to documents; the service reads their details.
    /// </summary>
    public class ReceiptDocLinkerList : List<ReceipDocLinker>
    {
        public ReceiptDocLinkerList(CZService service)
        {
            Service = service;
        }

        public CZService Service { get; }
    }
}

/*
 * Pairs a receipt with the database row of the document created from it, if one exists, and
 * exposes values for display. DocumentID and SaveStatus are derived from DocHeadRow and ReceiptDoc
 * on every read, and LoadReceiptDetailt fills ReceiptDoc through the owning list's service.
 */
using GingerCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace chznak
{
  public class ReceipDocLinker
  {
    private int GetDocumentID()
    {
      // Returns 0 when there is no head row or its DocID value is not an integer.
      if (DocHeadRow == null)
        return 0;
      return ValueUtils.ValueAsInteger(DocHeadRow["DocID"], 0);
    }


    public CZReceipt Receipt { get; set; }
    public CZReceiptInfo ReceiptDoc { get; private set; }
    public int DocumentID { get { return GetDocumentID(); } }
    /// <summary>
    /// The head row is checked first, so status 1 wins even when receipt details are also loaded.
    /// </summary>
    private int GetSaveStatus()
    {
      // скрыто - не создавалось
      if (DocHeadRow != null)
        return 1;
      // отображается иконка документа - загружен, но не создавался
      if (ReceiptLoaded)
        return 2;
      // иконка квадрата - не загружен
      return 0;
    }
    public int SaveStatus { get { return GetSaveStatus(); } }
    /// <summary>
    /// These read through Receipt, which must be set before they are used.
    /// </summary>
    public string ReceipID { get { return Receipt.did; } }
    public DateTime ReceipDate { get { return Receipt.Date; } }
    public decimal ReceiptSum { get { return Receipt.Summa; } }
    public DataRow DocHeadRow { get; set; }

    public string GetDocumentDescription()
    {
      if (DocHeadRow == null)
        return string.Empty;
      StringBuilder sb = new StringBuilder();
      for(int i =0; i < DocHeadRow.Table.Columns.Count; i++)
      {
        // Joins every column except DocID and OutNum with ", "; for example, values A and B give
        // "A, B".
        if (!DocHeadRow.Table.Columns[i].ColumnName.Equals("DocID") && !DocHeadRow.Table.Columns[i].ColumnName.Equals("OutNum"))
        {
          if (sb.Length > 0)
            sb.Append(", ");
          sb.Append(DocHeadRow[i]);
        }
      }
      return sb.ToString();
    }

    public bool ReceiptLoaded
    {
      get
      {
        return ReceiptDoc != null;
      }
    }

    public void LoadReceiptDetailt()
    {
      // Without a List this does nothing, and ReceiptDoc keeps its current value.
      if (List != null)
      {
        ReceiptDoc = List.Service.GetReceiptInfo(ReceipID);
      }
    }

    public ReceiptDocLinkerList List { get; set; }
  }
}

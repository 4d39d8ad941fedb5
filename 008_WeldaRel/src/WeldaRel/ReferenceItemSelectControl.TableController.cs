using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    public partial class ReferenceItemSelectControl : UserControl
    {
        /// <summary>
        /// The configuration ID of the table controller the shown book reads, 0 when it reads
        /// none; viewers of a table are found by this ID when the table changes.
        /// </summary>
        private int GetTableControlerID()
        {
            IReferenceBook book = referenceBookListView1.GetReferenceBook();
            GingerReferenceBook gingerBook = book as GingerReferenceBook;
            if (gingerBook != null)
            {
                return gingerBook.TableControllerID;
            }
            ITableControllerBased tableBased = book as ITableControllerBased;
            if (tableBased != null && tableBased.TableController != null)
            {
                return tableBased.TableController.ConfigID;
            }
            return 0;
        }
    }
}

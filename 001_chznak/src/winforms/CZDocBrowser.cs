namespace chznak.winforms
{
    /// <summary>
    /// A list of documents of the marking system.
    /// </summary>
    public class CZDocBrowser : CZObjectListViewer
    {
        public CZDoc GetSelectedDoc()
        {
            return GetSelectedObject() as CZDoc;
        }
    }
}

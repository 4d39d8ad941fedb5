/*
 * Exposes a journal controller's document settings and period through the row collection a browser
 * binds to. Every member reads from or forwards to the controller at call time, so changes to the
 * controller's settings show through without being copied into the view.
 */
namespace GingerCore
{
    /// <summary>
    /// The rows of a journal table controller: the list a browser shows as a journal, with the
    /// controller's document settings and period.
    /// </summary>
    public class JournalDataRowsView : GingerDataRowsView, IJournal, IPeriodical
    {
        /// <summary>
        /// The same controller that is passed to the base, kept with its journal type so that the
        /// journal members can reach it.
        /// </summary>
        private readonly JournalTableController _journal;

        public JournalDataRowsView(JournalTableController controller) : base(controller)
        {
            _journal = controller;
        }

        public int DocumentTypeID
        {
            get { return _journal.DocumentTypeID; }
        }

        public string FieldDocumentID
        {
            get { return _journal.FieldDocumentID; }
        }

        public string FieldDocumentTypeID
        {
            get { return _journal.FieldDocumentTypeID; }
        }

        public bool UseCommands
        {
            get { return _journal.UseCommands; }
        }

        public bool AllowCreateDocument
        {
            get { return _journal.AllowCreateDocument; }
        }

        public bool AllowDeleteDocument
        {
            get { return _journal.AllowDeleteDocument; }
        }

        public bool AllowRegisterDocument
        {
            get { return _journal.AllowRegisterDocument; }
        }

        public int GetCurrentPeriod()
        {
            return _journal.GetCurrentPeriod();
        }

        /// <summary>
        /// Forwards the change to the controller; the view keeps no period of its own, so
        /// GetCurrentPeriod reads back what the controller now holds.
        /// </summary>
        public void SetPeriod(int days)
        {
            _journal.SetPeriod(days);
        }
    }
}

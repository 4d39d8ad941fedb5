/*
 * Shows a SemanticItemsCollection as a row of SemanticItemButtons in a flow panel, all painted
 * with one default LexemColorSet. SetSemanticItemsCollection only stores the collection. The
 * buttons are rebuilt by ResetView, which needs a non-null collection to have been set first.
 */
using GingerCore;
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class LexemsViewerControl : UserControl
    {
        private SemanticItemsCollection _semanticItems;

        private LexemColorSet _lexemColorSet = new LexemColorSet();

        public LexemsViewerControl()
        {
            InitializeComponent();
        }

        public void SetSemanticItemsCollection(SemanticItemsCollection value)
        {
            _semanticItems = value;
        }

        public void ResetView()
        {
            // Old buttons are disposed from the last index down, so each disposed button leaving
            // the collection does not shift the indices still to be visited.
            for (int j = flowLayoutPanel1.Controls.Count - 1; j >= 0; j--)
            {
                flowLayoutPanel1.Controls[j].Dispose();
            }

            flowLayoutPanel1.Controls.Clear();

            for (int i = 0; i < _semanticItems.Count; i++)
            {
                SemanticItemButton sib = new SemanticItemButton();

                sib.SetItem(_semanticItems[i], _lexemColorSet, false);

                flowLayoutPanel1.Controls.Add(sib);
            }
        }
    }
}

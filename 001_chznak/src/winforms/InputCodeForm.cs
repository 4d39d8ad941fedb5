using System.Windows.Forms;

namespace chznak.winforms
{
    /// <summary>
    /// Entry of one marking code (typed or scanned into the field); Enter accepts it.
    /// </summary>
    public partial class InputCodeForm : Form
    {
        public InputCodeForm()
        {
            InitializeComponent();
        }

        public string Code
        {
            get { return txtCode.Text.Trim(); }
        }
    }
}

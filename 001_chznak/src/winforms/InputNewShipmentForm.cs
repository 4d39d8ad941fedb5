using System.Windows.Forms;

namespace chznak.winforms
{
    /// <summary>
    /// The receiver and the outgoing number of a new shipment.
    /// </summary>
    public partial class InputNewShipmentForm : Form
    {
        public InputNewShipmentForm()
        {
            InitializeComponent();
        }

        public string RecieverInn
        {
            get { return txtInn.Text.Trim(); }
        }

        public string OuterNum
        {
            get { return txtNumber.Text.Trim(); }
        }

        /// <summary>
        /// The receiver does not take part in the marking system.
        /// </summary>
        public bool NotParticipant
        {
            get { return chkNotParticipant.Checked; }
        }
    }
}

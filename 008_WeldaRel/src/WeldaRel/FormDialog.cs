using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// OK/Cancel dialog around an editor control. The control fills the space between the
    /// description and the buttons.
    /// </summary>
    public partial class FormDialog : Form
    {
        private Control _ownedControl;

        public FormDialog()
        {
            InitializeComponent();
        }

        public Control OwnedControl
        {
            get { return _ownedControl; }
            set
            {
                if (_ownedControl != null)
                {
                    pnlContent.Controls.Remove(_ownedControl);
                }
                _ownedControl = value;
                if (_ownedControl != null)
                {
                    _ownedControl.Dock = DockStyle.Fill;
                    pnlContent.Controls.Add(_ownedControl);
                }
            }
        }

        /// <summary>
        /// An empty description hides the description line.
        /// </summary>
        public string Description
        {
            get { return lblDescription.Text; }
            set
            {
                lblDescription.Text = value;
                lblDescription.Visible = !string.IsNullOrEmpty(value);
            }
        }
    }
}

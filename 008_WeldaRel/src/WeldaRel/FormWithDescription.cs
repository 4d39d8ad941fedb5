using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Hosts a selector or editor control under a description line. Controls that close the form
    /// themselves (list views in select mode, type selector) need no buttons; ShowDialogButtons
    /// adds OK and Cancel for the others.
    /// </summary>
    public partial class FormWithDescription : Form
    {
        private Control _control;
        private bool _showDialogButtons;

        public FormWithDescription()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set
            {
                lblDescription.Text = value;
                lblDescription.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public bool ShowDialogButtons
        {
            get { return _showDialogButtons; }
            set
            {
                _showDialogButtons = value;
                pnlButtons.Visible = value;
            }
        }

        public void SetControl(Control control)
        {
            if (_control != null)
            {
                pnlContent.Controls.Remove(_control);
            }
            _control = control;
            if (_control != null)
            {
                _control.Dock = DockStyle.Fill;
                pnlContent.Controls.Add(_control);
                ActiveControl = _control;
            }
        }
    }
}

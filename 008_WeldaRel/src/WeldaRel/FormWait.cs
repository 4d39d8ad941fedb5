using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Borderless "please wait" window shown over the screen centre while a long job runs on the UI
    /// thread.
    /// </summary>
    public partial class FormWait : Form
    {
        public FormWait()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set
            {
                lblDescription.Text = value;
                lblDescription.Refresh();
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}

using System.Windows.Forms;

namespace WeldaRel.Config
{
    /// <summary>
    /// User name and password, for the configuration's own account or any login asked for.
    /// </summary>
    public partial class FormEditConfigUser : Form
    {
        public FormEditConfigUser()
        {
            InitializeComponent();
        }

        public string UserName
        {
            get { return tbUserName.Text.Trim(); }
            set { tbUserName.Text = value; }
        }

        public string UserPass
        {
            get { return tbUserPass.Text; }
            set { tbUserPass.Text = value; }
        }
    }
}

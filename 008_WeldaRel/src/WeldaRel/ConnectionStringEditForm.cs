/*
 * Exposes the four connection-string parts as properties backed by the dialog's text boxes: a
 * caller sets them before showing the dialog and reads them back after it closes with OK.
 */
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// The parts of a database connection string: server, database, user and password.
    /// </summary>
    public partial class ConnectionStringEditForm : Form
    {
        public ConnectionStringEditForm()
        {
            InitializeComponent();
        }

        public string DataSource
        {
            get { return tbDataSource.Text.Trim(); }
            set { tbDataSource.Text = value; }
        }

        public string InitialCatalog
        {
            get { return tbInitialCatalog.Text.Trim(); }
            set { tbInitialCatalog.Text = value; }
        }

        public string UserID
        {
            get { return tbUserID.Text.Trim(); }
            set { tbUserID.Text = value; }
        }

        public string Password
        {
            // Unlike the other three getters, the password comes back untrimmed, so leading or
            // trailing spaces stay part of it.
            get { return tbPassword.Text; }
            set { tbPassword.Text = value; }
        }
    }
}

using System.Text;
using System.Windows.Forms;

namespace chznak.winforms
{
    /// <summary>
    /// Waits for a scanner: the characters it types (the group separator, char 29, among them)
    /// make the code, Enter ends it, Escape cancels.
    /// </summary>
    public partial class ScanCodeForm : Form
    {
        private readonly StringBuilder _code = new StringBuilder();

        public ScanCodeForm()
        {
            InitializeComponent();
        }

        public string ScannedCode
        {
            get { return _code.ToString(); }
        }

        /// <summary>
        /// The text shown while the form waits for the code.
        /// </summary>
        public void SetInitialString(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                lblPrompt.Text = value;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }
            if (keyData == Keys.Enter)
            {
                DialogResult = _code.Length > 0 ? DialogResult.OK : DialogResult.Cancel;
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void ScanCodeForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' || e.KeyChar == '\n' || e.KeyChar == (char)27)
            {
                return;
            }
            if (e.KeyChar == '\b')
            {
                if (_code.Length > 0)
                {
                    _code.Length--;
                }
            }
            else
            {
                _code.Append(e.KeyChar);
            }
            lblCode.Text = _code.ToString().Replace((char)29, ' ');
            e.Handled = true;
        }
    }
}

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Two buttons, И and ИЛИ, showing how conditions are joined. IsORChanged is raised only when
    /// the user presses the button that is not on; setting IsOr from code raises nothing.
    /// </summary>
    public partial class DataFieldFilterAndOrControl : UserControl
    {
        private bool _isOr;

        public DataFieldFilterAndOrControl()
        {
            InitializeComponent();
            ResetButtons();
        }

        public event EventHandler IsORChanged;

        [DefaultValue(false)]
        public bool IsOr
        {
            get
            {
                return _isOr;
            }
            set
            {
                _isOr = value;
                ResetButtons();
            }
        }

        private void ResetButtons()
        {
            rbAnd.Checked = !_isOr;
            rbOr.Checked = _isOr;
        }

        private void UserSelect(bool isOr)
        {
            if (_isOr == isOr)
            {
                return;
            }
            _isOr = isOr;
            ResetButtons();
            IsORChanged?.Invoke(this, EventArgs.Empty);
        }

        private void rbAnd_Click(object sender, EventArgs e)
        {
            UserSelect(false);
        }

        private void rbOr_Click(object sender, EventArgs e)
        {
            UserSelect(true);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Modal dialog around one hosted control, with OK and Cancel at the bottom. Enter answers OK
    /// and Escape answers Cancel.
    /// </summary>
    public class DMDialogForm : Form
    {
        private const int cSpace = 6;

        private Panel _panelHost;
        private Panel _panelButtons;
        private Button _btnOk;
        private Button _btnCancel;

        public DMDialogForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the control shown above the buttons; it fills the space there.
        /// </summary>
        public Control HostedControl
        {
            get
            {
                // Only the first control in the host panel counts as the hosted control.
                return _panelHost.Controls.Count == 0 ? null : _panelHost.Controls[0];
            }
            set
            {
                // Controls.Clear detaches the previous control without disposing it.
                _panelHost.Controls.Clear();
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    _panelHost.Controls.Add(value);
                }
            }
        }

        /// <summary>
        /// Sizes the form so that the hosted control gets the size of bounds.
        /// </summary>
        public void SetHostedBounds(Rectangle bounds)
        {
            // Host padding is cSpace at the top and sides and 0 at the bottom. A 200x100 bounds
            // gives a client size of 212 x (100 + 6 + 36) = 212 x 142.
            ClientSize = new Size(bounds.Width + _panelHost.Padding.Horizontal,
                                  bounds.Height + _panelHost.Padding.Vertical + _panelButtons.Height);
        }

        private void InitializeComponent()
        {
            _panelHost = new Panel();
            _panelButtons = new Panel();
            _btnOk = new Button();
            _btnCancel = new Button();
            SuspendLayout();

            _btnCancel.Text = "Отмена";
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Size = new Size(80, 24);
            _btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            _btnOk.Text = "ОК";
            _btnOk.DialogResult = DialogResult.OK;
            _btnOk.Size = new Size(80, 24);
            _btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            _panelButtons.Dock = DockStyle.Bottom;
            _panelButtons.Height = _btnOk.Height + cSpace * 2;
            _panelButtons.Controls.Add(_btnOk);
            _panelButtons.Controls.Add(_btnCancel);

            _panelHost.Dock = DockStyle.Fill;
            _panelHost.Padding = new Padding(cSpace, cSpace, cSpace, 0);

            AcceptButton = _btnOk;
            CancelButton = _btnCancel;
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(300, 200);
            Controls.Add(_panelHost);
            Controls.Add(_panelButtons);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Recomputed on every layout so that Cancel stays at the right edge and OK stays just
            // left of it.
            _btnCancel.Location = new Point(_panelButtons.Width - _btnCancel.Width - cSpace, cSpace);
            _btnOk.Location = new Point(_btnCancel.Left - _btnOk.Width - cSpace, cSpace);
        }
    }
}

/*
 * SetMessage sets the caption, the text, the icon and the colour of the left strip according to
 * the level, then restarts the close timer. Each new message therefore gets another full five
 * seconds. A timer tick, or a click on the icon or the text, closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Small message window that does not take the focus and closes itself a few seconds after the
    /// last message it was given.
    /// </summary>
    public partial class FormPopupInfo : Form
    {
        private const int SHOW_SECONDS = 5;

        public FormPopupInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true lets Show display the window without taking focus from the active form.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void SetMessage(string caption, string msg, MessageLevel level)
        {
            // An empty caption falls back to the application's product name.
            Text = string.IsNullOrEmpty(caption) ? Application.ProductName : caption;
            lblMessage.Text = msg;
            if (level == MessageLevel.Error)
            {
                pictureBox1.Image = SystemIcons.Error.ToBitmap();
                pnlLevel.BackColor = Color.Firebrick;
            }
            else if (level == MessageLevel.Warning)
            {
                pictureBox1.Image = SystemIcons.Warning.ToBitmap();
                pnlLevel.BackColor = Color.Orange;
            }
            else
            {
                pictureBox1.Image = SystemIcons.Information.ToBitmap();
                pnlLevel.BackColor = Color.SteelBlue;
            }
            // Stopping before starting restarts the countdown at 5 * 1000 = 5000 ms.
            timerClose.Stop();
            timerClose.Interval = SHOW_SECONDS * 1000;
            timerClose.Start();
        }

        private void TimerClose_Tick(object sender, EventArgs e)
        {
            // The timer is stopped so that it does not tick again while the window closes.
            timerClose.Stop();
            Close();
        }

        private void Message_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Welcome
{
    /// <summary>
    /// One message on the welcome screen from a service or check: a title and its text.
    /// </summary>
    public partial class WelcomeMessageItem : UserControl
    {
        public WelcomeMessageItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Without an image the item shows the information sign.
        /// </summary>
        public void SetStartupItem(StartupItem item, Image image)
        {
            lblTitle.Text = item.Title;
            lblMessage.Text = item.Message;
            pictureBox1.Image = image ?? SystemIcons.Information.ToBitmap();
        }
    }
}

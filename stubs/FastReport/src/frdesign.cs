// Stand-in for the report designer control of the FastReport library (FastReport.frdesign), which
// is not served on NuGet. It does what the program asks of the designer: NewReport() shows an
// empty report page with its bands. Nothing can be placed on the page or saved.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FastReport
{
    public partial class frdesign : UserControl
    {
        private const int PAGE_WIDTH = 595;
        private const int PAGE_HEIGHT = 842;
        private const int PAGE_MARGIN = 36;
        private const int BAND_HEIGHT = 28;

        private static readonly string[] BAND_NAMES = { "Заголовок отчёта", "Заголовок страницы", "Данные", "Подвал страницы" };

        private int _reportCount;

        public frdesign()
        {
            InitializeComponent();
            pnlPage.Size = new Size(PAGE_WIDTH, PAGE_HEIGHT);
        }

        public void NewReport()
        {
            _reportCount++;
            lblReport.Text = "Отчёт " + _reportCount + " (новый)";
            pnlPage.Visible = true;
            pnlPage.Invalidate();
        }

        private void PnlPage_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle work = new Rectangle(PAGE_MARGIN, PAGE_MARGIN, PAGE_WIDTH - 2 * PAGE_MARGIN, PAGE_HEIGHT - 2 * PAGE_MARGIN);
            using (Pen margin = new Pen(Color.Silver) { DashStyle = DashStyle.Dash })
            {
                g.DrawRectangle(margin, work);
            }

            int top = work.Top;
            for (int i = 0; i < BAND_NAMES.Length; i++)
            {
                int y = i == BAND_NAMES.Length - 1 ? work.Bottom - BAND_HEIGHT : top;
                Rectangle band = new Rectangle(work.Left, y, work.Width, BAND_HEIGHT);
                using (Brush fill = new SolidBrush(Color.FromArgb(236, 240, 248)))
                {
                    g.FillRectangle(fill, band);
                }
                g.DrawRectangle(Pens.LightSteelBlue, band);
                TextRenderer.DrawText(g, BAND_NAMES[i], Font, band, Color.DimGray, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                top += BAND_HEIGHT + (i == 2 ? 0 : 8);
            }
        }
    }
}

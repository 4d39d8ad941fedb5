/*
 * Draws a bordered panel of total strings supplied by an ITotalCalculator, either joined on one
 * line or one per line. A 20-pixel expand button at the top left switches between the two styles.
 * The control subscribes to the calculator so that each Calculated event repaints it. Style
 * changes raise TotalStyleChanged and FixedHeightChanged, so a host can resize to FixedHeight,
 * which depends on the style, the calculator's Count and the measured text height. All text and
 * the border are drawn in OnPaintBackground.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GingerCore;
namespace WeldaRel
{
    public class TotalViewControl : Control, IFixedHeightControl
    {
        public enum TotalViewControlStyle
        {
            single, multi
        }

        /// <summary>
        /// The control starts as multi while Font is still the default, so the larger bold font
        /// only takes effect after the button has switched away and back.
        /// </summary>
        private TotalViewControlStyle _style = TotalViewControlStyle.multi;
        public TotalViewControlStyle TotalStyle
        {
            get
            {
                return GetStyle();
            }
            set
            {
                SetStyle(value);
            }
        }

        /// <summary>
        /// SetStyle keeps the button's Expand flag in step with the style: expanded for multi,
        /// collapsed for single.
        /// </summary>
        private VirtualButtonExpand _collapseBUtton;

        ITotalCalculator _calculator;

        public ITotalCalculator TotalCalculator 
        { 
            get {
                return GetCalculator();
            }
            set{
                SetCalculator(value);
            }
        }

        Font _miltiFont;
        Font _singleFont;

        public TotalViewControl()
        {
            _collapseBUtton = new VirtualButtonExpand();
            _collapseBUtton.Text = string.Empty;
            // The button sits at the margin's top-left corner. Text starts 30 pixels further
            // right, which leaves room for its 20-pixel width.
            _collapseBUtton.Location = new Point(this.Margin.Left, this.Margin.Top);
            _collapseBUtton.Height = 20;
            _collapseBUtton.Width = 20;
            _collapseBUtton.Click += _collapseBUtton_Click;
            _collapseBUtton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.Controls.Add(_collapseBUtton);
            _singleFont =  this.Font;
            // The multi font is two points larger and bold; for example, a 9pt font gives an 11pt
            // bold one.
            _miltiFont = new Font(_singleFont.FontFamily, _singleFont.Size + 2, FontStyle.Bold);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_collapseBUtton != null)
                {
                    _collapseBUtton.Dispose();
                    _collapseBUtton = null;
                }
                if (_calculator != null)
                {
                    // Unsubscribing keeps the calculator's event from holding the disposed control
                    // and repainting it.
                    _calculator.Calculated -= Calculator_Calculated;
                    _calculator = null;
                }
            }
            base.Dispose(disposing);
        }

        private void _collapseBUtton_Click(object sender, EventArgs e)
        {
            if (this.TotalStyle == TotalViewControlStyle.single)
            {
                // Font is set before TotalStyle so that handlers of the FixedHeightChanged event
                // raised inside SetStyle measure with the new font.
                this.Font = _miltiFont;
                this.TotalStyle = TotalViewControlStyle.multi;
            }
            else
            {
                this.Font = _singleFont;
                this.TotalStyle = TotalViewControlStyle.single;
            }
            Invalidate();
        }

        private ITotalCalculator GetCalculator()
        {
            return _calculator;
        }

        private void SetCalculator(ITotalCalculator calc)
        {
            // Detaching the previous calculator stops it from triggering repaints. It also means
            // assigning the same calculator again does not subscribe twice.
            if (_calculator != null)
            {
                _calculator.Calculated -= Calculator_Calculated;
                _calculator = null;
            }
            _calculator = calc;
            if (calc != null)
            {
                _calculator.Calculated += Calculator_Calculated;
            }
        }

        private void Calculator_Calculated(object sender, EventArgs e)
        {
            this.Invalidate();
        }

                      
        private string GetSingleString()
        {
            StringBuilder sb = new StringBuilder();

            // There is no null check here; the only caller, OnPaintBackground, has already
            // returned when TotalCalculator is null. For example, ["A: 1", "B: 2"] becomes "A: 1,
            // B: 2".
            string[] strs = TotalCalculator.GetTotalStrings();
            for (int i = 0; i < strs.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(strs[i]);
            }
            return sb.ToString();
        }



        public event EventHandler TotalStyleChanged;
        public event EventHandler FixedHeightChanged;
        
        private TotalViewControlStyle GetStyle()
        {
            return _style;
        }

        private void SetStyle(TotalViewControlStyle style)
        {
            _style = style;
            // The button is null after Dispose, so the style can still be set then without
            // throwing.
            if (_collapseBUtton != null)
            {
                if (_style == TotalViewControlStyle.single)
                {
                    _collapseBUtton.Expand = false;
                }
                else
                {
                    _collapseBUtton.Expand = true;
                }
            }
            TotalStyleChanged?.Invoke(this, new EventArgs());
            FixedHeightChanged?.Invoke(this, new EventArgs());
        }

        public int FixedHeight { get { return GetRequiedHeigt(); } }

        public int GetRequiedHeigt()
        {
            // A missing calculator or a zero Count gives height 0, letting a host collapse the
            // control.
            if (this.TotalCalculator == null)
            {
                return 0;
            }
            if (this.TotalCalculator.Count == 0)
            {
                return 0;
            }
            if (this.TotalStyle == TotalViewControlStyle.single)
            {
                Size s1 = TextRenderer.MeasureText("AAA", this.Font);

                // With vertical margin 6, text height 13 and padding 0, this gives 6 + 13 + 0 + 10
                // = 29.
                return this.Margin.Vertical + s1.Height + this.Padding.Vertical + 10;
            }
            else
            {
                int y = this.Margin.Vertical;

                // Each of the Count rows adds one text height plus vertical padding. That is the
                // same row height OnPaintBackground uses.
                for (int i = 0; i < TotalCalculator.Count; i++)
                {
                    y += TextRenderer.MeasureText("AAA", Font).Height;
                    y += this.Padding.Vertical;
                }
                // The minimum keeps the button visible. For example, one 13-pixel row with margin
                // 6 gives 19, which is raised to 26.
                if (y < 20+ this.Margin.Vertical)
                {
                    y = 20+ this.Margin.Vertical;
                }
                return y;
            }
            

        }
        
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            // Without a calculator only the base background is painted, and no border is drawn.
            if (this.TotalCalculator == null)
            {
                return;
            }

            using (Pen p = new Pen(Color.LightGray))
            {
                pevent.Graphics.DrawRectangle(p, this.ClientRectangle);
            }

            if (this.TotalStyle == TotalViewControlStyle.single)
            {
                 string str =GetSingleString();


                 // With Width 300 and all margins and padding at 3, left is 3 + 30 + 3 = 36 and
                 // width is 300 - 36 - 3 = 261.
                 int left = Margin.Left +30+ Padding.Left;
                 int width = this.Width - left - Margin.Right;

                 Rectangle bound = new Rectangle( left, Margin.Top, width, this.Height-Margin.Vertical);

                // The text is centred vertically in the whole inner height and shortened with an
                // ellipsis when it does not fit.
                TextRenderer.DrawText(pevent.Graphics, str, this.Font, bound, this.ForeColor,BackColor, TextFormatFlags.VerticalCenter| TextFormatFlags.PathEllipsis);
            }
            else
            {

                string[] strs = TotalCalculator.GetTotalStrings();

                int left = Margin.Left +30+ Padding.Left;
                int width = this.Width - left - Margin.Right;
                int y = Margin.Top;
                int height = TextRenderer.MeasureText("AAA", this.Font).Height + Padding.Vertical;
                
                // Rows are stacked from the top margin at a fixed height. Any string beyond the
                // height reported by GetRequiedHeigt falls outside the control.
                for (int i = 0; i < strs.Length;i++)
                {
                    Rectangle bound = new Rectangle(left, y, width, height);
                    TextRenderer.DrawText(pevent.Graphics, strs[i], this.Font, bound, this.ForeColor,BackColor, TextFormatFlags.VerticalCenter | TextFormatFlags.PathEllipsis);
                    y += bound.Height;
                }

            }

        }
    }
}

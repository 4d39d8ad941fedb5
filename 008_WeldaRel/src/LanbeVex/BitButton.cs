/*
 * Paints a button with an optional image at its left, or centered when there is no caption, and a
 * caption drawn with an ellipsis, on top of the background painted by BitButtonBase. OnPaint draws
 * the image first and then works out the text's left edge from getLeftTextMargin or from the
 * alignment. drawText picks the text color from the hover and selection state. The two margin
 * methods are virtual so derived buttons can reserve room, and each appearance setter calls
 * Invalidate so the change shows on the next paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public class BitButton : BitButtonBase
    {
        /// <summary>
        /// Backing value for the right text margin; getRightTextMargin returns it unless a derived
        /// class overrides that method.
        /// </summary>
        protected int rightMargin
        {
            get { return this._rightMargin; }
            set { this._rightMargin = value; }
        }
        private string _caption;
        private Image _image;
        private Bitmap _imageDisabled;
        private HorizontalAlignment _alignMent;
        protected int _spacing = 2;
        string _description;
        private IContainer components;
        public BitButton()
        {
            InitializeComponent();
        }

        int _rightMargin = 2;
        /// <summary>
        /// Left edge for left-aligned text. Without an image it is just the spacing; with one, it
        /// is the right edge of where drawImage places the image inside a square as tall as the
        /// control, plus one more spacing gap.
        /// </summary>
        protected virtual int getLeftTextMargin()
        {
            if (_image == null)
            {
                return _spacing;
            }
            //Rectangle for image
            Rectangle rectImg = new Rectangle(0, 0, this.Height, this.Height);
            Rectangle rectBounds = GraphicUtils.GetLeftRectangleImage(rectImg, _image, _spacing);
            return rectBounds.Right + _spacing;
        }

        protected virtual int getRightTextMargin()
        {
            return _rightMargin;
        }

        /// <summary>
        /// Picks the text color by precedence: with a color set, selected beats hovered beats
        /// normal; without one, hover uses the system hot-track color and otherwise ForeColor. The
        /// text is cut with an ellipsis at the control width less the right text margin.
        /// </summary>
        private void drawText(Graphics g, string text, int left, int right)
        {
            Color clr;
            if (ColorSet != null)
            {
                if (Selected)
                {
                    clr = ColorSet.SelectedColorText;
                }
                else
                    if (_hovered)
                {
                    clr = ColorSet.HoverColorText;
                }
                else
                {
                    clr = ColorSet.UnselectedColorText;
                }
            }
            else if (_hovered)
            {
                clr = SystemColors.HotTrack;
            }
            else
            {
                clr = this.ForeColor;
            }
            GraphicUtils.DrawStringEllipsed(g,
                text,
                this.Font,
                clr,
                this.Height,
                left,
                right - getRightTextMargin());
        }

        /// <summary>
        /// The image is fitted into a Height-by-Height square at the left, and is centered in that
        /// square when the caption is null, empty or whitespace.
        /// </summary>
        protected virtual void drawImage(Graphics g)
        {
            if (_image != null)
            {
                //Rectangle for control
                Rectangle rect = new Rectangle(0, 0, this.Height, this.Height);
                Rectangle rectBounds;
                if (String.IsNullOrWhiteSpace(Caption))
                {
                    rectBounds = GraphicUtils.GetCenterRectangleImage(rect, _image, _spacing);
                }
                else
                {
                    rectBounds = GraphicUtils.GetLeftRectangleImage(rect, _image, _spacing);
                }
                if (this.Enabled)
                {
                    g.DrawImage(_image, rectBounds);
                }
                else
                {
                    // The grayscale copy is built once and cached; the Image setter clears it so a
                    // new image gets a fresh copy.
                    if (_imageDisabled == null)
                    {
                        _imageDisabled = GraphicUtils.GetGrayScaleImage(new Bitmap(_image));
                    }
                    g.DrawImage(_imageDisabled, rectBounds);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.drawImage(e.Graphics);
            // A null caption skips text drawing entirely, while an empty caption still goes
            // through the layout.
            if (_caption != null)
            {
                //calculate text rectangle
                int left = this.getLeftTextMargin();
                // Only Left alignment keeps the image margin. Center and Right place the text from
                // the control width, e.g. Width 100 and text 40 wide gives left 30 (Center) or 60
                // less the right text margin (Right), and may overlap the image.
                if (_alignMent != HorizontalAlignment.Left)
                {

                    int w = (int)e.Graphics.MeasureString(_caption, this.Font).Width;
                    if (_alignMent == HorizontalAlignment.Center)
                    {
                        left = (this.Width / 2) - (w / 2);
                    }
                    else
                    {
                        left = this.Width - getRightTextMargin() - w;
                    }
                }
                drawText(e.Graphics, _caption, left, this.Width);
            }
        }

     

        public string Caption
        {
            get { return this._caption; }
            set
            {
                this._caption = value;
                this.Invalidate();
            }
        }

        public Image Image
        {
            get { return this._image; }
            set
            {
                this._image = value;
                // Drop the cached disabled image so drawImage rebuilds it from the new image.
                this._imageDisabled = null;
                this.Invalidate();
            }
        }

        public int InnerSpace
        {
            get { return this._spacing; }
            set
            {
                this._spacing = value;
                this.Invalidate();
            }
        }

        public HorizontalAlignment AlignmentHor
        {
            get { return this._alignMent; }
            set
            {
                this._alignMent = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Only stored here; nothing in this class draws it or reacts to it.
        /// </summary>
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }

}

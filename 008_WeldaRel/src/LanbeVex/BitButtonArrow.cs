/*
 * Paints a button whose background is a gradient with a filled arrow polygon pointing left, right,
 * up or down, chosen by Orientation; in the normal orientation it only fills the control with the
 * parent's back color. OnPaintBackground picks border, fill and gradient colors from the inherited
 * hover and selection state. It then takes the arrow's points from one of four polygon builders
 * and renders the gradient at an angle matching the direction, before filling and outlining the
 * polygon. The builders depend only on ArrowSize and the control size, and ArrowSize never goes
 * below 16.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public class BitButtonArrow : BitButtonBase
    {
        private BitButtonArrowOrientation _orientation;
        private IContainer components;
        private int _arrowSize = 16;
        private Color _colorInner = SystemColors.ControlDark;
        private Color _colorOuter = SystemColors.ControlLight;

        /// <summary>
        /// Builds a seven-point arrow pointing left with its tip 2 pixels in from the left edge at
        /// mid-height. Integer division happens before the multiply, so with ArrowSize 16 and
        /// Height 30 the points are (2,15), (12,7), (12,11), (17,11), (17,19), (12,19), (12,23): a
        /// head 10 wide and 16 tall with a shaft 5 long and 8 tall.
        /// </summary>
        private Point[] getLeftArrowPolygon()
        {
            List<Point> res = new List<Point>();
            Point pt = new Point(2, this.Height / 2);
            res.Add(pt);
            pt = new Point(pt.X + (ArrowSize / 3 * 2), pt.Y - (ArrowSize / 2));
            res.Add(pt);
            pt = new Point(pt.X, pt.Y + (ArrowSize / 4));
            res.Add(pt);
            pt = new Point(pt.X + (ArrowSize / 3), pt.Y);
            res.Add(pt);
            pt = new Point(pt.X, pt.Y + (ArrowSize / 2));
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 3), pt.Y);
            res.Add(pt);
            pt = new Point(pt.X, pt.Y + (ArrowSize / 4));
            res.Add(pt);
            return res.ToArray();
        }

        /// <summary>
        /// Mirror of the left arrow: the tip sits 2 pixels in from the right edge and the points
        /// step leftward, so with ArrowSize 16 and Width 40 the head's back edge is at x 28 and the
        /// shaft ends at x 23.
        /// </summary>
        private Point[] getRightArrowPolygon()
        {
            List<Point> res = new List<Point>();
            Point pt = new Point(this.Width - 2, this.Height / 2);
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 3 * 2), pt.Y - (ArrowSize / 2));
            res.Add(pt);
            pt = new Point(pt.X, pt.Y + (ArrowSize / 4));
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 3), pt.Y);
            res.Add(pt);
            pt = new Point(pt.X, pt.Y + (ArrowSize / 2));
            res.Add(pt);
            pt = new Point(pt.X + (ArrowSize / 3), pt.Y);
            res.Add(pt);
            pt = new Point(pt.X, pt.Y + (ArrowSize / 4));
            res.Add(pt);
            return res.ToArray();
        }

        /// <summary>
        /// Arrow pointing up with its tip 2 pixels below the top at mid-width. The head is
        /// ArrowSize wide and two thirds of it tall, and the shaft is half as wide and a third as
        /// tall; ArrowSize 16 gives a head from y 2 to 12 and a shaft down to y 17.
        /// </summary>
        private Point[] getTopArrowPolygon()
        {
            List<Point> res = new List<Point>();
            Point pt = new Point(this.Width / 2, 2);
            res.Add(pt);
            pt = new Point(pt.X + (ArrowSize / 2), pt.Y + (ArrowSize / 3 * 2));
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 4), pt.Y);
            res.Add(pt);
            pt = new Point(pt.X, pt.Y + (ArrowSize / 3));
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 2), pt.Y);
            res.Add(pt);
            pt = new Point(pt.X, pt.Y - (ArrowSize / 3));
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 4), pt.Y);
            res.Add(pt);
            return res.ToArray();
        }

        /// <summary>
        /// Same shape as the top arrow flipped vertically, with the tip 2 pixels above the bottom
        /// edge.
        /// </summary>
        private Point[] getBottomArrowPolygon()
        {
            List<Point> res = new List<Point>();
            Point pt = new Point(this.Width / 2, this.Height - 2);
            res.Add(pt);
            pt = new Point(pt.X + (ArrowSize / 2), pt.Y - (ArrowSize / 3 * 2));
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 4), pt.Y);
            res.Add(pt);
            pt = new Point(pt.X, pt.Y - (ArrowSize / 3));
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 2), pt.Y);
            res.Add(pt);
            pt = new Point(pt.X, pt.Y + (ArrowSize / 3));
            res.Add(pt);
            pt = new Point(pt.X - (ArrowSize / 4), pt.Y);
            res.Add(pt);
            return res.ToArray();
        }

        /// <summary>
        /// Values below 16 are raised to 16 so the arrow never gets smaller than that; larger
        /// values are kept as given.
        /// </summary>
        private void setArrowSize(int value)
        {
            if (value < 16)
            {
                _arrowSize = 16;
            }
            else
            {
                _arrowSize = value;
            }
        }

        private void drawArrowLeft(Graphics g, Color arrowBorderColor, Color arrowFillColor)
        {
        }

        public BitButtonArrow()
        {
            InitializeComponent();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // One pixel smaller than the control so the right and bottom edges of the painted
            // shapes stay inside the client area.
            Rectangle ctrlRect = new Rectangle(0, 0, Width - 1, Height - 1);
            if (Orientation == BitButtonArrowOrientation.normal)
            {
                GraphicUtils.RenderSolidRectangle(e.Graphics, ctrlRect, Parent.BackColor, Parent.BackColor, Parent.BackColor, 0);
                return;
            }
            // Defaults used without a color set: a black outline, a dark gray arrow, and a
            // gradient running from the outer color to the inner color.
            Color borderClr = Color.Black;
            Color fillClr = Color.DarkGray;
            Color gradientDark = ColorOuter;
            Color gradientLight = ColorInner;
            Color gradientDarkTo = ColorInner;
            if (ColorSet != null)
            {
                gradientLight = ColorInner;
                gradientDark = ColorOuter;
                if (Selected)
                {
                    borderClr = this.ColorSet.SelectedColorBorder;
                    fillClr = this.ColorSet.SelectedColorDark;
                    gradientDarkTo = ColorSet.SelectedColorBorder;
                    // Selection swaps the inner and outer colors and ends the gradient in the
                    // selected border color, so a selected arrow looks different from a hovered
                    // one.
                    gradientLight = this.ColorOuter;
                    gradientDark = ColorInner;
                }
                else if (_hovered)
                {
                    borderClr = ColorSet.HoverColorBorder;
                    fillClr = ColorSet.HoverColorDark;
                    gradientDarkTo = ColorSet.HoverColorBorder;
                }
                else
                {
                    borderClr = ColorSet.UnselectedColorBorder;
                    fillClr = ColorSet.UnselectedColorDark;
                    gradientDarkTo = ColorInner;
                }
            }

            Point[] pols = new Point[0];
            if (Orientation == BitButtonArrowOrientation.left)
            {
                pols = this.getLeftArrowPolygon();
                // Each orientation uses its own gradient angle (0, 180, 90 or 270) so the gradient
                // runs along the arrow's direction.
                GraphicUtils.RenderGradientRectangle(e.Graphics, ctrlRect, gradientDark, gradientLight, gradientDarkTo, 0);
            }
            else if (Orientation == BitButtonArrowOrientation.right)
            {
                pols = this.getRightArrowPolygon();
                GraphicUtils.RenderGradientRectangle(e.Graphics, ctrlRect, gradientDark, gradientLight, gradientDarkTo, 180);
            }
            else if (Orientation == BitButtonArrowOrientation.top)
            {
                pols = this.getTopArrowPolygon();
                GraphicUtils.RenderGradientRectangle(e.Graphics, ctrlRect, gradientDark, gradientLight, gradientDarkTo, 90);
            }
            else if (Orientation == BitButtonArrowOrientation.button)
            {
                // The button orientation draws the downward-pointing arrow.
                pols = this.getBottomArrowPolygon();
                GraphicUtils.RenderGradientRectangle(e.Graphics, ctrlRect, gradientDark, gradientLight, gradientDarkTo, 270);

            }
            // The arrow is filled first and outlined afterwards so the border stays visible over
            // the edge of the fill.
            e.Graphics.FillPolygon(new SolidBrush(fillClr), pols);
            e.Graphics.DrawPolygon(new Pen(borderClr), pols);
        }

        public int ArrowSize
        {
            get { return _arrowSize; }
            set
            {
                // Goes through setArrowSize so the 16-pixel floor always holds.
                setArrowSize(value);
                Invalidate();
            }
        }

        public BitButtonArrowOrientation Orientation
        {
            get { return this._orientation; }
            set
            {
                this._orientation = value;
                this.Invalidate();
            }
        }

        public Color ColorInner
        {
            get { return this._colorInner; }
            set
            {
                this._colorInner = value;
                this.Invalidate();
            }
        }

        public Color ColorOuter
        {
            get { return this._colorOuter; }
            set
            {
                this._colorOuter = value;
                this.Invalidate();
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "BitButtonArrow";
            this.ResumeLayout(false);
        }
    }

}

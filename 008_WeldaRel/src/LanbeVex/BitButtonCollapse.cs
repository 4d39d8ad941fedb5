/*
 * A collapsible header button that draws an expanded or collapsed arrow in place of an image and
 * raises ExpandedChanged when Expanded is set. The arrow color follows the same selection and
 * hover rules as the caption, and the caption starts past a square the height of the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    [ToolboxItem(false)]
    public class BitButtonCollapse : BitButtonCloseable
    {
        public bool Expanded
        {
            get { return this._expanded; }
            set
            {
                // ExpandedChanged is raised on every assignment, even when the value stays the
                // same.
                this._expanded = value;
                this.raiseExpandedChanged();
            }
        }

        public event EventHandler ExpandedChanged;
        private void raiseExpandedChanged()
        {
            if (this.ExpandedChanged != null)
            {
                this.ExpandedChanged(this, new EventArgs());
            }
        }
        private bool _expanded;
        private IContainer components;

        protected override void drawImage(Graphics g)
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
            else
            {
                clr = this.ForeColor;
            }
            // The arrow fills the middle half of a Height-sized square; Height 20 gives a 10-pixel
            // square at (5,5).
            Rectangle rect = new Rectangle(this.Height / 4, this.Height / 4, this.Height / 2, this.Height / 2);
            if (Expanded)
            {
                GraphicUtils.DrawArrowExpanded(g, clr, rect);
            }
            else
            {
                GraphicUtils.DrawArrowCollapsed(g, clr, rect);
            }
        }

        /// <summary>
        /// Text starts after the arrow's square plus one spacing gap; Height 20 with spacing 2
        /// gives 22.
        /// </summary>
        protected override int getLeftTextMargin()
        {
            return Height + this._spacing;
        }

        public BitButtonCollapse()
        {
            InitializeComponent();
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

/*
 * Adds a small close button at the right edge of a BitButton. The child button is created in the
 * constructor and repositioned on every resize, and its clicks go through RaiseCloseEvent, where
 * OnClosing subscribers can veto before CloseButtonClick fires. When a color set is assigned, the
 * close button gets its own set from Clone with red hover colors. While the close button is
 * visible, the caption's right margin and the preferred width both grow by its width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public class BitButtonCloseable : BitButton
    {

        public event EventHandler<DMBoolEventArgs> OnClosing;
        public event EventHandler CloseButtonClick;

        private BitButtonSystemEmulate _closeButton;
        private IContainer components;

        /// <summary>
        /// Keeps the close button 16 by 16, with 2 pixels of gap plus 2 of margin from the right
        /// edge, centered vertically; Width 100 and Height 24 give Left 80 and Top 4.
        /// </summary>
        private void resetCloseButton()
        {
            if (_closeButton == null)
            {
                return;
            }
            _closeButton.Width = 16;
            _closeButton.Height = 16;
            _closeButton.Left = this.Width - 20; // 16 + 2 + 2
            _closeButton.Top = (this.Height / 2) - (_closeButton.Height / 2);
        }

        protected override void setColorSet(GradientColorSet value)
        {
            base.setColorSet(value);
            // A null set leaves the close button with whatever color set it had before.
            if (this.ColorSet == null)
            {
                return;
            }
            // The close button works on the result of Clone, so the overrides below are made on
            // that object and not on the set passed in.
            this._closeButton.ColorSet = this.ColorSet.Clone();
            this._closeButton.ColorSet.UnselectedColorBorder = this._closeButton.ColorSet.UnselectedColorDark;
            if (value != null)
            {
                this._closeButton.ColorSet.HoverColorBorder = Color.Red;
                this._closeButton.ColorSet.HoverColorDark = Color.OrangeRed;
                this._closeButton.ColorSet.HoverColorLight = Color.Orange;
                this._closeButton.ColorSet.HoverColorText = Color.White;
            }
        }

        /// <summary>
        /// Reserves the close button's width so the caption stops short of it: 16 plus the default
        /// right margin of 2 gives 18.
        /// </summary>
        protected override int getRightTextMargin()
        {
            if (CloseButtonVisible)
            {
                return _closeButton.Width + base.getRightTextMargin();
            }
            return base.getRightTextMargin();
        }



        /// <summary>
        /// Sums the left text margin, the caption width, four spacing gaps, then either the close
        /// button width plus two gaps or just two gaps, and finally the horizontal Margin. With no
        /// image, spacing 2, a caption 50 wide, a visible close button and Margin.Horizontal 6,
        /// that is 2 + 58 + 20 + 6 = 86.
        /// </summary>
        internal int GetPreferedWidth()
        {
            int tm = getLeftTextMargin();
            int res = tm;

            //caption
            res += TextRenderer.MeasureText(this.Caption, this.Font).Width + (_spacing * 4);
            if (CloseButtonVisible)
            {
                //close button
                res += this._closeButton.Width;
                res += this._spacing * 2;
            }
            else
            {
                res += _spacing * 2;
            }
            res += Margin.Horizontal;
            return res;
        }

        internal BitButtonSystemEmulate closeButton
        {
            get { return this._closeButton; }
        }

        public BitButtonCloseable()
        {
            InitializeComponent();
            this._closeButton = new BitButtonSystemEmulate();
            this._closeButton.State = BitButtonSystemEmulateState.windowClose;
            this._closeButton.AutoScaleMode = AutoScaleMode.None;
            // The child is added before resetCloseButton runs, which then places it using the
            // control's current size.
            this.Controls.Add(this._closeButton);
            resetCloseButton();
            this._closeButton.Click += this._closeButton_Click;
        }

        private void SetCloseButtonStyle(BitButtonSystemEmulateState style)
        {
            this._closeButton.State = style;
            this._closeButton.Invalidate();
        }

        public BitButtonSystemEmulateState CloseButtonStyle
        {
            get { return _closeButton.State; }
            set { SetCloseButtonStyle(value); }
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            RaiseCloseEvent();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            resetCloseButton();
        }

        public bool CloseButtonVisible
        {
            get { return this._closeButton.Visible; }
            set { this._closeButton.Visible = value; }
        }

        /// <summary>
        /// The event args start with Result false, so when an OnClosing handler is attached it must
        /// set Result to true for CloseButtonClick to fire; with no handler attached,
        /// CloseButtonClick fires straight away.
        /// </summary>
        public void RaiseCloseEvent()
        {
            if (this.OnClosing != null)
            {
                DMBoolEventArgs args = new DMBoolEventArgs();
                args.Result = false;
                this.OnClosing(this, args);
                if (!args.Result)
                {
                    return;
                }
            }
            if (this.CloseButtonClick != null)
            {
                this.CloseButtonClick(this, new EventArgs());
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

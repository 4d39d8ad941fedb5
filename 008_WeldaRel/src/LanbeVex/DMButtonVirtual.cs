/*
 * The base button control: it paints itself through an optional GradientColorSet, which receives
 * the selected, hovered and pressed flags. Mouse overrides update those flags and request a
 * repaint. With no colour set, default UserControl painting is used.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public partial class DMButtonVirtual : UserControl
    {
        private GradientColorSet _colorSet = null;
        public DMButtonVirtual()
        {
            InitializeComponent();
        }

        private void setColorSet(GradientColorSet value)
        {
            _colorSet = value;
            Invalidate();
        }



        void _colorSet_SchemaChanged(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_colorSet == null)
            {
                base.OnPaint(e);
                return;
            }
            // Width - 1 and Height - 1 keep the right and bottom edges of the rectangle inside the
            // client area.
            _colorSet.Paint(e.Graphics, new Rectangle(0, 0, Width - 1, Height - 1), _selected, _hovered, _down);
        }

        private bool _selected, _down;
        /// <summary>
        /// Protected so derived buttons can read or change the hover state.
        /// </summary>
        protected bool _hovered;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _down = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _down = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            // A selected button never shows hover, and the flag is changed only on a real
            // transition, so the button is not repainted needlessly.
            if (!_selected && !_hovered)
            {
                _hovered = true;
                Invalidate();
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (!_selected && _hovered)
            {
                _hovered = false;
                Invalidate();
            }
            base.OnMouseLeave(e);
        }

        public GradientColorSet ColorSet
        {
            get { return _colorSet; }
            set { setColorSet(value); }
        }

        /// <summary>
        /// Setting Selected always clears hover, so a button deselected while under the mouse shows
        /// no hover until the mouse enters it again.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                _hovered = false;
                this.Invalidate();
            }
        }
    }
}

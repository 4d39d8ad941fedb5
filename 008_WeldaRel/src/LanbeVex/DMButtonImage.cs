/*
 * A button that first lets DMButtonVirtual paint its background, then draws an optional image on
 * top. Center has priority over Stretch. When neither is set, the image is drawn at its own size
 * at the InnerSpace offset.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public partial class DMButtonImage : DMButtonVirtual
    {
        public DMButtonImage()
        {
            InitializeComponent();
        }

        private Image _image;
        private int _innerSpace;
        private bool _stretch;
        private bool _center;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_image != null)
            {
                if (_center)
                {
                    // Example for a 40×20 image on a 128×26 button: the image is drawn at (44, 3).
                    // The clamp to the control size changes only the origin, because this draw
                    // call gets a position and no size.
                    int w = _image.Width;
                    int h = (_image.Height);
                    if (w > Width) w = Width;
                    if (h > Height) h = Height;
                    e.Graphics.DrawImage(_image, (Width/2) - (w/2), (Height / 2) - (h / 2));
                }
                else if (_stretch)
                {
                    // Example with InnerSpace 2 on a 128×26 button: the image is scaled into (2,
                    // 2, 124, 22).
                    var rect = new Rectangle(
                        _innerSpace,
                        _innerSpace,
                        Width - (_innerSpace * 2),
                        Height - (_innerSpace * 2));
                    e.Graphics.DrawImage(_image, rect);

                }
                else
                {
                    e.Graphics.DrawImage(_image, _innerSpace, _innerSpace);
                }
            }
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Center, Stretch and InnerSpace are read only in OnPaint; of these properties, only the
        /// Image setter requests a repaint.
        /// </summary>
        public bool Center
        {
            get { return _center; }
            set { _center = value; }
        }

        public bool Stretch
        {
            get { return _stretch; }
            set { _stretch = value; }
        }

        public int InnerSpace
        {
            get { return _innerSpace; }
            set { _innerSpace = value; }
        }
    }
}

/*
 * A button that draws a themed spin-control arrow for its Direction in place of an image when
 * visual styles are available, and otherwise falls back to BitButton's image drawing. The themed
 * element is chosen from the disabled, pressed and hovered flags kept by BitButtonBase. The
 * caption is still drawn on top afterwards by BitButton.OnPaint.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace LanbeVex
{
    public class BitButtonScroll : BitButton
    {
        /// <summary>
        /// Read on each paint to choose which arrow element is drawn.
        /// </summary>
        public ArrowDirection Direction { get; set; }

        public BitButtonScroll()
        {
        }

        private ScrollBarArrowButtonState GetState()
        {
            if (!Enabled)
            {
                if (Direction == ArrowDirection.Left)
                {
                    return ScrollBarArrowButtonState.LeftDisabled;
                }
                else if (Direction == ArrowDirection.Right)
                {
                    return ScrollBarArrowButtonState.RightDisabled;
                }
                else if (Direction == ArrowDirection.Down)
                {
                    return ScrollBarArrowButtonState.DownDisabled;
                }
                return ScrollBarArrowButtonState.UpDisabled;
            }
            if (this._hovered)
            {
                if (Direction == ArrowDirection.Left)
                {
                    return ScrollBarArrowButtonState.LeftHot;
                }
                else if (Direction == ArrowDirection.Right)
                {
                    return ScrollBarArrowButtonState.RightHot;
                }
                else if (Direction == ArrowDirection.Down)
                {
                    return ScrollBarArrowButtonState.DownHot;
                }
                return ScrollBarArrowButtonState.UpHot;
            }
            if (this._down)
            {
                if (Direction == ArrowDirection.Left)
                {
                    return ScrollBarArrowButtonState.LeftPressed;
                }
                else if (Direction == ArrowDirection.Right)
                {
                    return ScrollBarArrowButtonState.RightPressed;
                }
                else if (Direction == ArrowDirection.Down)
                {
                    return ScrollBarArrowButtonState.DownPressed;
                }
                return ScrollBarArrowButtonState.UpPressed;
            }
            if (Direction == ArrowDirection.Left)
            {
                return ScrollBarArrowButtonState.LeftNormal;
            }
            else if (Direction == ArrowDirection.Right)
            {
                return ScrollBarArrowButtonState.RightNormal;
            }
            else if (Direction == ArrowDirection.Down)
            {
                return ScrollBarArrowButtonState.DownNormal;
            }
            return ScrollBarArrowButtonState.UpNormal;
        }

        /// <summary>
        /// Precedence is disabled, then pressed, then hovered, then normal. Left uses the
        /// horizontal spin down part and Right the horizontal up part; Up uses the vertical up
        /// part, and Down or any other direction falls through to the vertical down part.
        /// </summary>
        private VisualStyleElement GetElement()
        {
            if (Enabled == false)
            {
                if (Direction == ArrowDirection.Left)
                {
                    return VisualStyleElement.Spin.DownHorizontal.Disabled;
                }
                else if (Direction == ArrowDirection.Right)
                {
                    return VisualStyleElement.Spin.UpHorizontal.Disabled;
                }
                else if (Direction == ArrowDirection.Up)
                {
                    return VisualStyleElement.Spin.Up.Disabled;
                }
                return VisualStyleElement.Spin.Down.Disabled;
            }
            if (_down)
            {
                if (Direction == ArrowDirection.Left)
                {
                    return VisualStyleElement.Spin.DownHorizontal.Pressed;
                }
                else if (Direction == ArrowDirection.Right)
                {
                    return VisualStyleElement.Spin.UpHorizontal.Pressed;
                }
                else if (Direction == ArrowDirection.Up)
                {
                    return VisualStyleElement.Spin.Up.Pressed;
                }
                return VisualStyleElement.Spin.Down.Pressed;
            }
            if (_hovered)
            {
                if (Direction == ArrowDirection.Left)
                {
                    return VisualStyleElement.Spin.DownHorizontal.Hot;
                }
                else if (Direction == ArrowDirection.Right)
                {
                    return VisualStyleElement.Spin.UpHorizontal.Hot;
                }
                else if (Direction == ArrowDirection.Up)
                {
                    return VisualStyleElement.Spin.Up.Hot;
                }
                return VisualStyleElement.Spin.Down.Hot;
            }
            else
            {
                if (Direction == ArrowDirection.Left)
                {
                    return VisualStyleElement.Spin.DownHorizontal.Normal;
                }
                else if (Direction == ArrowDirection.Right)
                {
                    return VisualStyleElement.Spin.UpHorizontal.Normal;
                }
                else if (Direction == ArrowDirection.Up)
                {
                    return VisualStyleElement.Spin.Up.Normal;
                }
                return VisualStyleElement.Spin.Down.Normal;
            }
        }

        protected override void drawImage(Graphics g)
        {
            // Both renderer support and the element's presence in the current theme are checked,
            // because constructing a VisualStyleRenderer for an element the theme does not define
            // throws.
            if (VisualStyleRenderer.IsSupported == true && VisualStyleRenderer.IsElementDefined(GetElement()))
            {
                VisualStyleRenderer visRend = new VisualStyleRenderer(GetElement());
                // The element covers the whole control less one pixel on the right and bottom,
                // over the background already painted by the base class.
                visRend.DrawBackground(g, new Rectangle(0, 0, Bounds.Width - 1, Bounds.Height - 1));
            }
            else
            {
                base.drawImage(g);
            }
        }
    }
}

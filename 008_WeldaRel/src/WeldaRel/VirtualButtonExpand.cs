/*
 * A button that holds an expanded or collapsed state and draws it either as a themed explorer-bar
 * glyph or as a plain button with a centered image. Assigning Expand stores the flag, sets Text to
 * a one-letter symbol, repaints and raises ExpandChanged. A click flips the state only when
 * ChangeStateOnClick is set. Painting reads the inherited Pushed and Hovered flags to choose the
 * glyph.
 */
using WeldaRel.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WeldaRel
{
    public class VirtualButtonExpand : VirtualButtonBase
    {
        // Expand / Collapse indicator

        public event EventHandler ExpandChanged;

        bool _expand;
        /// <summary>
        /// Raises ExpandChanged on every assignment, even when the value is unchanged.
        /// </summary>
        void SetExpand(bool value)
        {
            _expand = value;

            this.Text = GetSymbol();

            Invalidate();

            if (ExpandChanged != null)
            {
                ExpandChanged.Invoke(this, new EventArgs());
            }
        }

        public bool Expand
        {
            get { return _expand; }
            set
            {
                SetExpand(value);
            }
        }

        public bool ChangeStateOnClick { get; set; }

        string GetSymbol()
        {
            if (_expand) { return "V"; }
            return "A";
        }

        public VirtualButtonExpand()
        {
            // Sets the field directly, so construction raises no ExpandChanged event.
            _expand = false;
            this.Text = GetSymbol();
        }

        VisualStyleRenderer GetRenderer()
        {
            if (this.Expand)
            {
                // Pushed is tested before Hovered, so a pressed button under the cursor draws as
                // pressed.
                if (Pushed)
                {
                    return new VisualStyleRenderer(VisualStyleElement.ExplorerBar.NormalGroupExpand.Pressed);
                }

                if (Hovered)
                {
                    return new VisualStyleRenderer(VisualStyleElement.ExplorerBar.NormalGroupExpand.Hot);
                }

                return new VisualStyleRenderer(VisualStyleElement.ExplorerBar.NormalGroupExpand.Normal);
            }

            if (Pushed)
            {
                return new VisualStyleRenderer(VisualStyleElement.ExplorerBar.NormalGroupCollapse.Pressed);
            }

            if (Hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.ExplorerBar.NormalGroupCollapse.Hot);
            }

            return new VisualStyleRenderer(VisualStyleElement.ExplorerBar.NormalGroupCollapse.Normal);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Application.RenderWithVisualStyles)
            {
                VisualStyleRenderer r = GetRenderer();
                // The base background is painted first so the themed glyph is drawn over it.
                base.OnPaintBackground(e);

                r.DrawBackground(e.Graphics, this.ClientRectangle);
                return;
            }
            else
            {
                base.OnPaintBackground(e);
            }

            // Default - if not visual style

            DrawButton(e.Graphics, this.ClientRectangle);

            // Without visual styles, the fallback picks Expand_16 or Collapse_16 from the same
            // flag.
            if (_expand)
            {
                DrawImageCenter(e.Graphics, Resources.Expand_16, this.ClientRectangle);
                return;
            }

            DrawImageCenter(e.Graphics, Resources.Collapse_16, this.ClientRectangle);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            if (ChangeStateOnClick)
            {
                // Going through the property makes the toggle raise ExpandChanged, after Click has
                // fired in base.OnClick.
                this.Expand = !this.Expand;
            }
        }

    }
}

/*
 * Draws a button that looks like one of the window caption buttons (close, minimize, maximize,
 * restore, help or an MDI close variant) or a plain push button, depending on State. When visual
 * styles are active, OnPaintBackground calls one get…Render helper for the current State. That
 * helper builds a VisualStyleRenderer from the inherited Enabled, _down and _hovered flags, and
 * the renderer paints the whole control area. Without visual styles, the base background is drawn
 * and a one-character glyph goes on top of it, coloured from ColorSet or from ForeColor when there
 * is no ColorSet. Setting State triggers a repaint.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;



namespace LanbeVex
{
    /// <summary>
    /// Summary description for BitButtonSystemEmulate.
    /// </summary>
    public class BitButtonSystemEmulate : BitButtonBase
    {
        /// <summary>
        /// Holds the renderer built during the latest visual-styles paint. It is replaced on each
        /// such paint for any defined State value, so it is not reused between paints.
        /// </summary>
        VisualStyleRenderer _render = null; //render
        /// <summary>
        /// Backing field for State. Its default is systemButton (value 0), so a new control paints
        /// as a push button, or with no glyph when visual styles are off.
        /// </summary>
        BitButtonSystemEmulateState _state;
        private System.ComponentModel.IContainer components;
        #region visual style getter
        /// <summary>
        /// Each get…Render helper checks the flags in the same priority: disabled beats pressed,
        /// pressed beats hover, and only an enabled, unpressed, unhovered button gets Normal. For
        /// example, Enabled with both _down and _hovered true yields CloseButton.Pressed.
        /// </summary>
        private VisualStyleRenderer getCloseButtonRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Normal);
        }
        /// <summary>
        /// Used for winCloseMin, with the SmallCloseButton parts in the same priority order.
        /// </summary>
        private VisualStyleRenderer getMinCloseButtonRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.SmallCloseButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.SmallCloseButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.SmallCloseButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.SmallCloseButton.Normal);
        }
        /// <summary>
        /// Used for mdiCloseCombo. The disabled and normal states draw the MDI close part, while
        /// pressed and hot draw the small close part, so the element family changes as the mouse
        /// interacts with the button.
        /// </summary>
        private VisualStyleRenderer getMdiCloseComboRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MdiCloseButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.SmallCloseButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.SmallCloseButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.MdiCloseButton.Normal);
        }
        /// <summary>
        /// Used for mdiClose, with all four states taken from MdiCloseButton.
        /// </summary>
        private VisualStyleRenderer getMdiCloseButtonRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MdiCloseButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MdiCloseButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MdiCloseButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.MdiCloseButton.Normal);
        }
        private VisualStyleRenderer getMinButtonRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MinButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MinButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MinButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.MinButton.Normal);

        }
        private VisualStyleRenderer getMaxButtonRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MaxButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MaxButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.MaxButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.MaxButton.Normal);
        }
        /// <summary>
        /// Used for systemButton; it draws a standard push button instead of a caption part.
        /// </summary>
        private VisualStyleRenderer getSysButtonRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Normal);
        }
        private VisualStyleRenderer getHelpButtonRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.HelpButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.HelpButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.HelpButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.HelpButton.Normal);
        }
        private VisualStyleRenderer getRestoreButtonRender()
        {
            if (!Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.RestoreButton.Disabled);
            }
            if (_down)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.RestoreButton.Pressed);
            }
            if (_hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.RestoreButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.RestoreButton.Normal);
        }
        #endregion

        public BitButtonSystemEmulate()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Glyph for the path without visual styles. All four close variants share "X".
        /// systemButton and any value not listed return an empty string, so only the background
        /// shows.
        /// </summary>
        private string getTextForNotVisualStyles()
        {
            if (State == BitButtonSystemEmulateState.systemButton)
            {
                return string.Empty;
            }
            if (State == BitButtonSystemEmulateState.windowClose)
            {
                return "X";
            }
            if (State == BitButtonSystemEmulateState.mdiClose)
            {
                return "X";
            }
            if (State == BitButtonSystemEmulateState.winCloseMin)
            {
                return "X";
            }
            if (State == BitButtonSystemEmulateState.mdiCloseCombo)
            {
                return "X";
            }
            if (State == BitButtonSystemEmulateState.windowHelp)
            {
                return "?";
            }
            if (State == BitButtonSystemEmulateState.windowMax)
            {
                return "^";
            }
            if (State == BitButtonSystemEmulateState.windowMin)
            {
                return "_";
            }
            if (State == BitButtonSystemEmulateState.windowRestore)
            {
                return "-";
            }
            return string.Empty;
        }
        /// <summary>
        /// The text colour follows the same disabled, pressed, hover, normal priority as the
        /// renderers, using the inherited ColorSet. With no ColorSet, ForeColor is used whatever
        /// the state.
        /// </summary>
        private Color getColorOfTextForNotVisualStyles()
        {
            if (ColorSet == null) return ForeColor;
            if (!Enabled) return ColorSet.DisableColorText;
            if (_down) return ColorSet.SelectedColorText;
            if (_hovered) return ColorSet.HoverColorText;
            return ColorSet.UnselectedColorText;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The drawing path is chosen on every paint from Application.RenderWithVisualStyles.
            if (Application.RenderWithVisualStyles)
            {
                // Each of the nine State values maps to exactly one helper. This chain must stay
                // in step with the enum, because _render is used without a check right after it.
                if (_state == BitButtonSystemEmulateState.systemButton) 
                {
                    _render = getSysButtonRender();
                }
                else if (_state == BitButtonSystemEmulateState.windowClose)
                {
                    _render = getCloseButtonRender();
                }
                else if (_state == BitButtonSystemEmulateState.windowMax)
                {
                    _render = getMaxButtonRender();
                }
                else if (_state == BitButtonSystemEmulateState.windowMin)
                {
                    _render = getMinButtonRender();
                }
                else if (_state == BitButtonSystemEmulateState.windowHelp)
                {
                    _render = getHelpButtonRender();
                }
                else if (_state == BitButtonSystemEmulateState.windowRestore)
                {
                    _render = getRestoreButtonRender();
                }
                else if (_state == BitButtonSystemEmulateState.mdiClose)
                {
                    _render = getMdiCloseButtonRender();
                }
                else if (_state == BitButtonSystemEmulateState.winCloseMin)
                {
                    _render = getMinCloseButtonRender();
                }
                else if (_state == BitButtonSystemEmulateState.mdiCloseCombo)
                {
                    _render = getMdiCloseComboRender();
                }
                // The part is drawn into a rectangle from the origin to the control's Size, so it
                // covers the full control area, for example 16×14 for a 16×14 button.
                _render.DrawBackground(e.Graphics, new Rectangle(new Point(0, 0), this.Size));
            }
            else
            {
                // The base background is painted first so that the glyph drawn next sits on top of
                // it.
                base.OnPaintBackground(e);
                GraphicUtils.DrawStringMidle(e.Graphics, getTextForNotVisualStyles(), Font, getColorOfTextForNotVisualStyles(), Height, 0, Width);
            }
        }

        /// <summary>
        /// The setter calls Invalidate, so the new part or glyph appears on the next paint without
        /// the caller refreshing the control.
        /// </summary>
        public BitButtonSystemEmulateState State
        {
            get { return _state; }
            set { _state = value; Invalidate(); }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only during managed disposal; base.Dispose runs
            // in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
/// <summary>
/// Selects what BitButtonSystemEmulate draws. Each member maps to one renderer helper and one
/// fallback glyph.
/// </summary>
public enum BitButtonSystemEmulateState
{
    systemButton    = 0,
    windowClose     = 1,
    windowMax = 2,
    windowMin = 3,
    windowHelp = 4,
    windowRestore = 5,
    mdiClose = 6,
    /// <summary>
    /// Drawn with the small caption close part in every state.
    /// </summary>
    winCloseMin = 7,
    /// <summary>
    /// Mixes MDI close parts (normal, disabled) with small close parts (hot, pressed). BitButtonTab
    /// sets this as its CloseButtonStyle.
    /// </summary>
    mdiCloseCombo = 8
}

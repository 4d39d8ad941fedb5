/*
 * A Windows Forms control that draws its Text as a read-only field and puts up to three push
 * buttons along its right edge: create "+", select "..." and dismiss "X". Clicks, double-clicks
 * and hot keys on it raise ButtonCreateClick, ButtonSelectClick and ButtonDismissClick. All layout
 * comes from ClientRectangle and the three Allow flags through the rectangle helpers, and painting
 * and hit testing use the same helpers, so what is drawn matches what is clicked. _pushed is set
 * on mouse down and cleared on mouse up, and DrawButton reads it. Height is locked to the font
 * height plus 7.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel
{
	public class TextBoxAction : Control
	{ 
		/// <summary>
		/// Width in pixels of one button; all button positions step in multiples of it.
		/// </summary>
		private static int BUTTON_WIDHT = 25;
		private static string BUTTON_CAPTION_SELECT = "...";
		private static string BUTTON_CAPTION_CREATE = "+";
		private static string BUTTON_CAPTION_DISMISS = "X";
		
		/// <summary>
		/// Only select is enabled by default; create and dismiss start off.
		/// </summary>
		private bool _allowSelect = true;
		/// <summary>
		/// True between a left mouse down inside the button strip and the next mouse up; DrawButton
		/// shows the pressed state while it is set.
		/// </summary>
		private bool _pushed;
		private bool _allowCreate;
		private bool _allowDismiss;
		private Font _selectedFont;

		#region Buttons region
		
		/// <summary>
		/// Adds BUTTON_WIDHT for each enabled button, e.g. all three on gives 75 pixels and none
		/// gives 0.
		/// </summary>
		private int GetButtonsWidth()
		{
			// Get total width of all buttons
			int count = 0;
			if(_allowCreate)
				count += BUTTON_WIDHT;
			if(_allowSelect)
				count += BUTTON_WIDHT;
			if(_allowDismiss)
				count += BUTTON_WIDHT;
			return count;
		}

		/// <summary>
		/// The text area is the client rectangle minus the button strip, e.g. a width of 200 with
		/// select and dismiss on leaves 150 for text.
		/// </summary>
		private Rectangle GetTextBoxRectangle(Rectangle common)
		{
			Rectangle tr = common;
			// Decrease width of the textbox for buttons width
			tr.Width -= GetButtonsWidth();
			return tr;
		}
		
		private Rectangle GetButtonsRectangle(Rectangle common)
		{
			// Get buttons rectangle
			Rectangle buttons = common;

			buttons.Width = GetButtonsWidth();
			// The strip is anchored to the right edge; mouse down and mouse move hit-test against
			// it.
			buttons.X = common.Width - buttons.Width;
			return buttons;
		}

		/// <summary>
		/// Buttons run right to left as dismiss, select, create. At width 200 with all three on,
		/// dismiss gets X 174, select X 149 and create X 124. A disabled button gets width 0, so
		/// Contains never matches it.
		/// </summary>
		private Rectangle GetButtonSelectRectangle(Rectangle common)
		{
			Rectangle buttonSelect = common;
			if( !_allowSelect )
			{
				buttonSelect.Width = 0;
				return buttonSelect;
			}

			buttonSelect.Width = BUTTON_WIDHT;
			// The extra pixel on X and the 1-pixel inset on Y and Height keep the button inside
			// the border.
			buttonSelect.X = common.Width - buttonSelect.Width - 1;
			if(_allowDismiss)
				buttonSelect.X -= BUTTON_WIDHT;

			buttonSelect.Y += 1;
			buttonSelect.Height -= 2;

			return buttonSelect;
		}

		private Rectangle GetButtonDismissRectangle(Rectangle common)
		{
			Rectangle buttonDismiss = common;
			if( !_allowDismiss )
			{
				buttonDismiss.Width = 0;
				return buttonDismiss;
			}

			buttonDismiss.Width = BUTTON_WIDHT;
			buttonDismiss.X = common.Width - buttonDismiss.Width - 1;

			buttonDismiss.Y += 1;
			buttonDismiss.Height -= 2;

			return buttonDismiss;
		}

		private Rectangle GetButtonCreateRectangle(Rectangle common)
		{
			Rectangle buttonCreate = common;
			if( !_allowCreate )
			{
				buttonCreate.Width = 0;
				return buttonCreate;
			}

			buttonCreate.Width = BUTTON_WIDHT;
			buttonCreate.X = common.Width - buttonCreate.Width - 1;

			if(_allowDismiss)
				buttonCreate.X -= BUTTON_WIDHT;
			if(_allowSelect)
				buttonCreate.X -= BUTTON_WIDHT;

			buttonCreate.Y += 1;
			buttonCreate.Height -= 2;

			return buttonCreate;
		}
		#endregion
		
		#region Draw functions region

		private Font GetTextBoxFont()
		{
			// Get font for textbox part
			return Font;
		}

		private void DrawButton(Graphics g, Rectangle rect, string text)
		{
			System.Windows.Forms.VisualStyles.PushButtonState state =
				System.Windows.Forms.VisualStyles.PushButtonState.Normal;
			// Hot or pressed is chosen from the cursor position at paint time, which is why mouse
			// move, leave and up all invalidate.
			if(rect.Contains(PointToClient(Cursor.Position)))
			{
				if(_pushed)
					state = System.Windows.Forms.VisualStyles.PushButtonState.Pressed;
				else
					state = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
			}
			ButtonRenderer.DrawButton(g, rect, text, Font, false, state);
		}

		private void DrawBorder(Graphics g, Rectangle rect)
		{
			// Text box region
			if(TextBoxRenderer.IsSupported && DrawAsTextBox)
			{
				var state = System.Windows.Forms.VisualStyles.TextBoxState.Normal;
				if(Focused)
					state = System.Windows.Forms.VisualStyles.TextBoxState.Selected;
				TextBoxRenderer.DrawTextBox(g, rect, state);
			}
			else
			{
				// Shrunk by one pixel because DrawRectangle covers width plus one and height plus
				// one; otherwise the right and bottom edges fall outside the client area.
				Rectangle lr = rect;
				lr.Width -= 1;
				lr.Height -= 1;

				if(Focused)
					using(Pen p = new Pen(SystemColors.Highlight))
						g.DrawRectangle(p, lr);
					else
						using(Pen p = new Pen(SystemColors.ControlDarkDark))
							g.DrawRectangle(p, lr);
			}
		}
		
		#endregion
		
		#region Overrided methods region

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Border and buttons are drawn in the background pass, so OnPaint only has to put the
			// text over them.
			base.OnPaintBackground(pevent);

			// Draw border
			DrawBorder(pevent.Graphics, ClientRectangle);

			if(_allowCreate)
				DrawButton(pevent.Graphics, GetButtonCreateRectangle(ClientRectangle), BUTTON_CAPTION_CREATE);
			if(_allowSelect)
				DrawButton(pevent.Graphics, GetButtonSelectRectangle(ClientRectangle), BUTTON_CAPTION_SELECT);
			if(_allowDismiss)
				DrawButton(pevent.Graphics, GetButtonDismissRectangle(ClientRectangle), BUTTON_CAPTION_DISMISS);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Draw text
			if(AllowContentCopy && Focused)
				TextRenderer.DrawText(e.Graphics, Text, GetTextBoxFont(), GetTextBoxRectangle(ClientRectangle), 
					SystemColors.HighlightText, SystemColors.Highlight,
					TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
			else
				TextRenderer.DrawText(e.Graphics, Text, GetTextBoxFont(), GetTextBoxRectangle(ClientRectangle), 
					ForeColor, BackColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			Height = FontHeight + 7;
		}
		
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Setting Height here raises another resize, but with the same value, so the height
			// stays fixed and the loop ends.
			Height = FontHeight + 7;
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Focus is taken on any click so the hot keys and the focused border work.
			if(!Focused)
				Focus();
			
			// Only the left button can fire button events; other buttons just repaint.
			if(e.Button != MouseButtons.Left)
			{
				Invalidate();
				return;
			}

			if(GetButtonsRectangle(ClientRectangle).Contains(e.Location))
			{
				_pushed = true;
				
				// Button events fire on mouse down, not on mouse up.
				if(GetButtonCreateRectangle(ClientRectangle).Contains(e.Location))
					RaiseCreateButtonClick();
				else if(GetButtonSelectRectangle(ClientRectangle).Contains(e.Location))
					RaiseSelectButtonClick();
				else if(GetButtonDismissRectangle(ClientRectangle).Contains(e.Location))
					RaiseDismissButtonClick();
			}

			Invalidate();
		}
		
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_pushed = false;
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Repainting while the cursor is over the strip keeps the hot highlight following it.
			if(GetButtonsRectangle(ClientRectangle).Contains(PointToClient(Cursor.Position)))
				Invalidate();
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			// A left double-click in the text area acts as the select button when select is
			// allowed.
			if(AllowSelect && e.Button == MouseButtons.Left)
				if(GetTextBoxRectangle(ClientRectangle).Contains(e.Location))
					RaiseSelectButtonClick();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Invalidate();
		}
		
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Return means select, Insert means create and Back means dismiss. A handled key
			// returns before base.OnKeyDown, so the KeyDown event is not raised for it.
			if(EnableHotKeys)
			{
				if(e.KeyCode == Keys.Return && AllowSelect)
				{
					RaiseSelectButtonClick();
					return;
				}
				
				if(e.KeyCode == Keys.Insert && AllowCreate)
				{
					RaiseCreateButtonClick();
					return;
				}
				
				if(e.KeyCode == Keys.Back && AllowDismiss)
				{
					RaiseDismissButtonClick();
					return;
				}
			}
			
			if(AllowContentCopy && e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
			{
				// Clipboard.SetText rejects null or empty text, so an empty field leaves the
				// clipboard unchanged, yet Ctrl+C is still consumed.
				if(!string.IsNullOrEmpty(Text))
					Clipboard.SetText(Text);
				return;
			}

			base.OnKeyDown(e);
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			Invalidate();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Invalidate();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		#endregion

		#region Constructor region

		public TextBoxAction()
		{
			Height = FontHeight + 7;

			// Selectable lets the control take focus, ResizeRedraw repaints everything on resize
			// because the buttons move, and double buffering avoids flicker from the frequent
			// Invalidate calls.
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.StandardClick, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			DoubleBuffered = true;

			_selectedFont = new Font(Font, FontStyle.Bold);
		}

		#endregion

		public bool AllowCreate
		{
			get {	return _allowCreate;	}
			set
			{
				// Each Allow setter repaints because layout and hit testing depend on the flags.
				_allowCreate = value;
				Invalidate();
			}
		}
		
		public bool AllowSelect
		{
			get {	return _allowSelect;	}
			set
			{
				_allowSelect = value;
				Invalidate();
			}
		}
		
		public bool AllowDismiss
		{
			get {	return _allowDismiss;	}
			set
			{
				_allowDismiss = value;
				Invalidate();
			}
		}

		public bool AllowContentCopy { get; set; }
		public bool EnableHotKeys { get; set; }
		public bool DrawAsTextBox {get;set;}
		
		public event EventHandler ButtonSelectClick;
		public event EventHandler ButtonCreateClick;
		public event EventHandler ButtonDismissClick;
		
		protected void RaiseCreateButtonClick()
		{
			// With no subscribers, raising an event does nothing.
			if(ButtonCreateClick != null)
				ButtonCreateClick(this, new EventArgs());
		}
		
		protected void RaiseSelectButtonClick()
		{
			if(ButtonSelectClick != null)
				ButtonSelectClick(this, new EventArgs());
		}

		protected void RaiseDismissButtonClick()
		{
			if(ButtonDismissClick != null)
				ButtonDismissClick(this, new EventArgs());
		}
		
	}
}

/*
 * Puts a BitButtonLenta inside the scroll container as its hosted control, so the base class's
 * arrows and timer scrolling move a strip of buttons. The lenta follows the container's
 * orientation through the OnOrientationChanged event. Buttons added here also get a tooltip.
 * StepPreviouse, StepNext and InsureButtonVisible move the lenta by setting its Left or Top inside
 * hostPanel, and the base class watches those moves to update the arrows. Highlighting is clamped
 * to existing buttons and scrolls the chosen one into view first.
 */
using System;
using System.Windows.Forms;

namespace LanbeVex
{
	public class BitButtonScrollButtonsContainer : BitButtonScrollContainer
	{
		public BitButtonScrollButtonsContainer()
		{
            // The base constructor has already built hostPanel and the arrows. This call creates
            // the components container, so it must run before components.Add.
            InitializeComponent();
            _lenta = new BitButtonLenta();
			// Assigning HostedControl subscribes to the lenta's LocationChanged, so every later
			// move of the lenta refreshes the arrows.
			this.HostedControl=_lenta;
			_lenta.Orientation=this.Orientation;
			
			this.OnOrientationChanged+=new EventHandler(BitButtonScrollButtonsContainer_OnOrientationChanged);
			_toolTip=new ToolTip();
			components.Add(_toolTip);

			// In horizontal layout buttons are 150 wide; in vertical layout they are 30 high. Each
			// setter lays the lenta out again.
			_lenta.ButtonsWidht=150;
			_lenta.ButtonsHeight=30;
			StepWidth=30;
		}

		private void BitButtonScrollButtonsContainer_OnOrientationChanged(object sender, EventArgs e)
		{
			_lenta.Orientation=Orientation;
			_lenta.Reset();
		}

        private ToolTip _toolTip=null;
		private BitButtonLenta _lenta=null;

		public void AddButton(BitButton button)
		{
			_lenta.Add(button);
			// Falls back to the caption when the description is null or empty.
			if (button.Description==null || button.Description=="")
			{
				_toolTip.SetToolTip(button,button.Caption);
			}
			else
			{
				_toolTip.SetToolTip(button,button.Description);
			}
		}

		public void Reset()
		{
			_lenta.Reset();
		}

		public int GetMaxHeight()
		{
			// Sum of the lenta's height, both arrow buttons' heights and 4 pixels.
			return _lenta.Height+Button1.Height+Button2.Height+4;
		}

		public void StepPreviouse()
		{
			if (Orientation==Orientation.Horizontal)
			{
				// When the lenta fits in the panel there is nothing to scroll, so it is pinned to
				// the start.
				if (_lenta.Width<=hostPanel.Width)
				{
					_lenta.Left=0;
					return;
				}
				if (_lenta.Left>=0)
				{
					_lenta.Left=0;
					return;
				}
				// Moves toward the start by StepWidth without passing 0; with StepWidth 30, Left
				// -45 becomes -15, then 0.
				_lenta.Left=Math.Min(0,_lenta.Left+StepWidth);
			}
			else
			{
				if (Orientation==Orientation.Vertical)
				{
					if (_lenta.Height<=hostPanel.Height)
					{
						_lenta.Top=0;
						return;
					}
					if (_lenta.Top>=0)
					{
						_lenta.Top=0;
						return;
					}
					_lenta.Top=Math.Min(0,_lenta.Top+StepWidth);
				}
			}
		}
		public void StepNext()
		{
			if (Orientation==Orientation.Horizontal)
			{
				if (_lenta.Width<=hostPanel.Width)
				{
					_lenta.Left=0;
					return;
				}
				// If a full step would pull the lenta's end inside the panel, its right edge is
				// aligned with the panel's instead. For example, panel 300 and lenta 500 at Left
				// -180 give Right 320 < 330, so Left becomes -200.
				if (_lenta.Right<hostPanel.Width+StepWidth)
				{
					_lenta.Left=hostPanel.Width-_lenta.Width;
					return;
				}
				_lenta.Left-=StepWidth;
			}
			else
			{
				if (Orientation==Orientation.Vertical)
				{
					if (_lenta.Height<=hostPanel.Height)
					{
						_lenta.Top=0;
						return;
					}
					if (_lenta.Bottom<hostPanel.Height+StepWidth)
					{
						_lenta.Top=hostPanel.Height-_lenta.Height;
						return;
					}
					_lenta.Top-=StepWidth;
				}
			}
		}
		/// <summary>
		/// Null is ignored. At most one adjustment is applied per call, and a 2-pixel gap is kept
		/// between the button and the panel edge.
		/// </summary>
		public void InsureButtonVisible(BitButton button)
		{
			if (button==null)return;
			if (Orientation==System.Windows.Forms.Orientation.Horizontal)
			{
				int left=2;
				// Worked case: with lenta.Left at -100, a button at Left 200 gives -198 < -100.
				// The lenta moves to Left -198, and the button starts 2 pixels inside the panel.
				if ((button.Left-left)*(-1)<_lenta.Left)
				{
					_lenta.Left=(button.Left-left)*(-1);
					return;
				}
				else
				{
					if ((button.Right+left)>(HostSize.Width-_lenta.Left))
					{
						_lenta.Left=(HostSize.Width-button.Right-left);
						return;
					}
				}
			}
			else
			{
				if (Orientation==System.Windows.Forms.Orientation.Vertical)
				{
					int top=2;
					// -_lenta.Top is the lenta coordinate at the panel's top edge. A button
					// starting above it is brought 2 pixels below that edge; with Top -100 and a
					// button at Top 50, Top becomes -48.
					if (button.Top-top<(_lenta.Top*(-1)))
					{
						_lenta.Top=(button.Top-top)*(-1);
						return;
					}
					else 
					{
						// HostSize.Height - _lenta.Top is the lenta coordinate at the panel's
						// bottom edge. A button ending past it is scrolled up until its bottom
						// sits 2 pixels above that edge.
						if (button.Bottom+top>(HostSize.Height-_lenta.Top))
						{
							_lenta.Top=HostSize.Height-button.Bottom-top;
							return;
						}
					}
				}
			}
		}
		public void InsureButtonVisible(int index)
		{
			// The lenta's indexer throws for an index outside its children.
			InsureButtonVisible(_lenta[index]);
		}
		#region Color Set
		protected override void setColorSet(GradientColorSet value)
		{
			// The base updates the arrow buttons and back colour; the lenta then passes the set on
			// to every button.
			base.setColorSet (value);
			_lenta.ColorSet=value;
		}
		#endregion

		#region Hightlited Stuffs
		public int GetHighLightedIndex()
		{
			return _lenta.GetHighLightedIndex();
		}
		public void SetHighLightedIndex(int value)
		{
			// With no buttons, nothing is highlighted or scrolled. Otherwise the value is clamped
			// into range: with five buttons, -3 becomes 0 and 9 becomes 4.
			if (_lenta.Controls.Count==0)return;
			if (value<0)
			{
				InsureButtonVisible(0);
				_lenta.SetHighLightedIndex(0);
			}
			else
			{
				if (value>_lenta.Controls.Count-1)
				{
					InsureButtonVisible(_lenta.Controls.Count-1);
					_lenta.SetHighLightedIndex(_lenta.Controls.Count-1);
				}
				else
				{
					InsureButtonVisible(value);
					_lenta.SetHighLightedIndex(value);
				}
			}
		}

		public BitButton GetHighLightedButton()
		{
			int index=GetHighLightedIndex();
			// GetHighLightedIndex returns -1 when nothing is highlighted, which gives null here.
			if (index>-1 && index<_lenta.Controls.Count)
			{
				return _lenta[index];
			}
			return null;
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Disposing components also disposes the tooltip added in the constructor.
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}

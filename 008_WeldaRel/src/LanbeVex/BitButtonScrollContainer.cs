/*
 * Hosts one control inside hostPanel between two arrow buttons and scrolls it by changing its Left
 * or Top. An arrow shows a direction only while the hosted control extends past the panel on that
 * side, recomputed on resize, on invalidation and on each move of the hosted control. Pressing an
 * arrow starts timer1, whose ticks move the control by growing amounts toward a stop position.
 * That stop keeps advancing by StepWidth while the mouse stays down. Orientation places the arrows
 * left and right or top and bottom, and follows the Dock setting.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace LanbeVex
{
	public class BitButtonScrollContainer : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The hosted control is hostPanel.Controls[0]. setHostedControl clears the panel before
		/// adding, so the panel holds at most one control.
		/// </summary>
		protected System.Windows.Forms.Panel hostPanel;
		/// <summary>
		/// Starts as Horizontal, the enum's zero value, which matches the left and right docking
		/// set in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.Orientation _orientation;
		private GradientColorSet _colorSet;
		
		public BitButtonScrollContainer()
		{
			InitializeComponent();
		}
		
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated (e);
			// Arrow directions are recomputed before the arrows repaint.
			invalidateScrollButtons();
			bitButtonArrow1.Invalidate();
			bitButtonArrow2.Invalidate();
		}

		#region Color set
		protected virtual void setColorSet(GradientColorSet value)
		{
			_colorSet=value;
			bitButtonArrow1.ColorSet=_colorSet;
			bitButtonArrow2.ColorSet=_colorSet;
			// Without a set, the arrows fall back to system colours and BackColor is left as it
			// was.
			if (_colorSet==null)
			{
				bitButtonArrow1.ColorInner=System.Drawing.SystemColors.Control;
				bitButtonArrow2.ColorInner=System.Drawing.SystemColors.Control;
				bitButtonArrow1.ColorOuter=System.Drawing.SystemColors.ControlLight;
				bitButtonArrow2.ColorOuter=System.Drawing.SystemColors.ControlLightLight;
			}
			else
			{
				bitButtonArrow1.ColorInner=_colorSet.FormColor;
				bitButtonArrow2.ColorInner=_colorSet.FormColor;
				bitButtonArrow1.ColorOuter=_colorSet.FormTopBackColor;
				bitButtonArrow2.ColorOuter=_colorSet.FormTopBackColor;
				this.BackColor=_colorSet.FormTopBackColor;
			}
		}
		#endregion

		private void setOrientation(System.Windows.Forms.Orientation value)
		{
			// Returning early on an unchanged value means OnOrientationChanged is raised only on a
			// real change; setting Horizontal on a new instance does nothing.
			if (_orientation==value)return;
			_orientation=value;
			if (_orientation==System.Windows.Forms.Orientation.Horizontal)
			{
				bitButtonArrow1.Dock=DockStyle.Left;
				bitButtonArrow2.Dock=DockStyle.Right;
				// Arrow thickness is taken from ButtonsWidth only here. Setting ButtonsWidth alone
				// changes the glyph size but not the arrow buttons' width or height.
				bitButtonArrow1.Width=ButtonsWidth;
				bitButtonArrow2.Width=ButtonsWidth;
			}
			else
			{
				bitButtonArrow1.Dock=DockStyle.Top;
				bitButtonArrow2.Dock=DockStyle.Bottom;
				bitButtonArrow1.Height=ButtonsWidth;
				bitButtonArrow2.Height=ButtonsWidth;
			}
			// The hosted control is refitted before subscribers lay it out again.
			resetHostedControl();
			if (OnOrientationChanged!=null)
				OnOrientationChanged(this,new EventArgs());
		}	
				
		private void setHostedControl(Control c)
		{
			if (hostPanel.Controls.Count>0)
			{
				hostPanel.Controls.Clear();
			}
			if (c==null)
			{
				bitButtonArrow1.Orientation=BitButtonArrowOrientation.none;
				bitButtonArrow2.Orientation=BitButtonArrowOrientation.none;
				return;
			}
			hostPanel.Controls.Add(c);
			// Any move of the hosted control, whether by the timer or from outside, refreshes the
			// arrows.
			c.LocationChanged+=new EventHandler(c_LocationChanged);
			resetHostedControl();
		}
		
		private void setButtonsWidth(int value)
		{
			_buttonsWidth=value;
			// The width is at least 20, and the glyph is 4 pixels smaller with a cap of 26. So 25
			// gives 21, 40 gives 26, and 10 becomes 20 with 16.
			if (_buttonsWidth<20)_buttonsWidth=20;
			int arrowHeight=_buttonsWidth-4;
			if (arrowHeight>26)arrowHeight=26;
			bitButtonArrow1.ArrowSize=arrowHeight;
			bitButtonArrow2.ArrowSize=arrowHeight;
		}		

		private void invalidateScrollButtons()
		{
			Control c=HostedControl;
			if (c==null)return;
			if (Orientation==System.Windows.Forms.Orientation.Horizontal)
			{
				// The first arrow points back only when content is scrolled past the start. The
				// second points forward only when content runs past the panel's far edge.
				if (c.Left<0)
					bitButtonArrow1.Orientation=BitButtonArrowOrientation.left;
				else
					bitButtonArrow1.Orientation=BitButtonArrowOrientation.none;

				if (c.Right>hostPanel.Width)
					bitButtonArrow2.Orientation=BitButtonArrowOrientation.right;
				else
					bitButtonArrow2.Orientation=BitButtonArrowOrientation.none;

			}
			else
			{
				if (c.Top<0)
					bitButtonArrow1.Orientation=BitButtonArrowOrientation.top;
				else
					bitButtonArrow1.Orientation=BitButtonArrowOrientation.none;

				// BitButtonArrowOrientation.button is the downward direction value.
				if (c.Bottom>hostPanel.Height)
					bitButtonArrow2.Orientation=BitButtonArrowOrientation.button;
				else
					bitButtonArrow2.Orientation=BitButtonArrowOrientation.none;
			}
		}

		private void c_LocationChanged(object sender, EventArgs e)
		{
			invalidateScrollButtons();
		}
		
		private Control getHostedControl()
		{
			if (hostPanel.Controls.Count==0)return null;
			return hostPanel.Controls[0];
		}
		
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (HostedControl!=null)
			{
				// Stretches the hosted control across the axis that does not scroll, using this
				// control's height or width less the panel margins.
				if (Orientation==System.Windows.Forms.Orientation.Horizontal)
				{
					HostedControl.Top=hostPanel.Margin.Top;
					HostedControl.Height=this.Height-hostPanel.Margin.Vertical;
				}
				else
				{
					HostedControl.Left=hostPanel.Margin.Left;
					HostedControl.Width = this.Width - hostPanel.Margin.Horizontal;
				}
			}
			invalidateScrollButtons();
			bitButtonArrow1.Invalidate();
			bitButtonArrow2.Invalidate();
		}
		
		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged (e);
			// Fill and None keep the current orientation.
			if ((this.Dock==System.Windows.Forms.DockStyle.Bottom)||(this.Dock==System.Windows.Forms.DockStyle.Top))
				Orientation=System.Windows.Forms.Orientation.Horizontal;
			else
			{
				if ((this.Dock==System.Windows.Forms.DockStyle.Left)||(this.Dock==System.Windows.Forms.DockStyle.Right))
					Orientation=System.Windows.Forms.Orientation.Vertical;
			}
		}
		
		private void resetHostedControl()
		{
			if (hostPanel.Controls.Count==0)return;
			Control c=hostPanel.Controls[0];
			if (Orientation==System.Windows.Forms.Orientation.Horizontal)
			{
				c.Top=hostPanel.Margin.Top;
				c.Height=hostPanel.Height-hostPanel.Margin.Vertical;
				// The first arrow is set to none here whatever the hosted control's position. The
				// second shows only when the control is larger than the panel less its margins.
				bitButtonArrow1.Orientation=BitButtonArrowOrientation.none;
				if (c.Width>(hostPanel.Width-hostPanel.Margin.Horizontal))
					bitButtonArrow2.Orientation=BitButtonArrowOrientation.right;
				else
					bitButtonArrow2.Orientation=BitButtonArrowOrientation.none;
			}
			else
			{
				c.Left=hostPanel.Margin.Left;
				c.Width=hostPanel.Width-hostPanel.Margin.Horizontal;
				bitButtonArrow1.Orientation=BitButtonArrowOrientation.none;
				if (c.Height>(hostPanel.Height-hostPanel.Margin.Vertical))
					bitButtonArrow2.Orientation=BitButtonArrowOrientation.button;
				else
					bitButtonArrow2.Orientation=BitButtonArrowOrientation.none;
			}
		}

        #region Scrolling 
        protected event EventHandler OnOrientationChanged;

        private int _stepWidth=25;
        private int _buttonsWidth=20;

        /// <summary>
        /// Pixels moved on the current tick. It grows by one per tick, so after n ticks the control
        /// has moved n(n+1)/2 pixels and scrolling speeds up.
        /// </summary>
        private int _increament=0;
        /// <summary>
        /// Target Left or Top coordinate for the current step.
        /// </summary>
        private int _stopPosition=0;
        /// <summary>
        /// Cleared by MouseUp on either arrow; the tick then snaps to the current stop position
        /// instead of extending it.
        /// </summary>
        private bool _mouseIsDown=false;
        /// <summary>
        /// Direction the content moves, which is the opposite of the pressed arrow's direction.
        /// </summary>
        private BitButtonArrowOrientation _currentMove=BitButtonArrowOrientation.none;        

        #endregion
        #region public properties

        public Orientation Orientation
		{
			get{return _orientation;}
			set{setOrientation(value);}
		}
		public Control HostedControl
		{
			get{return getHostedControl();}
			set{setHostedControl(value);}
		}
		public GradientColorSet ColorSet
		{
			get{return _colorSet;}
			set{setColorSet(value);}
		}
		public int StepWidth
		{
			get{return _stepWidth;}
			set{_stepWidth=value;}
		}
		public int ButtonsWidth
		{
			get{return _buttonsWidth;}
			set{setButtonsWidth(value);}
		}
		public BitButtonArrow Button1
		{
			get{return bitButtonArrow1;}
		}
		public BitButtonArrow Button2
		{
			get{return bitButtonArrow2;}
		}
		#endregion
		/// <summary>
		/// _currentMove is the direction the content moves. While the mouse is held, each stop
		/// position reached is pushed one step further, so scrolling continues until an end. Once
		/// the mouse is released, the control snaps to the current stop, moving right or down no
		/// further than the panel margin.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			Control target=HostedControl;
			if (target==null)return;
			_increament++;
			if (_currentMove==BitButtonArrowOrientation.left)
			{
				// Worked case with StepWidth 25 from Left 0: the stop is -25, and ticks reach -1,
				// -3, -6, -10, -15, -21, -28. At -28 a released mouse snaps the control to -25,
				// while a held one moves the stop to -50.
				target.Left-=_increament;
				if (target.Left<=_stopPosition)
				{
					if (_mouseIsDown==false)
					{
						target.Left=_stopPosition;
						stopScrolling();
						return;
					}
					else
					{
						// Scrolling stops once the content's right edge is inside the panel.
						if ((target.Right<=hostPanel.Width))
						{
							stopScrolling();
							return;
						}
						else
						{
							_stopPosition-=_stepWidth;
						}
					}
				}
			}
			else if (_currentMove==BitButtonArrowOrientation.right)
			{
				target.Left+=_increament;
				if (target.Left>=_stopPosition)
				{
					if (_mouseIsDown==false)
					{
						// The control is never left to the right of the panel's left margin.
						target.Left=Math.Min(_stopPosition,hostPanel.Margin.Left);
						stopScrolling();
						return;
					}
					else
					{
						// Content moved beyond the margin is pulled back to it, and scrolling
						// ends.
						if (target.Left>hostPanel.Margin.Left)
						{
							target.Left=hostPanel.Margin.Left;
							stopScrolling();
							return;
						}
						else
						{
							_stopPosition+=_stepWidth;
						}
					}
				}
			}
			else if (_currentMove==BitButtonArrowOrientation.top)
			{
				target.Top-=_increament;
				if (target.Top<=_stopPosition)
				{
					if (_mouseIsDown==false)
					{
						target.Top=_stopPosition;
						stopScrolling();
						return;
					}
					else
					{
						// Scrolling stops once the content's bottom edge is inside the panel.
						if ((target.Bottom<=hostPanel.Height))
						{
							stopScrolling();
							return;
						}
						else
						{
							_stopPosition-=_stepWidth;
						}
					}
				}
			}
			else if (_currentMove==BitButtonArrowOrientation.button)
			{
				target.Top+=_increament;
				if (target.Top>=_stopPosition)
				{
					if (_mouseIsDown==false)
					{
						target.Top=Math.Min(_stopPosition,hostPanel.Margin.Top);
						stopScrolling();
						return;
					}
					else
					{
						if (target.Top>hostPanel.Margin.Top)
						{
							target.Top=hostPanel.Margin.Top;
							stopScrolling();
							return;
						}
						else
						{
							_stopPosition+=_stepWidth;
						}
					}
				}
			}
		}
		
		private void stopScrolling()
		{
			// Resets all scroll state so the next press starts from an increment of 0.
			_increament=0;
			_stopPosition=0;
			_currentMove=BitButtonArrowOrientation.none;
			_mouseIsDown=false;
			timer1.Stop();
		}

		/// <summary>
		/// Size of the visible viewport that subclasses measure scrolling against.
		/// </summary>
		internal System.Drawing.Size HostSize 
		{
			get
			{
				return hostPanel.Size;
			}
		}
		private void bitButtonArrow1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// An arrow showing no direction ignores presses.
			if (bitButtonArrow1.Orientation==BitButtonArrowOrientation.none)return;
			if (bitButtonArrow1.Orientation==BitButtonArrowOrientation.top)
			{
				// The first arrow points up or left; pressing it moves the content the other way,
				// down or right, one StepWidth stop at a time.
				_currentMove=BitButtonArrowOrientation.button;
				_stopPosition=HostedControl.Top+this.StepWidth;
				_mouseIsDown=true;
				timer1.Start();
			}
			else if (bitButtonArrow1.Orientation==BitButtonArrowOrientation.left)
			{
				_currentMove=BitButtonArrowOrientation.right;
				_stopPosition=HostedControl.Left+this.StepWidth;
				_mouseIsDown=true;
				timer1.Start();
			}
		}

		private void bitButtonArrow2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bitButtonArrow2.Orientation==BitButtonArrowOrientation.none)return;
			if (bitButtonArrow2.Orientation==BitButtonArrowOrientation.button)
			{
				_currentMove=BitButtonArrowOrientation.top;
				_stopPosition=HostedControl.Top-this.StepWidth;
				_mouseIsDown=true;
				timer1.Start();
			}
			else if (bitButtonArrow2.Orientation==BitButtonArrowOrientation.right)
			{
				_currentMove=BitButtonArrowOrientation.left;
				_stopPosition=HostedControl.Left-this.StepWidth;
				_mouseIsDown=true;
				timer1.Start();
			}
		}

		private void bitButtonArrow2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only clears the flag; the timer keeps running until the current stop position is
			// reached.
			_mouseIsDown=false;
		}

		private void bitButtonArrow1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_mouseIsDown=false;
		}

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
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// bitButtonArrow1 sits on the start side (left or top) and bitButtonArrow2 on the end
        /// side.
        /// </summary>
        private LanbeVex.BitButtonArrow bitButtonArrow1;
        private LanbeVex.BitButtonArrow bitButtonArrow2;
        /// <summary>
        /// Drives the scroll animation; it is started by an arrow's MouseDown and stopped only in
        /// stopScrolling.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// In docking, controls added later claim their edges first, so the arrows take the edges
        /// and hostPanel fills the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.hostPanel = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.bitButtonArrow2 = new LanbeVex.BitButtonArrow();
            this.bitButtonArrow1 = new LanbeVex.BitButtonArrow();
            this.SuspendLayout();
            // 
            // hostPanel
            // 
            this.hostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hostPanel.Location = new System.Drawing.Point(22, 0);
            this.hostPanel.Name = "hostPanel";
            this.hostPanel.Size = new System.Drawing.Size(579, 216);
            this.hostPanel.TabIndex = 2;
            // 
            // timer1
            // 
            this.timer1.Interval = 1;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // bitButtonArrow2
            // 
            this.bitButtonArrow2.ArrowSize = 16;
            this.bitButtonArrow2.ColorInner = System.Drawing.SystemColors.ControlDark;
            this.bitButtonArrow2.ColorOuter = System.Drawing.SystemColors.ControlLight;
            this.bitButtonArrow2.ColorSet = null;
            this.bitButtonArrow2.Dock = System.Windows.Forms.DockStyle.Right;
            this.bitButtonArrow2.Location = new System.Drawing.Point(601, 0);
            this.bitButtonArrow2.Name = "bitButtonArrow2";
            this.bitButtonArrow2.Orientation = LanbeVex.BitButtonArrowOrientation.none;
            this.bitButtonArrow2.PaintSolid = false;
            this.bitButtonArrow2.Selected = false;
            this.bitButtonArrow2.Size = new System.Drawing.Size(25, 216);
            this.bitButtonArrow2.TabIndex = 1;
            this.bitButtonArrow2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bitButtonArrow2_MouseDown);
            this.bitButtonArrow2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bitButtonArrow2_MouseUp);
            // 
            // bitButtonArrow1
            // 
            this.bitButtonArrow1.ArrowSize = 16;
            this.bitButtonArrow1.ColorInner = System.Drawing.SystemColors.ControlDark;
            this.bitButtonArrow1.ColorOuter = System.Drawing.SystemColors.ControlLight;
            this.bitButtonArrow1.ColorSet = null;
            this.bitButtonArrow1.Dock = System.Windows.Forms.DockStyle.Left;
            this.bitButtonArrow1.Location = new System.Drawing.Point(0, 0);
            this.bitButtonArrow1.Name = "bitButtonArrow1";
            this.bitButtonArrow1.Orientation = LanbeVex.BitButtonArrowOrientation.none;
            this.bitButtonArrow1.PaintSolid = false;
            this.bitButtonArrow1.Selected = false;
            this.bitButtonArrow1.Size = new System.Drawing.Size(22, 216);
            this.bitButtonArrow1.TabIndex = 0;
            this.bitButtonArrow1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bitButtonArrow1_MouseDown);
            this.bitButtonArrow1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bitButtonArrow1_MouseUp);
            // 
            // BitButtonScrollContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hostPanel);
            this.Controls.Add(this.bitButtonArrow2);
            this.Controls.Add(this.bitButtonArrow1);
            this.Name = "BitButtonScrollContainer";
            this.Size = new System.Drawing.Size(626, 216);
            this.ResumeLayout(false);

		}
        #endregion
    }
}

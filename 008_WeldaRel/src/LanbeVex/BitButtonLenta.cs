/*
 * Lays out BitButton children in a single row or column and keeps its own size fitted to them.
 * Every layout change (resize, orientation, button size, add or remove) goes through Reset, which
 * places each child in collection order and then sets this control's height or width to the total.
 * Clicks on added buttons mark one selected button when ShowSelected is on. A separate highlighted
 * index can be read or set by position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
	public class BitButtonLenta : System.Windows.Forms.UserControl
	{
        #region Constructor and Destructor
        public BitButtonLenta()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion

        #region Component Designer generated code
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        #region Color set
        /// <summary>
        /// Buttons added later without their own color set inherit this one in Add.
        /// </summary>
        GradientColorSet _colorSet = null;
        private void setColorSet(GradientColorSet value)
        {
            _colorSet=value;
            // Casts each child to BitButton, so every child must be one. Unlike Add, this
            // overwrites any set a button already had.
            for (int i=0;i<Controls.Count;i++)
            {
                ((BitButton)Controls[i]).ColorSet=_colorSet;
            }
        }
        private void _colorSet_SchemaChanged(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Gap in pixels around and between buttons.
        /// </summary>
        internal const int MARGIN=2;
        /// <summary>
        /// HEIGHT is the button height in vertical layout and WIDTH the button width in horizontal
        /// layout; the other dimension follows this control's size.
        /// </summary>
        private int HEIGHT=50;
        private int WIDTH=150;

        protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Reset also changes this control's own size, which raises another resize. That second
			// pass computes the same total, so the loop settles.
			Reset();
		}

		System.Windows.Forms.Orientation _orient=System.Windows.Forms.Orientation.Vertical;
		
		#region public properties
		public GradientColorSet ColorSet
		{
			get{return _colorSet;}
			set{setColorSet(value);}
		}
		public System.Windows.Forms.Orientation Orientation
		{
			get{return _orient;}
			set{_orient=value;Reset();}
		}
		bool _showSelected=false;
		public bool ShowSelected
		{
			get{return _showSelected;}
			set{_showSelected=value;}
		}
		#endregion

		#region Reset
		/// <summary>
		/// Stacks children top to bottom with a MARGIN gap, each stretched to this control's width.
		/// For example, three buttons at HEIGHT 30 get tops 2, 34 and 66, and the control's height
		/// becomes 98.
		/// </summary>
		private void resetControlsVer()
		{
			int TOP=MARGIN;
			for (int i=0;i<Controls.Count;i++)
			{
				Controls[i].Top=TOP;
				Controls[i].Left=MARGIN;
				Controls[i].Width=Width-MARGIN*2;
				Controls[i].Height=HEIGHT;
				TOP=Controls[i].Bottom+MARGIN;
			}
			Height=TOP;
		}
		/// <summary>
		/// Places children left to right at WIDTH each, stretched to this control's height. For
		/// example, two buttons at WIDTH 150 get lefts 2 and 154, and the width becomes 306.
		/// </summary>
		private void resetControlsHor()
		{
			int LEFT=MARGIN;
			for (int i=0;i<Controls.Count;i++)
			{
				Controls[i].Top=MARGIN;
				Controls[i].Left=LEFT;
				Controls[i].Width=WIDTH;
				Controls[i].Height=Height-MARGIN*2;
				LEFT=Controls[i].Right+MARGIN;
			}
			Width=LEFT;
		}
		public void Reset()
		{
			// Any value other than Vertical uses the horizontal layout.
			if (_orient==Orientation.Vertical)
			{resetControlsVer();return;}
			resetControlsHor();
		}
		#endregion

		public int ButtonsWidht
		{
			get{return WIDTH;}
			set
			{
				WIDTH=value;
				Reset();
			}
		}
		public int ButtonsHeight
		{
			get{return HEIGHT;}
			set
			{
				HEIGHT=value;
				Reset();
			}
		}

		BitButton _selectedButton=null;

		#region ControlsCollection stuff
		/// <summary>
		/// A button that already has a color set keeps it. The strip is laid out again before the
		/// click handler is attached.
		/// </summary>
		public void Add(BitButton btn)
		{
			if (btn.ColorSet==null)
			{
				btn.ColorSet=ColorSet;
			}
			Controls.Add(btn);
			Reset();
			btn.Click+=new EventHandler(btn_Click);
		}
		
		public BitButton SelectedButton
		{
			get{return _selectedButton;}
		}
		private void btn_Click(object sender, EventArgs e)
		{
			// With ShowSelected off, clicks leave SelectedButton and each button's Selected flag
			// unchanged.
			if (!ShowSelected)return;
			_selectedButton=(BitButton)sender;
			for (int i=0;i<Controls.Count;i++)
			{
				BitButton btn=Controls[i] as BitButton;
				if (btn==_selectedButton)
				{
					btn.Selected=true;
				}
				else
				{
					btn.Selected=false;
				}
			}
		}

        public void Remove(Control c)
		{
			// Reset runs even when c was not a child.
			if (Controls.Contains(c)) 
			{
				Controls.Remove(c);
			}
			Reset();
		}

        public void Delete(Control c)
		{
			Remove(c);
			// Disposes c even when it was not a child of this control.
			c.Dispose();
		}

        public void Clear()
		{
			// Walks backwards because each Delete removes the child at i and shifts later ones
			// down; a forward loop would skip every other child.
			for (int i=Controls.Count-1;i>=0;i--)
			{
				Delete(Controls[i]);
			}
		}
		#endregion

		#region Highlited stuff
		/// <summary>
		/// Returns the position of the first highlighted child, or -1 when none is highlighted or
		/// there are no children.
		/// </summary>
		public int GetHighLightedIndex()
		{
			for (int i=0;i<Controls.Count;i++)
			{
				BitButton btn=(BitButton)Controls[i];
				if (btn.HighLighted)return i;
			}
			return -1;
		}
		public void SetHighLightedIndex(int value)
		{
			for (int i=0;i<Controls.Count;i++)
			{
				BitButton btn=(BitButton)Controls[i];
				// Every highlight is cleared first, so an out-of-range value leaves no button
				// highlighted.
				btn.HighLighted=false;
			}
			if (value<0 || value>=Controls.Count)return;
			BitButton current=(BitButton)Controls[value];
			current.HighLighted=true;
		}

		public BitButton this[int index]
		{
			get
			{
				// An out-of-range index throws from the Controls collection.
				return (BitButton)Controls[index];
			}
		}
		#endregion
	}
}

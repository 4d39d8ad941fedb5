/*
 * Places a BitButtonLenta inside a user control with AutoScroll on, and forwards colour,
 * orientation, selection and button-size settings to it. When buttons change or the control
 * resizes, resetLayout fits the lenta's cross-axis size to this control. It keeps 20 pixels free
 * when the lenta overflows along its main axis. The lenta's own Reset decides its length along
 * that axis.
 */
#region Using

using System;
using System.Drawing;

using System.Windows.Forms;

#endregion

namespace LanbeVex
{
	public class BitButtonsContainer : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
        private BitButtonLenta bitButtonLenta1;

        public BitButtonsContainer()
		{
			InitializeComponent();
		}
		
		#region Color set
		private void setColorSet(GradientColorSet value)
		{
			bitButtonLenta1.ColorSet = value;
			if (value != null)
			{
				// A null set leaves the back colour unchanged.
				BackColor = value.UnselectedColorLight;
			}
		}
		
		private void value_SchemaChanged(object sender, EventArgs e)
		{
			BackColor=bitButtonLenta1.ColorSet.UnselectedColorLight;
		}

		#endregion


		#region public properties
		public GradientColorSet ColorSet
		{
			get{return bitButtonLenta1.ColorSet;}
			set
			{
				setColorSet(value);
			}
		}
		public System.Windows.Forms.Orientation Orientation
		{
			get{return bitButtonLenta1.Orientation;}
			set{bitButtonLenta1.Orientation=value;}
		}
		public bool ShowSelected
		{
			get{return bitButtonLenta1.ShowSelected;}
			set{bitButtonLenta1.ShowSelected=value;}
		}
		public BitButton SelectedButton
		{
			get{return bitButtonLenta1.SelectedButton;}
		}
		#endregion
		#region Reset

		private void resetLayout()
		{
			if (Orientation==System.Windows.Forms.Orientation.Horizontal)
			{
				// A lenta 500 wide in a 346-wide horizontal container gets a height of Height-20,
				// which leaves a strip for the horizontal scroll bar AutoScroll shows. A lenta
				// that fits takes the full height.
				if (bitButtonLenta1.Width>=Width)
				{
					// Changing the lenta's height makes it lay its buttons out again at the new
					// height.
					bitButtonLenta1.Height=Height-20;
				}
				else
				{
					bitButtonLenta1.Height=Height;
				}
			}
			else
			{
				if (bitButtonLenta1.Height>=Height)
				{
					bitButtonLenta1.Width=Width-20;
				}
				else
				{
					bitButtonLenta1.Width=Width;
				}
			}
		}

		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Moves the lenta back to the origin before refitting it.
			bitButtonLenta1.Left=0;
			bitButtonLenta1.Top=0;
			resetLayout();
		}


		public void AddButton(BitButton btn)
		{
			bitButtonLenta1.Add(btn);
			resetLayout();
		}
		public void DeleteButton(BitButton btn)
		{
			// Delete disposes the button as well as removing it.
			bitButtonLenta1.Delete(btn);
			resetLayout();
		}
		public void ClearButtons()
		{
			bitButtonLenta1.Clear();
			resetLayout();
		}
		public int ButtonsWidht
		{
			get
			{
				return bitButtonLenta1.ButtonsWidht;
			}
			set
			{
				bitButtonLenta1.ButtonsWidht=value;
			}
		}
		public int ButtonsHeight
		{
			get
			{
				return bitButtonLenta1.ButtonsHeight;
			}
			set
			{
				bitButtonLenta1.ButtonsHeight=value;
			}
		}

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.bitButtonLenta1 = new LanbeVex.BitButtonLenta();
            this.SuspendLayout();
            // 
            // bitButtonLenta1
            // 
            this.bitButtonLenta1.ButtonsHeight = 50;
            this.bitButtonLenta1.ButtonsWidht = 150;
            this.bitButtonLenta1.ColorSet = null;
            this.bitButtonLenta1.Location = new System.Drawing.Point(3, 3);
            this.bitButtonLenta1.Name = "bitButtonLenta1";
            this.bitButtonLenta1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.bitButtonLenta1.ShowSelected = false;
            this.bitButtonLenta1.Size = new System.Drawing.Size(23, 20);
            this.bitButtonLenta1.TabIndex = 0;
            // 
            // BitButtonsContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.bitButtonLenta1);
            this.Name = "BitButtonsContainer";
            this.Size = new System.Drawing.Size(346, 307);
            this.ResumeLayout(false);

		}
        #endregion
    }
}

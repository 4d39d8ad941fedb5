/*
 * Acts as a closeable tab header. It keeps a reference to the control the tab shows and paints
 * itself as a themed tab, a ColorSet tab or a plain button. Closing and selection are reported
 * through the IDMTab events. Close requests, whether from the embedded close button or from
 * TryToClose, go through one routine that lets OnWantToClose subscribers veto before OnClosed
 * fires. Selection changes recolour the close button to match the tab, then raise OnSelected or
 * OnUnselected, and linked forms are tracked until each one is disposed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;

namespace LanbeVex
{
    /// <summary>
    /// Summary description for BitButtonTab.
    /// </summary>
    [ToolboxItem(false)]
    public class BitButtonTab : BitButtonCloseable,IDMTab
    {
        private Control _hostedControl;
        /// <summary>
        /// A plain reference: setting it neither adds the control to a parent nor disposes the
        /// previous one.
        /// </summary>
        public System.Windows.Forms.Control HostedControl
        {
            get { return _hostedControl; }
            set
            {
                _hostedControl = value;
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BitButtonTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.Name = "BitButtonTab";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Detaches the hosted control from its parent and disposes it. The hosted control is
        /// expected to have a Parent at this point.
        /// </summary>
        private void clearHostedControls()
        {
            if (HostedControl != null)
            {
                HostedControl.Parent.Controls.Remove(HostedControl);
                HostedControl.Dispose();
            }
        }
        /// <summary>
        /// The args start with Result true, and every OnWantToClose subscriber sees the same
        /// object. OnClosed fires only if Result is still true after all of them run. With no
        /// OnWantToClose subscriber, OnClosed fires directly. Nothing here removes or disposes the
        /// tab itself.
        /// </summary>
        private void raiseCloseButtonClick()
        {
            if (OnWantToClose!=null)
            {
                DMBoolEventArgs arg = new DMBoolEventArgs();
                arg.Result = true;
                OnWantToClose(this, arg);
                if (arg.Result)
                {
                    if (OnClosed != null)
                    {
                        OnClosed(this, new EventArgs());
                    }
                }
            }
            else 
            {
                if (OnClosed != null)
                {
                    OnClosed(this, new EventArgs());
                }
            }
            return;

        }

        /// <summary>
        /// When true, the base button background is drawn instead of any tab look, whether or not
        /// ColorSet is set.
        /// </summary>
        public bool DrawAsButton { get; set; }
        protected override void OnPaintBackground(PaintEventArgs e) 
        {
            // With no ColorSet, a tab that is not drawn as a button uses the system TabRenderer
            // when it is supported and the base background otherwise.
            if (ColorSet == null)
            {
                if (DrawAsButton)
                {
                    base.OnPaintBackground(e);
                }
                else
                {
                    if (TabRenderer.IsSupported)
                    {
                        TabRenderer.DrawTabItem(e.Graphics, this.ClientRectangle, GetTabItemState());
                    }
                    else
                    {
                        base.OnPaintBackground(e);
                    }
                }
            }
            else
            {
                if (DrawAsButton)
                {
                    base.OnPaintBackground(e);
                }
                else
                {
                    // The rectangle is one pixel short of the size on each axis, for example
                    // 0,0,99,23 for a 100×24 tab. The selected, hover and press flags are passed
                    // through as they are.
                    ColorSet.PaintTab(e.Graphics, new Rectangle(0, 0, this.Width - 1, this.Height - 1), _selected, _hovered,_down,5);
                }
            }
        }

        private PushButtonState GetPushButtonState()
        {
            if (_selected) return PushButtonState.Pressed;
            if (_hovered) return PushButtonState.Hot;
            return PushButtonState.Normal;
        }

        /// <summary>
        /// Hover is checked before selection, so a selected tab under the mouse draws as Hot, not
        /// Selected.
        /// </summary>
        private TabItemState GetTabItemState()
        {
            if (_hovered) return TabItemState.Hot;
            if (_selected) return TabItemState.Selected;
            return TabItemState.Normal;
        }



        //when this object created the HostedControl not created
        //the new form POST to form construction is the FormHost and the FormHost call AddLinkedForm
       private List<Form> _linkedFormsList=new List<Form>();
       /// <summary>
       /// Null and already listed forms are ignored, so each form is stored and subscribed only
       /// once.
       /// </summary>
       public void AddLinkedForm(Form f) 
        {
            if (f == null) return;
            if (_linkedFormsList.IndexOf(f) >= 0) return;
            _linkedFormsList.Add(f);
            f.Disposed += f_Disposed;
            
        }
       /// <summary>
       /// Drops the disposed form from the list so the tab no longer holds a reference to it.
       /// </summary>
       private void f_Disposed(object sender, EventArgs e)
       {
            Form f = sender as Form;
            if (_linkedFormsList.IndexOf(f) >= 0)_linkedFormsList.Remove(f);
       }

        #region IDMTab

        public event EventHandler OnClosed;

        public event EventHandler<DMBoolEventArgs> OnWantToClose;

        /// <summary>
        /// An alias for the inherited close button visibility; hiding the button is how closing is
        /// disallowed from the UI.
        /// </summary>
        public bool AllowClose
        {
            get { return CloseButtonVisible; }
            set { CloseButtonVisible = value; }
        }
        /// <summary>
        /// Prefers the first focus control reported by an IDMUserControl. It falls back to the
        /// hosted control itself when that result is null or the interface is not implemented, and
        /// does nothing when there is no hosted control.
        /// </summary>
        public void SetFocusToHostedControl()
        {
            if (HostedControl != null)
            {
                if (ReflectionUtils.InterfaceImplemented(typeof(IDMUserControl), HostedControl))
                {
                    IDMUserControl ide = HostedControl as IDMUserControl;
                    Control c = ide.GetFirstFocusControl();
                    if (c != null)
                    {
                        c.Focus();
                    }
                    else 
                    {
                        HostedControl.Focus();
                    }
                }
                else
                {
                    HostedControl.Focus();
                }
            }
        }
        /// <summary>
        /// Runs the same veto-then-close sequence as clicking the close button, and does not
        /// consult AllowClose.
        /// </summary>
        public void TryToClose()
        {
            raiseCloseButtonClick();
        }

        public void Clear()
        {
            clearHostedControls();
        }

        public event EventHandler  OnSelected;
        public event EventHandler OnUnselected;

        /// <summary>
        /// The tab's selected or unselected colours are copied into the close button's unselected
        /// slots, so the idle close button blends with the tab background. This recolouring happens
        /// only when the close button is visible and a ColorSet exists; the selection events are
        /// raised in every case.
        /// </summary>
        private void BitButtonTab_SelectedStateChanged(object sender, EventArgs e)
        {
            if (this.CloseButtonVisible)//temp solution
            {
                if (ColorSet != null)
                {
                    if (this.Selected)
                    {
                        closeButton.ColorSet.UnselectedColorBorder = ColorSet.SelectedColorBorder;
                        closeButton.ColorSet.UnselectedColorDark = ColorSet.SelectedColorDark;
                        closeButton.ColorSet.UnselectedColorLight = ColorSet.SelectedColorLight;
                        closeButton.ColorSet.UnselectedColorText = ColorSet.SelectedColorText;
                    }
                    else 
                    {
                        closeButton.ColorSet.UnselectedColorBorder = ColorSet.UnselectedColorBorder;
                        closeButton.ColorSet.UnselectedColorDark = ColorSet.UnselectedColorDark;
                        closeButton.ColorSet.UnselectedColorLight = ColorSet.UnselectedColorLight;
                        closeButton.ColorSet.UnselectedColorText = ColorSet.UnselectedColorText;
                    }
                    closeButton.Invalidate();
                }
            }
            // Selected is read after the change, so it reflects the new state.
            if (Selected)
            {
                if (OnSelected != null)
                {
                    OnSelected(this, new EventArgs());
                }
            }
            else
            {
                if (OnUnselected != null)
                {
                    OnUnselected(this, new EventArgs());
                }
            }
        }

        private void BitButtonTab_CloseButtonClick(object sender, EventArgs e)
        {
            raiseCloseButtonClick();
        }


        #endregion
        #region Constructor & Destructor

        public BitButtonTab()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Repainting on resize keeps the tab shape matching its new bounds, and double
            // buffering reduces flicker while hovering.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // The close button uses the mdiCloseCombo look, which switches part family between its
            // idle and hot or pressed states.
            this.CloseButtonStyle = BitButtonSystemEmulateState.mdiCloseCombo;
            this.PaintAsTab = true;
            // The tab subscribes to its own inherited events. Close clicks are routed into the
            // veto sequence, and selection changes into recolouring and the selection events.
            this.CloseButtonClick += BitButtonTab_CloseButtonClick;
            this.SelectedStateChanged += BitButtonTab_SelectedStateChanged;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released during managed disposal; the hosted control
            // and linked forms are not disposed here.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #endregion
    }
}

/*
 * A button-equipped text box that shows one CompaundItem and lets event handlers replace it. The
 * text itself is read-only. The browse button, F4, Space and double-click lead to
 * RaiseButtonClick, and the add button and Insert lead to RaiseAddClick. Each of these focuses the
 * box and asks an OnItemSelecting or OnItemAdd handler for a new item, storing it when the handler
 * sets Result. They then raise OnItemChanged and OnAfterSelected. Setting Item refreshes the shown
 * text from its DisplayValue.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CompaundItem = GingerCore.CompaundItem;
using CompaundItemEventArgs = GingerCore.CompaundItemEventArgs;

namespace LanbeVex
{
    public class DMTextBoxCompaundItem : DMTextBoxWithButton
    {
        CompaundItem _item;
        int _referenceID;
        string _notion;
        /// <summary>
        /// True only while RaiseButtonClick or RaiseAddClick is calling Focus, so focus handling
        /// can tell that focus change apart; it is exposed through SupressOnEnter.
        /// </summary>
        bool _supressEnterEvent = false;
        IContainer components;

        /// <summary>
        /// A null item is replaced by a new CompaundItem, so Item never returns null; the text
        /// shown comes from the item's DisplayValue.
        /// </summary>
        void setItem(CompaundItem item)
        {
            if (item == null)
            {
                _item = new CompaundItem();
            }
            else
            {
                _item = item;
            }

            Text = _item.DisplayValue;
        }

        public DMTextBoxCompaundItem() : base()
        {
            _item = new CompaundItem();
            InitializeComponent();
            // Makes the underlying TextBox read-only so the text changes only through Item; the
            // ReadOnly property declared below controls the browse button instead.
            base.ReadOnly = true;
            this.Button.Click += Button_Click;
            this.AddButton.Click += AddButton_Click;
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            RaiseAddClick();
        }

        private void Button_Click(object sender, EventArgs e)
        {
            RaiseButtonClick();
        }

        public CompaundItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                setItem(value);    
            }
        }

        /// <summary>
        /// Hides TextBox.ReadOnly: here read-only means the browse button is disabled, which makes
        /// RaiseButtonClick and RaiseAddClick return right after focusing. The add button's enabled
        /// state is not touched.
        /// </summary>
        public new bool ReadOnly
        {
            get
            {
                return !Button.Enabled;
            }
            set
            {
                Button.Enabled = !value;    
            }
        }

        /// <summary>
        /// Routes F4, Space and double-click from the base class straight to RaiseButtonClick
        /// instead of through the button.
        /// </summary>
        protected override void raiseClick()
        {
            RaiseButtonClick();           
        }
        protected override void raiseAddClick()
        {
            RaiseAddClick();
        }

        /// <summary>
        /// The order is fixed: focus first, then stop if read-only, then let the OnItemSelecting
        /// handler decide. The handler receives the current Item. When it sets Result, its Item is
        /// stored, which refreshes the text, and OnItemChanged follows. Refocusing, full selection
        /// and OnAfterSelected happen whenever a handler is attached, even if Result stays false.
        /// With no handler, nothing beyond the first focus happens.
        /// </summary>
        public void RaiseButtonClick()
        {
            if (!this.Focused)
            {
                _supressEnterEvent = true;
                this.Focus();
                _supressEnterEvent = false;
            }

            if (ReadOnly) { return; }

            if (OnItemSelecting != null)
            {
                CompaundItemEventArgs e = new CompaundItemEventArgs(Item);
                OnItemSelecting(this, e);
                if (e.Result)
                {
                    Item = e.Item;

                    if (OnItemChanged != null)
                    {
                        OnItemChanged(this, new System.EventArgs());
                    }
                }
                this.Focus();
                if (!(String.IsNullOrEmpty(Text)))
                {
                    SelectionStart = 0;
                    SelectionLength = Text.Length;
                }

                if (OnAfterSelected != null)
                {
                    OnAfterSelected(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// Follows the same sequence as RaiseButtonClick but asks an OnItemAdd handler;
        /// OnItemChanged and OnAfterSelected are shared with it.
        /// </summary>
        public void RaiseAddClick()
        {
            if (!this.Focused)
            {
                _supressEnterEvent = true;
                this.Focus();
                _supressEnterEvent = false;
            }

            if (ReadOnly) { return; }

            if (OnItemAdd!=null)
            {
                CompaundItemEventArgs e = new CompaundItemEventArgs(Item);
                OnItemAdd(this, e);
                if (e.Result)
                {
                    Item = e.Item;

                    if (OnItemChanged != null)
                    {
                        OnItemChanged(this, new System.EventArgs());
                    }
                }
                this.Focus();
                if (!(String.IsNullOrEmpty(Text)))
                {
                    SelectionStart = 0;
                    SelectionLength = Text.Length;
                }

                if (OnAfterSelected != null)
                {
                    OnAfterSelected(this, new System.EventArgs());
                }
            }
        }

        public event EventHandler<CompaundItemEventArgs> OnItemSelecting;
        public event EventHandler<CompaundItemEventArgs> OnItemAdd;
        public event EventHandler OnItemChanged;
        public event EventHandler OnAfterSelected;

        public int ReferenceID
        {
            get
            {
                return _referenceID;
            }
            set
            {
                _referenceID = value;
            }
        }

        public string Notion
        {
            get
            {
                return _notion;
            }
            set
            {
                _notion = value;
            }
        }

        internal bool SupressOnEnter
        {
            get
            {
                return _supressEnterEvent;
            }
        }     

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}

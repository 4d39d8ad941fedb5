/*
 * Shows a CompaundItem as text in a TextBoxAction and turns the select, create and dismiss button
 * clicks into item events. Each click passes the current Item to subscribers in a
 * CompaundItemEventArgs. Only when a subscriber sets Result does the control take back the args'
 * Item, refresh its text and raise ItemChanged. Assigning Item directly updates the text without
 * raising ItemChanged.
 */
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Unified UI Element for Editing CompaundItem
    /// </summary>
    public class ButtonEditorCompaundItem : TextBoxAction
    {
        /// <summary>
        /// Backing value of Item; null means the text box is shown empty.
        /// </summary>
        private CompaundItem _item;

        /// <summary>
        /// Select event
        /// </summary>
        public event System.EventHandler<CompaundItemEventArgs> ItemSelect;

        /// <summary>
        /// Create event
        /// </summary>
        public event System.EventHandler<CompaundItemEventArgs> ItemCreate;

        /// <summary>
        /// Dismiss event
        /// </summary>
        public event System.EventHandler<CompaundItemEventArgs> ItemDismiss;

        /// <summary>
        /// Changed Event
        /// </summary>
        public event System.EventHandler ItemChanged;

        /// <summary>
        /// Initialize ButtonEditorCompaundItem
        /// </summary>
        public ButtonEditorCompaundItem()
        {
            // Each of the base control's button events goes to one handler here, which raises the
            // matching item event.
            ButtonSelectClick += ButtonEditorCompaundItem_OnButtonClick;
            ButtonCreateClick += ButtonEditorCompaundItem_OnAddButtonClick;
            ButtonDismissClick += ButtonEditorCompaundItem_OnDismissButtonClick;
        }

        /// <summary>
        /// Called where settings is changes on item
        /// </summary>
        /// <param name="value"></param>
        private void SetItem(CompaundItem value)
        {
            _item = value;

            // A null item clears the text rather than reading Display, so the control can be
            // emptied.
            if (_item == null)
            {
                this.Text = string.Empty;
            }
            else
            {
                this.Text = _item.Display;
            }

            // Asks the control to repaint so the new text is drawn.
            Invalidate();
        }

        private void ButtonEditorCompaundItem_OnDismissButtonClick(object sender, System.EventArgs e)
        {
            // With no ItemDismiss subscriber the click does nothing at all.
            if (ItemDismiss != null)
            {
                CompaundItemEventArgs cre = new CompaundItemEventArgs(Item);
                ItemDismiss(this, cre);
                // While Result stays false the current item is kept and ItemChanged is not raised.
                // When it is true, cre.Item is adopted even if it is another object or null.
                if (cre.Result)
                {
                    SetItem(cre.Item);
                    if (ItemChanged != null)
                        ItemChanged(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// The create button follows the same pattern as dismiss, but raises ItemCreate.
        /// </summary>
        private void ButtonEditorCompaundItem_OnAddButtonClick(object sender, System.EventArgs e)
        {
            if (ItemCreate != null)
            {
                CompaundItemEventArgs cre = new CompaundItemEventArgs(Item);
                ItemCreate(this, cre);
                if (cre.Result)
                {
                    SetItem(cre.Item);
                    if (ItemChanged != null)
                        ItemChanged(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// The select button follows the same pattern and raises ItemSelect.
        /// </summary>
        private void ButtonEditorCompaundItem_OnButtonClick(object sender, System.EventArgs e)
        {
            if (ItemSelect != null)
            {
                CompaundItemEventArgs cre = new CompaundItemEventArgs(Item);
                ItemSelect(this, cre);
                if (cre.Result)
                {
                    SetItem(cre.Item);
                    if (ItemChanged != null)
                        ItemChanged(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// Get/SEt CompaundItem
        /// </summary>
        public CompaundItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                // Going through SetItem keeps the text in step with the value, but no ItemChanged
                // is raised on this path.
                SetItem(value);
            }
        }
    }
}

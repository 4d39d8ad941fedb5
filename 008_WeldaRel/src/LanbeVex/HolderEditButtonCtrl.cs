using System;
using System.ComponentModel;
using GingerCore;

namespace LanbeVex
{
    /// <summary>
    /// Edits a value chosen elsewhere: the box shows the item's text, KeyValue is its key. The
    /// lookup and add buttons raise OnCompaundItemSelecting and OnCompaundItemCreate, whose
    /// handlers supply the new item and set Result. The add button shows only while
    /// OnCompaundItemCreate has handlers.
    /// </summary>
    [ToolboxItem(false)]
    public class HolderEditButtonCtrl : HolderEditCtrl
    {
        private CompaundItem _itemOriginal;
        private EventHandler<CompaundItemEventArgs> _compaundItemCreate;

        public event EventHandler<CompaundItemEventArgs> OnCompaundItemSelecting;

        public event EventHandler<CompaundItemEventArgs> OnCompaundItemCreate
        {
            add
            {
                _compaundItemCreate += value;
                ItemBox.EnableAdd = _compaundItemCreate != null;
            }
            remove
            {
                _compaundItemCreate -= value;
                ItemBox.EnableAdd = _compaundItemCreate != null;
            }
        }

        public HolderEditButtonCtrl() : base(new DMTextBoxCompaundItem())
        {
            ItemBox.OnItemSelecting += itemBox_OnItemSelecting;
            ItemBox.OnItemAdd += itemBox_OnItemAdd;
        }

        private DMTextBoxCompaundItem ItemBox
        {
            get { return (DMTextBoxCompaundItem)HostedControl; }
        }

        public object KeyValue
        {
            get { return ItemBox.Item.Key; }
        }

        public int ReferenceID
        {
            get { return ItemBox.ReferenceID; }
            set { ItemBox.ReferenceID = value; }
        }

        public string Notion
        {
            get { return ItemBox.Notion; }
            set { ItemBox.Notion = value; }
        }

        /// <summary>
        /// A change of key alone counts as an edit too.
        /// </summary>
        public override bool IsEdited
        {
            get { return base.IsEdited || !Equals(KeyValue, _itemOriginal == null ? null : _itemOriginal.Key); }
        }

        public override void SetInfo(DataColumnInfo value)
        {
            base.SetInfo(value);
            ReferenceID = value.ReferenceID;
            Notion = value.Notion;
        }

        protected override object getValue()
        {
            string display = ItemBox.Item.Display;
            if (display.Length == 0)
            {
                return DBNull.Value;
            }
            return display;
        }

        /// <summary>
        /// Takes a CompaundItem whole; any other value becomes the text shown for the current key.
        /// </summary>
        protected override void setValue(object value)
        {
            CompaundItem item = value as CompaundItem;
            if (item != null)
            {
                ItemBox.Item = item;
            }
            else if (DMConverter.ValueIsEmpty(value))
            {
                ItemBox.Item = CompaundItem.EmptyItem();
            }
            else
            {
                ItemBox.Item = new CompaundItem(KeyValue, formatValue(value), Notion);
            }
        }

        protected override void commitValue()
        {
            base.commitValue();
            _itemOriginal = ItemBox.Item;
        }

        protected override void revertValue()
        {
            ItemBox.Item = _itemOriginal;
        }

        protected override void setHostedReadOnly(bool value)
        {
            ItemBox.ReadOnly = value;
        }

        private void itemBox_OnItemSelecting(object sender, CompaundItemEventArgs e)
        {
            OnCompaundItemSelecting?.Invoke(this, e);
        }

        private void itemBox_OnItemAdd(object sender, CompaundItemEventArgs e)
        {
            _compaundItemCreate?.Invoke(this, e);
        }
    }
}

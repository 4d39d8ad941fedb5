using System.Data;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A reference book whose rows belong to items of the parent book named by
    /// ParentReferenceBookID: the row's ParentKeyDataPropertyName holds the parent item's key.
    /// Until a parent item is selected every row is shown.
    /// </summary>
    public class GingerReferenceBookChild : GingerReferenceBook, IReferenceBookChild, IGingerChildDataObjectsCollection
    {
        private IReferenceBook _parent;
        private string _parentKey;

        public override bool IsChild
        {
            get { return true; }
        }

        public string ParentDisplayDataProperty
        {
            get
            {
                IReferenceBook parent = GetParent();
                return parent == null ? string.Empty : parent.DisplayMember;
            }
        }

        public override bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            if (!base.SetAppManager(value, config))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(ParentKeyDataPropertyName))
            {
                AppManager.SendConfigurationError("Не задано поле ключа родителя справочника " + GetDisplayName());
                return false;
            }
            return true;
        }

        protected override bool RowSelected(DataRow row)
        {
            if (_parentKey == null)
            {
                return true;
            }
            object value = GetRowValue(row, ParentKeyDataPropertyName);
            return !ValueUtils.IsNullOrDBNull(value) && value.ToString().Equals(_parentKey);
        }

        /// <summary>
        /// Defaults that hold a parent item (the parent browser's row) become that item's key under
        /// ParentKeyDataPropertyName.
        /// </summary>
        public override ValueControllerSet GetValuesControllerAdd(GingerContext context)
        {
            if (context?[REFERENCE_ITEM_CONTEXT_NAME] is IReferenceItem parentItem && parentItem.ReferenceBook != this)
            {
                context = new GingerContext(ParentKeyDataPropertyName, parentItem.KeyValue);
            }
            return base.GetValuesControllerAdd(context);
        }

        public IReferenceBook GetParent()
        {
            if (_parent == null && AppManager != null)
            {
                _parent = AppManager.GetReferenceBook(ParentReferenceBookID);
            }
            return _parent;
        }

        public IGingerDataObjectsCollection GetParentCollection()
        {
            return GetParent();
        }

        /// <summary>
        /// Leaves only the items of the parent item; null selects all.
        /// </summary>
        public void Select(IReferenceItem parentItem)
        {
            if (parentItem == null || ValueUtils.IsNullOrDBNull(parentItem.KeyValue))
            {
                _parentKey = null;
            }
            else
            {
                _parentKey = parentItem.KeyValue.ToString();
            }
            Rebuild();
        }

        public void SelectAll()
        {
            _parentKey = null;
            Rebuild();
        }

        public override void Release()
        {
            _parent = null;
            base.Release();
        }
    }
}

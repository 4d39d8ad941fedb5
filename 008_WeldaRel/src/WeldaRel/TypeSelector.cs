/*
 * Lets the user pick a type from a virtual ListView whose rows show each type's configured display
 * name, full name and description. SelectOfType fills the list from ReflectionUtils, taking
 * implementers for an interface or child types for a class. It remembers the filter, so toggling
 * the "show hidden" box reloads the list. With DialogMode set, the OK and Cancel buttons close the
 * hosting form with a dialog result; otherwise they raise Selected and Canceled. SelectedType
 * changes only through these buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Компонент визуального выбора типа для создания экземпляра
    /// </summary>
    public partial class TypeSelector : UserControl
    {
        Type _selectedType;
        public event EventHandler Selected;
        public event EventHandler Canceled;

        readonly List<Type> _typeList = new List<Type>();

        public TypeSelector()
        {
            InitializeComponent();

        }
        public void SetTypes(Type[] types)
        {
            _typeList.Clear();
            _typeList.AddRange(types);
            // The ListView is virtual, so only the count is set here, and rows are built on demand
            // in ListView1_RetrieveVirtualItem.
            listView1.VirtualListSize = _typeList.Count;
        }
        /// <summary>
        /// Выбор всех типов от базового класса
        /// </summary>
        /// <param name="t"></param>
        public void SelectOfType(Type t)
        {
            if (t.IsInterface)
            {
                SetTypes(ReflectionUtils.GetTypesForConfig(t, checkBoxShowHidden.Checked));
            }
            else
            {
                SetTypes(ReflectionUtils.GetChildTypesForConfig(t, checkBoxShowHidden.Checked));
            }
            // Stored after loading so that checkBoxShowHidden_CheckedChanged can repeat the same
            // query with the new checkbox state.
            _filterType = t;
        }

        Type GetSelectedType()
        {
            if (listView1.SelectedIndices.Count == 0) return null;
            // Only the first selected index is used.
            return _typeList[listView1.SelectedIndices[0]];
        }

        public void SetSelectedType(Type t)
        {
            listView1.SelectedIndices.Clear();
            if (t == null) return;
            // A type not in the current list leaves nothing selected. This changes only the list
            // view, not SelectedType.
            if (_typeList.Contains(t))
            {
                listView1.SelectedIndices.Add(_typeList.IndexOf(t));
            }
        }

        /// <summary>
        /// Выбранный тип
        /// </summary>
        public Type SelectedType
        {
            get { return _selectedType; }
        }

        /// <summary>
        /// Говорит, что контрол находится в режиме исполнения UI диалога - выбирает класс и закрывает диалог
        /// </summary>
        public bool DialogMode { get; set; }

        void RaiseSelectEvent()
        {
            _selectedType = GetSelectedType();
            // With no row selected, SelectedType becomes null and no event fires.
            if (_selectedType != null)
            {
                if (Selected != null)
                {
                    Selected(this, new EventArgs());
                }
            }
        }

        void RaiseCancelEvent()
        {
            Canceled?.Invoke(this, new EventArgs());
        }

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            if (DialogMode)
            {
                _selectedType = GetSelectedType();
                if (_selectedType != null)
                {
                    // In dialog mode the click closes the hosting form with OK, and the caller
                    // reads SelectedType afterwards. With no selection the form stays open.
                    Form f = FindForm();
                    f.Close();
                    f.DialogResult = DialogResult.OK;
                }
            }
            else
            {
                RaiseSelectEvent();
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            if (DialogMode)
            {
                // Cancel in dialog mode clears SelectedType, so the caller does not see an earlier
                // pick.
                _selectedType = null;
                Form f = FindForm();
                f.Close();
                f.DialogResult = DialogResult.Cancel;
            }
            else
            {
                RaiseCancelEvent();
            }
        }

        private void ListView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (e.ItemIndex < 0 || e.ItemIndex >= _typeList.Count) return;
            e.Item = new ListViewItem(ReflectionUtils.TypeConfigDisplayName(_typeList[e.ItemIndex]));
            e.Item.SubItems.Add(_typeList[e.ItemIndex].FullName);
            e.Item.SubItems.Add(ReflectionUtils.TypeConfigDescription(_typeList[e.ItemIndex]));
        }

        Type _filterType;

        private void checkBoxShowHidden_Click(object sender, EventArgs e)
        {
        }

        private void checkBoxShowHidden_CheckedChanged(object sender, EventArgs e)
        {
            // Until SelectOfType has run there is no filter to reapply, so toggling the box does
            // nothing.
            if (_filterType == null) return;
            SelectOfType(_filterType);
        }
    }
}

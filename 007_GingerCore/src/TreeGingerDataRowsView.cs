/*
 * Presents the rows of a table controller as a flattened tree for a list control. BuildRows groups
 * the base view's rows by their parent field and then walks each root depth first. It adds
 * children only under rows whose key is in the expanded set, and records each added row's level,
 * its parent and whether it has children. The expanded set holds normalized keys rather than rows,
 * so it outlives rebuilds. SetExpanded, SetCollapsed and InsureChildKey change that set and then
 * call RaiseListChanged, while the index-based queries read the maps of the last build.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// A table controller's rows as a tree: a row's parent is the row whose key its parent field
    /// holds. Rows whose parent field holds the root value, nothing, or a key that is not shown
    /// are roots. Only the children of opened rows are in the list.
    /// </summary>
    public class TreeGingerDataRowsView : GingerDataRowsView, IGingerTreeDataObjectsCollection, IGingerParentKeyFinder
    {
        private readonly string _parentFieldName;
        private readonly string _displayFieldName;
        /// <summary>
        /// Parent value that marks a root; it is compared after DataKey.Normalize, like the field
        /// values.
        /// </summary>
        private readonly int _rootValue;
        /// <summary>
        /// Normalized keys of opened rows; kept across rebuilds, and a key may stay here while its
        /// row is not shown.
        /// </summary>
        private readonly HashSet<object> _expanded = new HashSet<object>();
        /// <summary>
        /// These three are filled by each BuildRows for the rows it added: depth (0 for roots),
        /// parent row (null for roots), and rows with at least one child, whether opened or not.
        /// </summary>
        private readonly Dictionary<DataRow, int> _levels = new Dictionary<DataRow, int>();
        private readonly Dictionary<DataRow, DataRow> _parents = new Dictionary<DataRow, DataRow>();
        private readonly HashSet<DataRow> _withChilds = new HashSet<DataRow>();

        /// <summary>
        /// CheckTreeFields runs inside the base constructor call, so bad field names throw before
        /// the base view is built.
        /// </summary>
        public TreeGingerDataRowsView(IDataTableController controller, string parentFieldName, string displayFieldName, int rootValue)
            : base(CheckTreeFields(controller, parentFieldName, displayFieldName))
        {
            _parentFieldName = parentFieldName;
            _displayFieldName = displayFieldName;
            _rootValue = rootValue;
        }

        /// <summary>
        /// Throws when the table lacks the key, parent or display field, before the view attaches
        /// to the controller.
        /// </summary>
        private static IDataTableController CheckTreeFields(IDataTableController controller, string parentFieldName, string displayFieldName)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            DataTable table = controller.Table;
            // The key field comes from the controller, while the parent and display fields are
            // given by the caller; all three must be columns of the table.
            if (string.IsNullOrEmpty(controller.KeyFieldName) || !table.Columns.Contains(controller.KeyFieldName))
            {
                throw new Exception("У таблицы «" + controller.GetDisplayName() + "» нет ключевого поля для дерева");
            }
            if (string.IsNullOrEmpty(parentFieldName) || !table.Columns.Contains(parentFieldName))
            {
                throw new Exception("В таблице «" + controller.GetDisplayName() + "» нет поля родителя «" + parentFieldName + "»");
            }
            if (string.IsNullOrEmpty(displayFieldName) || !table.Columns.Contains(displayFieldName))
            {
                throw new Exception("В таблице «" + controller.GetDisplayName() + "» нет отображаемого поля «" + displayFieldName + "»");
            }
            return controller;
        }

        private string KeyFieldName
        {
            get { return Controller.KeyFieldName; }
        }

        public string DisplayFieldName
        {
            get { return _displayFieldName; }
        }

        public DataField SingleField
        {
            get { return DataFields.Find(_displayFieldName); }
        }

        protected override List<DataRow> BuildRows()
        {
            // Starts from the rows the base view shows, so a parent that is filtered out makes its
            // children roots.
            List<DataRow> rows = base.BuildRows();
            Dictionary<object, DataRow> byKey = new Dictionary<object, DataRow>();
            foreach (DataRow row in rows)
            {
                object key = DataKey.Normalize(row[KeyFieldName]);
                // If several rows share a key, the first is kept for lookups.
                if (key != null && !byKey.ContainsKey(key))
                {
                    byKey.Add(key, row);
                }
            }
            object root = DataKey.Normalize(_rootValue);
            List<DataRow> roots = new List<DataRow>();
            Dictionary<object, List<DataRow>> childs = new Dictionary<object, List<DataRow>>();
            foreach (DataRow row in rows)
            {
                object parent = DataKey.Normalize(row[_parentFieldName]);
                // A row becomes a root when its parent is empty, the root value, not among the
                // shown rows, or its own key; otherwise it is listed under its parent's key in
                // source order.
                if (parent == null || parent.Equals(root) || !byKey.ContainsKey(parent) || parent.Equals(DataKey.Normalize(row[KeyFieldName])))
                {
                    roots.Add(row);
                    continue;
                }
                List<DataRow> list;
                if (!childs.TryGetValue(parent, out list))
                {
                    list = new List<DataRow>();
                    childs.Add(parent, list);
                }
                list.Add(row);
            }

            // The maps describe only the rows of this build, so they are emptied before the walk
            // fills them.
            _levels.Clear();
            _parents.Clear();
            _withChilds.Clear();
            List<DataRow> result = new List<DataRow>(rows.Count);
            // Shared across all roots so that each row is added at most once, which also stops the
            // walk on rows whose parents loop back to them.
            HashSet<DataRow> visited = new HashSet<DataRow>();
            foreach (DataRow row in roots)
            {
                AddNode(result, visited, childs, row, null, 0);
            }
            return result;
        }

        private void AddNode(List<DataRow> result, HashSet<DataRow> visited, Dictionary<object, List<DataRow>> childs, DataRow row, DataRow parent, int level)
        {
            if (!visited.Add(row))
            {
                return;
            }
            result.Add(row);
            _levels[row] = level;
            _parents[row] = parent;
            object key = DataKey.Normalize(row[KeyFieldName]);
            List<DataRow> list;
            if (key == null || !childs.TryGetValue(key, out list))
            {
                return;
            }
            // Marked before the expanded check, so a closed row still reports HasChilds.
            _withChilds.Add(row);
            // Children of a closed row are left out, together with their whole subtrees.
            if (!_expanded.Contains(key))
            {
                return;
            }
            foreach (DataRow child in list)
            {
                AddNode(result, visited, childs, child, row, level + 1);
            }
        }

        public int GetLevel(int index)
        {
            DataRow row = GetRow(index);
            int level;
            // Rows not placed by the last build give level 0.
            return row != null && _levels.TryGetValue(row, out level) ? level : 0;
        }

        public int GetParentIndex(int index)
        {
            DataRow row = GetRow(index);
            DataRow parent;
            // Roots and unknown rows give -1.
            if (row == null || !_parents.TryGetValue(row, out parent) || parent == null)
            {
                return -1;
            }
            return IndexOf(parent);
        }

        public bool HasChilds(int index)
        {
            DataRow row = GetRow(index);
            return row != null && _withChilds.Contains(row);
        }

        public bool IsExpanded(int index)
        {
            object key = DataKey.Normalize(GetKey(index));
            return key != null && _expanded.Contains(key);
        }

        public void SetExpanded(int index)
        {
            object key = DataKey.Normalize(GetKey(index));
            // Only rows with children can be opened, and listeners are told only when the key was
            // newly added.
            if (key != null && HasChilds(index) && _expanded.Add(key))
            {
                RaiseListChanged();
            }
        }

        public void SetCollapsed(int index)
        {
            object key = DataKey.Normalize(GetKey(index));
            // There is no child check here, so a key left over from a row that lost its children
            // can still be removed.
            if (key != null && _expanded.Remove(key))
            {
                RaiseListChanged();
            }
        }

        /// <summary>
        /// Opens every parent of the key's row so that the row is in the list.
        /// </summary>
        public bool InsureChildKey(object key, out int index)
        {
            index = IndexOf(key);
            if (index >= 0)
            {
                return true;
            }
            // FindRow searches the whole View, not just the shown list, so hidden rows are found.
            DataRow row = FindRow(key);
            if (row == null)
            {
                return false;
            }
            HashSet<object> seen = new HashSet<object>();
            object parent = DataKey.Normalize(row[_parentFieldName]);
            // Walks up through the parent values and opens each one. The seen set stops a loop in
            // the parent chain, and the walk ends at an empty value or at a parent that is not in
            // View.
            while (parent != null && seen.Add(parent))
            {
                _expanded.Add(parent);
                DataRow parentRow = FindRow(parent);
                parent = parentRow == null ? null : DataKey.Normalize(parentRow[_parentFieldName]);
            }
            RaiseListChanged();
            // The index is read again after RaiseListChanged and stays -1 when the row is still
            // not in the list.
            index = IndexOf(key);
            return index >= 0;
        }

        public object GetParentKey(object key)
        {
            DataRow row = FindRow(key);
            // Returns the raw parent field without normalizing it, so the result may be DBNull.
            return row == null ? null : row[_parentFieldName];
        }

        private DataRow FindRow(object key)
        {
            foreach (DataRowView rowView in View)
            {
                // A linear scan comparing keys with DataKey.AreEqual, in which the first matching
                // row wins.
                if (DataKey.AreEqual(rowView.Row[KeyFieldName], key))
                {
                    return rowView.Row;
                }
            }
            return null;
        }
    }
}

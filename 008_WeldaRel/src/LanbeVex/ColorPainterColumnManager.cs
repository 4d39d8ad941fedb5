/*
 * Column painters are grouped by formatted column name, and each name keeps a list of its
 * painters. Add places a painter in the list for its column and replaces any painter that
 * describes the same rule. Remove and SetPaintersList drop a column's key rather than keep an
 * empty list, so HasPaint and HasRules follow the keys that remain. GetPainters, GetPaintersList
 * and GetFormatColors read back either every column's painters or a single column's painters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LanbeVex
{
    /// <summary>
    /// Stores color painters of grid columns
    /// </summary>
    public class ColorPainterColumnManager
    {
        /// <summary>
        /// Each value holds one column's painters in insertion order, and a replaced painter keeps
        /// its old slot.
        /// </summary>
        SortedDictionary<string, List<ColorPainterColumn>> _dict = null; //Storage

        /// <summary>
        /// Creates new painter storage
        /// </summary>
        public ColorPainterColumnManager()
        {
            // Keys compare under the current culture ignoring case, so "Price" and "PRICE" share
            // one list, and GetPainters walks the columns in that culture's sort order.
            _dict = new SortedDictionary<string, List<ColorPainterColumn>>(StringComparer.CurrentCultureIgnoreCase);
        }

        //Add new item to list
        private void addItemToList(List<ColorPainterColumn> _lst, ColorPainterColumn item)
        {
            for (int i = 0; i < _lst.Count; i++)
            {
                // Two painters count as the same rule when the condition column matches exactly,
                // the check expression matches ignoring case, and the conditioner ids are equal.
                // For example, adding a second painter for column "Qty" with expression "10" and
                // id 4 overwrites the first one, while the same painter with id 5 is appended.
                if (_lst[i].ConditionColumnName.Equals(item.ConditionColumnName) && _lst[i].CheckExpression.Equals(item.CheckExpression, StringComparison.CurrentCultureIgnoreCase) && _lst[i].ConditionID == item.ConditionID)
                {
                    _lst[i] = item;
                    return;
                }
            }

            _lst.Add(item);
        }

        /// <summary>
        /// Add item
        /// </summary>
        /// <param name="item"></param>
        public void Add(ColorPainterColumn item)
        {
            if (_dict.ContainsKey(item.FormattedColumnName))
            {
                addItemToList(_dict[item.FormattedColumnName], item);
                return;
            }

            // A new key is stored only after its list already holds the item, so Add never leaves
            // an empty list behind.
            List<ColorPainterColumn> _lst2 = new List<ColorPainterColumn>();
            addItemToList(_lst2, item);
            _dict.Add(item.FormattedColumnName, _lst2);
        }

        /// <summary>
        /// Remove item
        /// </summary>
        /// <param name="item"></param>
        public void Remove(ColorPainterColumn item)
        {
            if (!_dict.ContainsKey(item.FormattedColumnName))
            {
                return;
            }

            // List.Remove compares with Equals, which neither painter class overrides, so only the
            // exact instance that was added is removed; a Clone of it is not.
            _dict[item.FormattedColumnName].Remove(item);

            // The key is dropped once its list is empty, so HasPaint and HasRules stop reporting
            // this column.
            if (_dict[item.FormattedColumnName].Count == 0)
            {
                _dict.Remove(item.FormattedColumnName);
            }
        }

        /// <summary>
        /// Check availability
        /// </summary>
        /// <param name="formattedColumnName"></param>
        /// <returns></returns>
        public bool HasPaint(string formattedColumnName)
        {
            return _dict.ContainsKey(formattedColumnName);
        }

        /// <summary>
        /// Provides bool flag corresponds to existing of any rule
        /// </summary>
        /// <returns></returns>
        public bool HasRules()
        {
            if (_dict.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Provides all painters
        /// </summary>
        /// <returns></returns>
        public ColorPainterColumn[] GetPainters()
        {
            List<ColorPainterColumn> _lst = new List<ColorPainterColumn>();

            List<string> names = _dict.Keys.ToList();

            foreach (string currentName in names)
            {
                for (int i = 0; i < _dict[currentName].Count; i++)
                {
                    _lst.Add(_dict[currentName][i]);
                }
            }

            return _lst.ToArray();
        }

        /// <summary>
        /// Provides painters for given column
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public List<ColorPainterColumn> GetPaintersList(string columnName)
        {
            if (_dict.ContainsKey(columnName))
                return _dict[columnName];
            return new List<ColorPainterColumn>();
        }

        /// <summary>
        /// The column's whole list is replaced by reference, without the duplicate check that Add
        /// performs. A null or empty list removes the column, or does nothing when the column is
        /// absent.
        /// </summary>
        public void SetPaintersList(string columnName, List<ColorPainterColumn> list)
        {
            if (_dict.ContainsKey(columnName))
            {

                if (list == null)
                {
                    _dict.Remove(columnName);
                    return;
                }

                if (list.Count == 0)
                {
                    _dict.Remove(columnName);
                    return;
                }

                _dict[columnName] = list;
                return;
            }
            if (list == null)
                return;
            if (list.Count == 0)
                return;
            _dict.Add(columnName, list);
        }


        //Provide array of available colors
        public Color[] GetFormatColors(string formattedColumnName)
        {            
            if (!HasPaint(formattedColumnName))
            {
                return new Color[0];
            }

            List<ColorPainterColumn> _lst = _dict[formattedColumnName];
            // Colors come out in the same order as the column's painters.
            Color[] colors = new Color[_lst.Count];

            for (int i = 0; i < _lst.Count; i++)
            {
                colors[i] = _lst[i].Color;
            }

            return colors;
        }

    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Linq;

namespace GingerCore
{
    /// <summary>
    /// Colour conditions checked in order; the first one that holds gives a cell its colours.
    /// </summary>
    public class ConditionCheckerSet : List<ConditionChecker>
    {
        /// <summary>
        /// Checks the conditions for the cell of the column in the row; a condition on a column
        /// the row doesn't have never holds.
        /// </summary>
        public bool Check(DataRow row, string columnName, out ConditionChecker condition)
        {
            condition = null;
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return false;
            }
            return Check(name => row.Table.Columns.Contains(name) ? row[name] : null, columnName, out condition);
        }

        /// <summary>
        /// getValue gives the value of a field of the row by its name.
        /// </summary>
        public bool Check(Func<string, object> getValue, string fieldName, out ConditionChecker condition)
        {
            condition = null;
            foreach (ConditionChecker checker in this)
            {
                if (!checker.IsFor(fieldName) || string.IsNullOrEmpty(checker.FieldName))
                {
                    continue;
                }
                if (checker.Check(getValue(checker.FieldName)))
                {
                    condition = checker;
                    return true;
                }
            }
            return false;
        }

        public bool IsFieldChecked(string fieldName)
        {
            return Exists(c => c.IsFor(fieldName));
        }

        public string GetSerializeString()
        {
            XElement root = new XElement("Conditions");
            foreach (ConditionChecker checker in this)
            {
                root.Add(checker.Serialize());
            }
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Replaces the conditions with saved ones; text that is not a saved set leaves none.
        /// </summary>
        public void SetSerializeString(string value)
        {
            Clear();
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }
            XElement root;
            try
            {
                root = XElement.Parse(value);
            }
            catch (XmlException)
            {
                return;
            }
            foreach (XElement e in root.Elements("Condition"))
            {
                Add(ConditionChecker.Deserialize(e));
            }
        }
    }
}

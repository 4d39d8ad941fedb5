using System;
using System.Linq;

namespace GingerCore.Data
{
    /// <summary>
    /// Colour conditions on the data fields of a list.
    /// </summary>
    public class DataFieldsColorFormatBuilder
    {
        public DataFieldsColorFormatBuilder(DataFieldSet dataFields)
        {
            DataFields = dataFields;
        }

        public DataFieldSet DataFields { get; }

        public ConditionCheckerSet Conditions { get; } = new ConditionCheckerSet();

        public bool IsFieldColorFormating(DataField df)
        {
            return df != null && Conditions.IsFieldChecked(df.FieldName);
        }

        /// <summary>
        /// getValue gives the value of a field of the row by its name.
        /// </summary>
        public bool CheckColors(DataField df, Func<string, object> getValue, ColorsValue defaultColors, out ColorsValue colors)
        {
            colors = null;
            if (df == null || !Conditions.Check(getValue, df.FieldName, out ConditionChecker condition))
            {
                return false;
            }
            colors = condition.ApplyTo(defaultColors);
            return true;
        }

        public string GetSerializeString()
        {
            return Conditions.GetSerializeString();
        }

        /// <summary>
        /// Loads saved conditions, leaving out those on fields the list no longer has.
        /// </summary>
        public void SetSerializeString(string value)
        {
            Conditions.SetSerializeString(value);
            if (DataFields != null)
            {
                Conditions.RemoveAll(c => !DataFields.Any(df => df != null && string.Equals(df.FieldName, c.FieldName, StringComparison.OrdinalIgnoreCase)));
            }
        }
    }
}

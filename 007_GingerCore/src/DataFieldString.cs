/*
 * A text field with an optional length limit and a ';'-separated list of suggestions offered while
 * typing. The limit can come from a table column's MaxLength and is checked in ValidateValue after
 * the base validation passes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using GingerCore.Config;

namespace GingerCore
{
    [ConfigDisplayName("Текст")]
    [ConfigDescription("Текстовое поле с подсказками при вводе")]
    public class DataFieldString : DataField
    {
        public DataFieldString()
        {
            ValueType = GingerValueType.Text;
        }

        public DataFieldString(DataColumn column) : base(column)
        {
            ValueType = GingerValueType.Text;
            // A DataColumn reports -1 when it has no limit, so only positive lengths are copied;
            // otherwise MaxLength stays 0, meaning no limit.
            if (column.MaxLength > 0)
            {
                MaxLength = column.MaxLength;
            }
        }

        public DataFieldString(PropertyInfo property) : base(property)
        {
            ValueType = GingerValueType.Text;
        }

        /// <summary>
        /// Values offered while typing, separated by ';'.
        /// </summary>
        [Configurable]
        public string SuggestValues { get; set; }

        /// <summary>
        /// The longest text allowed; 0 for no limit.
        /// </summary>
        [Configurable]
        public int MaxLength { get; set; }

        public string[] GetSuggestValues()
        {
            List<string> result = new List<string>();
            if (string.IsNullOrWhiteSpace(SuggestValues))
            {
                return result.ToArray();
            }
            // " a; b;;a " gives ["a","b"]: entries are trimmed, blanks and repeats are dropped,
            // and first-seen order is kept.
            foreach (string item in SuggestValues.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string value = item.Trim();
                if (value.Length > 0 && !result.Contains(value))
                {
                    result.Add(value);
                }
            }
            return result.ToArray();
        }

        public override bool ValidateValue(object value, out string message)
        {
            if (!base.ValidateValue(value, out message))
            {
                return false;
            }
            // The base check runs first, and its message is kept when it fails. The length is
            // measured on the value's text, so with MaxLength 5 the text "abcdef" fails.
            if (MaxLength > 0 && ValueUtils.ValueToString(value).Length > MaxLength)
            {
                message = "Текст поля «" + Caption + "» длиннее " + MaxLength + " символов";
                return false;
            }
            return true;
        }
    }
}

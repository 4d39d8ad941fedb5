/*
 * A date or date-and-time field. Each constructor sets the DateTime value type. When no format
 * applies, display shows a short date or the general "g" pattern. Parsing defers to the base and
 * then drops the time of day for date-only fields.
 */
using System;
using System.Data;
using System.Reflection;
using GingerCore.Config;

namespace GingerCore
{
    [ConfigDisplayName("Дата и время")]
    [ConfigDescription("Поле даты или даты со временем")]
    public class DataFieldDateTime : DataField
    {
        public DataFieldDateTime()
        {
            ValueType = GingerValueType.DateTime;
        }

        public DataFieldDateTime(DataColumn column) : base(column)
        {
            ValueType = GingerValueType.DateTime;
        }

        public DataFieldDateTime(PropertyInfo property) : base(property)
        {
            ValueType = GingerValueType.DateTime;
        }

        /// <summary>
        /// The field holds a date without a time of day.
        /// </summary>
        [Configurable]
        public bool OnlyDate { get; set; }

        public override Type DataType
        {
            get { return typeof(DateTime); }
        }

        public override string GetDisplayValue(object value)
        {
            // The field's own short form is used only when no Format is set, the field is not
            // formatable and the value really is a DateTime; anything else, including null, goes
            // to the base.
            if (string.IsNullOrEmpty(Format) && !IsFormatable && value is DateTime)
            {
                DateTime date = (DateTime)value;
                return OnlyDate ? date.ToShortDateString() : date.ToString("g");
            }
            return base.GetDisplayValue(value);
        }

        public override bool ParseStringValue(string text, out object value)
        {
            if (!base.ParseStringValue(text, out value))
            {
                return false;
            }
            // Date-only fields keep midnight of the parsed day, so a parsed 14:30 becomes 00:00 of
            // the same day; a parsed value that is not a DateTime passes through unchanged.
            if (OnlyDate && value is DateTime)
            {
                value = ((DateTime)value).Date;
            }
            return true;
        }
    }
}

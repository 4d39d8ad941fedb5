using System;
using System.Data;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A field whose stored key is shown by the text of another column (DisplayFieldName), such
    /// as a client ID shown by the client's name. The key is chosen from a reference book or an
    /// entity, per SelectType.
    /// </summary>
    [ConfigDisplayName("Составное поле")]
    [ConfigDescription("Ключ со значением для отображения из другой колонки")]
    public class DataFieldCompaund : DataField
    {
        public DataFieldCompaund()
        {
            ValueType = GingerValueType.Compaund;
            SelectType = CompaundSelectType.Reference;
        }

        [Configurable]
        public string DisplayFieldName { get; set; }

        [Configurable]
        public CompaundSelectType SelectType { get; set; }

        [Configurable(typeof(ConfigReferenceBook))]
        public int ReferenceID { get; set; }

        [Configurable(typeof(ConfigEntityInfo))]
        public int EntityID { get; set; }

        public override bool IsCompaund
        {
            get { return true; }
        }

        public override Type DataType
        {
            get { return Column != null ? Column.DataType : typeof(object); }
        }

        public override CompaundSelectType GetCompaundSelectorType()
        {
            return SelectType;
        }

        public override int GetSelectorReferenceID()
        {
            return ReferenceID;
        }

        public override int GetSelectorEntityID()
        {
            return EntityID;
        }

        /// <summary>
        /// The key with its display text, when the context holds both.
        /// </summary>
        public override object GetValue(IGingerValuesContext context)
        {
            object value = base.GetValue(context);
            if (value is CompaundItem || ValueUtils.IsNullOrDBNull(value))
            {
                return value;
            }
            if (!string.IsNullOrEmpty(DisplayFieldName) && context.Contains(DisplayFieldName))
            {
                return new CompaundItem(value, ValueUtils.ValueToString(context[DisplayFieldName]));
            }
            return value;
        }

        public override string GetDisplayValueFromContext(IGingerValuesContext context)
        {
            if (context == null)
            {
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(DisplayFieldName) && context.Contains(DisplayFieldName))
            {
                return ValueUtils.ValueToString(context[DisplayFieldName]);
            }
            return GetDisplayValue(base.GetValue(context));
        }

        /// <summary>
        /// The row's display column text, or the display text of the value itself.
        /// </summary>
        public object GetCompaundDisplayValue(DataRow row, object value)
        {
            if (row != null && !string.IsNullOrEmpty(DisplayFieldName) && row.Table.Columns.IndexOf(DisplayFieldName) >= 0)
            {
                DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
                return ValueUtils.ValueToString(row[DisplayFieldName, version]);
            }
            return GetDisplayValue(value);
        }
    }
}

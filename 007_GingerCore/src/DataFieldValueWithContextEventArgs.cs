/*
 * Event data carrying a field, a value for it and the values context the value belongs to; all
 * three are set once in the constructor.
 */
using System;

namespace GingerCore
{
    public class DataFieldValueWithContextEventArgs : EventArgs
    {
        public DataFieldValueWithContextEventArgs(DataField field, object value, IGingerValuesContext context)
        {
            Field = field;
            Value = value;
            Context = context;
        }

        public DataField Field { get; private set; }

        public object Value { get; private set; }

        public IGingerValuesContext Context { get; private set; }
    }
}

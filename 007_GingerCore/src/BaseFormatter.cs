/*
 * Turns any value into display text through one overridable method and offers itself to .NET
 * composite formatting as its own ICustomFormatter.
 */
using System;

namespace GingerCore
{
    /// <summary>
    /// A formatter that shows the value's text; subclasses override GetDisplayValue.
    /// </summary>
    public abstract class BaseFormatter : IGingerFormatter
    {
        public virtual bool AllowCreate
        {
            get { return false; }
        }

        public virtual bool AllowDismiss
        {
            get { return false; }
        }

        public virtual string GetDisplayValue(object value)
        {
            return ValueUtils.ValueToString(value);
        }

        /// <summary>
        /// The format string and provider are ignored, so a subclass that overrides GetDisplayValue
        /// changes this output as well.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            return GetDisplayValue(arg);
        }

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            // Any other requested format type gets null.
            return null;
        }
    }
}

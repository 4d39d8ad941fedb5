using System;
using System.Collections.Generic;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// The edited value of one field. It remembers the value it was loaded with (RejectChanges
    /// goes back to it) and tells its listeners and its set when the value changes. An empty
    /// value is null, never DBNull.
    /// </summary>
    public class ValueController
    {
        private readonly List<IValueControllerListener> _listeners = new List<IValueControllerListener>();
        private object _value;
        private object _originalValue;

        public ValueController(DataField field)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }
            Field = field;
        }

        /// <summary>
        /// A controller for a configured command parameter, named by its context name.
        /// </summary>
        public ValueController(ConfigParameter parameter) : this(DataField.Create(parameter))
        {
        }

        public DataField Field { get; private set; }

        /// <summary>
        /// The set the controller belongs to, or null.
        /// </summary>
        public ValueControllerSet ValueControllers { get; internal set; }

        public string Caption
        {
            get { return Field.Caption; }
        }

        public string Description
        {
            get { return Field.Description; }
        }

        public string Format
        {
            get { return Field.Format; }
        }

        public GingerValueType ValueType
        {
            get { return Field.ValueType; }
        }

        public ValueControllerState State
        {
            get { return Field.Editable ? ValueControllerState.Free : ValueControllerState.ReadOnly; }
        }

        public ValueControllerValueState ValueState { get; private set; }

        public object Value
        {
            get { return _value; }
            set
            {
                object newValue = Normalize(value);
                bool changed = !SameValue(_value, newValue);
                _value = newValue;
                ValueState = SameValue(_originalValue, newValue) ? ValueControllerValueState.Unchanged : ValueControllerValueState.Changed;
                if (changed)
                {
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// The stored form of the value: the key of a compound item.
        /// </summary>
        public object KeyValue
        {
            get { return Field.GetKeyValue(_value); }
        }

        public string DisplayValue
        {
            get { return Field.GetDisplayValue(_value); }
        }

        public bool ValueIsCompaund
        {
            get { return _value is CompaundItem; }
        }

        /// <summary>
        /// Checks a value an editor is about to store. On failure the controller keeps its value
        /// and its state says that an edit was not submitted.
        /// </summary>
        public bool ValidateValue(object value, out string message)
        {
            if (Field.ValidateValue(Normalize(value), out message))
            {
                return true;
            }
            ValueState = ValueControllerValueState.Err_EditValue_NotSubmitted;
            return false;
        }

        public void DismissValue()
        {
            Value = Field.DismissValue;
        }

        /// <summary>
        /// Goes back to the value the controller was loaded with.
        /// </summary>
        public void RejectChanges()
        {
            bool changed = !SameValue(_value, _originalValue);
            _value = _originalValue;
            ValueState = ValueControllerValueState.Unchanged;
            if (changed)
            {
                OnValueChanged();
            }
            else
            {
                NotifyListeners();
            }
        }

        public void AddListener(IValueControllerListener listener)
        {
            if (listener != null && !_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void RemoveListener(IValueControllerListener listener)
        {
            _listeners.Remove(listener);
        }

        public bool ValueAsBoolean()
        {
            return ValueUtils.ValueAsBool(KeyValue, false);
        }

        public int ValueAsInteger()
        {
            return ValueUtils.ValueAsInteger(KeyValue, 0);
        }

        public decimal ValueAsDecimal()
        {
            return ValueUtils.ValueAsDecimal(KeyValue, 0);
        }

        public DateTime ValueAsDateTime()
        {
            return ValueUtils.ValueAsDateTime(KeyValue, DateTime.Now);
        }

        public string ValueAsString()
        {
            return ValueUtils.ValueAsString(KeyValue, string.Empty);
        }

        /// <summary>
        /// Loads a value as the one to go back to. Listeners are told; the set's
        /// ControllerValueChanged is not, as nothing was edited (editors refresh their view).
        /// </summary>
        internal void Load(object value)
        {
            _value = Normalize(value);
            _originalValue = _value;
            ValueState = ValueControllerValueState.Unchanged;
            NotifyListeners();
        }

        private void OnValueChanged()
        {
            NotifyListeners();
            if (ValueControllers != null)
            {
                ValueControllers.OnControllerValueChanged(this);
            }
        }

        private void NotifyListeners()
        {
            foreach (IValueControllerListener listener in _listeners.ToArray())
            {
                listener.ResetValue();
            }
        }

        /// <summary>
        /// DBNull becomes null; a number, date or boolean of another type (a long from SQLite for
        /// a bool field, a date as text) becomes the field's type when it converts.
        /// </summary>
        private object Normalize(object value)
        {
            if (value == null || value is DBNull)
            {
                return null;
            }
            if (value is CompaundItem)
            {
                return value;
            }
            Type type = Field.DataType;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(bool) || type == typeof(DateTime) || ReflectionUtils.IsNumericDataType(type))
            {
                if (ValueUtils.TryConvert(value, type, out object converted) && converted != null)
                {
                    return converted;
                }
            }
            return value;
        }

        private static bool SameValue(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null && b == null;
            }
            if (a is CompaundItem || b is CompaundItem)
            {
                CompaundItem itemA = a as CompaundItem;
                CompaundItem itemB = b as CompaundItem;
                if (itemA == null || itemB == null)
                {
                    return false;
                }
                return Equals(itemA.Key, itemB.Key) && itemA.Display == itemB.Display;
            }
            return a.Equals(b);
        }
    }
}

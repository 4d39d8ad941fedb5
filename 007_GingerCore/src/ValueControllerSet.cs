using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// The edited values of a set of fields, as in a dialog or a document head: one controller
    /// per field, loaded from a context or a row and written back to a context or a row.
    /// </summary>
    public class ValueControllerSet : IValuesController, IEnumerable<ValueController>
    {
        private readonly List<ValueController> _controllers = new List<ValueController>();
        private readonly DataFieldSet _ownFields;

        public ValueControllerSet(GingerAppManager appManager)
        {
            AppManager = appManager;
            _ownFields = new DataFieldSet(appManager);
        }

        public ValueControllerSet(DataFieldSet fields) : this(fields, null)
        {
        }

        /// <summary>
        /// A controller for every field of the set, loaded with the context's values.
        /// </summary>
        public ValueControllerSet(DataFieldSet fields, IGingerValuesContext context)
            : this(fields == null ? null : fields.AppManager)
        {
            if (fields != null)
            {
                foreach (DataField field in fields)
                {
                    Add(new ValueController(field));
                }
            }
            if (context != null)
            {
                SetContextValues(context);
            }
        }

        public event EventHandler<ValueControllerEventArgs> ControllerValueChanged;

        public GingerAppManager AppManager { get; private set; }

        public int Count
        {
            get { return _controllers.Count; }
        }

        public ValueController this[int index]
        {
            get { return _controllers[index]; }
        }

        /// <summary>
        /// The controller of the named field, or null.
        /// </summary>
        public ValueController this[string fieldName]
        {
            get
            {
                int index = IndexOf(fieldName);
                return index < 0 ? null : _controllers[index];
            }
        }

        /// <summary>
        /// The controller of the field, or null.
        /// </summary>
        public ValueController this[DataField field]
        {
            get { return _controllers.Find(c => c.Field == field); }
        }

        /// <summary>
        /// Adds the controller to the set. A field that belongs to no field set joins the set's
        /// own, so that it reaches the application manager.
        /// </summary>
        public void Add(ValueController controller)
        {
            if (controller == null)
            {
                return;
            }
            if (controller.Field.FieldSet == null)
            {
                _ownFields.Add(controller.Field);
            }
            controller.ValueControllers = this;
            _controllers.Add(controller);
        }

        public bool Remove(string fieldName)
        {
            int index = IndexOf(fieldName);
            if (index < 0)
            {
                return false;
            }
            _controllers[index].ValueControllers = null;
            _controllers.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            foreach (ValueController controller in _controllers)
            {
                controller.ValueControllers = null;
            }
            _controllers.Clear();
            _ownFields.Clear();
        }

        public bool Contains(string fieldName)
        {
            return IndexOf(fieldName) >= 0;
        }

        public ValueController[] GetVisibleControllers()
        {
            return GetVisibleControllers(false);
        }

        /// <summary>
        /// The controllers of the visible fields; with separateFieldsIgnore, fields edited in a
        /// place of their own (Separate) are left out.
        /// </summary>
        public ValueController[] GetVisibleControllers(bool separateFieldsIgnore)
        {
            return _controllers.FindAll(c => c.Field.Visible && !(separateFieldsIgnore && c.Field.Separate)).ToArray();
        }

        public int GetVisibleCount()
        {
            return GetVisibleControllers().Length;
        }

        /// <summary>
        /// Loads every controller whose field the context has a value for.
        /// </summary>
        public void SetContextValues(IGingerValuesContext context)
        {
            if (context == null)
            {
                return;
            }
            foreach (ValueController controller in _controllers.ToArray())
            {
                if (controller.Field.IsCalculating || context.Contains(controller.Field.FieldName))
                {
                    controller.Load(controller.Field.GetValue(context));
                }
            }
        }

        public void SetRowValues(DataRow row)
        {
            if (row == null)
            {
                return;
            }
            SetContextValues(new GingerContext(row));
        }

        /// <summary>
        /// Writes each value into the row's column of the same name.
        /// </summary>
        public void FillDataRow(DataRow row)
        {
            if (row == null)
            {
                return;
            }
            foreach (ValueController controller in _controllers)
            {
                if (!controller.Field.IsVirtual && row.Table.Columns.IndexOf(controller.Field.FieldName) >= 0)
                {
                    DataUtils.SetRowValue(row, controller.Field, controller.Value);
                }
            }
        }

        /// <summary>
        /// Puts each stored value (DBNull for none) into the context under the field name and,
        /// when it has one, the parameter name; with onlyChanged, only the changed values.
        /// </summary>
        public void FillContext(GingerContext context, bool onlyChanged)
        {
            if (context == null)
            {
                return;
            }
            foreach (ValueController controller in _controllers)
            {
                if (onlyChanged && controller.ValueState == ValueControllerValueState.Unchanged)
                {
                    continue;
                }
                object value = controller.KeyValue ?? DBNull.Value;
                context.Add(controller.Field.FieldName, value);
                string parameterName = controller.Field.ParameterName;
                if (!string.IsNullOrEmpty(parameterName) && !string.Equals(parameterName, controller.Field.FieldName, StringComparison.OrdinalIgnoreCase))
                {
                    context.Add(parameterName, value);
                }
            }
        }

        public GingerContext GetContext()
        {
            GingerContext context = new GingerContext();
            FillContext(context, false);
            return context;
        }

        /// <summary>
        /// The stored value of the named field; DBNull when there is no such field or no value.
        /// </summary>
        public object GetValue(string fieldName)
        {
            ValueController controller = this[fieldName];
            if (controller == null)
            {
                return DBNull.Value;
            }
            return controller.KeyValue ?? DBNull.Value;
        }

        public object TryGetValue(string fieldName, object defaultValue)
        {
            object value = GetValue(fieldName);
            return ValueUtils.IsNullOrDBNull(value) ? defaultValue : value;
        }

        /// <summary>
        /// Loads every controller with its field's default value.
        /// </summary>
        public void ResetToDefaultValues()
        {
            foreach (ValueController controller in _controllers.ToArray())
            {
                controller.Load(controller.Field.GetDefaultValue(AppManager));
            }
        }

        internal void OnControllerValueChanged(ValueController controller)
        {
            ControllerValueChanged?.Invoke(this, new ValueControllerEventArgs(controller));
        }

        private int IndexOf(string fieldName)
        {
            return _controllers.FindIndex(c => string.Equals(c.Field.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<ValueController> GetEnumerator()
        {
            return _controllers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _controllers.GetEnumerator();
        }
    }
}

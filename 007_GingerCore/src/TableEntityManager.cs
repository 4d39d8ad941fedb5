/*
 * Backs a cached entity with the table of a data controller chosen by TableControllerID. InitStore
 * must succeed first, since every other override uses the controller it resolves. Reads return the
 * controller's table after it loads, appends take the new record's key from the added row, and
 * updates and deletes pass the values with the key under the controller's key field.
 */
using System.Data;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// An entity cached in memory whose store is the table of a table controller; changes go
    /// through the controller.
    /// </summary>
    [ConfigHidden]
    public class TableEntityManager<T> : DataEntityManager<T> where T : class, new()
    {
        /// <summary>
        /// Set only by InitStore and stays null until it runs.
        /// </summary>
        private IDataTableController _controller;

        [Configurable(typeof(ConfigDataTableController))]
        [PropertyDisplayName("Контроллер таблицы")]
        public int TableControllerID { get; set; }

        public IDataTableController TableController
        {
            get { return _controller; }
        }

        protected override bool InitStore()
        {
            // An ID of zero or less, or a controller that is not a table controller, leaves this
            // null.
            _controller = TableControllerID > 0 ? AppManager.GetDataController(TableControllerID, null, null, false) as IDataTableController : null;
            if (_controller == null)
            {
                AppManager.SendConfigurationError("Не задан контроллер таблицы значений", GetDisplayName());
                return false;
            }
            return true;
        }

        protected override DataTable ReadStore()
        {
            // Null when the controller fails to load its data.
            return _controller.LoadData() ? _controller.Table : null;
        }

        protected override bool StoreAppend(GingerContext values, out object key)
        {
            key = null;
            DataRow row = _controller.AddRow(values);
            if (row == null)
            {
                return false;
            }
            // The key comes from the new row's column named by the controller's key field.
            key = row[_controller.KeyFieldName];
            return true;
        }

        protected override bool StoreUpdate(GingerContext values)
        {
            return _controller.Update(WithControllerKey(values));
        }

        protected override bool StoreDelete(GingerContext values)
        {
            return _controller.Delete(WithControllerKey(values));
        }

        /// <summary>
        /// The controller finds a record by its own key field, which may be named otherwise than
        /// the key property.
        /// </summary>
        private GingerContext WithControllerKey(GingerContext values)
        {
            // Adds the key to the caller's own context; a value already under that name is kept.
            if (!values.Contains(_controller.KeyFieldName))
            {
                values.Add(_controller.KeyFieldName, values[KeyPropertyName]);
            }
            return values;
        }
    }
}

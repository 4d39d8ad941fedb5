/*
 * Shows the rows of a configured table controller, selected by a document's values, and passes
 * every list operation through to the controller's view. SetAppManager must run first: it reads
 * the configuration, creates the controller and its view, and subscribes to the view's list
 * changes. SetDocument then feeds the document's values into the controller's select context and
 * refreshes. The view's list-changed event is raised again as this object's ObjectsListChanged.
 * Release unsubscribes and releases the view and controller, after which the checked list members
 * return their empty values.
 */
using System;
using GingerCore.Config;
using GingerCore.Data;

namespace GingerCore
{
    /// <summary>
    /// A presentation of a document's rows: the rows a table controller selects for the values
    /// of the document (or of the select context given), shown and edited through the
    /// controller's view.
    /// </summary>
    [ConfigDisplayName("Таблица документа")]
    [ConfigDescription("Записи таблицы, выбранные по значениям документа")]
    public class DataPresentationQueryTableDocument : IDataPresentation, IGingerDocumentComponent, IGingerComponent
    {
        /// <summary>
        /// The configuration item. While it is null, ConfigID, the display name and the description
        /// fall back to 0, the type name and an empty string.
        /// </summary>
        private ConfigDataPresentation _config;
        private IDataTableController _controller;
        /// <summary>
        /// Null before a successful SetAppManager and after Release. Most list members check it and
        /// return 0, false, null, -1 or an empty array.
        /// </summary>
        private IGingerDataObjectsCollection _view;

        [Configurable(typeof(ConfigDataTableController)), ConfigImportant]
        [PropertyDisplayName("Таблица")]
        [PropertyDescription("Таблица, команда выборки которой получает значения документа")]
        public int TableControllerID { get; set; }

        public int ConfigID
        {
            get { return _config == null ? 0 : _config.ID; }
        }

        public GingerAppManager AppManager { get; private set; }

        public IGingerDocument Document { get; private set; }

        public string GetDisplayName()
        {
            return _config == null ? GetType().Name : _config.DisplayName;
        }

        public string GetDescription()
        {
            return _config == null ? string.Empty : _config.Description;
        }

        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // AppManager and the configuration are kept even when the method returns false.
            AppManager = value;
            _config = config as ConfigDataPresentation;
            if (AppManager == null || _config == null)
            {
                return false;
            }
            // Applying the configuration's extended properties to this object comes before the
            // controller lookup that reads TableControllerID.
            _config.GetExtendedConfigProperties().Apply(this);
            // A controller that is missing, or is not a table controller, is reported as a
            // configuration error and leaves the presentation without a view.
            _controller = AppManager.GetDataController(TableControllerID, new GingerContext(), null, false) as IDataTableController;
            if (_controller == null)
            {
                AppManager.SendConfigurationError("Не задана таблица представления", _config.DisplayName);
                return false;
            }
            _view = _controller.CreateView();
            _view.ObjectsListChanged += View_ObjectsListChanged;
            return true;
        }

        public void SetDocument(IGingerDocument value)
        {
            Document = value;
            // The document's current values become the select context; value must not be null.
            SetSelectContext(value.ValuesController.GetContext());
        }

        public int GetSelectCommandID()
        {
            // Returns 0 when there is no controller or its configuration finds no select command.
            ConfigCommand command = _controller == null ? null : _controller.Configuration.DetectSelectCommand();
            return command == null ? 0 : command.ID;
        }

        /// <summary>
        /// The controller selects again with the values.
        /// </summary>
        public void SetSelectContext(GingerContext context)
        {
            if (_controller == null)
            {
                return;
            }
            // The given values are merged into the controller's existing select context, then the
            // view is refreshed with index -1.
            _controller.SelectContext.Join(context, true);
            _view.ExecuteRefresh(-1);
        }

        public void SetSelectContext(IGingerValuesContext context)
        {
            // A context that is null or not a GingerContext becomes an empty one, so only the
            // refresh takes effect.
            SetSelectContext(context as GingerContext ?? new GingerContext());
        }

        /// <summary>
        /// Rereads the rows, so that the row of the key (added or changed by a command) is in
        /// the list; true when it is.
        /// </summary>
        public bool InsureKey(object key)
        {
            // Without a view there is nothing to reread, so the key counts as absent.
            if (_view == null)
            {
                return false;
            }
            _view.ExecuteRefresh(-1);
            return _view.IndexOf(key) >= 0;
        }

        private void View_ObjectsListChanged(object sender, EventArgs e)
        {
            RaiseListChanged();
        }

        public void Release()
        {
            if (_view != null)
            {
                // Unsubscribing before releasing the view stops its later changes from reaching
                // this object's subscribers. The view is released before the controller that
                // created it.
                _view.ObjectsListChanged -= View_ObjectsListChanged;
                _view.Release();
                _view = null;
            }
            _controller?.Release();
            _controller = null;
        }

        public void Dispose()
        {
            // Dispose does the same as Release, so calling either more than once only releases
            // what is still held.
            Release();
        }

        #region IGingerDataObjectsCollection through the controller's view

        public event EventHandler ObjectsListChanged;

        public void RaiseListChanged()
        {
            // Raised with this object, not the view, as the sender.
            ObjectsListChanged?.Invoke(this, EventArgs.Empty);
        }

        public int Count
        {
            get { return _view == null ? 0 : _view.Count; }
        }

        public DataFieldSet DataFields
        {
            get { return _view?.DataFields; }
        }

        public bool IsEditable
        {
            get { return _view != null && _view.IsEditable; }
        }

        public bool IsRefreshable
        {
            get { return _view != null && _view.IsRefreshable; }
        }

        public bool AllowAdd
        {
            get { return _view != null && _view.AllowAdd; }
        }

        public bool AllowUpdate
        {
            get { return _view != null && _view.AllowUpdate; }
        }

        public bool AllowRemove
        {
            get { return _view != null && _view.AllowRemove; }
        }

        public ITotalCalculator TotalCalculator
        {
            get { return _view?.TotalCalculator; }
        }

        public DataFieldsColorFormatBuilder ConditionManager
        {
            get { return _view?.ConditionManager; }
        }

        /// <summary>
        /// GetValue, GetContext and GetKey use the view without a null check, so they need a
        /// successful SetAppManager.
        /// </summary>
        public object GetValue(DataField field, int index)
        {
            return _view.GetValue(field, index);
        }

        public object GetValue(string fieldName, int index)
        {
            return _view.GetValue(fieldName, index);
        }

        public IGingerValuesContext GetContext(int index)
        {
            return _view.GetContext(index);
        }

        public DataFieldSet GetDataFieldSet(GingerAppManager appManager)
        {
            return _view?.GetDataFieldSet(appManager);
        }

        public object GetKey(int index)
        {
            return _view.GetKey(index);
        }

        public int IndexOf(object key)
        {
            // Returns -1 when the key is not found, and also when there is no view.
            return _view == null ? -1 : _view.IndexOf(key);
        }

        public bool SetValue(object value, int index, string fieldName)
        {
            return _view != null && _view.SetValue(value, index, fieldName);
        }

        public bool ExecuteRefresh(int index = -1)
        {
            return _view != null && _view.ExecuteRefresh(index);
        }

        public int ExecuteAppend(GingerContext values)
        {
            return _view == null ? -1 : _view.ExecuteAppend(values);
        }

        public bool ExecuteUpdate(int index, GingerContext values)
        {
            return _view != null && _view.ExecuteUpdate(index, values);
        }

        public bool ExecuteRemove(IGingerValuesContext context)
        {
            return _view != null && _view.ExecuteRemove(context);
        }

        public bool ExecuteRemove(int index)
        {
            return _view != null && _view.ExecuteRemove(index);
        }

        public ValueControllerSet GetValuesControllerAdd(GingerContext defaultValues)
        {
            return _view?.GetValuesControllerAdd(defaultValues);
        }

        public ValueControllerSet GetValuesControllerUpdate(int index)
        {
            return _view?.GetValuesControllerUpdate(index);
        }

        public ConfigItem GetOwnerConfiguration()
        {
            return _config;
        }

        public GingerEntityContext GetGlobalEntityContext(int index)
        {
            return _view?.GetGlobalEntityContext(index);
        }

        public int[] GetAcceptableReferenceBooksID()
        {
            // Returns an empty array, not null, when there is no view.
            return _view == null ? new int[0] : _view.GetAcceptableReferenceBooksID();
        }

        #endregion
    }
}

/*
 * Component that shows the rows of a configured table controller in the inherited data objects
 * grid. SetAppManager must run first: it stores the configuration entry that GetConfigID,
 * GetDescription and GetDisplayName read, then binds the grid to the controller.
 */
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using GingerCore.DataFormatters;


namespace WeldaRel
{
    [ConfigDescriptionAttribute("Просмотр данных контроллера таблиц через DataObjectsGrid")]
    public class DataObjectsBrowserComponent : GingerDataObjectsGridBroswer, IVisualGingerComponent
    {
        private ConfigGingerComponent _config;

        protected override int GetConfigID()
        {
            return _config.ID;
        }

        [Configurable(typeof(ConfigDataTableController))]
        [PropertyDisplayName("Контроллер")]
        public int TableControllerID { get; set; }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }

            _config = config as ConfigGingerComponent;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            _config.GetExtendedConfigProperties().Apply(this);

            // TableControllerID is read only after the configured properties are applied to this
            // object; a missing controller, or one that is not an IDataTableController, makes the
            // call return false without a configuration error.
            IDataTableController tc = AppManager.GetDataController(TableControllerID) as IDataTableController;
            if (tc == null)
            {
                return false;
            }

            // Field sets with virtual fields are bound as a row collection; otherwise the
            // controller is bound as a data view.
            if (tc.DataFields.HasVirtualFields)
            {
                SetTableControllerAsRowsCollection(tc);
            }
            else
            {
                SetTableControllerAsDataView(tc);
            }

            return true;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DataObjectsBrowserComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "DataObjectsBrowserComponent";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

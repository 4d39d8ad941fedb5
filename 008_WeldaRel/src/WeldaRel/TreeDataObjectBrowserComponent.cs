/*
 * A grid-based browser that shows data rows as a tree, configured from a ConfigGingerComponent.
 * SetAppManager is the entry point. It stores the config, copies the extended configuration values
 * onto the Configurable properties, resolves the table controller and the two icons, and hands a
 * TreeGingerDataRowsView to the base class. GetConfigID, GetDescription and GetDisplayName read
 * _config, so they depend on SetAppManager having received a ConfigGingerComponent.
 */
using System;
using System.Windows.Forms;

using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    public class TreeDataObjectBrowserComponent : GingerDataObjectsGridBroswer, IVisualGingerComponent
    {
        /// <summary>
        /// Null until SetAppManager receives a ConfigGingerComponent.
        /// </summary>
        ConfigGingerComponent _config;

        /// <summary>
        /// идентификатор контролера, обеспечивающего сбор данных
        /// </summary>
        [GingerCore.Config.Configurable(typeof(GingerCore.Config.ConfigDataTableController))]
        public int TableControllerID { get; set; }
        /// <summary>
        /// имя поля родителя
        /// </summary>
        [GingerCore.Config.Configurable]
        public string ParentFieldName { get; set; }
        /// <summary>
        /// имя поля с отображаемым значением
        /// </summary>
        [GingerCore.Config.Configurable]
        public string DisplayFieldName { get; set; }

        [GingerCore.Config.Configurable]
        [PropertyDefaultValue(0)]
        public int RootValue { get; set; }

        /// <summary>
        /// идентификатор ресурса изображения для единичных объектов
        /// </summary>
        [GingerCore.Config.Configurable(typeof(GingerCore.Config.ConfigImageResource))]
        [GingerCore.Config.ConfigDisposable(0)]
        public int ImageSingleID { get; set; }
        /// <summary>
        /// идентификатор ресурса изображения для групп объектов
        /// </summary>
        [GingerCore.Config.Configurable(typeof(GingerCore.Config.ConfigImageResource))]
        [GingerCore.Config.ConfigDisposable(0)]
        public int ImageParentID { get; set; }               

        protected override int GetConfigID()
        {
            return _config.ID;
        }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        /// <summary>
        /// Returns false when the manager is null, when the config is of the wrong type (which is
        /// reported as a configuration error), when no table controller is found, or when building
        /// the tree throws (which is reported as a message). AppManager stays assigned even when
        /// this returns false.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;

            if (AppManager == null)
                return false;

            this._config = config as ConfigGingerComponent;

            if (this._config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            // Must come before the lookups below, because TableControllerID, the field names,
            // RootValue and both image IDs are filled in from the configuration here.
            this._config.GetExtendedConfigProperties().Apply(this);            

            IDataTableController controller = AppManager.GetDataController(this.TableControllerID, null) as IDataTableController;

            if (controller == null)            
                return false;

            // Built-in icons are used unless an image resource is found for the configured ID.
            System.Drawing.Image imageSingle = Properties.Resources.folder_16;
            System.Drawing.Image imageParent = Properties.Resources.folders_16;

            ConfigImageResource image = AppManager.ConfigManager.ImageResources.Find(ImageSingleID);

            if (image != null)
            {
                imageSingle = VisualComponentManagerWinForms.GetImage(image);
            }

            ConfigImageResource image2 = AppManager.ConfigManager.ImageResources.Find(ImageParentID);

            if (image2 != null)
            {
                imageParent = VisualComponentManagerWinForms.GetImage(image2);
            }

            // Any exception while building or binding the tree is sent as an error message instead
            // of being passed to the caller.
            try
            {
                TreeGingerDataRowsView trv = new TreeGingerDataRowsView(controller, ParentFieldName, DisplayFieldName, RootValue);

                this.SetTreeDataObjectsCollection(trv, imageSingle, imageParent);
            }
            catch (Exception ex)
            {
               AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
               return false;
            }            

            return true;
        }
    }
}

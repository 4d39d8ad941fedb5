/*
 * Edits a property that holds a list of item IDs by hosting a ConfigItemsCollectionEditor whose
 * own buttons are hidden. SetConfigItemProperty looks up the property by name, picks a
 * configuration manager and passes both to the inner editor. GetCollectionString returns the inner
 * editor's SelectedString. FindProperty is also used by ConfigDictionaryEditor.
 */
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Config
{
    /// <summary>
    /// Edits a property of a configuration item that holds a list of item IDs, for a dialog that
    /// has OK and Cancel of its own.
    /// </summary>
    public partial class ConfigIDSetEditor : UserControl
    {
        private ConfigComponentProperty _property;

        public ConfigIDSetEditor()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GingerAppManager AppManager { get; set; }

        /// <summary>
        /// Loads the item's property, an ordinary or an extended one.
        /// </summary>
        public void SetConfigItemProperty(ConfigItem item, string propertyName)
        {
            _property = FindProperty(item, propertyName);
            // Manager order: the developer's manager first, then the item's own, then the
            // application's.
            ConfigurationManager manager = AppManager != null && AppManager.ConfigDeveloper != null ? AppManager.ConfigDeveloper.ConfigManager : null;
            if (manager == null)
            {
                manager = item.ConfigManager ?? (AppManager == null ? null : AppManager.ConfigManager);
            }
            configItemsCollectionEditor1.ParentObject = item;
            configItemsCollectionEditor1.EditPropertyName = propertyName;
            configItemsCollectionEditor1.SetConfigComponentProperty(_property, manager);
        }

        public string GetCollectionString()
        {
            return configItemsCollectionEditor1.SelectedString;
        }

        public string GetEditedPropertyDescription()
        {
            if (_property == null)
            {
                return string.Empty;
            }
            // Falls back to the display name when there is no description, and returns empty when
            // no property was found.
            return string.IsNullOrEmpty(_property.Description) ? _property.DisplayName : _property.Description;
        }

        /// <summary>
        /// Ordinary properties are searched first. Extended ones are searched only if the name is
        /// not found and the item reports it as extended. Otherwise the result is null.
        /// </summary>
        internal static ConfigComponentProperty FindProperty(ConfigItem item, string propertyName)
        {
            ConfigComponentPropertiesSet set = new ConfigComponentPropertiesSet();
            set.Retrieve(item, true);
            ConfigComponentProperty property = set.Find(propertyName);
            if (property == null && item.IsExtendedProperty(propertyName))
            {
                property = item.GetExtendedConfigProperties().Find(propertyName);
            }
            return property;
        }
    }
}

using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// The usual non-visual component: it keeps the program and its configuration, applies the
    /// configured properties and then lets the class check them (InitInstanceProperties).
    /// </summary>
    public abstract class GingerComponentBase : IGingerComponent
    {
        private ConfigGingerComponent _config;

        public int ConfigID
        {
            get { return _config == null ? 0 : _config.ID; }
        }

        public GingerAppManager AppManager { get; private set; }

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
            return InitInstanceProperties();
        }

        /// <summary>
        /// Called once the configured properties are set: checks them and prepares the instance.
        /// </summary>
        protected abstract bool InitInstanceProperties();

        public virtual void Release()
        {
            AppManager = null;
        }

        public void Dispose()
        {
            Release();
        }
    }
}

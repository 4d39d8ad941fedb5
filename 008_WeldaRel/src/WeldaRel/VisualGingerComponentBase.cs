using System.Windows.Forms;

using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    /// <summary>
    /// The base for Visual element of VisualComponents system (specific classes for Visual Control are inheriting this control and impelemnting the IVisualComponentControl interface) 
    /// </summary>
    public class VisualGingerComponentBase : UserControl, IGingerComponent
    {
        /// <summary>
        /// The associated Component configuration
        /// </summary>
        ConfigGingerComponent _config;

        /// <summary>
        /// Returns 0 while no configuration is attached, so 0 stands for "not configured" until
        /// SetAppManager has accepted a ConfigGingerComponent.
        /// </summary>
        int GetConfigID()
        {
            if (_config == null)
                return 0;
            else
                return _config.ID;
        }


        public int ConfigID { get { return GetConfigID(); } }

        /// <summary>
        /// A reference to the Ginger App Objects Manager 
        /// </summary>
        public GingerAppManager AppManager { get; private set; }



        /// <summary>
        /// Called after the AppManager setup is done, allow the derived class to run custom logic
        /// </summary>
        /// <returns>If the logic is true, it return true, else return false</returns>
        protected virtual bool AfterSetAppManager()
        {
            return true;
        }


        public string GetDescription()
        {
            if (_config == null)
                return string.Empty;
            else
                return _config.Description;
        }

        public string GetDisplayName()
        {
            if (_config == null)
                return string.Empty;
            else
                return _config.DisplayName;
        }


        /// <summary>
        /// Only drops the AppManager reference; the configuration stays attached, so ConfigID,
        /// GetDescription and GetDisplayName keep returning its values after release.
        /// </summary>
        public virtual void Release()
        {
            if (AppManager != null)
            {                
                AppManager = null;
            }
        }


        /// <summary>
        /// This should be called right after the control is created. In addition some other logic can be dependent on AppManager reference which is available after this call.
        /// </summary>
        /// <param name="value">The Ginger AppManager object</param>
        /// <param name="config">The Component Configuration</param>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // AppManager is assigned before either check, so a failed call still leaves it set;
            // with a null manager it is cleared and _config keeps any earlier value.
            AppManager = value;

            if (AppManager == null)
            {
                return false;
            }


            // A config of any other ConfigItem type becomes null here and is reported back through
            // the manager rather than thrown.
            _config = config as ConfigGingerComponent;

            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            // Extended properties are applied before AfterSetAppManager, so derived classes see a
            // configured control in their hook.
            _config.GetExtendedConfigProperties().Apply(this);            
            

            // The overall result is whatever the derived hook returns; the base hook always
            // returns true.
            return AfterSetAppManager();


        }

    }
}

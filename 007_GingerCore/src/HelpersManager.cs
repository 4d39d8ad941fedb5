using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// The helper windows of the program: which helpers the configuration offers, which are
    /// open, and which were open when the program last closed.
    /// </summary>
    public class HelpersManager
    {
        private const string LAST_HELPERS_KEY = "LastHelpers";

        private readonly GingerAppManager _appManager;
        private readonly List<IHelper> _helpers = new List<IHelper>();

        public HelpersManager(GingerAppManager appManager)
        {
            _appManager = appManager;
        }

        /// <summary>
        /// The configured components that are helpers.
        /// </summary>
        public ConfigGingerComponent[] GetAvailableConfigs()
        {
            return _appManager.ConfigManager.Components.GetItems()
                .Where(c => c.GetComponentType() != null && typeof(IHelper).IsAssignableFrom(c.GetComponentType()))
                .ToArray();
        }

        /// <summary>
        /// The open helper of the configuration, or a new one.
        /// </summary>
        public IHelper GetHelper(int configID)
        {
            IHelper helper = _helpers.FirstOrDefault(h => h.ConfigID == configID);
            if (helper != null)
            {
                return helper;
            }
            helper = _appManager.CreateComponent(configID) as IHelper;
            if (helper == null)
            {
                return null;
            }
            Add(helper);
            return helper;
        }

        /// <summary>
        /// A helper shown elsewhere (a tab opened from a menu) also follows the program's values.
        /// </summary>
        internal void Add(IHelper helper)
        {
            _helpers.Add(helper);
            if (helper is Control control)
            {
                control.Disposed += Helper_Disposed;
            }
        }

        private void Helper_Disposed(object sender, EventArgs e)
        {
            if (!_appManager.IsExiting)
            {
                _helpers.Remove((IHelper)sender);
            }
        }

        public int[] GetLastIDs()
        {
            return _appManager.Settings.ReadIntegerArray(_appManager.ConfigManager.ConfigurationID, LAST_HELPERS_KEY, 0)
                .Where(id => id > 0).ToArray();
        }

        /// <summary>
        /// Remembers the helpers open now, for "open last" at the next start.
        /// </summary>
        internal void SaveLastIDs()
        {
            _appManager.Settings.SaveIntegerArray(_appManager.ConfigManager.ConfigurationID, LAST_HELPERS_KEY,
                _helpers.Select(h => h.ConfigID).Distinct().ToArray());
        }

        /// <summary>
        /// Helpers in windows of their own close with the window; one in the main form closes
        /// through the visual manager.
        /// </summary>
        public void CloseAllHelpers()
        {
            SaveLastIDs();
            foreach (IHelper helper in _helpers.ToArray())
            {
                Form form = (helper as Control)?.FindForm();
                if (form != null && !(form is IVisualMainObject))
                {
                    form.Close();
                }
                else if (helper is IVisualGingerElement element && _appManager.VisualComponentsManager != null)
                {
                    _appManager.VisualComponentsManager.Close(element);
                }
                _helpers.Remove(helper);
            }
        }

        public void SetAllHelpersEnableValue(bool value)
        {
            foreach (IHelper helper in _helpers)
            {
                helper.ListenContextEnabled = value;
            }
        }

        /// <summary>
        /// Helpers that listen to the program's current values reload after they change.
        /// </summary>
        internal void ReloadListening()
        {
            foreach (IHelper helper in _helpers.Where(h => h.ListenContextEnabled).ToArray())
            {
                helper.Reload();
            }
        }
    }
}

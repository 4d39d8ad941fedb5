using System;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace chznak.winforms
{
    /// <summary>
    /// A visual component showing the goods lines of a shipment; "Загрузить" reads the source
    /// again through LoadSource, which a subclass supplies.
    /// </summary>
    public partial class ShipmentDocumentRowsLinker : UserControl
    {
        private ConfigGingerComponent _config;

        public ShipmentDocumentRowsLinker()
        {
            InitializeComponent();
        }

        public int ConfigID
        {
            get { return _config == null ? 0 : _config.ID; }
        }

        public GingerAppManager AppManager { get; private set; }

        public string Caption
        {
            get { return GetDisplayName(); }
        }

        public bool Closeable
        {
            get { return true; }
        }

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
            return true;
        }

        public virtual void Release()
        {
            AppManager = null;
        }

        public void SetShipmentDocument(ShipmentDocument document)
        {
            rowsViewer.SetShipmentDocument(document);
        }

        protected virtual void LoadSource()
        {
        }

        private void btnLoadSource_Click(object sender, EventArgs e)
        {
            try
            {
                LoadSource();
            }
            catch (Exception ex)
            {
                AppManager?.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
            }
        }
    }
}

/*
 * A table browser whose edit action opens a document instead of an edit dialog. SetAppManager must
 * run first: it stores the manager, takes the component configuration and applies its extended
 * properties to this object. Only after that does it look up the table controller by
 * ControllerTableID. ExecuteEditDialog then opens DocumentTypeID with the current row's key value.
 */
using GingerCore;
using GingerCore.Config;
using System.Windows.Forms;

namespace WeldaRel
{
	public class TableControllerBrowserDocuments : TableControllerBrowser, IVisualGingerComponent
	{
		#region IGingerComponent

		GingerCore.Config.ConfigGingerComponent _config;

		public int ConfigID
		{
			// _config stays null until SetAppManager accepts a ConfigGingerComponent.
			get { return _config.ID; }
		}

		[Configurable(typeof(ConfigDocument))]
		public int DocumentTypeID{ get; set; }

		[Configurable(typeof(ConfigDataTableController))]
		public int ControllerTableID { get; set; }
		
		/// <summary>
		/// Opens the document of the current row
		/// </summary>
		protected override void ExecuteEditDialog()
		{
			// The key value is read from the current row under the controller's KeyFieldName, so
			// both SetAppManager and a current row are needed here.
			AppManager.OpenDocument(DocumentTypeID,
			                        GetCurrentRow()[TableController.KeyFieldName]);
		}

		public GingerCore.GingerAppManager AppManager{get; private set;}

		public string GetDescription() { return _config.Description; }
		
		public string GetDisplayName() {return _config.DisplayName;	}
		
		public bool SetAppManager(GingerCore.GingerAppManager value, 
		                          GingerCore.Config.ConfigItem config)
		{
			AppManager = value;
			
			// Check that AppManager and configuration are good
			if(AppManager == null)
				return false;
			
			// A config of any other type is reported through SendConfigurationError and setup
			// fails, but AppManager stays assigned.
			if(config is ConfigGingerComponent)
				_config = config as ConfigGingerComponent;
			else
			{
				AppManager.SendConfigurationError(this, config);
				return false;
			}
				
			// Apply configurations to this object
			_config.GetExtendedConfigProperties().Apply(this);

			// Get reference to the table controller
			TableController = AppManager.GetDataController(ControllerTableID)
	 									as IDataTableController;
			
			// The "as" cast yields null for controllers that are not IDataTableController, which
			// makes setup report false.
			return TableController != null;
		}
		
		#endregion
	}
}

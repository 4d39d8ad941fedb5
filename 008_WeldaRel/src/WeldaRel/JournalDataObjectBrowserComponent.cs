/*
 * A journal of documents: a configurable data-objects grid browser bound to a table controller,
 * where choosing a row opens the document that row refers to. SetAppManager must run before use.
 * It applies the configured properties, checks that a document type or a type field is set, and
 * fetches the table controller. It then adds a Period button for periodical controllers and an Add
 * button for a document type that allows adding, and binds the controller's view and edit buttons.
 * Selecting a row raises SelectContext, whose handler reads the document number from the row's
 * fields, and also the type when DocumentTypeID is 0, and asks the app manager to open that
 * document.
 */
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;

namespace WeldaRel
{
  [ConfigDisplayName( "Журнал вер. 2" )]
  [ConfigDescription( "Журнал документов на основе автопредставления контроллера таблицы" )]
  public class JournalDataObjectBrowserComponent : GingerDataObjectsGridBroswer, IVisualGingerComponent
  {
    // Флаг существования кнопки создания нового документа.
    // Если флаг взведён, то настройка обработчика добавления других документов начинается со второго элемента списка.
    private bool _newDocumentButtonExists;

    private ConfigGingerComponent _config;
    /// <summary>
    /// _config is set by SetAppManager, so this works only after that call has succeeded.
    /// </summary>
    protected override int GetConfigID()
    {
      return _config.ID;
    }

    /// <summary>
    /// Only index 0 is shifted. Every other index passes through unchanged.
    /// </summary>
    protected override ToolStripDropDownButton AddTopMenu( ConfigMenuItem menu, int index = 0 )
    {
      // Если кнопка "Добавить" (новый документ) существует, добавленную кнопку разместить после неё.
      if( ( index == 0 ) && _newDocumentButtonExists )
      {
        return base.AddTopMenu( menu, 1 );
      }
      return base.AddTopMenu( menu, index );
    }

    /// <summary>
    /// Тип документов. Если задано нуль, то тип определяется по полю DocumentTypeFieldName.
    /// </summary>
    [Configurable( typeof( ConfigDocument ) )]
    [PropertyDisplayName( "Тип документа" )]
    [ConfigDisposable( 0 )]
    public int DocumentTypeID
    {
      get;
      set;
    }

    /// <summary>
    /// Поле, в котором содержится тип документа (если DocumentTypeID = 0).
    /// </summary>
    [Configurable]
    [PropertyDisplayName( "Поле типа" )]
    [ConfigDisposable( "" )]
    public string DocumentTypeFieldName
    {
      get;
      set;
    }

    /// <summary>
    /// Поле ключа (номера) документа в кортеже строки данных.
    /// </summary>
    [Configurable]
    [PropertyDisplayName( "Поле номера" )]
    public string DocumentIDFieldName
    {
      get;
      set;
    }

    /// <summary>
    /// Контроллер таблицы документов.
    /// </summary>
    [Configurable( typeof( ConfigDataTableController ) )]
    public int TableControllerID
    {
      get;
      set;
    }

    public string GetDescription()
    {
      return _config.Description;
    }

    public string GetDisplayName()
    {
      return _config.DisplayName;
    }

    public bool SetAppManager( GingerAppManager value, ConfigItem config )
    {
      AppManager = value;
      if( AppManager == null )
        return false;

      // Any config item other than a ConfigGingerComponent is reported as a configuration error,
      // and the component stays unbound.
      _config = config as ConfigGingerComponent;
      if( _config == null )
      {
        AppManager.SendConfigurationError( this, config );
        return false;
      }
      // This must come before the checks below, because they read DocumentTypeID,
      // DocumentTypeFieldName and TableControllerID, which this call fills in.
      _config.GetExtendedConfigProperties().Apply( this );

      if( ( DocumentTypeID == 0 ) && string.IsNullOrWhiteSpace( DocumentTypeFieldName ) )
      {
        AppManager.SendConfigurationError( "Не настроен тип документа" );
        return false;
      }

      // A missing controller, or one that is not an IDataTableController, makes setup fail without
      // reporting an error.
      IDataTableController dataController = AppManager.GetDataController( TableControllerID, null ) as IDataTableController;
      if( dataController == null )
      {
        return false;
      }

      // Периодические контроллеры получают специальную кнопку для обслуживания периода.
      if( dataController.GetType().Equals( typeof( PeriodicalTableControllerCommands ) ) )
      {
        // The type test is exact, so a subclass of PeriodicalTableControllerCommands gets no
        // Period button.
        var button = new ToolStripButton( Properties.Resources.calendar );
        button.Text = "Период";
        button.ToolTipText = "Выбрать период (количество дней до начала завтрашнего дня).";
        // The controller is kept in Tag so that BtnPeriod_Click can get it back without a field.
        button.Tag = dataController;
        ToolStrip.Items.Insert( 0, button );
        button.Click += BtnPeriod_Click;
      }

      if( DocumentTypeID != 0 )
      {
        // Кнопка создания нового документа.
        ConfigDocument docType = AppManager.ConfigManager.Documents.Find( DocumentTypeID );
        if( docType == null )
        {
          AppManager.SendConfigurationError( "Некорректный тип документа" );
          return false;
        }
        else if( docType.AllowAdd() )
        {
          // Интерфейс отображается только там, где разрешено добавление документов.
          var button = new ToolStripButton( VisualComponentManagerWinForms.GetImageSmall( docType ) );
          button.Text = "Добавить";
          button.ToolTipText = @"Добавить новый документ '" + docType.DisplayName + "'";
          button.Tag = docType;
          // It is inserted at position 0 after the Period button, so Add comes first and Period
          // second.
          ToolStrip.Items.Insert( 0, button );
          button.Click += BtnNewDoc_Click;
          _newDocumentButtonExists = true;
        }
      }

      SetDataCollection( dataController.CreateView(), dataController.Configuration, DataBrowserSelectionMode.Single );

      // The edit buttons follow the controller's command set and are shown only when it is
      // editable.
      if( dataController.CommandsSet.IsEditable )
      {
        SetEditButtonsVisible( true );
      }
      else
      {
        SetEditButtonsVisible( false );
      }
      Grid.RowHeadersVisible = false;
      // This is subscribed last, so rows open documents only once setup has fully succeeded.
      SelectContext += JournalDataObjectBrowserComponent_SelectContext;
      return true;
    }

    private void BtnNewDoc_Click( object sender, System.EventArgs e )
    {
      // The Add button's Tag holds the document type set in SetAppManager.
      ConfigDocument docType = ( sender as ToolStripButton ).Tag as ConfigDocument;
      AppManager.DocumentCreate( docType.ID.ToString() );
      // The grid's data list is refreshed after the create call returns.
      Grid.DataList.ExecuteRefresh();
    }

    /// <summary>
    /// Обработчик кнопки "Период" (периодический контроллер).
    /// </summary>
    private void BtnPeriod_Click( object sender, System.EventArgs e )
    {
      PeriodicalTableControllerCommands dataController = ( sender as ToolStripButton ).Tag as PeriodicalTableControllerCommands;
      if( dataController == null )
        return;
      int period;
      // The dialog starts at the controller's current period. The new value is applied only when
      // the dialog returns true.
      if( AppManager.ExecuteDialogInput( dataController.GetCurrentPeriod(), "Период в днях", "Выбрать период (количество дней до начала завтрашнего дня).", out period ) )
      {
        dataController.SetPeriod( period );
      }
    }

    private void JournalDataObjectBrowserComponent_SelectContext( object sender, GingerContextEventArgs e )
    {
      // For example, with DocumentTypeID 0 and a type field holding 7, the type passed is 7.
      // Otherwise the configured type is used and the type field is not read.
      if( DocumentTypeID == 0 )
      {
        // Тип документа определяется по полю кортежа.
        AppManager.OpenDocument( e.Context[ DocumentTypeFieldName ].ValueAsInteger(), e.Context[ DocumentIDFieldName ] );
      }
      else
      {
        // Тип документа задан в настройках.
        AppManager.OpenDocument( DocumentTypeID, e.Context[ DocumentIDFieldName ] );
      }
    }
  }
}

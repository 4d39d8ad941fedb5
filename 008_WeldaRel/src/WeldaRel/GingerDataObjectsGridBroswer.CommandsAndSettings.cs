/*
 * Adds the command, dialog, helper and settings services of the data grid browser control. Menu
 * commands turn the grid selection into either GingerContext objects or DataRow objects and pass
 * them to AppManager.ConfigMenuExec, after which the affected rows are refreshed and
 * RaiseListChanged is called. Add and edit dialogs are either embedded as a WinPanel over the grid
 * (tracked in _fronControlsList and finished by the WinPanelAdd_* handlers) or run modally through
 * AppManager. Helpers are deduplicated by configuration ID or by exact type before being created
 * and placed in a side panel or a floating panel. Column layout, color format and splitter
 * positions are stored through AppManager.Settings under the key returned by GetConfigID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using LanbeVex;
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using ReflectionUtils = GingerCore.ReflectionUtils;

using WeldaRel.Properties;

namespace WeldaRel
{
    public partial class GingerDataObjectsGridBroswer : UserControl, IVisualGingerTabElement, IVisualGingerDataBrowser, IHelperSuggestAcceptable, ILocatable
    {
        #region Services

        /// <summary>Выполнить команду для выделенных строк таблицы</summary>
        /// <param name="menu">Запись меню, команда которой выполняется</param>
        /// <remarks>В случае группового выделения команда выполняется поочередно для каждой выделенной строки</remarks>
        private void ExecuteMenuCommand(ConfigMenuItem menu)
        {
            // An empty grid has nothing to act on, so no command runs and nothing is refreshed.
            if (Grid.RowCount == 0)
            {
                return;
            }
            // A selection of two or more rows yields one context per selected row. Zero or one
            // selected row falls back to the row of the current cell.
            GingerContext[] contextList;
            // проверяем количество выделенных строк в таблице
            if (Grid.SelectedRows.Count > 1)
            {
                // создаём массив контекстов (по одному на каждую строку)
                contextList = new GingerContext[Grid.SelectedRows.Count];
                // Contexts are built in the order that SelectedRows enumerates them.
                for (int i = 0; i < Grid.SelectedRows.Count; i++)
                    contextList[i] = new GingerContext(Grid.DataList.GetContext(Grid.SelectedRows[i].Index));
            }
            else
            {
                contextList = new GingerContext[1];
                contextList[0] = new GingerContext(Grid.DataList.GetContext(Grid.CurrentCellRowIndex));
            }
            // A length of 1 can only come from the else branch above, because the multi-row branch
            // needs more than one selected row.
            if (contextList.Length == 1)
            {
                // единственная строка - обычная обработка
                AppManager.ConfigMenuExec(menu, new GingerContext(contextList[0]));
                // After a single-row command only the current row is re-read from its source.
                Grid.DataList.ExecuteRefresh(Grid.CurrentCellRowIndex);
            }
            else
            {
                // множественные строки - особая процедура
                AppManager.ConfigMenuExec(menu, contextList);
                // Each selected row is refreshed by index after the single batch call. This
                // assumes the selection is still the same once the command returns.
                for (int i = 0; i < Grid.SelectedRows.Count; i++)
                {
                    Grid.DataList.ExecuteRefresh(Grid.SelectedRows[i].Index);
                }
            }
            // принудительное обновление таблицы
            Grid.DataList.RaiseListChanged();
        }

        /// <summary>Выполнить компонентную команду для выделенных строк таблицы, когда это строки IDataRowsCollection-коллекции.</summary>
        /// <param name="menu">Запись меню, команда которой выполняется</param>
        /// <remarks>В случае группового выделения команда выполняется поочередно для каждой выделенной строки.</remarks>
        private void ExecuteMenuComponentOnDataRows(ConfigMenuItem menu)
        {
            // Only items whose action is RowsComponentMethodCall are accepted. Any other action
            // type is an exception here, not a reported configuration error.
            if (menu.Action != MenuActionType.RowsComponentMethodCall)
            {
                throw new Exception("Wrong action type for menu item");
            }
            // The rows are fetched through IGingerDataRowsCollection.GetRow, so a list without
            // that interface is reported as a configuration error and nothing runs.
            if (!ReflectionUtils.InterfaceImplemented(Grid.DataList.GetType(), typeof(IGingerDataRowsCollection)))
            {
                AppManager.SendConfigurationError("Source list is not DataRowsCollection");
                return;
            }
            // An empty grid ends the call only after the action type and list type have been
            // validated.
            if (Grid.RowCount == 0)
            {
                return;
            }

            // The selection rule is the same as in ExecuteMenuCommand: two or more selected rows
            // use the selection, otherwise the current cell's row is used. Here the grid rows map
            // to DataRow objects instead of contexts.
            DataRow[] dataRows;
            // проверяем количество выделенных строк в таблице
            if (Grid.SelectedRows.Count > 1)
            {
                // создаём массив контекстов (по одному на каждую строку)
                dataRows = new DataRow[Grid.SelectedRows.Count];
                for (int i = 0; i < Grid.SelectedRows.Count; i++)
                    dataRows[i] = ((IGingerDataRowsCollection)Grid.DataList).GetRow(Grid.SelectedRows[i].Index);
            }
            else
            {
                dataRows = new DataRow[1];
                dataRows[0] = ((IGingerDataRowsCollection)Grid.DataList).GetRow(Grid.CurrentCellRowIndex);
            }

            // The executing component's type picks the route. Components implementing
            // IGingerExecutableDataRowsFromCollectionComponent receive the collection itself; all
            // others receive the list's table controller.
            if (ReflectionUtils.InterfaceImplemented(menu.GetObjectExecuteType(), typeof(IGingerExecutableDataRowsFromCollectionComponent)))
            {
                var collection = Grid.DataList as IGingerDataRowsCollection;
                // The as-cast result is checked before use, and a null result is reported as a
                // configuration error.
                if (collection == null)
                {
                    AppManager.SendConfigurationError("Коллекция строк не поддерживает интерфейс 'IGingerDataRowsCollection'");
                    return;
                }
                AppManager.ConfigMenuExec(menu, collection, dataRows);
            }
            else
            {
                // The controller route needs the list to implement ITableControllerBased and to
                // expose a non-null TableController. Otherwise an error is reported and the
                // command is skipped.
                IDataTableController controller = null;
                if (ReflectionUtils.InterfaceImplemented(Grid.DataList.GetType(), typeof(ITableControllerBased)))
                {
                    controller = ((ITableControllerBased)Grid.DataList).TableController;
                }
                if (controller == null)
                {
                    AppManager.SendConfigurationError("Источник не имеет контроллера данных");
                    return;
                }
                AppManager.ConfigMenuExec(menu, controller, dataRows);
                // One affected row is refreshed individually. Several rows cause the controller to
                // reload all of its data.
                if (dataRows.Length == 1)
                {
                    controller.RefreshRow(dataRows[0]);
                }
                else
                {
                    controller.LoadData();
                }
            }

            // принудительное обновление таблицы
            Grid.DataList.RaiseListChanged();
        }
        #endregion
        #region Supporting services
        /// <summary>
        /// Add flow in two modes. With EmbedDialog an editor panel is shown over the grid and the
        /// method returns without positioning, because newIndex stays -1. Without it, a modal
        /// dialog returns the new row's index, and the grid moves to that row.
        /// </summary>
        protected virtual void ShowAddDialog(IGingerDataObjectsCollection list, GingerContext defaultContext = null)
        {
            int newIndex = -1;

            if (EmbedDialog)
            {
                // получаем контекст по умолчанию
                GingerContext defContext = new GingerContext();
                // The defaults are merged in a fixed order: the caller's defaultContext first,
                // then _newValuesContext.
                if (defaultContext != null)
                {
                    defContext.Join(defaultContext, true);
                }
                defContext.Join(_newValuesContext, true);
                // создаём набор элементов управлдения по значениям добавляемого объекта
                ValueControllerSet valuesController = list.GetValuesControllerAdd(defContext);
                // A null values controller means the list offers nothing to add, so no panel is
                // created.
                if (valuesController == null)
                    return;
                // создаём встроенный диалог
                ValueControllerSetEditor editControl = new ValueControllerSetEditor();
                editControl.ValuesController = valuesController;

                // The editor's height and the panel's client height both come from RequiedHeight,
                // so all fields fit without scrolling at the start.
                editControl.Height = editControl.RequiedHeight;
                WinPanel winPanel = new WinPanel();
                winPanel.ColorSet = _colorSet;
                winPanel.DrawFame = true;
                winPanel.Caption = "Добавление";
                winPanel.HostedControl = editControl;
                winPanel.SetHeightByClient(editControl.RequiedHeight);
                winPanel.SizerVisible = true;

                // Apply is handled by the add-specific handler. Cancel and close share their
                // handlers with the edit panel.
                winPanel.OnApply += WinPanelAdd_OnApply;
                winPanel.OnCancel += WinPanelAdd_OnCancel;
                winPanel.OnCloseButtonClick += WinPanelAdd_OnCloseButtonClick;
                // Centres the panel horizontally and places it just under the column headers. For
                // example, Grid.Width 800 and a panel width 300 give Left = 400 - 150 = 250.
                winPanel.Left = Grid.Width / 2 - winPanel.Width / 2;
                winPanel.Top = Grid.ColumnHeadersHeight + 1;
                Grid.Controls.Add(winPanel);
                winPanel.BringToFront();
                editControl.SetFocusToFirst();

                // The panel is tracked in _fronControlsList together with the other floating
                // panels over the grid.
                _fronControlsList.Add(winPanel);
            }
            else if (defaultContext != null)
            {
                // применяем список значений по умолчанию
                if (_newValuesContext != null)
                    defaultContext.Join(_newValuesContext, true);
                // On this path _newValuesContext is joined into the caller's defaultContext before
                // the modal add runs. A negative returned index skips the positioning below.
                newIndex = AppManager.ExecuteDialogAdd(list, defaultContext, "Добавление", string.Empty);
            }
            else
            {
                // Without caller defaults, _newValuesContext is passed directly as the default
                // values.
                newIndex = AppManager.ExecuteDialogAdd(list, _newValuesContext, "Добавление", string.Empty);
            }
            // Covers both a negative result from the modal dialog and the embedded path, where
            // newIndex stays -1.
            if (newIndex < 0)
                return;
            // позиционируемся на новой записи
            Grid.GoTo(newIndex);
        }

        /// <summary>
        /// Edits the current cell's row. The embedded mode builds an update controller for that
        /// row; the modal mode invalidates the row only when ExecuteDialogUpdate returns true.
        /// </summary>
        protected virtual void ShowEditDialog(IGingerDataObjectsCollection list)
        {
            if (Grid.CurrentCell == null)
                return;

            if (EmbedDialog)
            {
                // создаём набор элементов управлдения по значениям изменяемого объекта
                ValueControllerSet valuesController = list.GetValuesControllerUpdate(Grid.CurrentCell.RowIndex);
                if (valuesController == null)
                    return;
                // создаём встроенный диалог
                ValueControllerSetEditor editControl = new ValueControllerSetEditor();
                editControl.ValuesController = valuesController;

                editControl.Height = editControl.RequiedHeight;
                WinPanel winPanel = new WinPanel();
                winPanel.ColorSet = _colorSet;
                winPanel.DrawFame = true;
                winPanel.Caption = "Изменение";
                winPanel.HostedControl = editControl;
                winPanel.SetHeightByClient(editControl.RequiedHeight);
                winPanel.SizerVisible = true;

                // Uses the update-specific apply handler. Cancel and close are shared with the add
                // panel.
                winPanel.OnApply += WinPanelAdd_OnApplyUpdate;
                winPanel.OnCancel += WinPanelAdd_OnCancel;
                winPanel.OnCloseButtonClick += WinPanelAdd_OnCloseButtonClick;
                winPanel.Left = Grid.Width / 2 - winPanel.Width / 2;
                winPanel.Top = Grid.ColumnHeadersHeight + 1;
                Grid.Controls.Add(winPanel);
                winPanel.BringToFront();
                editControl.SetFocusToFirst();

                _fronControlsList.Add(winPanel);
            }
            else
            {
                // Only a confirmed modal edit repaints the row, so a cancelled dialog leaves the
                // grid untouched.
                if (AppManager.ExecuteDialogUpdate(list, Grid.CurrentCell.RowIndex, "Изменить",
                                                string.Empty))
                {
                    Grid.InvalidateRow(Grid.CurrentCell.RowIndex);
                }
            }
        }

        protected virtual void ShowDeleteDialog(IGingerDataObjectsCollection list)
        {
            // Group deletion is allowed only when row headers are visible. Without them the user
            // has no visible sign of a multi-row selection, so a warning is shown instead.
            if (Grid.SelectedRows.Count > 1)
            {
                // запрещено удалять более одной строки, если нет видимых индикаторов выделения строк
                if (!Grid.RowHeadersVisible)
                {
                    AppManager.SendMessage("Удаление более одной записи в этом списке не допускается.", "Запрет выполнения", MessageLevel.Warning, false, false);
                    return;
                }
                // групповое удаление
                if (AppManager.Confirm("Удаление " + Grid.SelectedRows.Count.ToString() + " записи(ей).", MessageLevel.Warning))
                {
                    // запоминаем контексты выделенных объектов
                    List<IGingerValuesContext> conextList = new List<IGingerValuesContext>(Grid.SelectedRows.Count);
                    // All contexts are captured before anything is removed, and removal goes by
                    // context rather than by index. This way, removing one row cannot shift which
                    // objects the later removals target.
                    foreach (DataGridViewRow r in Grid.SelectedRows)
                        conextList.Add(list.GetContext(r.Index));

                    // удаляем
                    foreach (IGingerValuesContext cx in conextList)
                        list.ExecuteRemove(cx);
                }
            }
            else
            {
                // обычное удаление одного объекта
                if (Grid.CurrentCell == null)
                    return;
                // The single-row path deletes the current cell's row and titles the dialog with
                // the owner configuration's DisplayName, or "Список" when the list has no owner
                // configuration.
                int dltIndex = Grid.CurrentCell.RowIndex;
                string collectionTitle = "Список";
                ConfigItem listOwnerConfig = list.GetOwnerConfiguration();
                if (listOwnerConfig != null) collectionTitle = listOwnerConfig.DisplayName;
                if (AppManager.ExecuteDialogRemove(list, dltIndex, collectionTitle, string.Empty))
                {
                    // After a confirmed removal the grid goes to the same index, which is now held
                    // by the row that followed the deleted one.
                    Grid.GoTo(dltIndex);
                }
            }
        }

        /// <summary>
        /// Writes one value into the current column for every selected row. It requires
        /// Grid.CurrentCell to be set, because its column and row are read directly.
        /// </summary>
        protected virtual void ShowPackEditDialog()
        {
            // получаем описание текущего поля
            DataField df = Grid.GetDataField(Grid.CurrentCell.ColumnIndex);

            // функция получения множества выделенных строк
            int[] selIndexes = Grid.GetSelectedRowsIndexes();

            // The dialog's initial value comes from the current row only, even when several rows
            // are selected.
            object val = Grid.DataList.GetValue(df, Grid.CurrentCell.RowIndex);
            using (PackEditForm frmPackEdit = new PackEditForm())
            {
                frmPackEdit.Initialize(df, selIndexes.Length);
                // устанавливаем свойства
                if (val != null) frmPackEdit.SetValue(val);
                frmPackEdit.StartPosition = FormStartPosition.CenterScreen;
                // выводим диалог
                if (frmPackEdit.ShowDialog() == DialogResult.OK)
                {
                    // обрабатываем
                    AppManager.WaitBegin("Обработка записей " + selIndexes.Length);
                    // The same value object nVal is passed to SetValue for every selected row, by
                    // the field's FieldName.
                    object nVal = frmPackEdit.GetValue();
                    int changed = 0;
                    int step = 0;
                    // пробегаем по всем выделенным строкам
                    // перезаписываем поле
                    foreach (int i in selIndexes)
                    {
                        Grid.DataList.SetValue(nVal, i, df.FieldName);
                        changed++;
                        step++;
                        // Progress is reported every 100 rows. For example, 250 selected rows give
                        // updates at 100 and 200, and the last 50 rows only reach WaitEnd.
                        if (step == 100)
                        {
                            step = 0;
                            AppManager.WaitUpdate("Обработано записей " + changed + " из " +
                                                  selIndexes.Length);
                        }
                    }
                    // WaitEnd is reached only after the loop finishes.
                    AppManager.WaitEnd();

                    // обновляем таблицу
                    Grid.Invalidate();
                }
            }
        }

        /// <summary>
        /// Выполняет команду с кодом importCommandID для разбора данных из DataSet, с возможностью выбора соответсвий полей.
        /// </summary>
        /// <param name="importCommandID">Код команды.</param>
        /// <param name="mappingDataSet">DataSet с данными-источниками.</param>
        protected void ShowImportDialog(int importCommandID, DataSet mappingDataSet, string initialMappingSettings = null)
        {
            // The import command is looked up by ID. A missing command is a configuration error.
            ConfigCommand cmd = AppManager.ConfigManager.Commands.Find(importCommandID);
            if (cmd == null)
            {
                AppManager.SendConfigurationError("Не найдена команда импорта с кодом " + importCommandID);
                return;
            }
            // A command that CheckCommandAvailable rejects ends the call without showing a mapping
            // editor.
            if (!AppManager.CheckCommandAvailable(cmd.ID, true))
            {
                return;
            }
            // The mapping targets are the command's parameter fields.
            DataFieldSet targetFields = AppManager.GetParametersDataFieldSet(cmd, true, true);
            
            MappingEditor editControl = new MappingEditor();
            editControl.AppManager = AppManager;
            // Both import overloads wire the same run handler. The Tag carries either this
            // ConfigCommand or the importable controller of the other overload.
            editControl.Tag = cmd;
            editControl.RunButtonVisible = true;
            editControl.InitMapping(mappingDataSet, targetFields, initialMappingSettings);

            // This overload places the mapping editor at the top with an "Импорт" caption.
            PlaceControlTop(editControl, "Импорт");
            editControl.RunButtonClick += ImportMapper_RunButtonClick;
        }

        /// <summary>
        /// Controller-based import: target fields come from the controller and the editor is docked
        /// at the bottom.
        /// </summary>
        protected void ShowImportDialog(ISourceTableImportable controller, DataSet mappingDataSet, string initialMappingSettings = null)
        {
            DataFieldSet targetFields = controller.GetDataFieldsForImport();

            MappingEditor editControl = new MappingEditor();
            editControl.AppManager = AppManager;
            editControl.Tag = controller;
            editControl.RunButtonVisible = true;
            editControl.InitMapping(mappingDataSet, targetFields, initialMappingSettings);

            // The bottom height is the editor's minimum height plus 4, for example 120 gives 124.
            PlaceControlBottom(editControl, true, editControl.MinimumSize.Height + 4);
            editControl.RunButtonClick += ImportMapper_RunButtonClick;
        }

        /// <summary>
        /// Reads the helper list by reflection, from the property named TABLE_HELPERS_PROPERTY_NAME
        /// on the list's runtime type. Its string value is parsed as a serialized ID collection and
        /// converted into component configurations. A missing property or a blank value gives an
        /// empty array.
        /// </summary>
        private ConfigGingerComponent[] DetectTableHelpers()
        {
            var res = new List<ConfigGingerComponent>();
            var pInfo = Grid.DataList.GetType().GetProperty(ConfigurationManager.TABLE_HELPERS_PROPERTY_NAME);
            if (pInfo == null)
                return res.ToArray();
            string srtHelpersList = pInfo.GetValue(Grid.DataList).ToString();
            if (string.IsNullOrWhiteSpace(srtHelpersList))
                return res.ToArray();
            res.AddRange(AppManager.ConfigManager.ConvertToComponents(ConfigIDCollection.ParseSerializeString(srtHelpersList),false));
            return res.ToArray();
        }

        /// <summary>
        /// Adds a toolbar button for a configured helper unless a button for the same configuration
        /// ID already exists.
        /// </summary>
        private void InsertHelperToolButton(int index, ConfigGingerComponent helperConfig)
        {

            foreach (ToolStripItem tbi in ToolStrip.Items)
            {
                // The comparison uses the exact type, so tags whose type derives from
                // ConfigGingerComponent are not treated as duplicates.
                if (tbi.Tag != null && tbi.Tag.GetType().Equals(typeof(ConfigGingerComponent)))
                {
                    if (((ConfigGingerComponent)tbi.Tag).ID.Equals(helperConfig.ID))
                        return;
                }
            }
            var item = new ToolStripButton(helperConfig.DisplayName, VisualComponentManagerWinForms.GetImageSmall(helperConfig));
            item.Tag = helperConfig;
            // The display style depends on whether an icon was found: text only without an image,
            // image only with one.
            if (item.Image == null)
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
            else
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }
            // A description always switches the button to image and text and becomes the tooltip.
            // Without a description, only image-only buttons get the display name as their
            // tooltip, since they show no text.
            if (!string.IsNullOrWhiteSpace(helperConfig.Description))
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                item.ToolTipText = helperConfig.Description;
            }
            else
                if (item.DisplayStyle == ToolStripItemDisplayStyle.Image)
                    item.ToolTipText = helperConfig.DisplayName;

            // An index at or past the end appends the button, so callers may pass any large value
            // to mean "last".
            if (index >= ToolStrip.Items.Count)
                ToolStrip.Items.Add(item);
            else
                ToolStrip.Items.Insert(index, item);

            item.Click += HelperButton_Click;
        }

        /// <summary>
        /// Opens the helper tied to the clicked button. Nothing happens if a helper with the same
        /// configuration ID is already shown, or if creating it fails.
        /// </summary>
        private void HelperButton_Click(object sender, EventArgs e)
        {
            var helperConfig = ((ToolStripButton)sender).Tag as ConfigGingerComponent;
            if (helperConfig != null)
            {
                if (HelperCheckExistance(helperConfig.ID))
                    return;
                var newHelper = InitBrowserHelper(helperConfig.ID);
                if (newHelper != null) ShowHelperControl(newHelper);
            }
        }

        /// <summary>
        /// Проверяет присутствие на контейнере хелпера, с указанным ID компонентной конфигурации.
        /// </summary>
        private bool HelperCheckExistance(int configID)
        {
            // Only the first control of each right-panel tab page is checked. Then the single
            // bottom-panel control and the single left-panel control are checked.
            foreach (TabPage tp in GetRightPanelPagesOfControlWithInterface(typeof(IVisualGingerDataBrowserHelper)))
            {
                if ((tp.Controls[0] as IVisualGingerDataBrowserHelper).ConfigID == configID)
                    return true;
            }
            Control c = GetBottomPanelControl();
            if (c != null && c is IVisualGingerDataBrowserHelper)
                if (((IVisualGingerDataBrowserHelper)c).ConfigID == configID)
                    return true;

            c = GetLeftPanelControl();
            if (c != null && c is IVisualGingerDataBrowserHelper)
                if (((IVisualGingerDataBrowserHelper)c).ConfigID == configID)
                    return true;
            return false;
        }

        /// <summary>
        /// Проверяет присутствие на контейнере хелпера, с указанным типом (без учета наследуемости!).
        /// При наличии переключает на представление.
        /// </summary>
        private bool HelperCheckExistance(Type helperType)
        {
            // Matches by exact type. A match in the right panel also activates that page. Matches
            // in the bottom or left panel return true without any switching.
            foreach (TabPage tp in GetRightPanelPagesOfControlWithInterface(typeof(IVisualDataBrowserHelper)))
            {
                if ((tp.Controls[0] as IVisualDataBrowserHelper).GetType().Equals(helperType))
                {
                    RightPanelActivatePage(helperType);
                    return true;
                }
            }
            Control c = GetBottomPanelControl();
            if (c != null && c.GetType().Equals(helperType))
                return true;

            c = GetLeftPanelControl();
            if (c != null && c.GetType().Equals(helperType))
                return true;
            return false;
        }

        /// <summary>
        /// Returns null when the created component is not a data browser helper, or when
        /// SetDataBrowser refuses to attach it to this browser.
        /// </summary>
        private IVisualGingerDataBrowserHelper InitBrowserHelper(int configComponentID)
        {
            var helper = AppManager.CreateComponent(configComponentID) as IVisualGingerDataBrowserHelper;
            if (helper == null)
                return null;
            if (!helper.SetDataBrowser(this))
            {
                return null;
            }
            return helper;
        }

        /// <summary>
        /// The helper first receives the current row index. It is then placed by
        /// LocationInContainer into the left, right or bottom panel. Any other location gives a
        /// floating WinPanel over the grid that has no dialog buttons and only a close handler.
        /// </summary>
        private void ShowHelperControl(IVisualDataBrowserHelper helper)
        {
            if (helper == null)
                return;
            helper.BrowserPositionChanged(Grid.CurrentCellRowIndex);
            if (helper.LocationInContainer == VisualElementLocation.Left)
            {
                PlaceControlLeft(helper as Control, helper.Caption, true);
                return;
            }
            if (helper.LocationInContainer == VisualElementLocation.Right)
            {
                PlaceControlRight(helper as Control, helper.Caption);
                return;
            }
            if (helper.LocationInContainer == VisualElementLocation.Bottom)
            {
                PlaceControlBottom(helper as Control, true, 0);
                return;
            }
            // The floating panel keeps its default height and is positioned like the embedded add
            // and edit panels.
            WinPanel winPanel = new WinPanel();
            winPanel.ColorSet = _colorSet;
            winPanel.DrawFame = true;
            winPanel.Caption = helper.Caption;
            winPanel.HostedControl = helper as Control;
            winPanel.SizerVisible = true;
            winPanel.DialogButtonsVisible = false;

            winPanel.OnCloseButtonClick += WinPanelAdd_OnCloseButtonClick;
            winPanel.Left = Grid.Width / 2 - winPanel.Width / 2;
            winPanel.Top = Grid.ColumnHeadersHeight + 1;
            Grid.Controls.Add(winPanel);
            winPanel.BringToFront();
            helper.SetFocusToFirst();

            _fronControlsList.Add(winPanel);
        }

        /// <summary>
        /// Public entry point that reuses an already shown helper with this configuration ID
        /// instead of opening a second one.
        /// </summary>
        public void ShowHelperControl(int configComponentID)
        {
            if (HelperCheckExistance(configComponentID))
                return;
            var helper = InitBrowserHelper(configComponentID);
            if (helper != null) 
                ShowHelperControl(helper);
        }

        /// <summary>
        /// Adds a toolbar button that opens a helper by its Type, which is stored in the Tag.
        /// Without a caption the button keeps its default display style.
        /// </summary>
        public void AppendHelperButton(Type helperType, Image img, string toolTip = null, string caption = null)
        {
            var item = new ToolStripButton(img);
            if (!string.IsNullOrEmpty(caption))
            {
                item.Text = caption;
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
            if (!string.IsNullOrEmpty(toolTip))
                item.ToolTipText = toolTip;
            item.Tag = helperType;
            item.Click += BtnHelperTyped_Click;
            ToolStrip.Items.Add(item);
        }

        /// <summary>
        /// Ignores senders that are not toolbar buttons and tags that are not a Type.
        /// </summary>
        private void BtnHelperTyped_Click(object sender, EventArgs e)
        {
            ToolStripButton tbtn = sender as ToolStripButton;
            if (tbtn != null)
            {
                Type htp = tbtn.Tag as Type;
                if (htp != null)
                {
                    ShowBrowserHelper(htp);
                }
            }
        }

        #endregion
        #region Service
        /// <summary>
        /// Key under which every setting of this control is saved and read.
        /// </summary>
        protected virtual int GetConfigID()
        {
            return _ownerConfigID;
        }

        /// <summary>
        /// A null styler leaves the current colours unchanged.
        /// </summary>
        protected virtual void ApplyVisualStyler(VisualStyler vs)
        {
            if (vs == null)
                return;
            BackColor = vs.ControlBackColor;
            Grid.ApplyVisualStyler(vs);
        }

        /// <summary>
        /// Пытается сохранить в конфигурации пользователя свойство с помощью AppManager.Settings.
        /// </summary>
        /// <param name="parameterName">Имя параметра.</param>
        /// <param name="value">Значение параметра.</param>
        protected void TryToSaveSettingInt(string parameterName, int value)
        {
            // Without an AppManager the value is dropped silently.
            if (AppManager != null)
            {
                AppManager.Settings.SaveIntegerProperty(GetConfigID(), parameterName, value);
            }
        }

        /// <summary>
        /// missingValue is returned when there is no AppManager, and it is also passed as the
        /// default to ReadIntegerProperty.
        /// </summary>
        protected int TryToReadSettingInt(string parameterName, int missingValue)
        {
            if (AppManager == null)
                return missingValue;
            return AppManager.Settings.ReadIntegerProperty(GetConfigID(), parameterName, missingValue);
        }

        /// <summary>
        /// Captures the grid's current column layout into a fresh setting set for this
        /// configuration ID and stores it.
        /// </summary>
        protected virtual void ColumnsLayoutSave()
        {
            // формируем строку установок
            SettingFieldsSet settingFileSet = new SettingFieldsSet(GetConfigID());

            GridUtils.ColumnsLayoutSave(Grid, settingFileSet);

            AppManager.Settings.SettingFieldsStore(settingFileSet);
        }

        /// <summary>
        /// Starts from the display manager's setting set, overlays the grid's actual column layout,
        /// and then updates the set from the manager again before storing it.
        /// </summary>
        protected void ColumnsLayoutSave(DataFieldDisplayManager mng)
        {
            // формируем строку установок
            SettingFieldsSet settingFileSet = mng.GetSettingFieldSet(GetConfigID());

            GridUtils.ColumnsLayoutSave(Grid, settingFileSet);

            settingFileSet.UpdateFromDataFieldDisplayManager(mng);

            AppManager.Settings.SettingFieldsStore(settingFileSet);
        }

        /// <summary>
        /// Restores the stored layout and then resets the grid's state columns.
        /// </summary>
        protected virtual void ColumnsLayoutRestore()
        {
            if (AppManager == null)
                return;
            // получаем последние параметры
            SettingFieldsSet settingFileSet = new SettingFieldsSet(GetConfigID());

            AppManager.Settings.SettingFieldsRestore(settingFileSet);

            GridUtils.ColumnsLayoutRestore(Grid, settingFileSet);
            Grid.ResetStateColumns();
        }

        /// <summary>
        /// The colour format is saved under a key equal to the builder's type name. It is saved
        /// only when the list has a ConditionManager and implements IColorFormatEditable.
        /// </summary>
        protected virtual void ColorFormatSave()
        {
            if (Grid != null && Grid.DataList != null && Grid.DataList.ConditionManager != null)
                if (Grid.DataList is IColorFormatEditable)
                {
                    DataFieldsColorFormatBuilder ccf = ((IColorFormatEditable)Grid.DataList).ColorFormatBuilder;
                    if (ccf != null)
                        AppManager.Settings.SaveStringProperty(GetConfigID(), ccf.GetType().Name, ccf.GetSerializeString());
                }
        }

        /// <summary>
        /// Reads from the same type-name key, with an empty string as the default when nothing was
        /// stored.
        /// </summary>
        protected virtual void ColorFormatRestore()
        {
            if (AppManager == null)
                return;
            if (Grid != null && Grid.DataList != null && Grid.DataList is IColorFormatEditable)
            {
                DataFieldsColorFormatBuilder ccf = ((IColorFormatEditable)Grid.DataList).ColorFormatBuilder;
                if (ccf != null)
                {
                    ccf.SetSerializeString(AppManager.Settings.ReadStringProperty(GetConfigID(), ccf.GetType().Name, string.Empty));
                }
            }
        }

        /// <summary>
        /// Сохраняем размеры и состояния панелей элемента.
        /// </summary>
        private void PanelsWidthSave()
        {
            // A splitter is saved only when its side panel is shown and its splitter is movable.
            // For collapsed or fixed panels the stored value stays as it was. The left and top
            // containers track Panel1, while the right and bottom containers track Panel2.
            if (!splitContainerLeft.Panel1Collapsed && !splitContainerLeft.IsSplitterFixed)
                TryToSaveSettingInt(PANEL_LEFT_WIDTH, splitContainerLeft.SplitterDistance);
            if (!splitContainerRight.Panel2Collapsed && !splitContainerRight.IsSplitterFixed)
                TryToSaveSettingInt(PANEL_RIGHT_LEFT_POSITION, splitContainerRight.SplitterDistance);
            if (!splitContainerBottom.Panel2Collapsed && !splitContainerBottom.IsSplitterFixed)
                TryToSaveSettingInt(PANEL_BOTTOM_TOP_POSITION, splitContainerBottom.SplitterDistance);
            if (!splitContainerTop.Panel1Collapsed && !splitContainerTop.IsSplitterFixed)
                TryToSaveSettingInt(PANEL_TOP_HEIGHT, splitContainerTop.SplitterDistance);
        }

        /// <summary>
        /// Saves columns, colour format and panel sizes. HelperSuggestListening is written only
        /// when it differs from Default.
        /// </summary>
        protected virtual void SaveSettings()
        {
            ColumnsLayoutSave();
            ColorFormatSave();
            PanelsWidthSave();
            if (HelperSuggestListening != HelperSuggestListenMethod.Default)
                AppManager.Settings.SaveStringProperty(GetConfigID(), "HelperSuggestListening", HelperSuggestListening.ToString());
        }

        /// <summary>
        /// Restores only the column layout and colour format. Panel sizes and the listening mode
        /// are not read here.
        /// </summary>
        protected virtual void LoadSettings()
        {
            ColumnsLayoutRestore();
            ColorFormatRestore();
        }

        /// <summary>
        /// A list that is not refreshable is left untouched. Otherwise the row count is cleared
        /// before ExecuteRefresh(-1) runs.
        /// </summary>
        protected virtual void ReloadList()
        {
            if (Grid.DataList.IsRefreshable)
            {
                Grid.RowCount = 0;
                Grid.DataList.ExecuteRefresh(-1);
            }
        }

        /// <summary>
        /// Returns a new GingerContext constructed from _newValuesContext.
        /// </summary>
        protected virtual GingerContext GetNewValuesContext()
        {
            return new GingerContext(_newValuesContext);
        }

        /// <summary>
        /// An ISourceTableImportable list decides for itself. Otherwise a controller-based list
        /// defers to its TableController's AllowImport flag. Any other list disallows import.
        /// </summary>
        protected virtual bool AllowImport()
        {
            if (Grid == null)
                return false;
            if (Grid.DataList is ISourceTableImportable)
                return ((ISourceTableImportable)Grid.DataList).AllowImport;
            if (Grid.DataList is ITableControllerBased)
                return ((ITableControllerBased)Grid.DataList).TableController.AllowImport;
            return false;
        }

        /// <summary>
        /// Uses the same order as AllowImport: the list itself first, then its table controller,
        /// and null otherwise.
        /// </summary>
        private ISourceTableImportable GetSourceTableImporter()
        {
            if (Grid.DataList is ISourceTableImportable)
                return (ISourceTableImportable)Grid.DataList;
            if (Grid.DataList is ITableControllerBased)
                return ((ITableControllerBased)Grid.DataList).TableController;
            return null;
        }
        #endregion

        #region Ex services

        /// <summary>
        /// Builds a display manager from the list's fields and copies each grid column's visibility
        /// and width into it. It then sets a ';'-joined order of property names in grid column
        /// order, for example "Name;Date;Sum".
        /// </summary>
        protected virtual void ColumnsSetup()
        {
            // строим элемент управления по параметрам
            DataFieldDisplayManager disp = new DataFieldDisplayManager(Grid.DataList.DataFields);

            // создаём строку порядка следования полей
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < Grid.Columns.Count; i++)
            {
                // The separator is added before the null-field check, so columns [A, no field, B]
                // produce "A;;B".
                if (sb.Length > 0)
                    sb.Append(';');
                if (Grid.GetDataField(i) != null)
                {
                    sb.Append(Grid.GetDataField(i).DataPropertyName);
                    // переносим запись о ширине и видимости колонки
                    foreach (DataFieldDisplayItem dfDisp in disp)
                        if (dfDisp.Field.Equals(Grid.GetDataField(i)))
                        {
                            dfDisp.Visible = Grid.Columns[i].Visible;
                            dfDisp.Width = Grid.Columns[i].Width;
                            break;
                        }
                }
            }
            disp.SetOrderString(sb.ToString());

            // The editor is placed in the right panel only when SetDisplayManager accepts the
            // manager.
            DataFieldDisplayManagerEditControl editControl = new DataFieldDisplayManagerEditControl();
            editControl.AllowCustomFormat = false;
            if (editControl.SetDisplayManager(disp))
            {
                PlaceControlRight(editControl, null);
                editControl.OnApply += DataFieldDisplayManagerEditor_OnApply;
            }
        }

        /// <summary>
        /// Applying rebuilds the columns from the edited manager, resets the list, and saves the
        /// layout together with the manager's settings.
        /// </summary>
        private void DataFieldDisplayManagerEditor_OnApply(object sender, EventArgs e)
        {
            Grid.ResetColumns(((DataFieldDisplayManagerEditControl)sender).DisplayManager);
            Grid.ResetList();
            ColumnsLayoutSave(((DataFieldDisplayManagerEditControl)sender).DisplayManager);
        }
        #endregion
        protected virtual GingerObjectCategory GetListCategory()
        {
            return _listCategory;
        }

        /// <summary>
        /// Configures the browser as a journal. It sets a "Открыть" selection mode, hides the edit
        /// buttons when the journal has no commands, and adds the delete, register, add and period
        /// controls allowed by the journal and its document type.
        /// </summary>
        private void SetAsJournal(IJournal jnl)
        {
            SetSelectableMode("Открыть");
            if (!jnl.UseCommands)
            {
                SetEditButtonsVisible(false);
            }
            ConfigDocument docType = AppManager.ConfigManager.Documents.Find(jnl.DocumentTypeID);
            if (docType != null)
            {
                if (jnl.AllowDeleteDocument && docType.AllowDelete())
                {
                    // Context-menu items go to position 1 when _mnuSelect exists and to 0
                    // otherwise. Register is inserted after delete at the same position, so
                    // register ends up above delete.
                    int deletePosition = 0;
                    if (_mnuSelect != null)
                    {
                        deletePosition = 1;
                    }
                    ToolStripMenuItem deleteDocumentMenuItem = new ToolStripMenuItem("Уничтожить документ");
                    deleteDocumentMenuItem.Name = "deleteDocumentMenuItem";
                    deleteDocumentMenuItem.ToolTipText = "БЕЗВОЗВРАТНО уничтожить документ";
                    gridContextMenuStrip.Items.Insert(deletePosition, deleteDocumentMenuItem);
                    deleteDocumentMenuItem.Click += DeleteDocumentMenuItem_Click;
                }
                if (jnl.AllowRegisterDocument)
                {
                    int registerPosition = 0;
                    if (_mnuSelect != null)
                    {
                        registerPosition = 1;
                    }
                    ToolStripMenuItem registerMenuItem = new ToolStripMenuItem("Провести документ");
                    registerMenuItem.Name = "registerMenuItem";
                    registerMenuItem.ToolTipText = "Провести текущий документ";
                    gridContextMenuStrip.Items.Insert(registerPosition, registerMenuItem);
                    registerMenuItem.Click += RegisterMenuItem_Click;

                    // The register button is the first toolbar item inserted at position 0. The
                    // add and period buttons inserted later end up to its left.
                    ToolStripButton mnuReg = new ToolStripButton(Resources.document_mark_as_final_16);
                    mnuReg.Text = "Провести документ";
                    mnuReg.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    ToolStrip.Items.Insert(0, mnuReg);
                    mnuReg.Click += RegisterMenuItem_Click;
                }
                // Adding needs both the document type's AllowAdd and the journal's
                // AllowCreateDocument. The document type travels in the button's Tag.
                if (docType.AllowAdd() && jnl.AllowCreateDocument)
                {
                    ToolStripButton browseNewDocsToolStripButton = new ToolStripButton(VisualComponentManagerWinForms.GetImageSmall(docType));
                    browseNewDocsToolStripButton.Text = "Добавить";
                    browseNewDocsToolStripButton.ToolTipText = "Добавить новый документ '" + docType.DisplayName + "'";
                    ToolStrip.Items.Insert(0, browseNewDocsToolStripButton);
                    browseNewDocsToolStripButton.Tag = docType;
                    browseNewDocsToolStripButton.Click += BtnNewDoc_Click;
                }
            }
            // Periodical journals get a period button. It is inserted last at position 0, so it
            // becomes the leftmost toolbar item.
            if (ReflectionUtils.InterfaceImplemented(jnl.GetType(), typeof(IPeriodical)))
            {
                ToolStripButton browsePeriodButton = new ToolStripButton(Resources.calendar);
                browsePeriodButton.Text = "Период";
                browsePeriodButton.ToolTipText = "Выбрать период (количество дней до начала завтрашнего дня).";
                browsePeriodButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                ToolStrip.Items.Insert(0, browsePeriodButton);
                browsePeriodButton.Click += BtnPeriod_Click;
            }
        }
    }
}

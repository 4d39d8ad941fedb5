/*
 * Connects a ConfigurationDeveloper to the WinForms main form. The constructor subscribes to the
 * developer's requests, so each property edit, command definition or refresh opens or updates an
 * editor panel. Public Show methods either reactivate a panel found by type and GingerContext or
 * build a new one. Tree selections lead to the table browser and the item editor. Saving writes
 * the dataset to an XML file or through the developer's adapter, depending on the project source
 * type. Export and import go through file dialogs. MainForm must be assigned before any UI method
 * runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
 
using System.IO;
 
using GingerCore;
using GingerCore.Config;
using FastReport;

namespace WeldaRel.Config
{
    public class ConfigVisualComponentsManagerWinForms
    {
        #region Properties        
        /// <summary>
        /// Set once in the constructor; every handler reaches the dataset, the manager and the save
        /// operations through it.
        /// </summary>
        public ConfigurationDeveloper ConfigDeveloper { get; }

        /// <summary>
        /// The constructor does not set this, yet every Show, Save and edit path reads panels and
        /// AppManager through it.
        /// </summary>
        public GingerMainForm MainForm { get; set; }

        /// <summary>
        /// Passing null throws a NullReferenceException at the first event subscription, because
        /// the handlers are attached right after the assignment.
        /// </summary>
        public ConfigVisualComponentsManagerWinForms(ConfigurationDeveloper develop)
        {
            ConfigDeveloper = develop;
            ConfigDeveloper.ItemPropertiesNeed += new EventHandler<GingerConfigEventArgs>(ConfigDeveloper_ItemPropertiesNeed);
            ConfigDeveloper.CommandDefinitionNeed += new EventHandler<GingerConfigEventArgs>(ConfigDeveloper_CommandDefinitionNeed);
            ConfigDeveloper.ItemRefreshNeed += new EventHandler<GingerConfigEventArgs>(ConfigDeveloper_ItemRefreshNeed);
        }        

        #endregion

        #region Configuration
        /// <summary>
        /// Refreshes an already open properties editor for e.Item; if none is open, nothing
        /// happens.
        /// </summary>
        private void ConfigDeveloper_ItemRefreshNeed(object sender, GingerConfigEventArgs e)
        {
            UpdatePropertiesInEditor(e.Item);
        }

        /// <summary>
        /// e.Item is cast with as, so anything other than a ConfigCommand arrives as null, and
        /// ShowCommandEditor throws when it reads Syntax.
        /// </summary>
        private void ConfigDeveloper_CommandDefinitionNeed(object sender, GingerConfigEventArgs e)
        {
            ShowCommandEditor(e.Item as ConfigCommand);
        }
                
        private void ConfigDeveloper_ItemReferenceCheck(object sender, GingerConfigEventArgs e)
        {
            ConfigItem[] items = ConfigDeveloper.ConfigManager.GetReferenceItems(e.Item);
            if (items.Length == 0)
            {
                e.Accepted = true;
                return;
            }
            
            e.Accepted = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append("\r\n");
                }
                sb.Append(items[i].DisplayName);
                sb.Append(" ");
                sb.Append(items[i].Description);
            }

            MessageBox.Show(sb.ToString(), "Item referencies", MessageBoxButtons.OK, MessageBoxIcon.Warning);            
        }

        /// <summary>
        /// Accepted is set only when the modal edit returns true; otherwise it keeps whatever value
        /// the sender gave it.
        /// </summary>
        private void ConfigDeveloper_ItemPropertiesNeed(object sender, GingerConfigEventArgs e)
        {
            if (ConfigControlUtils.EditConfigItem(e.Item, ConfigDeveloper.ConfigDataSet))
            {
                e.Accepted = true;
            }
        }
        
        /// <summary>
        /// First offers to update the configuration's required application version, then persists
        /// according to ProjectSourceType.
        /// </summary>
        public void SaveConfigDataSet()
        {
            string requiedVersion = ConfigDeveloper.ConfigManager.RequiedApplicationVersion;
            string currentVersion = GetAppVersion();
            // The version prompt appears only when this application's ProductName exactly matches
            // the configuration's required application name; the string comparison is
            // case-sensitive.
            if (Application.ProductName.Equals(ConfigDeveloper.ConfigManager.RequiedApplicationName))
            {
                // The prompt shows when GinUtils.IsVersionMore(current, required) returns true;
                // answering No keeps the stored version, and the save still goes ahead.
                if (GinUtils.IsVersionMore(currentVersion, requiedVersion))
                {
                    if (MessageBox.Show($"Текущая версия {currentVersion}, прописанная в конфигурации {requiedVersion}. Обновить требуемую версию?", "Подтвердите", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        ConfigDeveloper.SetRequiedApplicationVersion(currentVersion);
                    }                    
                }
            }
            if (ConfigDeveloper.ProjectSourceType == ConfigSourceType.FilePath)
            {
                try
                {
                    // IgnoreSchema writes only the data, without an inline XSD.
                    ConfigDeveloper.ConfigDataSet.WriteXml(ConfigDeveloper.ProjectSourceAdress, XmlWriteMode.IgnoreSchema);
                }
                catch (Exception e)
                {
                    // On a write failure the error goes to the app message log, and the method
                    // returns before AcceptChanges, so rows keep their modified state and no
                    // success box appears.
                    MainForm.AppManager.SendMessage(e.Message, "Configurator", MessageLevel.Error);
                    return;
                }
                // After a successful write, every row is marked unchanged, so change tracking
                // starts again from the saved file.
                ConfigDeveloper.ConfigDataSet.AcceptChanges();
            }
            else if (ConfigDeveloper.ProjectSourceType == ConfigSourceType.SQLServer)
            {
                ConfigDeveloper.ConfigDataAdapter.SaveChanges(ConfigDeveloper.ConfigDataSet);
            }
            MessageBox.Show("Изменения сохранены");
        }
        #endregion

        #region ConfigTable
        /// <summary>
        /// If ActivateControlMain finds a browser whose context is ("Table", configTable), that
        /// browser is brought forward; otherwise a new one is loaded with the table and titled with
        /// its raw TableName.
        /// </summary>
        public void ShowConfigTable(DataTable configTable)
        {
            if (MainForm.ActivateControlMain(typeof(ConfigObjectsBrowser), new GingerContext("Table", configTable)))
            {
                return;
            }

            ConfigObjectsBrowser objectBrowser = new ConfigObjectsBrowser();                        
            objectBrowser.ConfigDeveloper = ConfigDeveloper;
            objectBrowser.ObjectListView.LoadConfigTable(configTable);

            MainForm.ShowControlMain(objectBrowser, configTable.TableName, WeldaRel.Properties.Resources.table_sql, true);
        }
        #endregion

        #region ConfigObjectListView
        private void ConfigObjectListView_KeyDown(object sender, KeyEventArgs e)
        {
            ConfigObjectListView configListView = sender as ConfigObjectListView;
            if (e.KeyCode == Keys.Return)
            {
                if (configListView.SelectedItem != null)
                {
                    ShowConfigObject(configListView.SelectedItem);
                }
                return;
            }
            if (e.KeyCode == Keys.Insert)
            {                
                ConfigItem item = ConfigDeveloper.NewItem(ConfigurationDeveloper.GetTargetType(configListView.Table), null);
                if (item != null)
                {
                    configListView.LoadConfigTable(configListView.Table);
                    configListView.LocateItem(item);
                }
                return;
            }
            if (e.KeyCode == Keys.Delete)
            {
                if (configListView.SelectedItem != null)
                {
                    if (ConfigDeveloper.DeleteItem(configListView.SelectedItem))
                    {
                        configListView.LoadConfigTable(configListView.Table);
                    }
                }
                return;
            }
            return;
        }

        private void ConfigObjectListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ConfigObjectListView configListView = sender as ConfigObjectListView;
            if (configListView.SelectedItem != null)
            {
                ShowConfigObject(configListView.SelectedItem);
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// Procedure commands open an editor without Apply/Reject handlers; any other syntax opens
        /// the SQL text editor, which writes the text back and saves it.
        /// </summary>
        public void ShowCommandEditor(ConfigCommand cmdInfo)
        {
            if (cmdInfo.Syntax == CommandSyntaxType.Procedure)
            {
                ShowProcedureEditor(cmdInfo);
                return;
            }
            ShowSQLTextEditor(cmdInfo);
            return;
        }

        private void ShowProcedureEditor(ConfigCommand cmd)
        {
            CodeEditorSQL sqlEditor = new CodeEditorSQL();
            sqlEditor.ApplicationManager = MainForm.AppManager;
            sqlEditor.SetCommand(cmd);

            MainForm.ShowControlMain(sqlEditor, sqlEditor.Caption, WeldaRel.Properties.Resources.edi_pen_16, true);
        }

        private void ShowSQLTextEditor(ConfigCommand cmd)
        {
            CodeEditorSQL sqlEditor = new CodeEditorSQL();
            sqlEditor.ApplicationManager = MainForm.AppManager;
            sqlEditor.SetCommand(cmd);
            sqlEditor.Apply += new EventHandler(SqlTextEditor_Apply);
            sqlEditor.Reject += new EventHandler(SqlTextEditor_Reject);

            MainForm.ShowControlMain(sqlEditor, sqlEditor.Caption, WeldaRel.Properties.Resources.edi_pen_16, true);
        }

        /// <summary>
        /// Discards the typed text by copying the command's stored CommandText back into the
        /// editor; the command itself is not touched.
        /// </summary>
        private void SqlTextEditor_Reject(object sender, EventArgs e)
        {
            (sender as CodeEditorSQL).CommandText = (sender as CodeEditorSQL).Command.CommandText;
        }

        /// <summary>
        /// The editor text is copied into the command before SaveItemChanges, so the command holds
        /// the new text even if saving fails; on failure the editor stays open with the error
        /// shown, and on success it is closed.
        /// </summary>
        private void SqlTextEditor_Apply(object sender, EventArgs e)
        {
            CodeEditorSQL sqlEditor = sender as CodeEditorSQL;
            sqlEditor.Command.CommandText = sqlEditor.CommandText;
            string error;
            if (!ConfigDeveloper.SaveItemChanges(sqlEditor.Command, out error))
            {
                MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MainForm.CloseControl(sqlEditor);
        }

        /// <summary>
        /// Each call opens a new script editor preloaded with the given text, without looking for
        /// an existing one.
        /// </summary>
        public void ShowScriptEditor(string script)
        {
            CodeEditorConfigScript scriptEditor = new CodeEditorConfigScript();
            scriptEditor.ApplicationManager = MainForm.AppManager;
            scriptEditor.ConfigDevelop = ConfigDeveloper;
            scriptEditor.CommandText = script;

            MainForm.ShowControlMain(scriptEditor, "Update configuration script", WeldaRel.Properties.Resources.edi_pen_16, true);
        }

        #endregion

        #region ConfigComponentProperties
        /// <summary>
        /// Null rows and Detached rows (created but never added, or removed from their table) are
        /// ignored; any other row is resolved to a ConfigItem through the developer.
        /// </summary>
        public void ShowConfigObject(DataRow configRow)
        {
            if (configRow == null)
            {
                return;
            }
            if (configRow.RowState == DataRowState.Detached)
            {
                return;
            }
            ConfigItem item = ConfigDeveloper.GetItem(configRow);
            ShowConfigObject(item);
        }

        public void ShowConfigObject(ConfigItem item)
        {
            // The lookup spans all panels under the ("ConfigItemInEdit", item) context, so opening
            // the same item again reactivates its editor instead of creating a second one.
            if (MainForm.ActivateControl(MainFormPanels.all, typeof(ConfigComponentPropertiesEditor), new GingerContext("ConfigItemInEdit", item)))
            {
                return;
            }

            ConfigComponentPropertiesSet propertiesSet = new ConfigComponentPropertiesSet();
            propertiesSet.Retrieve(item, true);

            ConfigComponentPropertiesEditor propertiesEditor = new ConfigComponentPropertiesEditor();
            propertiesEditor.PropertiesSet = propertiesSet;
            propertiesEditor.ConfigDeveloper = ConfigDeveloper;
            propertiesEditor.DialogStyle = false;
            propertiesEditor.Apply += new EventHandler(PropertiesEditor_Apply);
            propertiesEditor.Cancel += new EventHandler(PropertiesEditor_Cancel);

            MainForm.ShowControlMain(propertiesEditor, item.DisplayName, WeldaRel.Properties.Resources.component, true);
        }

        /// <summary>
        /// Looks up the editor by the same ConfigItemInEdit context that ShowConfigObject
        /// registers; if one is found, its PropertiesSet is reloaded from item and the view is
        /// redrawn.
        /// </summary>
        public void UpdatePropertiesInEditor(ConfigItem item)
        {
            ConfigComponentPropertiesEditor propertiesEditor = MainForm.FindControl(VisualElementLocation.all, typeof(ConfigComponentPropertiesEditor), new GingerContext("ConfigItemInEdit", item), false) as ConfigComponentPropertiesEditor;
            if (propertiesEditor == null)
            {
                return;
            }
            propertiesEditor.PropertiesSet.Retrieve(item, true);
            propertiesEditor.RefreshView();
        }

        /// <summary>
        /// Asks the developer to reject the item's pending changes before the editor is removed
        /// from the main form.
        /// </summary>
        private void PropertiesEditor_Cancel(object sender, EventArgs e)
        {
            ConfigComponentPropertiesEditor editor = sender as ConfigComponentPropertiesEditor;
            ConfigItem item = editor.PropertiesSet.ConfigItemInEdit;

            ConfigDeveloper.RejectItemChanges(item);
            MainForm.CloseControl(editor);
        }

        /// <summary>
        /// PropertiesSet.Apply copies the edited values into item before SaveItemChanges; a save
        /// error is shown in a message box, and the editor is closed in either case.
        /// </summary>
        private void PropertiesEditor_Apply(object sender, EventArgs e)
        {
            ConfigComponentPropertiesEditor editor = sender as ConfigComponentPropertiesEditor;
            ConfigItem item = editor.PropertiesSet.ConfigItemInEdit;

            editor.PropertiesSet.Apply(item);
            string error;
            if (!ConfigDeveloper.SaveItemChanges(item, out error))
            {
                MessageBox.Show(error, WeldaRel.Properties.Resources.strDevelope, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainForm.CloseControl(editor);
        }
        #endregion

        #region ConfigDatasetBrowser
        /// <summary>
        /// The left-panel tree is looked up by type with an empty GingerContext; when
        /// ActivateControl finds one, it is reactivated and no new tree is built.
        /// </summary>
        public void ShowConfigDataSetBrowser()
        {
            if (MainForm.ActivateControl(MainFormPanels.left, typeof(ConfigDatasetTreeView), new GingerContext()))
            {
                return;
            }

            ConfigDatasetTreeView treeView = new ConfigDatasetTreeView();
            // Assigning ConfigDevelop builds all nodes at once; the two click events then lead to
            // the table browser and the item editor.
            treeView.ConfigDevelop = ConfigDeveloper;

            treeView.SelectTable += new EventHandler<DataTableEventArgs>(Tree_SelectTable);
            treeView.SelectRow += new EventHandler<DataRowEventArgs>(Tree_SelectRow);

            MainForm.ShowControlLeft(treeView, WeldaRel.Properties.Resources.strConfigDataset, null, true);
        }

        private void Tree_SelectRow(object sender, DataRowEventArgs e)
        {
            ShowConfigObject(e.Row);
        }

        private void Tree_SelectTable(object sender, DataTableEventArgs e)
        {
            ShowConfigTable(e.Table);
        }

        #endregion

        #region Edit internal framework properties

        /// <summary>
        /// Only when the properties dialog returns true are the properties re-read into the
        /// developer and the whole dataset saved, which also runs the version prompt.
        /// </summary>
        public void EditConfigProperties()
        {
            if (ConfigControlUtils.EditConfigurationProperties(ConfigDeveloper))
            {
                ConfigDeveloper.RetriveConfigurationProperties();
                SaveConfigDataSet();
            }
        }

        /// <summary>
        /// Prefills the dialog with the stored credentials; on OK both values are written back and
        /// the dataset is saved, and on Cancel nothing changes.
        /// </summary>
        public void EditConfigAccount()
        {
            FormEditConfigUser dlg = new FormEditConfigUser();
            dlg.UserName = ConfigDeveloper.ConfigManager.ConfigurationUser;
            dlg.UserPass = ConfigDeveloper.ConfigManager.ConfigurationPass;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ConfigDeveloper.SetConfigurationUser(dlg.UserName);
                ConfigDeveloper.SetConfigurationPass(dlg.UserPass);
                SaveConfigDataSet();
            }
        }

        #endregion

        #region Export & Import Configuration
        /// <summary>
        /// For file-based projects the suggested name is the project file's name with a .gcfg
        /// extension; for example, conf.xml becomes conf.gcfg. Other source types start with an
        /// empty name.
        /// </summary>
        public void ExportConfigRuntime()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Configuration binary files|*.gcfg";
            dlg.DefaultExt = ".gcfg";
            if (ConfigDeveloper.ProjectSourceType == ConfigSourceType.FilePath)
            {
                string fileName = Path.GetFileName(ConfigDeveloper.ProjectSourceAdress);
                fileName = Path.ChangeExtension(fileName, dlg.DefaultExt);
                dlg.FileName = fileName;
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                byte[] bin = DataUtils.GetDataSetBinary(DataUtils.CopyDataSet(ConfigDeveloper.ConfigDataSet));
                File.WriteAllBytes(dlg.FileName, bin);
            }
            dlg.Dispose();
        }

        /// <summary>
        /// When ConfigManager.HasParent is true and the user answers Yes, the dataset from
        /// ExportConfigDataSet is written; otherwise the developer's own dataset, passed through
        /// DataUtils.CopyDataSet, is written.
        /// </summary>
        public void ExportConfigXML()
        {
            if (ConfigDeveloper.ConfigManager.HasParent)
            {
                if (MessageBox.Show("Конфигурация является дочерней. Выгрузить полную версию?", "Выбор проекта", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    using (SaveFileDialog dlg = new SaveFileDialog())
                    {
                        dlg.Filter = "Configuration dataset|*.xml";
                        dlg.DefaultExt = ".xml";
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            DataSet current = ConfigDeveloper.ConfigManager.ExportConfigDataSet();
                            current.WriteXml(dlg.FileName);
                            return;
                        }
                    }
                }
            }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Configuration dataset|*.xml";
                dlg.DefaultExt = ".xml";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    DataSet export = DataUtils.CopyDataSet(ConfigDeveloper.ConfigDataSet);
                    export.WriteXml(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Reads an external XML configuration into a fresh dataset that has the manager's table
        /// layout. The result is merged into the developer, and the configuration is refilled from
        /// it.
        /// </summary>
        public void LoadExternalConfiguration()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XML files|*.xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DataSet source = ConfigDeveloper.ConfigManager.ProduceConfigDataSet();
                foreach (DataTable table in source.Tables)
                {
                    // Every table is emptied first, so the merge sees only rows that came from the
                    // chosen file.
                    table.Rows.Clear();
                    table.AcceptChanges();
                }
                // IgnoreSchema reads into the existing tables and columns and discards any data
                // that does not fit them.
                source.ReadXml(dlg.FileName, XmlReadMode.IgnoreSchema);
                ConfigDeveloper.MergeConfigurations(source);
                ConfigDeveloper.FillConfiguration();
            }
            dlg.Dispose();
        }
        #endregion

        #region Development

        /// <summary>
        /// Prepare runs before the control is shown, and it is shown through AppManager rather than
        /// through MainForm's panel methods.
        /// </summary>
        public void ShowRepositoryUpdater()
        {
            UpdateRepositoryCtrl updateCtrl = new UpdateRepositoryCtrl();
            updateCtrl.AppManager = MainForm.AppManager;
            updateCtrl.Prepare();
            updateCtrl.AppManager.ShowVisualElement(updateCtrl);
        }

        /// <summary>
        /// When initStr is given, it prefills the connection dialog; a malformed initStr makes the
        /// builder throw an ArgumentException. Returns false if the dialog is cancelled or the
        /// connection cannot be opened. On success, result holds the built string, which is also
        /// copied to the clipboard.
        /// </summary>
        public bool BuildAndTestSQLConnectString(out string result, string initStr=null)
        {
            result = string.Empty;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            if (!string.IsNullOrEmpty(initStr))
            {
                builder.ConnectionString = initStr;
            }
            
            string dataSource;
            string database;
            string userId;
            string password;

            if (InputUtils.EditConnection(out dataSource, out database, out userId, out password, builder.DataSource, builder.InitialCatalog, builder.UserID, builder.Password))
            {
                builder.DataSource = dataSource;
                builder.InitialCatalog = database;
                builder.UserID = userId;
                builder.Password = password;
            }
            else
            {
                return false;
            }

            // Opening and closing the connection only tests that it can connect; the using block
            // disposes it on both the failure and success paths.
            using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    conn.Open();
                }
                catch (Exception e)
                {
                    MainForm.AppManager.SendMessage(e.Message, "Connection error", MessageLevel.Error);
                    return false;
                }
                conn.Close();
            }
            result = builder.ConnectionString;
            Clipboard.SetText(builder.ConnectionString);
            MessageBox.Show("Connection successfull. Connection string copy to clipboard");
            return true;
        }

        /// <summary>
        /// Opens a FastReport designer with a blank report in the main area; no lookup for an
        /// existing designer is made.
        /// </summary>
        public void NewReportFR()
        {
            frdesign frDesigner = new frdesign();
            frDesigner.NewReport();
            MainForm.ShowControlMain(frDesigner, "New report", null, true);
        }
        #endregion

        #region Misc

        /// <summary>
        /// Application.ProductVersion is the version that SaveConfigDataSet compares against the
        /// configuration's required version.
        /// </summary>
        private string GetAppVersion()
        {
            return Application.ProductVersion;
        }
        #endregion

    }
}

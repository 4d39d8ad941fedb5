/*
 * Specialises the shared code editor for SQL. It loads free SQL text, a stored procedure
 * definition fetched from an IDataConnector, or a saved ConfigCommand, and keeps the connector,
 * command, caption and element name as shared state for later selection, execution and saving. One
 * of SetSQL, SetProcedure or SetCommand has to run first, since most operations go through
 * Connector. A floating table and column picker is created lazily and inserts names at the caret,
 * shaped by two toolbar toggles. Procedure listing, execution and procedure name extraction are
 * reached by reflection on the connector's runtime type, so connectors lacking those methods are
 * reported, refused or skipped.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Config
{
    public class CodeEditorSQL : CodeEditorBase
    {
        /// <summary>
        /// Saved command being edited. It is null after SetSQL, SetProcedure or SetCommand(null);
        /// CustomSelect then offers procedure selection and CustomExecute runs the editor text
        /// directly.
        /// </summary>
        ConfigCommand _cmd;
        string _caption;
        private FormTreeSQL _sqlForm;
        /// <summary>
        /// True only after New on a stored-procedure command. CustomExecute then tries to learn the
        /// created procedure's name from the text and clears the flag once that succeeds; the Set
        /// methods and a confirmed SelectProcedure reset it.
        /// </summary>
        private bool _newProcedure = false;

        /// <summary>
        /// Name shown in the info label. For stored-procedure commands it is what CustomApply saves
        /// as the command text, not the procedure body.
        /// </summary>
        string _elementName;

        /// <summary>
        /// Toggles read at insertion time: the schema prefix is off by default and the table prefix
        /// for columns is on by default.
        /// </summary>
        ToolStripButton _btnSchemaUse;
        ToolStripButton _btnTableNameUse;

        private void SetSourceAndElementName(string source, string element)
        {
            _elementName = element;
            SetInfoLabelText(source + " " + element);
        }

        /// <summary>
        /// Reuses one picker form while it lives. Its Disposed handler clears the field, so the
        /// next call builds a fresh form and reloads the table list from the connector.
        /// </summary>
        private void ShowSQLForm()
        {
            if(_sqlForm == null)
            {
                _sqlForm = new FormTreeSQL();
                _sqlForm.StartPosition = FormStartPosition.Manual;
                _sqlForm.DataConnector = Connector;
                _sqlForm.FillTables(Connector.GetNativeInfoTables());

                _sqlForm.TableColumnsInfoRequied += SqlForm_TableColumnsInfoRequied;
                _sqlForm.SelectionMadeNativeInfo += SqlForm_SelectionMadeNativeInfo;
                _sqlForm.Disposed += SqlForm_Disposed;                
            }

            // Places the picker at the caret in screen coordinates, then pulls it back inside the
            // primary screen's working area. For example, a 400-wide form at x=1700 on a 1920-wide
            // area has Right 2100, so Left becomes 1520.
            _sqlForm.Location = this.PointToScreen(GetCaretPosition());
            if (_sqlForm.Right > Screen.PrimaryScreen.WorkingArea.Width)
            {
                _sqlForm.Left = Screen.PrimaryScreen.WorkingArea.Width - _sqlForm.Width;
            }
            if (_sqlForm.Bottom > Screen.PrimaryScreen.WorkingArea.Height)
            {
                _sqlForm.Top = Screen.PrimaryScreen.WorkingArea.Height - _sqlForm.Height;
            }
            _sqlForm.Show();
        }

        /// <summary>
        /// Builds the inserted name from the picked item: a table gives [schema.]table and a column
        /// gives [[schema.]table.]column, with the schema written only when its toggle is on and it
        /// is not blank. Column ID of table ORDERS in schema SALES with both toggles on gives
        /// SALES.ORDERS.ID; with the table toggle off it gives just ID, because the schema is only
        /// written alongside the table.
        /// </summary>
        private void SqlForm_SelectionMadeNativeInfo(object sender, NativeInfoEventArgs e)
        {
            StringBuilder text = new StringBuilder();

            if(e.Info is NativeInfoTable)
            {
                NativeInfoTable nit = e.Info as NativeInfoTable;

                if (_btnSchemaUse.Checked && !string.IsNullOrWhiteSpace(nit.SchemaName))
                {
                    text.Append(nit.SchemaName);
                    text.Append(".");
                }

                text.Append(nit.TableName);
            }
            else if (e.Info is NativeInfoColumn)
            {
                NativeInfoColumn nic = e.Info as NativeInfoColumn;
                if(_btnTableNameUse.Checked)
                {
                    NativeInfoTable nit = nic.TableInfo;
                    if(nit != null)
                    {
                        if (_btnSchemaUse.Checked && !string.IsNullOrWhiteSpace(nit.SchemaName))
                        {
                            text.Append(nit.SchemaName);
                            text.Append(".");
                        }
                        text.Append(nit.TableName);
                        text.Append(".");
                    }
                }
                text.Append(nic.ColumnName);
            }

            // Any other info type leaves the builder empty, so an empty string is inserted.
            InsertText(text.ToString());
        }

        private void SqlForm_Disposed(object sender, EventArgs e)
        {
            _sqlForm = null;
        }

        public override void ShowSelector()
        {
            ShowSQLForm();            
        }

        private void SqlForm_SelectionMade(object sender, StringEventArgs e)
        {
            InsertText(e.Value);
        }

        /// <summary>
        /// Columns are fetched only when the picker asks for one table's columns, rather than
        /// loading them all with the table list.
        /// </summary>
        private void SqlForm_TableColumnsInfoRequied(object sender, NativeInfoEventArgs e)
        {
            NativeInfoTable nit = e.Info as NativeInfoTable;
            _sqlForm.FillColumns(nit, Connector.GetNativeInfoColumns(nit));
        }

        /// <summary>
        /// Offers every connector method marked with CodeGeneratorMethodAttribute, wrapped so the
        /// list shows each one's DisplayName and Description; the chosen method is invoked and its
        /// result turned into text. It returns an empty string when there is no connector, no
        /// marked method, a cancelled dialog or a null result.
        /// </summary>
        private string GenerateCode()
        {
            if (Connector == null)
                return string.Empty;

            MethodInfo[] methodInfo = ReflectionUtils.ExtractMethodsByAttribute(Connector.GetType(), typeof(CodeGeneratorMethodAttribute));
            if (methodInfo.Length == 0)
            {
                return string.Empty;
            }

            MethodInvokeHelper[] invHelper = new MethodInvokeHelper[methodInfo.Length];
            for (int i = 0; i < methodInfo.Length; ++i)
            {
                invHelper[i] = new MethodInvokeHelper(methodInfo[i], Connector);
            }

            object invObj;
            if (InputUtils.SelectItemInList(invHelper, "Select method", String.Empty, out invObj, "DisplayName", new string[] { "Description" }) == true)
            {
                MethodInvokeHelper mi = invObj as MethodInvokeHelper;
                object invRes = mi.ExecuteInvoke();
                if (invRes != null)
                {
                    return invRes.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The two toggles are inserted at toolbar positions 11 and 12, so the base toolbar must
        /// already hold at least 11 items or Insert throws.
        /// </summary>
        public CodeEditorSQL() : base()
        {
            SetSyntaxSQL();
            tsbCodeGenerator.Visible = true;
            tsbCodeGenerator.Click += new EventHandler(TsbCodeGenerator_Click);

            _btnSchemaUse = new ToolStripButton("Имя схемы");
            _btnSchemaUse.ToolTipText = "Вставлять имя схемы при выборе";
            _btnSchemaUse.Click += SyntaxSetupButton;
            _btnSchemaUse.Checked = false;
            ToolStrip.Items.Insert(11, _btnSchemaUse);

            _btnTableNameUse = new ToolStripButton("Имя таблицы");
            _btnTableNameUse.ToolTipText = "Вставлять имя таблицы при выборе";
            _btnTableNameUse.Click += SyntaxSetupButton;
            _btnTableNameUse.Checked = true;
            ToolStrip.Items.Insert(12, _btnTableNameUse);
        }

        /// <summary>
        /// Both toggles share this handler, which flips the sender's checked state; that state
        /// matters only when a picker selection is inserted.
        /// </summary>
        private void SyntaxSetupButton(object sender, EventArgs e)
        {
            ((ToolStripButton)sender).Checked = !((ToolStripButton)sender).Checked;
        }

        /// <summary>
        /// A blank generated result does nothing. If the editor already has text, the user is asked
        /// whether to replace it; Yes clears it so the result replaces it, and No appends the
        /// result after a CRLF line break.
        /// </summary>
        private void TsbCodeGenerator_Click(object sender, EventArgs e)
        {
            string sql = GenerateCode();
            if (string.IsNullOrWhiteSpace(sql))
                return;

            if (string.IsNullOrEmpty(CommandText) == false && MessageBox.Show("Заменить текст?", WeldaRel.Properties.Resources.strConfirmRequied, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                CommandText = string.Empty;

            if(string.IsNullOrEmpty(CommandText) == false)
            {
                CommandText = CommandText + "\r\n" + sql;
            }
            else
            {
                CommandText = sql;
            }
        }

        protected override string GetDefaultFileExtension()
        {
            return ".sql";
        }

        protected override string GetCaption()
        {
            return _caption;
        }

        public IDataConnector Connector { get; private set; }
        public ConfigCommand Command { get { return _cmd; } }

        /// <summary>
        /// Lists procedure names from a reflected parameterless GetProcedures, loads the chosen
        /// definition and makes the chosen name the element that CustomApply saves. Cancelling
        /// still returns true; only a missing method gives false.
        /// </summary>
        private bool SelectProcedure()
        {
            MethodInfo methodInfo = Connector.GetType().GetMethod("GetProcedures");
            if (methodInfo == null)
            {
                ApplicationManager.SendMessage("Method 'GetProcedures' not found", "Error", MessageLevel.ERROR);
                return false;
            }

            string sel;
            if (InputUtils.SelectString(methodInfo.Invoke(Connector, null) as string[], "Stored procedures", "Select stored procedure for view and edit", out sel) == true)
            {
                SetSourceAndElementName(Connector.DataSourceName, sel);
                CommandText = Connector.GetProcedureDefinition(sel);
                _newProcedure = false;
            }
            return true;
        }

        private bool ExecuteCommandText()
        {
            // Execution goes through a reflected ExecuteSQLText(string) so connectors without it
            // are reported rather than failing at compile time; any exception from the call is
            // reported and gives false, as does a false the connector returns.
            MethodInfo methodInfo = Connector.GetType().GetMethod("ExecuteSQLText", new Type[] { typeof(string) });
            if (methodInfo == null)
            {
                ApplicationManager.SendMessage("Method 'ExecuteSQLText' not implemented", "Error", MessageLevel.ERROR);
                return false;
            }

            try
            {
                // Only a boxed false counts as failure; a void method yields null, and that or any
                // other result counts as success.
                if (false.Equals(methodInfo.Invoke(Connector, new object[] { CommandText })))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ApplicationManager.SendMessage(ex, "Error", MessageLevel.ERROR);
                return false;
            }

            ApplicationManager.SendMessage("Команда выполнена успешно", Connector.GetDisplayName(), MessageLevel.INFO, false, false);
            return true;
        }

        /// <summary>
        /// Procedure selection serves both the case with no command and stored-procedure commands;
        /// other syntaxes fall back to the base behaviour.
        /// </summary>
        public override bool CustomSelect()
        {
            if (_cmd == null)
            {
                return SelectProcedure();
            }
            else if(_cmd.Syntax == CommandSyntaxType.STORED_PROC)
            {
                return SelectProcedure();
            }
            return base.CustomSelect();
        }
        /// <summary>
        /// A stored-procedure command stores only the element name, not the edited body, while a
        /// SQL text command stores the editor text. Other syntaxes save nothing and return false.
        /// </summary>
        public override bool CustomApply()
        {
            if (_cmd.Syntax == CommandSyntaxType.STORED_PROC)
            {
                _cmd.CommandText = _elementName;
                return _cmd.Save();
            }
            else if (_cmd.Syntax == CommandSyntaxType.SQL_TEXT)
            {
                _cmd.CommandText = CommandText;
                return _cmd.Save();
            }
            return false;
        }

        public override bool CustomExecute()
        {
            if(Command == null)
            {
                return ExecuteCommandText();
            }
            else if (Command.Syntax == CommandSyntaxType.STORED_PROC)
            {
                // Unlike ExecuteCommandText, a missing method here returns false without a
                // message, and the call's result is not inspected, so reaching the end returns
                // true.
                MethodInfo methodInfo = Connector.GetType().GetMethod("ExecuteSQLText", new Type[] { typeof(string) });
                if (methodInfo == null)
                {
                    return false;
                }

                methodInfo.Invoke(Connector, new object[] { CommandText });
                // After running text written from New, the procedure name is extracted from it so
                // later applies save that name. If extraction gives null, the flag stays set and
                // the next execution tries again.
                if (_newProcedure && Connector.GetType().GetMethod("ExtractProcedureName") != null)
                {
                    object procName = Connector.GetType().GetMethod("ExtractProcedureName").Invoke(Connector, new object[] { CommandText });
                    if (procName != null)
                    {
                        SetSourceAndElementName(Connector.DataSourceName, procName.ToString());
                        _newProcedure = false;
                    }
                }

                return true;
            }
            else if (Command.Syntax == CommandSyntaxType.SQL_TEXT)
            {
                return ExecuteCommandText();
            }
            return false;
        }

        /// <summary>
        /// Opens free SQL text with no command attached, so apply mode is off and the caption is
        /// fixed.
        /// </summary>
        public void SetSQL(IDataConnector connector, string sql)
        {
            _cmd = null;
            Connector = connector;
            CommandText = sql;
            SetSourceAndElementName(Connector.DataSourceName, string.Empty);
            _caption = "SQL Text";
            _newProcedure = false;
            SetApplyMode(false);
        }

        /// <summary>
        /// Opens an existing procedure by name with no command attached; the definition comes from
        /// the connector and apply mode is off.
        /// </summary>
        public void SetProcedure(IDataConnector connector, string procedureName)
        {
            _cmd = null;
            Connector = connector;
            CommandText = Connector.GetProcedureDefinition(procedureName);
            SetSourceAndElementName(Connector.DataSourceName, procedureName);
            _caption = "SQL Procedure";
            _newProcedure = false;
            SetApplyMode(false);
        }

        /// <summary>
        /// Looks up the connector by the command's id and loads content by syntax. A stored
        /// procedure's command text is its name, so the definition is fetched; SQL text is shown as
        /// stored. Other syntaxes show an error label and disable apply. A null command only
        /// disables apply and leaves the previous connector and text in place.
        /// </summary>
        public void SetCommand(ConfigCommand value)
        {
            _cmd = value;
            if(_cmd == null)
            {
                SetApplyMode(false);
                return;
            }
            Connector = ApplicationManager.GetDataConnector(_cmd.DataConnectorID);
            if (_cmd.Syntax == CommandSyntaxType.STORED_PROC)
            {
                SetSourceAndElementName(Connector.DataSourceName, _cmd.CommandText);
                CommandText = Connector.GetProcedureDefinition(_cmd.CommandText);
                _caption = _cmd.DisplayName;
                _newProcedure = false;
                SetApplyMode(true);
            }
            else if (_cmd.Syntax == CommandSyntaxType.SQL_TEXT)
            {
                SetSourceAndElementName(Connector.DataSourceName, _cmd.DisplayName);
                CommandText = _cmd.CommandText;
                _caption = _cmd.DisplayName;
                _newProcedure = false;
                SetApplyMode(true);
            }
            else
            {
                SetSourceAndElementName(Connector.DataSourceName, "ERROR! Usupported syntax type");
                _caption = "Error";
                _newProcedure = false;
                SetApplyMode(false);
            }
        }

        /// <summary>
        /// Acts only for stored-procedure commands: it reloads the connector, clears the whole
        /// document and marks the next execution as creating a new procedure.
        /// </summary>
        protected override void New()
        {
            if (Command.Syntax == CommandSyntaxType.STORED_PROC)
            {
                Connector = ApplicationManager.GetDataConnector(_cmd.DataConnectorID);
                if(Connector == null)
                {
                    SetSourceAndElementName("Connector not found", string.Empty);
                }
                else
                {
                    SetSourceAndElementName(Connector.DataSourceName, string.Empty);
                }
                textEditorControl1.Document.Replace(0, textEditorControl1.Document.TextLength, string.Empty);

                textEditorControl1.ShowLineNumbers = false;
                textEditorControl1.ShowLineNumbers = true;

                _newProcedure = true;
            }
        }
    }
}

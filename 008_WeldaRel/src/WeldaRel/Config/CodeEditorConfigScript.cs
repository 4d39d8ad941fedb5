/*
 * Edits an SQL script and runs it through the configuration data adapter of ConfigDevelop. The
 * picker lists configuration tables and columns instead of keywords. Results and errors go to
 * ApplicationManager when it is set, and to a message box otherwise. A false result from
 * CustomExecute also makes the base class show its own "Выполнение" failure report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Config
{
    /// <summary>
    /// Editor of a script that brings the configuration store up to date; Execute runs it through
    /// the configuration's data adapter, and the picker offers the configuration tables and their
    /// columns.
    /// </summary>
    public partial class CodeEditorConfigScript : CodeEditorBase
    {
        public CodeEditorConfigScript()
        {
            InitializeComponent();
            // Gives the base picker its SQL keyword list, which is used as the fallback below.
            SetSyntaxSQL();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConfigurationDeveloper ConfigDevelop { get; set; }

        protected override string GetCaption()
        {
            return "Скрипт обновления конфигурации";
        }

        protected override string GetDefaultFileExtension()
        {
            return ".sql";
        }

        public override void ShowSelector()
        {
            // Without a configuration data set, the SQL keyword picker from the base class is
            // used.
            if (ConfigDevelop == null || ConfigDevelop.ConfigDataSet == null)
            {
                base.ShowSelector();
                return;
            }
            // Entries follow the data set's order. Each table name comes first, then one
            // "Table.Column" entry per column, so a table with two columns adds three entries.
            List<string> names = new List<string>();
            foreach (DataTable table in ConfigDevelop.ConfigDataSet.Tables)
            {
                names.Add(table.TableName);
                foreach (DataColumn column in table.Columns)
                {
                    names.Add(table.TableName + "." + column.ColumnName);
                }
            }
            string selected;
            if (InputUtils.SelectString(names.ToArray(), "Таблицы конфигурации", "Выберите таблицу или колонку для вставки в текст", out selected))
            {
                InsertText(selected);
            }
        }

        public override bool CustomExecute()
        {
            if (ConfigDevelop == null || ConfigDevelop.ConfigDataAdapter == null)
            {
                // The caller then also shows the generic failure report, so the user sees two
                // messages.
                SendMessage("Конфигурация не хранится в базе данных: скрипт выполнить негде", MessageLevel.Warning);
                return false;
            }
            if (string.IsNullOrWhiteSpace(CommandText))
            {
                // Blank text fails with no message of its own; only the base failure report
                // appears.
                return false;
            }
            bool done;
            try
            {
                done = ConfigDevelop.ConfigDataAdapter.ExecuteScript(CommandText);
            }
            catch (Exception ex)
            {
                // Exceptions from the adapter become an error message and a false result.
                SendMessage(ex.Message, MessageLevel.Error);
                return false;
            }
            if (done)
            {
                SendMessage("Скрипт выполнен", MessageLevel.Info);
            }
            return done;
        }

        private void SendMessage(string message, MessageLevel level)
        {
            if (ApplicationManager != null)
            {
                ApplicationManager.SendMessage(message, GetCaption(), level);
            }
            else
            {
                // Without ApplicationManager the level is dropped: the box shows the message and
                // caption only, with no icon.
                System.Windows.Forms.MessageBox.Show(message, GetCaption());
            }
        }
    }
}

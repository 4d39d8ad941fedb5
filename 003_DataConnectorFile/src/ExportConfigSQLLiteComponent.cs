/*
 * Exports the developer configuration data set to a SQLite file the user picks. Execute asks for a
 * save path and passes it, with the data set, to DataConnectorLite.CreatDB. It then reports either
 * the error text or OK through AppManager.SendMessage, and ExecuteResult ends true only when the
 * file was created.
 */
using GingerCore;

namespace DataConnectorFile
{
    public class ExportConfigSQLLiteComponent : GingerComponentBase, IGingerExecutableComponent
    {
        public GingerContext ExecuteContext
        {
            get
            {
                return _context;
            }
        }

        public bool ExecuteResult
        {
            get;
            private set;
        }
        GingerContext _context = new GingerContext();

        public void Execute()
        {
            // Reset first so that a cancelled dialog or a failed create leaves the result false.
            ExecuteResult = false;
            string fileName;
            if (AppManager.SelectFileNameToSave("Output file|*.db", out fileName, ".db", null))
            {
                ErrorMessageHandler msg = new ErrorMessageHandler();
                if (!DataConnectorLite.CreatDB(fileName, AppManager.ConfigDeveloper.ConfigDataSet, msg))
                {
                    AppManager.SendMessage(msg.Error, GetDisplayName(), MessageLevel.Error, false, false);
                    return;
                }
                ExecuteResult = true;
                AppManager.SendMessage("OK", GetDisplayName(), MessageLevel.Info, false, false);
            }
        }

        protected override bool InitInstanceProperties()
        {
            return true;
        }
    }
}

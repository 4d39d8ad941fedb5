using System.Data;

namespace GingerCore.Config
{
    /// <summary>
    /// Stores the developer's configuration DataSet in a database.
    /// </summary>
    public interface IConfigDataAdapter
    {
        GingerAppManager AppManager { get; set; }
        bool SaveChanges(DataSet configDataSet);
        string[] GetConfigScripts(DataSet configDataSet);
        bool ExecuteScript(string script);
    }
}

using System.Data;

namespace GingerCore
{
    /// <summary>
    /// A connector that writes its database's structure as a DataSet and compares the database
    /// with one.
    /// </summary>
    public interface IDataSchemaInvoker
    {
        string DataBase { get; }

        /// <summary>
        /// False when the database differs; message then holds the script that aligns it.
        /// </summary>
        bool CheckDatabase(DataSet schema, out string message);

        DataSet CreateInformationSchema();
    }
}

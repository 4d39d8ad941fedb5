using System.Data;

namespace GingerCore
{
    /// <summary>
    /// Reads a file into a DataSet and turns it, by a script, into one Table for import.
    /// </summary>
    public interface IDataSetConverter
    {
        DataTable Table { get; }

        int TitleID { get; set; }

        bool LoadDataSet(string fileName);

        bool RunImportTable(string script);
    }
}

using System.Data;

namespace GingerCore
{
    /// <summary>
    /// Reads a source (a file) into a DataSet; the program offers every reader's SourceFilter in
    /// one open-file dialog.
    /// </summary>
    public interface IDataSetReader
    {
        DataSetReaderSourceType SourceType { get; }
        string SourceString { get; set; }
        string SourceFilter { get; }
        int CodePage { get; set; }
        bool CanRead(string fileName);
        DataSet Read();
    }
}

using System.Collections.Generic;
using System.IO;

namespace GingerCore
{
    /// <summary>
    /// An update repository: lists the files it holds, gives their content and takes new ones.
    /// </summary>
    public interface IUpdatesAdapter
    {
        GingerAppManager AppManager { get; set; }

        GinModUpdateInfo[] GetRepositoryItems();

        bool FillSource(GinModUpdateInfo info);

        bool PostSource(string fileName, string outputFolder, string description = null);

        List<FileInfo> GetUpdateProgramFilesList(string folder);

        string GetOutputFolder(FileInfo info);
    }
}

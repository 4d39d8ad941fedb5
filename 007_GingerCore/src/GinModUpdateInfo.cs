using System;
using System.Diagnostics;
using System.IO;

namespace GingerCore
{
    /// <summary>
    /// A file of the update repository and the installed file it replaces. Files of the home
    /// folder are written in place; program files go to BinPath\TmpUpdates, from where the
    /// updater copies them while the program is closed.
    /// </summary>
    public class GinModUpdateInfo
    {
        private const string TEMP_FOLDER_NAME = "TmpUpdates";

        private readonly GingerAppManager _appManager;

        public GinModUpdateInfo(GingerAppManager appManager)
        {
            _appManager = appManager;
        }

        public int ID { get; set; }
        public string TargetFileName { get; set; }
        public string FileDescription { get; set; }
        public string TargetFolder { get; set; }
        public DateTime FileDate { get; set; }
        public string FileVersion { get; set; }
        public GinModUpdatePath TargetPath { get; set; }
        public byte[] FileSource { get; set; }
        public IUpdatesAdapter UpdateAdapter { get; set; }
        public bool SelectedForDownload { get; set; }

        /// <summary>
        /// The version of the installed file; null when it is not installed.
        /// </summary>
        public string TargetVersion { get; private set; }

        public DateTime? TargetDate { get; private set; }

        private string GetRelativeFolder()
        {
            return (TargetFolder ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar);
        }

        private string GetBaseFolder()
        {
            return TargetPath == GinModUpdatePath.Ginger ? _appManager.HomePath : _appManager.BinPath;
        }

        private string GetTargetFullName()
        {
            return Path.Combine(GetBaseFolder(), GetRelativeFolder(), TargetFileName);
        }

        /// <summary>
        /// Reads the installed file's version and date; a file missing or older than the
        /// repository's is selected for download.
        /// </summary>
        public void UpdateExistInfo()
        {
            string fileName = GetTargetFullName();
            if (!File.Exists(fileName))
            {
                TargetVersion = null;
                TargetDate = null;
                SelectedForDownload = true;
                return;
            }
            TargetVersion = FileVersionInfo.GetVersionInfo(fileName).FileVersion;
            TargetDate = File.GetLastWriteTime(fileName);
            if (!string.IsNullOrEmpty(TargetVersion) && !string.IsNullOrEmpty(FileVersion) && TargetVersion != FileVersion)
            {
                SelectedForDownload = GinUtils.IsVersionMore(FileVersion, TargetVersion);
            }
            else
            {
                SelectedForDownload = FileDate > TargetDate.Value;
            }
        }

        /// <summary>
        /// Writes the downloaded content: a home file in place, a program file into the
        /// temporary folder.
        /// </summary>
        public bool WriteSource()
        {
            if (FileSource == null)
            {
                _appManager.SendMessage("Нет содержимого файла", TargetFileName, MessageLevel.Error);
                return false;
            }
            string fileName = TargetPath == GinModUpdatePath.Ginger
                ? GetTargetFullName()
                : Path.Combine(_appManager.BinPath, TEMP_FOLDER_NAME, GetRelativeFolder(), TargetFileName);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                File.WriteAllBytes(fileName, FileSource);
                File.SetLastWriteTime(fileName, FileDate);
            }
            catch (Exception ex)
            {
                _appManager.SendMessage(ex, TargetFileName, MessageLevel.Error);
                return false;
            }
            return true;
        }
    }
}

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Static class that contains some Shell32 routines (OS Shell)
    /// </summary>
    public static class ShellUtils
    {
        #region const
        /// <summary>
        /// Sent with HT_CAPTION after ReleaseCapture, this message makes Windows treat a mouse
        /// press as one on the window's title bar.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        #endregion
        #region Prototypes

        [DllImport("shell32.dll")]
        public static extern int ShellExecute(int hWnd, string lpszOp, string lpszFile, string lpszParams, string lpszDir, int FsShowCmd);
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        #endregion        

        /// <summary>
        /// Opens file with its default associated program (WARNNING! No longer uses shell32.dll!)
        /// </summary>
        /// <param name="fileName">FileName to open</param>
        public static void OpenFile(string fileName)
        {
            // A missing file shows an error box instead of letting Process.Start throw.
            if (File.Exists(fileName) == false)
            {
                MessageBox.Show("File '" + fileName + "' not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            var process = new Process();
            process.StartInfo = new ProcessStartInfo(fileName);
            // Shell execution opens documents with their associated program instead of requiring
            // an executable.
            process.StartInfo.UseShellExecute = true;
            process.Start();            
        }

        /// <summary>
        /// Opens the folder using the OS's shell (WARNNING! No longer uses shell32.dll!)
        /// </summary>
        /// <param name="directoryName">Directory to open</param>
        public static void OpenFolder(string directoryName)
        {
            if (Directory.Exists(directoryName) == false)
            {
                MessageBox.Show("Direcory '" + directoryName + "' not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var process = new Process();
            // With shell execution, a directory path opens in the shell's file browser.
            process.StartInfo = new ProcessStartInfo(directoryName);
            process.StartInfo.UseShellExecute = true;
            process.Start();
        }

        /// <summary>
        /// Opens the default email client and opens new email message the the selected recipient
        /// </summary>
        /// <param name="adress">The recipient's E-mail address</param>
        public static void SendMail(string adress)
        {           
            // The address is appended to "mailto:" as given, so any query part it holds passes
            // through.
            ShellExecute(0, "OPEN", "mailto:" + adress, null, null, 0);
        }
        
        /// <summary>
        /// Opens the browser (using shell32.dll call)
        /// </summary>
        /// <param name="link">The link to open(Valid URI Authority)</param>
        public static void OpenLink(string link)
        {
            ShellExecute(0, "OPEN", link, null, null, 0);
        }

        /// <summary>
        /// Runs the specified program. The path is also be specified. WARNNING! No longer uses shell32.dll!
        /// </summary>
        /// <param name="programFilename">The program to start. It can be any file type that was registered with the system to start a certain application.</param>
        public static void RunProgram(string programFilename)
        {
            // No existence check is made here, so a missing program makes Process.Start throw.
            var process = new Process();
            process.StartInfo = new ProcessStartInfo(programFilename);
            process.StartInfo.UseShellExecute = true;
            process.Start();
        }

        /// <summary>
        /// Runs the specified program with arguments. The path is also specified. WARNNING! No longer uses shell32.dll!
        /// </summary>
        /// <param name="programFilename">The program to start. It can be any file type that was registered with the system to start a certain application.</param>
        /// <param name="argumentString">Command line arguments to pass to the program.</param>
        public static void RunProgram(string programFilename, string argumentString)
        {
            var process = new Process();
            process.StartInfo = new ProcessStartInfo(programFilename, argumentString);
            process.StartInfo.UseShellExecute = true;
            process.Start();
        }

        /// <summary>
        /// Compares the file versions.
        /// </summary>
        /// <param name="checked1">The file version for comparison #1</param>
        /// <param name="checked2">The file version for comparison #2</param>
        /// <returns>True if File Versions are Newer</returns>
        public static bool CompareFileVersions(FileVersionInfo checked1, FileVersionInfo checked2)
        {
            // Parts are compared in order from major to private, and equal versions
            // return true.
            if (checked1.FileMajorPart != checked2.FileMajorPart) return checked1.FileMajorPart < checked2.FileMajorPart;

            if (checked1.FileMinorPart != checked2.FileMinorPart) return checked1.FileMinorPart < checked2.FileMinorPart;

            if (checked1.FileBuildPart != checked2.FileBuildPart) return checked1.FileBuildPart < checked2.FileBuildPart;

            if (checked1.FilePrivatePart != checked2.FilePrivatePart) return checked1.FilePrivatePart < checked2.FilePrivatePart;

            return true;
        }

        /// <summary>
        /// Checks if the proporsed file is newer by checking the its true properties with the Proposed ones
        /// </summary>
        /// <param name="fileName">The filename to check</param>
        /// <param name="proposedVersion">The proposed file version</param>
        /// <param name="proposedDateCreate">The proposed file creation datetime</param>
        /// <param name="proposedSize">The proposed file size</param>
        /// <returns>True if the proporsed file is newer</returns>
        public static bool IsFileOlder(string fileName, string proposedVersion, DateTime proposedDateCreate, long proposedSize)
        {
            // A missing local file always counts as older.
            if (File.Exists(fileName) == false)
                return true;

            // Empty entries are dropped, so "1..2.3.4" still yields four parts. Any other count
            // skips the version test.
            string[] version = proposedVersion.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            
            if (version.Length == 4)
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);

                // A file without a version resource has an empty FileVersion, so only date and
                // size decide.
                if (string.IsNullOrEmpty(info.FileVersion) == false)
                {

                    if (DMConverter.ConvertToInt(version[0]) != info.FileMajorPart) return DMConverter.ConvertToInt(version[0]) > info.FileMajorPart;
                    if (DMConverter.ConvertToInt(version[1]) != info.FileMinorPart) return DMConverter.ConvertToInt(version[1]) > info.FileMinorPart;
                    if (DMConverter.ConvertToInt(version[2]) != info.FileBuildPart) return DMConverter.ConvertToInt(version[2]) > info.FileBuildPart;
                    if (DMConverter.ConvertToInt(version[3]) != info.FilePrivatePart) return DMConverter.ConvertToInt(version[3]) > info.FilePrivatePart;
                    
                }                
            }
            FileInfo fi = new FileInfo(fileName);
            // The file counts as older if it was last written before the proposed creation time or
            // is smaller than the proposed size.
            if (fi.LastWriteTime  < proposedDateCreate) return true;
            if (fi.Length < proposedSize) return true;

            return false;
        }        
    }
}

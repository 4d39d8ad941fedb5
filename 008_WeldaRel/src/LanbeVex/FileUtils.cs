using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;


namespace LanbeVex
{
    public static class FileUtils
    {

        /// <summary>
        /// Collects the filenames from specified path that match given search mask.
        /// </summary>
        /// <param name="path">Path of the directory with the files.</param>
        /// <param name="mask">Search mask (i.e.: "*.cfg").</param>
        public static string[] CollectFileNames(string path, string mask)
        {
            List<string> temp = new List<string>();
            temp.AddRange(Directory.GetFiles(path, mask));
            for (int i = 0; i < temp.Count; i++)
                temp[i] = ExtractFileName(temp[i]);
            // Sorting happens after the path is stripped, so order is by bare name ignoring case.
            temp.Sort(StringComparer.CurrentCultureIgnoreCase);
            return temp.ToArray();
        }


        /// <summary>
        /// Collects the folders from specified path.
        /// </summary>
        /// <param name="path">Path of the directory with the folders.</param>
        public static string[] CollectFolderNames(string path)
        {
            List<string> temp = new List<string>();
            temp.AddRange(Directory.GetDirectories(path));
            for (int i = 0; i < temp.Count; i++)
                temp[i] = ExtractFileName(temp[i]);
            temp.Sort(StringComparer.CurrentCultureIgnoreCase);
            return temp.ToArray();
        }

        ///<summary>
        ///Extracts the name of the file from full path
        ///</summary>
        ///<param name="fullPath">The file name with full path</param>
        public static string ExtractFileName(string fullPath)
        {
            int p = -1;
            // Only '\\' separates; a path using '/' comes back whole. No separator gives p = -1,
            // returning the full string.
            for (int i = fullPath.Length - 1; i >= 0; i--)
            {
                if (fullPath[i].Equals('\\'))
                {
                    p = i;
                    break;
                }
            }
            return fullPath.Substring(p + 1);
        }

        ///<summary>
        ///Extracts the extension of the file
        ///</summary>
        ///<param name="fileName">The file name with or without path</param>
        public static string ExtractExtension(string fileName)
        {
            string name = ExtractFileName(fileName);
            if (name.Contains("."))
            {
                // Empty pieces are dropped, so "a.tar.gz" gives "gz" and a trailing-dot "a." gives
                // "a".
                string[] temp = name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                return temp[temp.Length - 1];
            }
            else
                return string.Empty;
        }

        ///<summary>
        ///Extracts the Name of the file without extension
        ///</summary>
        ///<param name="fileName">The file name with or without path</param>
        public static string ExtractNameWithoutExtension(string fileName)
        {
            if (fileName.Contains("."))
            {
                // The name ends at the last dot of the file name, so "a.tar.gz" gives "a.tar" and
                // "C:\\x.y\\f.txt" gives "f".
                string name = ExtractFileName(fileName);
                int p = name.LastIndexOf('.');
                return p < 0 ? name : name.Substring(0, p);
            }
            else
                return ExtractFileName(fileName);
        }

        /// <summary>
        /// Replace the extension of the file name, even with file fath
        /// </summary>
        public static string ReplaceExtension(string fileName, string newExtension)
        {
            int p = -1;
            for (int i = fileName.Length - 1; i >= 0; i--)
            {
                if (fileName[i].Equals('\\'))
                    break;
                if (fileName[i].Equals('.'))
                {
                    p = i;
                    break;
                }
            }
            // Only a dot after the last '\\' counts, so an extensionless file comes back unchanged.
            if (p < 0)
                return fileName;

            // The dot is kept, so newExtension is passed without it: "a.txt" with "csv" becomes
            // "a.csv".
            return fileName.Substring(0, p + 1) + newExtension;
        }

        /// <summary>
        /// Extract a path section from a full path
        /// </summary>
        public static string ExtractPath(string fullPath)
        {
            int p = -1;
            for (int i = fullPath.Length - 1; i >= 0; i--)
            {
                if (fullPath[i].Equals('\\'))
                {
                    p = i;
                    break;
                }
            }
            // The trailing '\\' is kept; with no separator the result is empty.
            return fullPath.Substring(0, p + 1);
        }

        /// <summary>
        /// Ensures a file has specific extension
        /// </summary>
        public static string InsureExtension(string fileName, string extension)
        {
            string ext = extension;
            // The extension may be given with or without the dot; "a.TXT" with "txt" stays
            // unchanged.
            if (!ext.StartsWith("."))
                ext = "." + ext;
            string bo = fileName;
            if (!bo.EndsWith(ext, StringComparison.CurrentCultureIgnoreCase))
                bo += ext;
            return bo;
        }

        /// <summary>
        /// Check if provided value is (probably) a file name
        /// </summary>
        public static bool IsFileNameWithPath(string fileName)
        {
            return fileName.Contains("\\");

        }


        /// <summary>
        /// Create select directory if it doesn't exist
        /// </summary>
        public static bool EnforceDirectory(string path)
        {
            if (Directory.Exists(path))
                return true;
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "System", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empty select directory
        /// </summary>
        /// <returns>True if operation is successful</returns>
        public static bool EmptyDirectory(string path, bool showDeleteErrors)
        {
            try
            {
                // Only top-level files are deleted; a subfolder makes Directory.Delete throw, and
                // false is returned after part of the files are gone.
                if (Directory.Exists(path))
                {
                    string[] files = Directory.GetFiles(path);

                    foreach (string filePath in files)
                        File.Delete(filePath);

                    // Deleting and recreating the folder resets it after the files are removed.
                    Directory.Delete(path);
                    Directory.CreateDirectory(path);
                }
                else
                {
                    Directory.CreateDirectory(path);
                }

            }
            catch (Exception e)
            {
                if (showDeleteErrors)
                    MessageBox.Show(e.Message, "System", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }

        ///<summary>
        ///Analyses the type of the provided path
        ///</summary>
        public static PathType DetectPathType(string path)
        {
            if (path.Contains(":"))
            {
                // A colon in a path shorter than four characters, such as "C:" or "C:\\", counts
                // as a drive.
                if (path.Length < 4) return PathType.drive;
                return PathType.local;
            }
            else
                if (path.StartsWith(@"\\"))
                {
                    if (path.Length > 2) return PathType.network;
                    return PathType.none;
                }
            // Anything without a colon or leading "\\\\" is treated as relative to home.
            return PathType.home;
        }

        ///<summary>
        ///Copy files taken from a column within a DataTable to a specified path. If "clearBefore" is set,
        ///the destination path will be emptied first
        ///</summary>
        ///<returns>True if no error occurs; False if any file failed to copy</returns>
        public static bool CopyFilesToPath(DataTable sourceFilesTable, string fileNameColumn, string outputPath, bool clearBefore, ref string lastError)
        {
            if (sourceFilesTable.Columns.IndexOf(fileNameColumn) < 0)
            {
                lastError = "No column named '" + fileNameColumn + "' in source table";
                return false;
            }
            // The folder is created before clearing, and EmptyDirectory recreates it again
            // afterwards.
            if (!EnforceDirectory(outputPath))
            {
                lastError = "Unable to create directory '" + outputPath + "'";
                return false;
            }

            if (clearBefore)
            {
                if (!EmptyDirectory(outputPath, false))
                {
                    lastError = "Unable to clear output path";
                    return false;
                }
            }
            for (int i = 0; i < sourceFilesTable.Rows.Count; i++)
            {
                string source = sourceFilesTable.Rows[i][fileNameColumn].ToString();
                // Blank, DBNull and missing source files are skipped silently and do not fail the
                // copy.
                if (!string.IsNullOrEmpty(source) && File.Exists(source))
                {
                    // Files with the same name from different folders overwrite each other,
                    // because only the file name is kept and File.Copy overwrites.
                    string dest = outputPath + "//" + ExtractFileName(source);
                    try
                    {
                        File.Copy(source, dest, true);
                    }
                    catch (Exception e)
                    {
                        // The first failed copy stops the loop; files already copied stay in
                        // place.
                        lastError = e.Message;
                        return false;
                    }
                }
            }
            return true;

        }


    }
}

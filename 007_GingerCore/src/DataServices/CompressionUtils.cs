/*
 * Packs a folder into a zip archive and unpacks one into a folder with System.IO.Compression. Both
 * methods catch any exception and return false with its message in error instead of throwing.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace DataServices
{
    public static class CompressionUtils
    {
        /// <summary>
        /// Packs a folder into a zip file, replacing an existing one.
        /// </summary>
        public static bool CreateArchive(string sourceFolder, string archiveFileName, out string error)
        {
            error = string.Empty;
            try
            {
                if (File.Exists(archiveFileName))
                {
                    // ZipFile.CreateFromDirectory throws when the archive file already exists, so
                    // an old one is deleted first.
                    File.Delete(archiveFileName);
                }
                // Passing false leaves the folder's own name out, so entries are relative to its
                // contents.
                ZipFile.CreateFromDirectory(sourceFolder, archiveFileName, CompressionLevel.Optimal, false);
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Unpacks a zip file into a folder; files already there are replaced.
        /// </summary>
        public static bool ExtractArchive(string archiveFileName, string targetFolder, out string error)
        {
            error = string.Empty;
            try
            {
                string root = Path.GetFullPath(targetFolder);
                using (ZipArchive archive = ZipFile.OpenRead(archiveFileName))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Backslashes in entry names become '/' before combining, and GetFullPath
                        // resolves parts such as "..".
                        string destination = Path.GetFullPath(Path.Combine(root, entry.FullName.Replace('\\', '/')));
                        // Entries that resolve outside the target folder, such as "../x.txt", are
                        // skipped.
                        if (!destination.StartsWith(root, StringComparison.Ordinal))
                        {
                            continue;
                        }
                        // An entry with an empty Name is a folder entry whose full name ends in a
                        // separator; it only creates that folder.
                        if (string.IsNullOrEmpty(entry.Name))
                        {
                            Directory.CreateDirectory(destination);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(destination));
                        entry.ExtractToFile(destination, true);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // A failure partway through leaves the entries already written in place.
                error = ex.Message;
                return false;
            }
        }
    }
}

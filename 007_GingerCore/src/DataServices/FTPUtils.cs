/*
 * Wraps FtpWebRequest to list, test, create, upload and download on an FTP server, with each
 * public method turning any exception into false plus its message. Requests all come from
 * CreateRequest with the same transfer settings, and Combine joins a folder address with a name.
 * FolderExists is built on GetFolders, which reads a detailed listing and keeps only the lines
 * TryParseFolder accepts as folders. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace DataServices
{
    /// <summary>
    /// FTP operations on addresses such as "ftp://host/folder". Each returns false with the
    /// server's answer in error when it fails.
    /// </summary>
    public static class FTPUtils
    {
        private static FtpWebRequest CreateRequest(string adress, string user, string pass, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(adress);
            request.Method = method;
            // A null user becomes anonymous and a null password becomes empty.
            request.Credentials = new NetworkCredential(user ?? "anonymous", pass ?? string.Empty);
            // Binary mode keeps file bytes unchanged, passive mode has the client open the data
            // connection, and KeepAlive false closes the control connection after each request.
            request.UseBinary = true;
            request.UsePassive = true;
            request.KeepAlive = false;
            return request;
        }

        private static string Combine(string adress, string name)
        {
            return adress.TrimEnd('/') + "/" + name.TrimStart('/');
        }

        /// <summary>
        /// The names of the folders in the address, added to folders.
        /// </summary>
        public static bool GetFolders(string adress, string user, string pass, List<string> folders, out string error)
        {
            error = string.Empty;
            try
            {
                // The trailing slash makes the address name a folder, and the detailed listing is
                // needed because a plain name list does not tell folders from files.
                FtpWebRequest request = CreateRequest(adress.TrimEnd('/') + "/", user, pass, WebRequestMethods.Ftp.ListDirectoryDetails);
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string name;
                        if (TryParseFolder(line, out name) && name != "." && name != "..")
                        {
                            // Names are appended to the caller's list, which is not cleared first,
                            // and names read before a failure stay in it.
                            folders.Add(name);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// A folder line of a listing: Unix ("drwxr-xr-x 2 user group 0 Jan 1 10:00 name") or
        /// Windows ("01-01-20 10:00AM &lt;DIR&gt; name").
        /// </summary>
        private static bool TryParseFolder(string line, out string name)
        {
            name = null;
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Unix form: the line starts with d and the name begins at the ninth part, so
            // "drwxr-xr-x 2 user group 0 Jan 1 10:00 my docs" splits into ten parts and gives "my
            // docs".
            if (line.StartsWith("d", StringComparison.Ordinal) && parts.Length >= 9)
            {
                name = string.Join(" ", parts, 8, parts.Length - 8);
                return true;
            }
            // Windows form: the third part is <DIR> and the name follows, so "01-01-20 10:00AM
            // <DIR> name" gives "name"; file lines carry a size there and return false.
            if (parts.Length >= 4 && parts[2] == "<DIR>")
            {
                name = string.Join(" ", parts, 3, parts.Length - 3);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the folder is in the address; false with an empty error when it is not.
        /// </summary>
        public static bool FolderExists(string adress, string user, string pass, string folderName, out string error)
        {
            List<string> folders = new List<string>();
            if (!GetFolders(adress, user, pass, folders, out error))
            {
                return false;
            }
            // The match is exact and case-sensitive.
            return folders.Contains(folderName);
        }

        /// <summary>
        /// Creates the folder; on success folderName gets its address, on failure the error.
        /// </summary>
        public static bool CreateFolder(string adress, string user, string pass, string folder, out string folderName)
        {
            string target = Combine(adress, folder);
            try
            {
                FtpWebRequest request = CreateRequest(target, user, pass, WebRequestMethods.Ftp.MakeDirectory);
                // Fetching the response sends the command; it is disposed at once because only
                // success or an exception matters.
                using (request.GetResponse())
                {
                }
                folderName = target;
                return true;
            }
            catch (Exception ex)
            {
                folderName = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Uploads the file into the address folder under its own name.
        /// </summary>
        public static bool UploadFile(string adress, string user, string pass, string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                FtpWebRequest request = CreateRequest(Combine(adress, Path.GetFileName(fileName)), user, pass, WebRequestMethods.Ftp.UploadFile);
                // The whole local file is read into memory so ContentLength can be set before the
                // request stream opens; a missing file throws into the catch.
                byte[] data = File.ReadAllBytes(fileName);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // The upload completes only when the response is fetched.
                using (request.GetResponse())
                {
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Downloads the file the address names into fileName.
        /// </summary>
        public static bool DownloadFile(string adress, string user, string pass, string fileName, out string error)
        {
            error = string.Empty;
            try
            {
                FtpWebRequest request = CreateRequest(adress, user, pass, WebRequestMethods.Ftp.DownloadFile);
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                using (Stream source = response.GetResponseStream())
                using (FileStream target = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    source.CopyTo(target);
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }
    }
}

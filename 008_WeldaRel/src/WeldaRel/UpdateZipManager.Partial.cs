/*
 * Installs application and configuration updates for the GingerAppManager attached through
 * SetAppManager. Application updates come from one of four sources: an archive the user picks, a
 * given zip file, an HTTP or FTP address, or the newest version folder on an FTP server. Each of
 * these paths empties the TmpUpdates folder under HomePath, unpacks the archive there, asks for
 * confirmation and calls StartCopy, which starts the gsu.exe helper and exits. Configuration
 * updates take the highest numbered folder on the configuration FTP source and copy the matching
 * file over the local configuration after making a backup. Many failures call Release, which
 * detaches the manager, so SetAppManager must be called again before further use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using GingerCore.Helpers;
using WeldaRel;

namespace WeldaRel
{
   public class UpdateZipManager : IGingerComponent
   {
        #region Fields

        /// <summary>
        /// Stays null when SetAppManager receives no config item; the ID, display name and
        /// description then use defaults.
        /// </summary>
        private ConfigGingerComponent _config;
        
        private GingerAppManager _appManager;
       #endregion

        #region Methods

       /// <summary>
       /// Returns 0 when no configuration is attached.
       /// </summary>
       private int GetConfigID()
        {
           if (_config == null) return 0;
            return _config.ID;
        }
        /// <summary>
        /// Passes four quoted arguments: executable file name, BinPath as source, HomePath as
        /// destination, and the TmpUpdates folder under HomePath.
        /// </summary>
        private void StartCopy()
        {
            System.Diagnostics.Process copier = new System.Diagnostics.Process();
            string copyFileName = Path.Combine(Application.StartupPath, "gsu.exe");
            if (!File.Exists(copyFileName))
            {
                _appManager.SendMessage("Не найден файл '" + copyFileName + "' " + "необходимый для копирования и перезапуска. Загруженные файлы сохранены в папку TmpUpdates.", "Ошибка", MessageLevel.Error, false, false);
                // Path.Combine with a single element returns it unchanged, so this opens the temp
                // folder itself.
                ShellUtils.OpenFile(Path.Combine(new string[] { GetUpdatesTmpPath() }));
                return;
            }
            StringBuilder parms = new StringBuilder();
            parms.Append(" \"");
            parms.Append(Path.GetFileName(Application.ExecutablePath)); // executable name
            parms.Append("\" \"");
            parms.Append(_appManager.BinPath); // source
            parms.Append("\" \"");

            parms.Append(_appManager.HomePath); // destination
            parms.Append("\" \"");
            parms.Append(Path.Combine(new string[] { GetUpdatesTmpPath() })); // temp folder
            parms.Append("\"");

            copier.StartInfo = new System.Diagnostics.ProcessStartInfo(copyFileName, parms.ToString());
            copier.StartInfo.UseShellExecute = true;
            copier.Start();
            AppManager.SilenceExit = true; // to prevent dialog "do you really ...?"

            Application.Exit();
        }

       #endregion

       #region IGingerComponent members

        public int ConfigID
        {
            get { return GetConfigID(); }
        }
        public GingerAppManager AppManager
        {
            get
            {
                return _appManager;
            }
        }

        /// <summary>
        /// Disposing only detaches the app manager, through Release.
        /// </summary>
        public void Dispose()
        {
            Release();
        }

        public string GetDescription()
        {
            if (_config == null) return "Update syttem";
            return _config.Description;
        }

        public string GetDisplayName()
        {
            if (_config == null) return "Updates";
            return _config.DisplayName;
        }

        /// <summary>
        /// Only the manager reference is cleared; _config is kept. After this, any method that uses
        /// _appManager throws NullReferenceException.
        /// </summary>
        public void Release()
        {
            if (_appManager != null)
           {
               _appManager = null;
           }
        }
        /// <summary>
        /// Returns false for a null manager, or for a config item that is not a
        /// ConfigGingerComponent; in the second case the manager stays assigned and _config becomes
        /// null. A null configItem keeps the previous _config.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem configItem)
        {
            _appManager = value;
           if (_appManager == null) return false;
           if (configItem == null)  return true;
           _config = configItem as ConfigGingerComponent;
           if (_config == null) return false;

           return true;
        }
        #endregion

        #region common manager methods

        private string GetUpdatesTmpPath()
        {
            return Path.Combine(_appManager.HomePath, "TmpUpdates");
        }
        /// <summary>
        /// Deletes the whole folder recursively and then recreates it. If either step fails, it
        /// reports the error, calls Release and returns false; tmpPath is assigned even then.
        /// </summary>
        public bool PrepareTmpPath(out string tmpPath)
        {
            tmpPath = GetUpdatesTmpPath();
            if (Directory.Exists(tmpPath))
            {
                try
                {
                    Directory.Delete(tmpPath, true);
                }
                catch (Exception ex)
                {
                    _appManager.SendMessage(ex.Message, GetDisplayName(), MessageLevel.Error, false);
                    Release();
                    return false;
                }
            }
            try
            {
                Directory.CreateDirectory(tmpPath);
            }
            catch (Exception ex)
            {
                _appManager.SendMessage(ex.Message, GetDisplayName(), MessageLevel.Error, false);
                Release();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The temp folder is emptied before the dialog opens, so cancelling still leaves it empty.
        /// Returns true once StartCopy has been reached.
        /// </summary>
        public bool SelectAndUpdate()
        {
            string tmpPath;
            if (!PrepareTmpPath(out tmpPath)) return false;
            using (OpenFileDialog OFD = new OpenFileDialog())
            {
                // The filter only lists files named GingerUpdates.zip.
                OFD.Filter = "Update archive|GingerUpdates.zip";
                if (OFD.ShowDialog() != DialogResult.OK) return false;
                string Error;
                if (!DataServices.CompressionUtils.ExtractArchive(OFD.FileName, tmpPath, out Error))
                {
                    _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
                    Release();
                    return false;
                }
                if (MessageBox.Show("Файлы для обновления загружены. Начать процедуру замены (программа будет перезапущена)?", GetDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
                StartCopy();
                return true;
            }
        }

        /// <summary>
        /// A failed delete of the zip only warns; the result stays true because the files were
        /// already extracted.
        /// </summary>
        public bool UnpackUpdate(string tmpZipFile, string tmpPath)
        {
            string Error;
            if (!DataServices.CompressionUtils.ExtractArchive(tmpZipFile, tmpPath, out Error))
            {
                _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
                Release();
                return false;
            }
            try
            {
                File.Delete(tmpZipFile);
            }
            catch (Exception e)
            {
                _appManager.SendMessage(e, GetDisplayName(), MessageLevel.Warning);
            }
            return true;
        }

        #endregion

        #region General Update Regim

        /// <summary>
        /// The transport is chosen by a case-insensitive prefix of UpdaterAdress. "http" (including
        /// "https") uses HttpUtils, "ftp" uses FTPUtils with UpdaterUser and UpdaterPass, and
        /// anything else is rejected.
        /// </summary>
        public void DownloadAndUpdate()
        {
           if (string.IsNullOrEmpty(_appManager.ConfigManager.UpdaterAdress))
            {
                _appManager.SendMessage("В конфигурации не задан адрес обновления", GetDisplayName(), MessageLevel.Error, false);
                return;
            }
            string tmpPath;
            if (!PrepareTmpPath(out tmpPath)) return;
            // The archive is downloaded into the same folder it is extracted into. UnpackUpdate
            // then deletes it, so only the extracted files reach the copier.
            string tmpZipFile = Path.Combine(tmpPath, "updates.zip");
            _appManager.WaitBegin("Download updates...");
            if (_appManager.ConfigManager.UpdaterAdress.StartsWith("Http", StringComparison.CurrentCultureIgnoreCase))
            {
                string Error;
                if (!DataServices.HttpUtils.DownloadFile(_appManager.ConfigManager.UpdaterAdress, tmpZipFile, out Error))
                {
                    // On each failure WaitEnd runs before the message, so the wait indicator does
                    // not stay up behind the error.
                    _appManager.WaitEnd();
                    _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
                    Release();
                    return;
                }
            }
            else if (_appManager.ConfigManager.UpdaterAdress.StartsWith("FTP", StringComparison.CurrentCultureIgnoreCase))
            {
                string Error;

                if (!DataServices.FTPUtils.DownloadFile(_appManager.ConfigManager.UpdaterAdress, _appManager.ConfigManager.UpdaterUser, _appManager.ConfigManager.UpdaterPass, tmpZipFile, out Error))
                {
                    _appManager.WaitEnd();
                    _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
                    Release();
                    return;
                }
            }
            else
            {
                _appManager.WaitEnd();
                _appManager.SendMessage("Update source incorrect", GetDisplayName(), MessageLevel.Error, false);
                Release();
                return;
            }
            _appManager.WaitEnd();
            if (!UnpackUpdate(tmpZipFile, tmpPath)) return;
            if (MessageBox.Show("Файлы для обновления загружены. Начать процедуру замены (программа будет перезапущена)?", GetDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            StartCopy();
        }

        /// <summary>
        /// Comparison delegate for List.Sort; the order comes from GinUtils.CompareVersions.
        /// </summary>
        private static int version_comparer(string s1, string s2)
        {
            return GinUtils.CompareVersions(s1, s2);
        }
        /// <summary>
        /// A missing UpdaterFileName stops the method, because the download address is built from
        /// it.
        /// </summary>
        public void CheckDownloadAndUpdate()
        {
            if (string.IsNullOrEmpty(_appManager.ConfigManager.UpdaterFileName))
            {
                _appManager.SendMessage("В конфигурации не указан требуемый файл с обновлением", GetDisplayName(), MessageLevel.Warning, false);
                return;
            }
            // A missing required version only warns; the check continues.
            if (string.IsNullOrEmpty(_appManager.ConfigManager.RequiedApplicationVersion))
            {
                _appManager.SendMessage("В конфигурации не указана требуемая версия", GetDisplayName(), MessageLevel.Warning, false);
            }
            List<string> files = new List<string>();
            string Error;
            if (!DataServices.FTPUtils.GetFolders(_appManager.ConfigManager.UpdaterAdress, _appManager.ConfigManager.UpdaterUser, _appManager.ConfigManager.UpdaterPass, files, out Error))
            {
                _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
                return;
            }
           List<string> versions = new List<string>();
            foreach (string s in files)
            {
                // search version
                if (StringUtils.IsMatch(s, "*_*_*_*")) versions.Add(s.Replace('_','.'));
            }
           versions.Sort(version_comparer);
           string newVersion = string.Empty;
           string lastVersion = string.Empty;
           if (versions.Count > 0)
           {
               // last version is actual
               lastVersion = versions[versions.Count - 1];
               // After sorting, the last entry is compared with Application.ProductVersion. Only a
               // higher version sets newVersion, converted back to underscores so it matches the
               // folder name.
               if (GinUtils.IsVersionMore(lastVersion, Application.ProductVersion)) newVersion = lastVersion.Replace('.','_');
           }
           if (string.IsNullOrEmpty(newVersion))
           {
               _appManager.SendMessage("Обновления отсутствуют", GetDisplayName(), MessageLevel.Info, false);
               return;
           }
           // After confirmation, the download address becomes
           // UpdaterAdress/1_2_3_4/UpdaterFileName, using the chosen folder.
           if (!_appManager.Confirm("Найдена новая версия '" + lastVersion + "'. Текущая версия '" + Application.ProductVersion + "'.", MessageLevel.Info)) return;
           // download file
           string adr = _appManager.ConfigManager.UpdaterAdress + "/" + newVersion + "/" + _appManager.ConfigManager.UpdaterFileName;
           string tmpPath;
           if (!PrepareTmpPath(out tmpPath)) return;
           string tmpZipFile = Path.Combine(tmpPath, "updates.zip");
           _appManager.WaitBegin("Download updates...");
           if (!DataServices.FTPUtils.DownloadFile(adr, _appManager.ConfigManager.UpdaterUser, _appManager.ConfigManager.UpdaterPass, tmpZipFile, out Error))
           {
               _appManager.WaitEnd();
               _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
               Release();
               return;
           }
           _appManager.WaitEnd();
           if (!UnpackUpdate(tmpZipFile, tmpPath)) return;
           if (MessageBox.Show("Файлы для обновления загружены. Начать процедуру замены (программа будет перезапущена)?", GetDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
           {
               return;
           }
            StartCopy();
       }

        /// <summary>
        /// The caller's zip is only extracted and never deleted, unlike the downloaded archives
        /// that go through UnpackUpdate.
        /// </summary>
        public void UpdateFromFile(string zipFile)
        {
            string tmpPath;
            if (!PrepareTmpPath(out tmpPath)) return;
            string Error;
            if (!DataServices.CompressionUtils.ExtractArchive(zipFile, tmpPath, out Error))
            {
                _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
                Release();
                return;
            }
            if (MessageBox.Show("Файлы для обновления подготовлены. Начать процедуру замены (программа будет перезапущена)?", GetDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            StartCopy();
        }

        #endregion

        #region Update config from configurator

        /// <summary>
        /// The backup is the local config path with "_" appended, overwritten on every update.
        /// </summary>
        private void CreateConfigReservCopy()
        {
            string F = _appManager.ConfigManager.ConfigLocalFileName + "_";
            File.Copy(_appManager.ConfigManager.ConfigLocalFileName, F, true);
        }

        /// <summary>
        /// An update happens only when the highest numbered folder on ConfigSource is above the
        /// local ConfigurationVersion. For example, folders "3", "5" and "tmp" give 5, so a local
        /// version of 4 downloads ConfigSource/5/config.zip.
        /// </summary>
        public void CheckConfigUpdates()
        {
            if (string.IsNullOrEmpty(AppManager.ConfigManager.ConfigLocalFileName))
            {
                _appManager.SendMessage("Данная конфигурация не использует обновлений", GetDisplayName(), MessageLevel.Info, false);
                return;
            }
            if (string.IsNullOrEmpty(_appManager.ConfigManager.ConfigSource))
            {
                _appManager.SendMessage("В конфигкрации не задан источник для обновлений!", GetDisplayName(), MessageLevel.Warning, false);
                return;
            }
            List<string> files = new List<string>();
            string Error;
            if (!DataServices.FTPUtils.GetFolders(_appManager.ConfigManager.ConfigSource, _appManager.ConfigManager.ConfigurationUser, _appManager.ConfigManager.ConfigurationPass, files, out Error))
            {
                _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
                return;
            }
            // Non-numeric names count as 0, so with no numeric folder the maximum stays 0 and any
            // local version of 0 or more reports no updates.
            int maxValue = 0;
            for (int i = 0; i < files.Count; i++)
            {
                int curValue = ValueUtils.ValueAsInteger(files[i], 0);
                if (curValue > maxValue) maxValue = curValue;
            }
            // The local version is parsed the same way, with a fallback of 0.
            if (ValueUtils.ValueAsInteger(_appManager.ConfigManager.ConfigurationVersion, 0) >= maxValue)
            {
                // no updates on server
                _appManager.SendMessage("Обновления отсутствуют", GetDisplayName(), MessageLevel.Info, false);
                return;
            }
            string adr = _appManager.ConfigManager.ConfigSource + "/" + maxValue.ToString() + "/config.zip";


            // create temp folder
            string tmpPath;
            if (!PrepareTmpPath(out tmpPath)) return;
            string adrTmp = Path.Combine(tmpPath, "config.zip");

            // получение файла с сервера конфигуратора
            _appManager.WaitBegin("Download updates...");
            if (!DataServices.FTPUtils.DownloadFile(adr, _appManager.ConfigManager.ConfigurationUser, _appManager.ConfigManager.ConfigurationPass, adrTmp, out Error))
            {
                _appManager.WaitEnd();
                _appManager.SendMessage(Error, GetDisplayName(), MessageLevel.Error, false);
                Release();
                return;
            }
            _appManager.WaitEnd();
            if (!UnpackUpdate(adrTmp, tmpPath)) return;
            // Only top-level extracted files are examined. The first one whose extension matches
            // the local config file's, ignoring case, replaces it after a backup, and a restart
            // message follows.
            DirectoryInfo dInfo = new DirectoryInfo(tmpPath);
            FileInfo[] fInfos = dInfo.GetFiles();
            for (int fi = 0; fi < fInfos.Length; fi++)
            {
                // The match is by extension only, not by file name.
                if (Path.GetExtension(fInfos[fi].Name).Equals(Path.GetExtension(_appManager.ConfigManager.ConfigLocalFileName), StringComparison.CurrentCultureIgnoreCase))
                {
                    // create reserv copy
                    CreateConfigReservCopy();
                    File.Copy(fInfos[fi].FullName, _appManager.ConfigManager.ConfigLocalFileName, true);
                    _appManager.SendMessage("Новая конфигурация установлена. Необходимо перезапустить программу", GetDisplayName(), MessageLevel.Info, false);
                    return;
                }
            }
            // Reached only when no extracted file has a matching extension; the local
            // configuration is left unchanged.
            _appManager.SendConfigurationError("Обновление не содержит текущей конфигурации");
        }

        #endregion

    }

}

/*
 * Publishes an update archive to an FTP server, in a folder named after the running product
 * version. SetAppManager stores the manager and config, then applies the extended config
 * properties onto FtpAdress, FtpUser and FtpPass, so it must run before either deploy method.
 * Deploy and DeployG4 follow the same path. First they stop if the version folder already exists
 * on the server or the check fails. Then they copy program files into a temporary folder under
 * HomePath, zip it to a fixed-name archive in HomePath, create the remote folder, upload the
 * archive into it, and report completion.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using GingerCore.Reporting;
using DataServices;

namespace WeldaRel
{
    public class DeployToFtp : IGingerComponent
    // Компонент публикации пакета обновления на FTP-сервер
    {
        // Поля-ссылки
        private ConfigGingerComponent _config; // Вид компонента
                                               // Вычисляемые свойства
        public int ConfigID { get { return _config.ID; } } // Исполняемый вид компонента

        /// <summary>
        /// Set only by SetAppManager and cleared to null by Release, so the deploy methods need a
        /// successful SetAppManager first.
        /// </summary>
        public GingerAppManager AppManager { get; private set; } // Основной менеджер приложения
        /// <summary>
        /// These three configurable values are filled from the extended config in SetAppManager:
        /// the server root address, the user and the password that every FTP call passes.
        /// </summary>
        [ConfigurableAttribute()]
        public string FtpAdress { get; set; }
        [ConfigurableAttribute()]
        public string FtpUser { get; set; }
        [ConfigurableAttribute()]
        public string FtpPass { get; set; }

        // Методы интерфейса IDisposable
        public void Dispose() // Освободить занятые ресурсы
        {
            Release();
        }

        // Методы интерфейса IGingerComponent
        public string GetDescription() // Получить развернутое описание компонента
        {
            return _config.Description;
        }
        public string GetDisplayName() // Получить отображаемое имя компонента
        {
            return _config.DisplayName;
        }

        public void Release() // Освободить ссылки на используемые объекты
        {
            if (AppManager != null)
            {
                AppManager = null;
            }
        }

        public bool SetAppManager(GingerAppManager value, ConfigItem config) // Задать основной менеджер
        {
            // Обработка полей-ссылок
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }
            // Обработка настроек
            _config = config as ConfigGingerComponent;
            // The `as` cast gives null for any other config type, which is then reported and
            // rejected.
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            // Расширенные параметры
            _config.GetExtendedConfigProperties().Apply(this);
            // Все хорошо
            return true;
        }

        public void Deploy()
        {
            string version = Application.ProductVersion.Replace('.', '_');
            string error;
            // There are three outcomes. If the folder is absent with no error text, the deploy
            // continues. If it is absent with error text, the check failed and the deploy stops.
            // If it exists, the deploy stops, so a published version is never overwritten.
            if (!FTPUtils.FolderExists(FtpAdress, FtpUser, FtpPass, version, out error))
            {
                if (!string.IsNullOrEmpty(error))
                {
                    AppManager.SendMessage("Ошибка проверки. " + error, GetDisplayName(), MessageLevel.Error);
                    return;
                }
            }
            else
            {
                AppManager.SendMessage("Папка " + version + " уже существует!", GetDisplayName(), MessageLevel.Error);
                return;
            }

            string tempPackageFolderName = "TempPackageFolder";
            string resultArchiveName = "GingerUpdates.zip";
            // The archive goes into HomePath under a fixed name, and any earlier archive there is
            // deleted before zipping.
            string archivePath = Path.Combine(AppManager.HomePath, resultArchiveName);

            GingerAppManager.CopyProgramFilesTo(AppManager.HomePath, AppManager.BinPath, tempPackageFolderName, false, null);
            if (File.Exists(archivePath))
            {
                File.Delete(archivePath);
            }
            if (!CompressionUtils.CreateArchive(Path.Combine(AppManager.HomePath, tempPackageFolderName), archivePath, out error))
            {
                AppManager.SendMessage(error, "Error", MessageLevel.Error);
                return;
            }
            string folderName;

            // On failure the out value is what gets shown to the user as the message.
            if (!FTPUtils.CreateFolder(FtpAdress, FtpUser, FtpPass, version, out folderName))
            {
                AppManager.SendMessage(folderName, GetDisplayName(), MessageLevel.Error);
                return;
            }
            // The upload target is the root address, a slash and the version folder, for example
            // root/1_2_3_4.
            if (!FTPUtils.UploadFile(FtpAdress + "/" + version, FtpUser, FtpPass, archivePath, out error))
            {
                AppManager.SendMessage(error, GetDisplayName(), MessageLevel.Error);
                return;
            }
            // Completion is reported only after every earlier step has succeeded.
            AppManager.SendMessage("Deploy completed", GetDisplayName(), MessageLevel.Info);
        }

        /// <summary>
        /// Does the same as Deploy, but uses the archive name Ginger4Updates.zip and different copy
        /// arguments.
        /// </summary>
        public void DeployG4()
        {
            string version = Application.ProductVersion.Replace('.', '_');
            string error;
            if (!FTPUtils.FolderExists(FtpAdress, FtpUser, FtpPass, version, out error))
            {
                if (!string.IsNullOrEmpty(error))
                {
                    AppManager.SendMessage("Ошибка проверки. " + error, GetDisplayName(), MessageLevel.Error);
                    return;
                }
            }
            else
            {
                AppManager.SendMessage("Папка " + version + " уже существует!", GetDisplayName(), MessageLevel.Error);
                return;
            }

            string tempPackageFolderName = "TempPackageFolder";
            string resultArchiveName = "Ginger4Updates.zip";
            string archivePath = Path.Combine(AppManager.HomePath, resultArchiveName);

            // Unlike Deploy, this passes true and a list of two file names to CopyProgramFilesTo
            // instead of false and null.
            GingerAppManager.CopyProgramFilesTo(AppManager.HomePath, AppManager.BinPath, tempPackageFolderName, true, new string[] { "gsu.exe", "Ginger4.vshost.exe" });
            if (File.Exists(archivePath))
            {
                File.Delete(archivePath);
            }
            if (!CompressionUtils.CreateArchive(Path.Combine(AppManager.HomePath, tempPackageFolderName), archivePath, out error))
            {
                AppManager.SendMessage(error, "Error", MessageLevel.Error);
                return;
            }
            string folderName;

            if (!FTPUtils.CreateFolder(FtpAdress, FtpUser, FtpPass, version, out folderName))
            {
                AppManager.SendMessage(folderName, GetDisplayName(), MessageLevel.Error);
                return;
            }
            if (!FTPUtils.UploadFile(FtpAdress + "/" + version, FtpUser, FtpPass, archivePath, out error))
            {
                AppManager.SendMessage(error, GetDisplayName(), MessageLevel.Error);
                return;
            }
            AppManager.SendMessage("Deploy completed", GetDisplayName(), MessageLevel.Info);
        }
    }
}

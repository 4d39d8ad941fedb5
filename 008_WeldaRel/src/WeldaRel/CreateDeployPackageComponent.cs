/*
 * Builds an update archive at a path the user picks. Execute shows a save dialog and deletes any
 * file already at the chosen path. It then copies the program files from HomePath and BinPath into
 * a temporary folder under HomePath, zips that folder to the chosen path, removes the folder and
 * opens the directory that holds the archive. SetAppManager must succeed first, because Execute
 * reads AppManager paths and the description methods read the stored config. Errors are reported
 * through AppManager.SendMessage.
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
	public class CreateDeployPackageComponent : IGingerComponent
		// Компонент создания архива пакета обновления
	{
		// Поля-ссылки
		private ConfigGingerComponent _config; // Вид компонента
		// Вычисляемые свойства
		public int ConfigID { get { return _config.ID; } } // Исполняемый вид компонента

		public GingerAppManager AppManager { get; private set; } // Основной менеджер приложения
		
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
			
		[ConfigurableAttribute()]
		public void Execute()
		{
			string tempPackageFolderName = "TempPackageFolder";
			string resultFileName = "GingerUpdates.zip";

			using (SaveFileDialog fd = new SaveFileDialog())
			{
				fd.InitialDirectory = AppManager.HomePath;
				fd.Filter = "Update Archive|*.zip";
				fd.OverwritePrompt = true;
				fd.FileName = resultFileName;
				
				// Only an OK result goes on; cancelling leaves the disk untouched.
				if (fd.ShowDialog() == DialogResult.OK)
				{
					string error;
					
					// The user has already agreed to the overwrite. Deleting first means the
					// archive is written to a free path, and a failed delete stops everything
					// before any files are copied.
					if (File.Exists(fd.FileName))
					{
						try
						{
							File.Delete(fd.FileName);
						}
						catch (Exception ex)
						{
							AppManager.SendMessage(ex, "Error", MessageLevel.Error);
							return;
						}
					}
					
					GingerAppManager.CopyProgramFilesTo(AppManager.HomePath, AppManager.BinPath, tempPackageFolderName, false, null);
					
					if (!CompressionUtils.CreateArchive(Path.Combine(AppManager.HomePath, tempPackageFolderName), fd.FileName, out error))
					{
						AppManager.SendMessage(error, "Error", MessageLevel.Error);
						return;
					}
					
					try
					{
						// The temporary copy is removed recursively. A failure here is only a
						// warning, because the archive already exists.
						Directory.Delete(Path.Combine(AppManager.HomePath, tempPackageFolderName), true);
					}
					catch (Exception ex)
					{
						AppManager.SendMessage(ex.Message, "Error", MessageLevel.Warning);
					}

					// Opens the folder that contains the new archive, not the archive itself.
					ShellUtils.OpenFile(Path.GetDirectoryName(fd.FileName));
				}
			}
		}


		// Методы
		public bool SetAppManager(GingerAppManager value, ConfigItem config) // Задать основной менеджер
		{
			// Обработка полей-ссылок
			AppManager = value;
			// With a null manager the method returns false and leaves _config unchanged.
			if (AppManager == null)
			{
				return false;
			}
			// Обработка настроек
			if (config is ConfigGingerComponent)
			{
				_config = (ConfigGingerComponent)config;
			}
			else
			{
				// Any config that is not a ConfigGingerComponent is reported and rejected.
				AppManager.SendConfigurationError(this, config);
				return false;
			}
			// Все хорошо
			return true;
		}
	}
}

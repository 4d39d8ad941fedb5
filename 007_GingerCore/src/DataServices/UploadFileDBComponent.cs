/*
 * Lets the user pick a file and runs the configured upload command with its name and content.
 * Execute asks for the file through the application manager and calls UploadFile. UploadFile
 * builds a fresh command context from ExecuteContext plus the two file parameters.
 * GetFileContentParameterValue can also be overridden, and InitInstanceProperties refuses a
 * configuration without an upload command.
 */
using System;
using System.IO;
using GingerCore;
using GingerCore.Config;

namespace DataServices
{
    /// <summary>
    /// Stores files the user picks in the database: the upload command runs once for each file,
    /// with the file's name value and its content as parameters. Subclasses choose the name value.
    /// </summary>
    [ConfigDisplayName("Загрузка файлов в базу данных")]
    [ConfigDescription("Выбранные файлы записываются командой загрузки: имя файла и его содержимое")]
    public class UploadFileDBComponent : GingerComponentBase, IGingerExecutableComponent
    {
        /// <summary>
        /// Values other code puts here are copied into every upload's context. Each upload builds
        /// its own context, so file parameters never accumulate in this one.
        /// </summary>
        private readonly GingerContext _executeContext = new GingerContext();

        [Configurable(typeof(ConfigCommand)), ConfigImportant]
        [ConfigCommandMethod(CommandMethod.Execute)]
        [PropertyDisplayName("Команда загрузки")]
        [PropertyDescription("Команда, записывающая файл; параметры - имя файла и содержимое")]
        public int UploadCommandID { get; set; }

        /// <summary>
        /// The parameter names must match the upload command's parameters; the initializers repeat
        /// the declared default values.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Параметр имени файла")]
        [PropertyDefaultValue("FileName")]
        public string FileNameParameter { get; set; } = "FileName";

        [Configurable]
        [PropertyDisplayName("Параметр содержимого файла")]
        [PropertyDefaultValue("FileContent")]
        public string FileContentParameter { get; set; } = "FileContent";

        [Configurable]
        [PropertyDisplayName("Содержимое как текст")]
        [PropertyDescription("Передавать содержимое текстом (кодировка определяется по файлу), иначе - байтами")]
        public bool ContentAsText { get; set; }

        /// <summary>
        /// Passed to SelectFile; the default is a caption, then '|', then a pattern.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Фильтр файлов")]
        [PropertyDefaultValue("Все файлы|*.*")]
        public string FileFilter { get; set; } = "Все файлы|*.*";

        public GingerContext ExecuteContext
        {
            get { return _executeContext; }
        }

        public bool ExecuteResult { get; private set; }

        protected override bool InitInstanceProperties()
        {
            // Without a command there is nothing to run, so a configuration error is reported and
            // false is returned.
            if (UploadCommandID == 0)
            {
                AppManager.SendConfigurationError("Не задана команда загрузки файла", GetDisplayName());
                return false;
            }
            return true;
        }

        public void Execute()
        {
            // Reset first so that a cancelled selection leaves ExecuteResult false rather than the
            // previous run's value.
            ExecuteResult = false;
            string fileName;
            if (!AppManager.SelectFile(FileFilter, out fileName))
            {
                return;
            }
            ExecuteResult = UploadFile(fileName);
            if (ExecuteResult)
            {
                AppManager.SendMessage("Файл загружен: " + Path.GetFileName(fileName), GetDisplayName(), MessageLevel.Info);
            }
        }

        public bool UploadFile(string fileName)
        {
            try
            {
                GingerContext context = new GingerContext();
                // ExecuteContext is joined first, so the file name and content are added on top of
                // its values.
                context.Join(_executeContext, true);
                context.Add(FileNameParameter, GetFileNameParameterValue(fileName));
                context.Add(FileContentParameter, GetFileContentParameterValue(fileName));
                return AppManager.ExecuteCommand(UploadCommandID, context);
            }
            catch (Exception ex)
            {
                // Reading the file or running the command can throw; the error is shown as a
                // message and the upload counts as failed.
                AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// The value of the file name parameter: the file's name without its folder.
        /// </summary>
        protected virtual string GetFileNameParameterValue(string fileName)
        {
            return Path.GetFileName(fileName);
        }

        protected virtual object GetFileContentParameterValue(string fileName)
        {
            if (!ContentAsText)
            {
                // Content is binary by default: the whole file as a byte array.
                return File.ReadAllBytes(fileName);
            }
            // Passing true lets a byte order mark at the start of the file override the detected
            // encoding.
            using (StreamReader reader = new StreamReader(fileName, DetectEncoding(fileName), true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// An XML file names its encoding in its declaration (windows-1251 for the UPD); other
        /// files are read as UTF-8.
        /// </summary>
        private static System.Text.Encoding DetectEncoding(string fileName)
        {
            byte[] head = new byte[200];
            int count;
            using (FileStream stream = File.OpenRead(fileName))
            {
                // At most the first 200 bytes are read, which is enough for an XML declaration;
                // count is smaller for shorter files.
                count = stream.Read(head, 0, head.Length);
            }
            string start = System.Text.Encoding.ASCII.GetString(head, 0, count);
            // For <?xml version="1.0" encoding="windows-1251"?> the group captures windows-1251;
            // single or double quotes are accepted.
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(start, "encoding=[\"']([^\"']+)[\"']");
            if (match.Success)
            {
                try
                {
                    // An unknown encoding name throws ArgumentException, which falls through to
                    // UTF-8.
                    return System.Text.Encoding.GetEncoding(match.Groups[1].Value);
                }
                catch (ArgumentException)
                {
                }
            }
            return System.Text.Encoding.UTF8;
        }
    }
}

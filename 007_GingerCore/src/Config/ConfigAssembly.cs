namespace GingerCore.Config
{
    /// <summary>
    /// An assembly the configuration uses, by file name beside the program.
    /// </summary>
    public class ConfigAssembly : ConfigItem
    {
        [Configurable, SelectType("Сборки|*.dll;*.exe"), ConfigImportant]
        [PropertyDisplayName("Файл")]
        public string FileName { get; set; }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Имя сборки")]
        public string AssemblyName { get; set; }
    }
}

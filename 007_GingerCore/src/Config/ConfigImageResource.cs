namespace GingerCore.Config
{
    /// <summary>
    /// An image kept in an assembly: the .resources stream ResourceName of assembly
    /// AssemblyName, entry KeyName.
    /// </summary>
    public class ConfigImageResource : ConfigItem
    {
        [Configurable]
        [PropertyDisplayName("Источник")]
        public ImageSource Source { get; set; }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Сборка")]
        public string AssemblyName { get; set; }

        [Configurable]
        [PropertyDisplayName("Ресурс")]
        [PropertyDescription("Имя потока .resources в сборке, например WeldaRel.Properties.Resources.resources")]
        public string ResourceName { get; set; }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Ключ")]
        public string KeyName { get; set; }
    }
}

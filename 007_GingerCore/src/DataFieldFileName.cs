using GingerCore.Config;

namespace GingerCore
{
    [ConfigDisplayName("Имя файла")]
    [ConfigDescription("Поле с путём к файлу, выбираемому в диалоге")]
    public class DataFieldFileName : DataField
    {
        public DataFieldFileName()
        {
            ValueType = GingerValueType.Text;
            Filter = "Все файлы|*.*";
        }

        /// <summary>
        /// The file dialog's filter, such as "Excel|*.xlsx".
        /// </summary>
        [Configurable]
        public string Filter { get; set; }

        /// <summary>
        /// Only the file's name is stored, without its folder.
        /// </summary>
        [Configurable]
        public bool ShortFileName { get; set; }
    }
}

using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A yes/no field shown as the row's image: one configured image for true, one for false and
    /// one for no value. An image ID of 0 shows nothing.
    /// </summary>
    [ConfigDisplayName("Картинка строки (да/нет)")]
    [ConfigDescription("Картинка в начале строки по значению логического поля")]
    public class DataFieldRowImageBool : DataField, IDataFieldRowImage
    {
        public DataFieldRowImageBool()
        {
            ValueType = GingerValueType.Bool;
            IsQuickFiltering = false;
        }

        [Configurable(typeof(ConfigImageResource))]
        public int TrueImage { get; set; }

        [Configurable(typeof(ConfigImageResource))]
        public int FalseImage { get; set; }

        [Configurable(typeof(ConfigImageResource))]
        public int NotSetImage { get; set; }

        public int GetConfigImageResourceID(object value)
        {
            if (ValueUtils.IsNullOrDBNull(value))
            {
                return NotSetImage;
            }
            return ValueUtils.ValueAsBool(value, false) ? TrueImage : FalseImage;
        }
    }
}

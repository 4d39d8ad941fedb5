/*
 * Holds one immutable finding of a configuration test. ToString prefixes the message with the
 * item's development name and a colon, or gives the message alone when there is no item.
 */
namespace GingerCore.Config
{
    /// <summary>
    /// One finding of a configuration test about an item.
    /// </summary>
    public class ConfigTestingResult
    {
        public ConfigTestingResult(MessageLevel level, ConfigItem item, string message)
        {
            Level = level;
            Item = item;
            Message = message;
        }

        public MessageLevel Level { get; }
        public ConfigItem Item { get; }
        public string Message { get; }

        public override string ToString()
        {
            return (Item == null ? string.Empty : Item.GetDevelopmentName() + ": ") + Message;
        }
    }
}

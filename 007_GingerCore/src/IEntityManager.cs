using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// Knows one entity of the configuration (a product, a partner, ...): how its key values are
    /// shown and whether new ones may be created.
    /// </summary>
    public interface IEntityManager
    {
        GingerAppManager AppManager { get; }

        int ConfigID { get; }

        ConfigEntityInfo Config { get; }

        /// <summary>
        /// Turns a key value of the entity into the text shown for it.
        /// </summary>
        IGingerFormatter Formatter { get; }

        string GetDisplayName();

        /// <summary>
        /// The entity's records as key and display value.
        /// </summary>
        CompaundItem[] GetItems();
    }
}

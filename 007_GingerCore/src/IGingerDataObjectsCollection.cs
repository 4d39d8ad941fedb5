using GingerCore.Config;
using GingerCore.Data;

namespace GingerCore
{
    /// <summary>
    /// The source of a data browser: rows with their fields, keys and rights, and the add, edit,
    /// remove and refresh operations the browser runs on them.
    /// </summary>
    public interface IGingerDataObjectsCollection : IGingerObjectList, IGingerElement
    {
        DataFieldSet DataFields { get; }

        bool IsEditable { get; }

        bool IsRefreshable { get; }

        bool AllowAdd { get; }

        bool AllowUpdate { get; }

        bool AllowRemove { get; }

        ITotalCalculator TotalCalculator { get; }

        /// <summary>
        /// The colour conditions of the list; null when the list cannot be coloured.
        /// </summary>
        DataFieldsColorFormatBuilder ConditionManager { get; }

        object GetKey(int index);

        /// <summary>
        /// Row index of the key, or -1.
        /// </summary>
        int IndexOf(object key);

        bool SetValue(object value, int index, string fieldName);

        /// <summary>
        /// Rereads one row, or the whole list for -1.
        /// </summary>
        bool ExecuteRefresh(int index = -1);

        /// <summary>
        /// Adds a record from the values and returns its row index, or -1 when nothing was added.
        /// </summary>
        int ExecuteAppend(GingerContext values);

        bool ExecuteUpdate(int index, GingerContext values);

        bool ExecuteRemove(IGingerValuesContext context);

        bool ExecuteRemove(int index);

        /// <summary>
        /// The editors of a new record, filled with the given values; null when adding is not
        /// allowed.
        /// </summary>
        ValueControllerSet GetValuesControllerAdd(GingerContext defaultValues);

        ValueControllerSet GetValuesControllerUpdate(int index);

        ConfigItem GetOwnerConfiguration();

        /// <summary>
        /// The row as an entity for the global context; null when no field sends to it.
        /// </summary>
        GingerEntityContext GetGlobalEntityContext(int index);

        int[] GetAcceptableReferenceBooksID();
    }
}

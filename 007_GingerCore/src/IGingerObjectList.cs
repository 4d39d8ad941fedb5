using System;

namespace GingerCore
{
    /// <summary>
    /// A list of objects read by row index and data field.
    /// </summary>
    public interface IGingerObjectList
    {
        int Count { get; }

        object GetValue(DataField field, int index);

        object GetValue(string fieldName, int index);

        IGingerValuesContext GetContext(int index);

        DataFieldSet GetDataFieldSet(GingerAppManager appManager);

        event EventHandler ObjectsListChanged;

        /// <summary>
        /// Rereads the list where it keeps its own order and tells the listeners it changed.
        /// </summary>
        void RaiseListChanged();
    }
}
